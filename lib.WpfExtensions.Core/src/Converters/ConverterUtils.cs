using System.ComponentModel;
using System.Windows;

namespace lib.WpfExtensions.Core.Converters
{
	/// <summary>
	/// Utilities for converters (e.g. to avoid binding errors at design time).
	/// </summary>
	public static class ConverterUtils
	{
		/// <summary>
		/// Indicates if UI element is in design mode.
		/// </summary>
		public static bool IsDesignMode()
		{
			object result = DependencyPropertyDescriptor.FromProperty(DesignerProperties.IsInDesignModeProperty, typeof(DependencyObject)).Metadata.DefaultValue;
			return result is bool && (bool)result;
		}
	}
}
