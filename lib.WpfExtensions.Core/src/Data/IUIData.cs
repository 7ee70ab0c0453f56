/*
 * Untyped contract for a UI-bound data item: value, default, dirty flag, errors, read-only and
 * visible state and format, with property-change notification for bindings.
 */
using System.ComponentModel;
using System.Reflection;

namespace lib.WpfExtensions.Core.Data
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public interface IUIData : INotifyPropertyChanged
    {
        object Label { get; }
        object Value { get; set; }
        object DefaultValue { get; set; }
        bool IsDirty { get; set; }
        IUIDataErrorCollection Errors { get; }
        bool IsReadOnly { get; }
        bool IsVisible { get; }
        string FormatString { get; }
        object Data { get; set; }
    }
}
