/*
 * Keeps one value in memory for a UIData item and raises ValueChanged only when a new value
 * differs from the stored one. The comparison uses UIData.AreValuesEqual unless a subclass
 * overrides it.
 */
using System;

namespace lib.WpfExtensions.Core.Data
{
    public class DefaultValueStore : IUIDataValueStore
    {
        private object _value;

        public void SetValue(UIData uiData, object newValue)
        {
            if (!AreValuesEqual(_value, newValue))
            {
                _value = newValue;
                ValueChanged();
            }
        }

        public object GetValue(UIData uiData)
        {
            return _value;
        }

        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event Action ValueChanged = delegate { };

        #region Implementation

        protected virtual bool AreValuesEqual(object value1, object value2)
        {
            return UIData.AreValuesEqual(value1, value2);
        }

        public override string ToString()
        {
            return string.Format("Value: {0}", _value);
        }

        #endregion
    }
}
