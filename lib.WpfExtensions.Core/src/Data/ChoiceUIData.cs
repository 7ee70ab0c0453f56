/*
 * Pairs a selectable value with the values it may take, raising PropertyChanged when that sequence
 * is replaced; the generic subclass adds typed views of value, default value and choices over
 * untyped base storage.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace lib.WpfExtensions.Core.Data
{
    public class ChoiceUIData : UIData, IChoiceUIData
    {
        private IEnumerable _possibleValues = Enumerable.Empty<object>();

        public ChoiceUIData() : base(null)
        {
        }

        [Obfuscation(Exclude = true)]
        public IEnumerable PossibleValues
        {
            get { return _possibleValues; }
            set
            {
                var newValue = value ?? Enumerable.Empty<object>();
                // Compared by reference: reassigning the same instance raises nothing, while a new
                // instance with equal items still notifies. Null becomes an empty sequence, so the
                // getter never returns null.
                if (_possibleValues != newValue)
                {
                    _possibleValues = newValue;
                    OnPropertyChanged(nameof(PossibleValues));
                }
            }
        }
    }
    
    public class ChoiceUIData<T> : ChoiceUIData
    {
        [Obfuscation(Exclude = true)]
        public new T Value
        {
            get { return Cast<T>(base.Value); }
            set { base.Value = value; }
        }

        [Obfuscation(Exclude = true)]
        public new T DefaultValue
        {
            get { return Cast<T>(base.DefaultValue); }
            set { base.DefaultValue = value; }
        }

        [Obfuscation(Exclude = true)]
        public new IEnumerable<T> PossibleValues
        {
            get
            {
                var oldPossibleValues = base.PossibleValues;
                // Lazy projection: each enumeration converts the stored items again with Cast<T>.
                return oldPossibleValues == null ? null : oldPossibleValues.Cast<object>().Select(Cast<T>);
            }
            set { base.PossibleValues = value; }
        }
    }
}
