/*
 * Converts between bool and integer values in both binding directions, choosing the conversion by
 * the target type alone. A bool or bool? target goes through Convert.ToBoolean, and an integer
 * target accepts only a bool. Any other target type throws ArgumentException.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace lib.WpfExtensions.Core.Converters
{
    /// <summary>
    /// Converts byte values such as 0 and 1 to a boolon, and vice versa.
    /// </summary>
    public class NumericBoolConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertCore(value, targetType);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertCore(value, targetType);
        }
        #endregion

        private static object ConvertCore(object value, Type targetType)
        {
            // Convert and ConvertBack share this check, so the converter works whichever side of
            // the binding holds the bool.
            if (targetType == typeof(bool) || targetType == typeof(bool?))
            {
                return ConvertToBool(value);
            }

            if (targetType == typeof(sbyte)
                || targetType == typeof(byte)
                || targetType == typeof(uint)
                || targetType == typeof(int)
                || targetType == typeof(short)
                || targetType == typeof(ushort)
                || targetType == typeof(long)
                || targetType == typeof(long)
                || targetType == typeof(ulong)
                )
            {
                return ConvertToNumeric(value);
            }

            // char, float, double and decimal targets also end up here.
            throw new ArgumentException("Invalid targetType.");
        }

        private static object ConvertToBool(object value)
        {
            try
            {
                // Numbers map nonzero to true and zero to false, so 2 gives true; strings must
                // read "True" or "False", ignoring case.
                return System.Convert.ToBoolean(value);
            }
            catch (FormatException e)
            {
                throw new ArgumentException("Invalid value. It must be convertible to bool.", e);
            }
        }

        private static object ConvertToNumeric(object value)
        {
            if (true.Equals(value))
            {
                // A boxed int 1 or 0 is returned for every listed numeric target, so a byte target
                // still receives an int.
                return 1;
            }

            if (false.Equals(value))
            {
                return 0;
            }

            throw new ArgumentException("Invalid value. It must be a bool.");
        }
    }
}
