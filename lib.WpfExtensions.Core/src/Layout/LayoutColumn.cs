using System;
using System.Windows;
using System.Windows.Controls;

namespace lib.WpfExtensions.Core.Layout
{
    /// <summary>
    /// Helpers.
    /// </summary>
    public abstract class LayoutColumn
    {
        /// <summary>
        /// Check if the column has a value for a dependency property.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <param name="dp">The dependency property.</param>
        /// <returns>true if a defined value is defined; false otherwise.</returns>
        protected static bool HasPropertyValue(GridViewColumn column, DependencyProperty dp)
        {
            if (column == null)
            {
                throw new ArgumentNullException("column");
            }

            // With no local value, ReadLocalValue returns DependencyProperty.UnsetValue, not null.
            object value = column.ReadLocalValue(dp);
            // The exact type match rejects UnsetValue and locally stored bindings, so only a
            // directly set value counts.
            if ((value != null) && (value.GetType() == dp.PropertyType))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the width of the column.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <param name="dp">The width dependency property.</param>
        /// <returns>Return the width or null if not defined.</returns>
        protected static double? GetColumnWidth(GridViewColumn column, DependencyProperty dp)
        {
            if (column == null)
            {
                throw new ArgumentNullException("column");
            }

            object value = column.ReadLocalValue(dp);
            // A Width set to 100 returns 100, while a bound or unset Width returns null.
            if ((value != null) && (value.GetType() == dp.PropertyType))
            {
                // This unboxing works only for double-typed properties; any other property type
                // throws InvalidCastException.
                return (double)value;
            }
            else
            {
                return null;
            }
        }
    }
}
