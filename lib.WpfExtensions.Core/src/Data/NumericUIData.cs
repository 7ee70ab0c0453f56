/*
 * Describes an editable number with a default, inclusive bounds and an optional interval, all
 * stored as object and raising PropertyChanged when they change. The static factories build typed
 * NumericUIData<T> instances for int, ulong, long and double; the generic class seeds its bounds
 * from T's own MinValue and MaxValue fields and exposes typed views over the untyped storage.
 * IsBetweenMinMax checks a candidate against the current bounds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace lib.WpfExtensions.Core.Data
{
    public class NumericUIData : UIData, INumericUIData
    {
        public NumericUIData() : base(null)
        {
        }

        /// <summary>
        /// The object initializer runs after the NumericUIData&lt;int&gt; constructor, so these
        /// arguments replace the type-range bounds it set; Value and DefaultValue both start at
        /// defaultValue. The other factories follow the same pattern.
        /// </summary>
        public static NumericUIData<int> Int(
            int defaultValue = 0, int minValue = int.MinValue, int maxValue = int.MaxValue,
            int? interval = null)
        {
            return new NumericUIData<int>
            {
                Value = defaultValue,
                DefaultValue = defaultValue,
                MinValue = minValue,
                MaxValue = maxValue,
                Interval = interval
            };
        }

        public static NumericUIData<ulong> ULong(
            ulong defaultValue = 0, ulong minValue = ulong.MinValue, ulong maxValue = ulong.MaxValue,
            ulong? interval = null)
        {
            return new NumericUIData<ulong>
            {
                Value = defaultValue, 
                DefaultValue = defaultValue, 
                MinValue = minValue, 
                MaxValue = maxValue,
                Interval = interval
            };
        }

        public static NumericUIData<long> Long(
            long defaultValue = 0, long minValue = long.MinValue, long maxValue = long.MaxValue,
            long? interval = null)
        {
            return new NumericUIData<long>
            {
                Value = defaultValue,
                DefaultValue = defaultValue,
                MinValue = minValue,
                MaxValue = maxValue,
                Interval = interval
            };
        }

        public static NumericUIData<double> Double(
            double defaultValue = 0, double minValue = double.MinValue, double maxValue = double.MaxValue,
            double? interval = null)
        {
            return new NumericUIData<double>
            {
                Value = defaultValue,
                DefaultValue = defaultValue,
                MinValue = minValue,
                MaxValue = maxValue,
                Interval = interval
            };
        }

        /// <summary>
        /// Bounds are held as object so one untyped property serves every T; NumericUIData&lt;T&gt;
        /// reads them back through Cast&lt;T&gt;.
        /// </summary>
        private object _minValue;
        [Obfuscation(Exclude = true)]
        public object MinValue
        {
            get { return _minValue; }
            set
            {
                // Equals(object, object) compares boxed numbers by value, so assigning a new boxed
                // 5 over a stored 5 raises no notification.
                if (!Equals(_minValue, value))
                {
                    _minValue = value;
                    OnPropertyChanged(nameof(MinValue));
                }
            }
        }
        
        private object _maxValue;
        [Obfuscation(Exclude = true)]
        public object MaxValue
        {
            get { return _maxValue; }
            set
            {
                if (!Equals(_maxValue, value))
                {
                    _maxValue = value;
                    OnPropertyChanged(nameof(MaxValue));
                }
            }
        }

        private object _interval;
        [Obfuscation(Exclude = true)]
        public object Interval
        {
            get { return _interval; }
            set
            {
                // Uses the same value check as MinValue and MaxValue.
                if (!Equals(_interval, value))
                {
                    _interval = value;
                    OnPropertyChanged(nameof(Interval));
                }
            }
        }
    }

    public class NumericUIData<T> : NumericUIData, IUIData<T>
    {
        private static object TryReadStaticField(string name)
        {
            // A public static lookup also finds constants such as int.MaxValue, so numeric
            // primitives yield their range; a T without the named field gives null.
            var field = typeof(T).GetField(name, BindingFlags.Public | BindingFlags.Static);
            return field == null ? null : field.GetValue(null);
        }

        /// <summary>
        /// Computed once per closed type, e.g. once for NumericUIData&lt;int&gt; and once for
        /// NumericUIData&lt;double&gt;.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public static readonly object MaxValueOfTypeT = TryReadStaticField("MaxValue");

        [Obfuscation(Exclude = true)]
        public static readonly object MinValueOfTypeT = TryReadStaticField("MinValue");

        public NumericUIData()
        {
            Value = default(T);
            DefaultValue = default(T);
            // Set through the untyped base properties because the bounds are object, possibly
            // null, and cannot be passed to the typed T setters without a cast.
            base.MaxValue = MaxValueOfTypeT;
            base.MinValue = MinValueOfTypeT;
            Interval = null;
        }

        #region IUIData<T> Members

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
        public new T MinValue
        {
            get { return Cast<T>(base.MinValue); }
            set { base.MinValue = value; }
        }

        [Obfuscation(Exclude = true)]
        public new T MaxValue
        {
            get { return Cast<T>(base.MaxValue); }
            set { base.MaxValue = value; }
        }

        /// <summary>
        /// Inclusive on both ends: with bounds 0 and 10, values 0 and 10 pass while -1 and 11 fail.
        /// </summary>
        public bool IsBetweenMinMax(T value)
        {
            // Comparer<T>.Default relies on T implementing IComparable<T> or IComparable and
            // throws otherwise.
            var c = Comparer<T>.Default;
            return c.Compare(value, MinValue) >= 0 && c.Compare(value, MaxValue) <= 0;
        }

        #endregion
    }
}
