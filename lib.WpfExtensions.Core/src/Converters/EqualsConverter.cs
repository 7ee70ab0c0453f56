/*
 * Value converter that yields true when the bound value equals ValueToCompare, and maps true back
 * to ValueToCompare.
 */
using System;
using System.Windows.Data;

namespace lib.WpfExtensions.Core.Converters
{
    public class EqualsConverter : IValueConverter
    {
        public object ValueToCompare { get; set; }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // In the designer it always reports false.
            if (ConverterUtils.IsDesignMode()) return false;
            return object.Equals(ValueToCompare, value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything other than boxed true, including false, converts back to null.
            return object.Equals(value, true) ? ValueToCompare : null;
        }
    }
}
