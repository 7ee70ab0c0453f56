/*
 * Hands back the binding's ConverterParameter in both directions and ignores the bound value, so a
 * binding yields whatever constant its markup supplies.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace lib.WpfExtensions.Core.Converters
{
    /// <summary>Returns the converter parameter</summary>
    public class ReturnParameterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return parameter;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return parameter;
        }
    }
}
