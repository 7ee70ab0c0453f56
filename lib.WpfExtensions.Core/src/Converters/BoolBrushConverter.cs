/*
 * Converts a boolean binding value to one of two brushes by passing both directions to a
 * BoolToAnyConverter, whose TrueValue and FalseValue hold the brushes. This class adds only typed
 * Brush properties and defaults of green for true and red for false.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace lib.WpfExtensions.Core.Converters
{
    /// <summary>returns a color for true or false</summary>
    public class BoolBrushConverter : IValueConverter
    {
        /// <summary>
        /// This is the single store for both brushes. The properties read and write through it, so
        /// the brushes set here are the values the inner converter works with.
        /// </summary>
        private readonly BoolToAnyConverter _impl = new BoolToAnyConverter();

        public BoolBrushConverter()
            : base()
        {
            TrueBrush = Brushes.Green;
            FalseBrush = Brushes.Red;
        }

        /// <summary>value when true</summary>
        public Brush TrueBrush { get { return (Brush)_impl.TrueValue; } set { _impl.TrueValue = value; } }

        /// <summary>value when false</summary>
        public Brush FalseBrush { get { return (Brush)_impl.FalseValue; } set { _impl.FalseValue = value; } }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return _impl.Convert(value, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return _impl.ConvertBack(value, targetType, parameter, culture);
        }

        #endregion IValueConverter Members
    }
}
