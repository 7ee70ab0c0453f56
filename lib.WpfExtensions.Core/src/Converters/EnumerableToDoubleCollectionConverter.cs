/*
 * Turns a bound sequence into a WPF DoubleCollection for one-way bindings, converting each element
 * to a double; a value that is not enumerable, including null, yields an empty collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace lib.WpfExtensions.Core.Converters
{
    public class EnumerableToDoubleCollectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new DoubleCollection(ToDoubles(value));
        }

        private IEnumerable<double> ToDoubles(object value)
        {
            var enumerable = value as IEnumerable;
            if (enumerable == null) yield break;
            foreach (var o in enumerable)
            {
                double d = System.Convert.ToDouble(o);
                yield return d;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
