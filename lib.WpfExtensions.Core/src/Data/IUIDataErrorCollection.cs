using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;

namespace lib.WpfExtensions.Core.Data
{
    /// <summary>
    /// Interface for a collection of <see cref="UIDataError"/> objects.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public interface IUIDataErrorCollection : IEnumerable<UIDataError>, INotifyCollectionChanged, INotifyPropertyChanged, IMarshallableObject
    {
        bool IsValid { get; }
    }
}
