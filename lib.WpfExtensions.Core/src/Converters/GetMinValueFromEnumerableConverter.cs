/*
 * Converter that returns the smallest IComparable item of a bound collection.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Data;

namespace lib.WpfExtensions.Core.Converters
{
    public class GetMinValueFromEnumerableConverter : IValueConverter
    {
        private static Func<IComparable, IComparable> _comparerSelector = (val) => val;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            IEnumerable col = value as IEnumerable;
            // Non-enumerable input, including null, passes through unchanged; a string is
            // enumerable, so "cab" yields 'a'.
            if (col == null) return value;

            // Items that are not IComparable are skipped, and an empty sequence yields null.
            return col
                .OfType<IComparable>()
                .OrderBy(_comparerSelector)
                .FirstOrDefault();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
