using System;
using System.Globalization;
using System.Windows.Data;

namespace lib.WpfExtensions.Core.Converters
{
    /// <summary>returns TrueValue for true and FalseValue for anything else</summary>
    public class BoolToAnyConverter : IValueConverter
    {
        /// <summary>value when true</summary>
        public object TrueValue { get; set; }

        /// <summary>value when false</summary>
        public object FalseValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return object.Equals(value, true) ? TrueValue : FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return object.Equals(value, TrueValue);
        }
    }
}
