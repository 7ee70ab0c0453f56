using System.Windows;
using System.Windows.Data;

namespace lib.WpfExtensions.Core.Controls
{
    public static class DependencyObjectExtensions
    {
        /// <summary>
        /// Pushes the current value of the given property to its binding source, and reads it back,
        /// so that the source and the control show the same (possibly coerced) value.
        /// </summary>
        public static void ForceUpdateOfBoundProperty(this DependencyObject target, DependencyProperty property)
        {
            BindingExpressionBase binding = BindingOperations.GetBindingExpressionBase(target, property);
            if (binding == null)
                return;
            binding.UpdateSource();
            binding.UpdateTarget();
        }
    }
}
