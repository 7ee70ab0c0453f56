/*
 * Converter that changes a value to the target type, unwrapping Nullable targets, and returns the
 * converter parameter for null.
 */
using System;
using System.Windows.Data;

namespace lib.WpfExtensions.Core.Converters
{
    public class NullableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return parameter;
            
            // For an int? target, the string "5" becomes the int 5 through Convert.ChangeType.
            Type underlyingType = Nullable.GetUnderlyingType(targetType) ?? targetType;
            object convertedValue = System.Convert.ChangeType(value, underlyingType);
            return convertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back applies the same rule, with the source type as target.
            return Convert(value, targetType, parameter, culture);
        }
    }
}
