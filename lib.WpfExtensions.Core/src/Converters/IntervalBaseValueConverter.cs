/*
 * Maps any non-null bound value to the boxed integer 0 and null to null; writes back to the source
 * are ignored through Binding.DoNothing.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace lib.WpfExtensions.Core.Converters
{
    class IntervalBaseValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? null : 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
