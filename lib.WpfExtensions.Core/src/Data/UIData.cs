/*
 * Wraps one value for UI binding together with its label, default, flags, format string, errors
 * and extra data, and raises PropertyChanged when any of them changes. The value itself lives in a
 * value store that can be swapped. Reads and writes of Value pass through optional get and set
 * callbacks, which can replace the returned value or take over the write. ValueChanged from the
 * store is relayed as a Value change, so bindings refresh when the store changes from elsewhere.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;

namespace lib.WpfExtensions.Core.Data
{
    public class UIData : IUIData, INotifyPropertyChanged
    {
        private object _label;
        private object _defaultValue;
        private bool   _isDirty;
        private bool   _isReadOnly;
        private string _formatString;
        private object _data;
        /// <summary>
        /// Assigned only through InternalSetValueStore, which moves the ValueChanged subscription
        /// from the old store to the new one.
        /// </summary>
        private IUIDataValueStore _valueStore;


        /// <summary> Indicates whether the wrapped value is visible to the user </summary>
        private bool _isVisible = true;
        /// <summary>
        /// A null store falls back to a DefaultValueStore, so _valueStore is non-null once
        /// construction finishes.
        /// </summary>
        public UIData(IUIDataValueStore valueStore = null)
        {
            Errors = new UIDataErrorCollection();
            InternalSetValueStore(valueStore);
        }

        public void InternalSetValueStore(IUIDataValueStore valueStore)
        {
        	// Setting the same store again returns early, so the handler is not subscribed twice
        	// and no needless Value notification is raised.
        	if (_valueStore != null && ReferenceEquals(_valueStore, valueStore))
				return;

            // Unsubscribe from the old store first so it no longer raises Value notifications on
            // this instance.
            if(_valueStore != null)
				_valueStore.ValueChanged -= ValueStore_ValueChanged;

            _valueStore = valueStore ?? new DefaultValueStore();
			_valueStore.ValueChanged += ValueStore_ValueChanged;
            // The new store may hold a different value, so bindings are told to read Value again.
            OnPropertyChanged("Value");  
        }

        void ValueStore_ValueChanged()
        {
            OnPropertyChanged("Value");
        }

        /// <summary>
        /// Debug.Fail reports only in debug builds; nothing in this method writes to the store.
        /// </summary>
        public static void DontAllowValueChangeCallback(SetValue data)
        {
            Debug.Fail("It's not allowed to change the value for the UI data '" + data.UIData + "'. The value will be discarded.");
        }

		#region IUIData Members

        /// <summary>
        /// When set, a write to Value goes to this callback instead of the store; the callback gets
        /// the store through the SetValue object.
        /// </summary>
        public SetValueCallback SetValueCallback { get; set; }

        public GetValueCallback GetValueCallback { get; set; }

        [Obfuscation(Exclude = true)]
        public object Label
        {
            get { return _label; }
            set
            {
                if (!Equals(_label, value))
                {
                    _label = value;
                    OnPropertyChanged("Label");
                }
            }
        }
               
        [Obfuscation(Exclude = true)]
        public object Value
        {
            get
            {
                return GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// Writes straight to the store and skips SetValueCallback; any notification then depends
        /// on the store raising ValueChanged.
        /// </summary>
        public void SetValueDirectly(object value)
        {
            _valueStore.SetValue(this, value);
        }

        private object GetValue()
        {
            // A GetValueCallback may replace the result by changing ReturnValue, while
            // OriginalValue keeps what the store returned.
            object value = _valueStore.GetValue(this);
            if(GetValueCallback == null) 
                return value;

            GetValue data = new GetValue
            {
                UIData = this,
                OriginalValue = value,
                ReturnValue = value,
            };

            GetValueCallback.Invoke(data);
        
            return data.ReturnValue;
        }

        private void SetValue(object newValue)
        {
            if (SetValueCallback == null)
            {
                _valueStore.SetValue(this, newValue);
            }
            else
            {
                // OldValue is read from the store directly rather than through GetValue, so
                // GetValueCallback does not affect it.
                SetValue data = new SetValue(_valueStore)
                {
                    UIData = this,
                    OldValue = _valueStore.GetValue(this),
                    NewValue = newValue
                };

                SetValueCallback.Invoke(data);
            }
        }

        [Obfuscation(Exclude = true)]
        public object DefaultValue
        {
            get { return _defaultValue; }
            set
            {
                // != on object compares references, so an equal but separately boxed value still
                // counts as a change and raises DefaultValue; Label uses Equals instead.
                if (_defaultValue != value)
                {
                    _defaultValue = value;
                    OnPropertyChanged("DefaultValue");
                }
            }
        }
        [Obfuscation(Exclude = true)]
        public bool IsDirty
        {
            get { return _isDirty; }
            set
            {
                if (_isDirty != value)
                {
                    _isDirty = value;
                    OnPropertyChanged("IsDirty");
                }
            }
        }

        [Obfuscation(Exclude = true)]
        IUIDataErrorCollection IUIData.Errors { get { return Errors; } }
        
        [Obfuscation(Exclude = true)]
        public UIDataErrorCollection Errors { get; private set; }

        [Obfuscation(Exclude = true)]
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                if (_isReadOnly != value)
                {
                    _isReadOnly = value;
                    OnPropertyChanged("IsReadOnly");
                }
            }
        }
        
        [Obfuscation(Exclude = true)]
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (_isVisible != value)
                {
                    _isVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        [Obfuscation(Exclude = true)]
        public string FormatString
        {
            get { return _formatString; }
            set
            {
                // String != compares content, so assigning equal text raises nothing.
                if (_formatString != value)
                {
                    _formatString = value;
                    OnPropertyChanged("FormatString");
                }
            }
        }

        [Obfuscation(Exclude = true)]
        public object Data
        {
            get { return _data; }
            set
            {
                // Reference comparison, as for DefaultValue.
                if (_data != value)
                {
                    _data = value;
                    OnPropertyChanged("Data");
                }
            }
        }

        #endregion

        #region Additional Helper

        [Obfuscation(Exclude = true)]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copied to a local so a handler removed between the null check and the call cannot
            // cause a null invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Null equals only null. When plain Equals fails, value2 is converted to value1's runtime
        /// type: value1 "5" and value2 int 5 give "5" and so true, while value1 int 5 and value2
        /// "abc" raise FormatException and give false.
        /// </summary>
        public static bool AreValuesEqual(object value1, object value2)
        {
            if (ReferenceEquals(value1, null) && ReferenceEquals(value2, null)) return true;
            if (ReferenceEquals(value1, null) || ReferenceEquals(value2, null)) return false;
            if (Equals(value1, value2)) return true;

            try
            {
                /** We always use the type of value1 because:
                 *  value1 = controlValue (e.g. Combobox.SelectedItem)
                 *  value2 = wrappedValue
                 *  We assume that controlValue != wrappedValue and without this type conversion, 
                 *  they dont get equal even if both represent the same value.
                 *  For example: 
                 *  controlValue = 2012
                 *  wrappedValue = (short) 2012
                 */
                value2 = Cast(value2, value1.GetType());
                return Equals(value1, value2);
            }
            catch (InvalidCastException)
            {
                // InvalidCastException and FormatException mean "not equal"; OverflowException
                // from Convert.ChangeType propagates to the caller.
                return false;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        internal static T Cast<T>(object value)
        {
            return (T) Cast(value, typeof (T));
        }

        /// <summary>
        /// Converts to the underlying struct type; a null input stays null and becomes an empty T?.
        /// </summary>
        internal static T? CastNullable<T>(object value) where T: struct
        {
            return (T?) Cast(value, typeof (T));
        }

        /// <summary>
        /// Null and values already of the target type come back as they are; anything else goes
        /// through Convert.ChangeType, which can throw InvalidCastException, FormatException or
        /// OverflowException.
        /// </summary>
        internal static object Cast(object value, Type type)
        {
            if(value == null)
                return null;

            return type.IsInstanceOfType(value)
                ? value
                : Convert.ChangeType(value, type);
        }

        public override string ToString()
        {
            // Reading Value goes through GetValue, so GetValueCallback also runs here.
            return string.Format("{0} = {1}", Label, Value);
        }

        #endregion
    }
}
