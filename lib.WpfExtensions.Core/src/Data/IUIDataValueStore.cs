using System;

namespace lib.WpfExtensions.Core.Data
{
    /// <summary>
    /// Provides backing storage for <see cref="UIData{T}"/> items. The protocol for
    /// a store is that it receives the same values that are set and cleared in the
    /// uiData's Value property, and it never sets the value itself. If a value needs
    /// to be modified due to a callback (or otherwise), the SetValue function needs
    /// to raise a ValueChanged event instead.
    /// </summary>
    public interface IUIDataValueStore
    {
        void SetValue(UIData uiData, object newValue);
        object GetValue(UIData uiData);
        event Action ValueChanged;
    }
}
