using System.ComponentModel;
using System.Reflection;

namespace lib.WpfExtensions.Core.Data
{
    /// <summary>
    /// General interface for UIData structures.
    /// </summary>
    /// <typeparam name="T">Data type indicator.</typeparam>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public interface IUIData<T> : IUIData
    {
        T Value { get; set; }
        T DefaultValue { get; set; }
    }
}
