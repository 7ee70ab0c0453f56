using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace lib.WpfExtensions.Core.Layout
{
    /// <summary>
    /// Grid view column with converter to display the bound value.
    /// </summary>
    public abstract class ConverterGridViewColumn : GridViewColumn, IValueConverter
    {
        private readonly Type bindingType;

        /// <summary>
        /// Convert the value bound to this column to some other value
        /// for display purpose.
        /// </summary>
        /// <param name="value">The value bound to this column.</param>
        /// <returns>The value displayed in the cell.</returns>
        protected abstract object ConvertValue(object value);

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="bindingType">The object type for binding.</param>
        protected ConverterGridViewColumn(Type bindingType)
        {
            if (bindingType == null)
            {
                throw new ArgumentNullException("bindingType");
            }

            this.bindingType = bindingType;

            // The binding has no Path, so each cell binds to the whole row item, which this column
            // converts itself.
            Binding binding = new Binding();
            // Cells are display-only, so this binding never calls ConvertBack.
            binding.Mode = BindingMode.OneWay;
            binding.Converter = this;

            DisplayMemberBinding = binding;
        }

        /// <summary>
        /// Return the expected type of data.
        /// </summary>
        public Type BindingType
        {
            get
            {
                return bindingType;
            }
        }

        #region IValueConverter

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any row item not assignable to BindingType throws, and null throws as well, because
            // IsInstanceOfType(null) is false.
            if (!bindingType.IsInstanceOfType(value))
            {
                throw new InvalidOperationException();
            }

            return ConvertValue(value);
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
