using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;

namespace lib.WpfExtensions.Core.Controls
{
	/// <summary>
	/// RadioButton replacement that forces update of bound properties when the
	/// radio button gets checked.
	/// </summary>
	public class DataBoundRadioButton : RadioButton
	{
		protected override void OnChecked(RoutedEventArgs e)
		{
			// the base would uncheck the group's other buttons over their bindings; only its event is raised
			RaiseEvent(e);
			this.ForceUpdateOfBoundProperty(IsCheckedProperty);
		}
	}
}
