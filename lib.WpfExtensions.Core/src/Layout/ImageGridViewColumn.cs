/*
 * Base for a GridView column whose cells show an image: the column builds its own cell template
 * and acts as the converter that turns each row's item into an ImageSource through the subclass's
 * GetImageSource.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace lib.WpfExtensions.Core.Layout
{
	public abstract class ImageGridViewColumn : GridViewColumn, IValueConverter
	{
		protected ImageGridViewColumn()
			: this(Stretch.None)
		{
		}

		protected ImageGridViewColumn(Stretch imageStretch)
		{
			var imageFactory = new FrameworkElementFactory(typeof(Image));

			// With no Path the binding passes the row's whole data item to Convert as value.
			var sourceBinding = new Binding();
			sourceBinding.Converter = this;
			sourceBinding.Mode = BindingMode.OneWay;
			imageFactory.SetBinding(Image.SourceProperty, sourceBinding);

			var stretchBinding = new Binding();
			// Stretch is bound to a fixed value, so every cell uses the same stretch.
			stretchBinding.Source = imageStretch;
			imageFactory.SetBinding(Image.StretchProperty, stretchBinding);

			CellTemplate = new DataTemplate {VisualTree = imageFactory}; 
		}

		object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return GetImageSource(value);
		}

		object IValueConverter.ConvertBack(object value, Type targetType, object parameter,	CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		protected abstract ImageSource GetImageSource(object value);
	}
}
