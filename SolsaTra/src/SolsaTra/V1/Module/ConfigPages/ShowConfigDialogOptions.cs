using System.Windows.Forms;

namespace SolsaTra.V1.Module.ConfigPages
{
	/// <summary>
	/// Information required to show a configuration dialog.
	/// </summary>
	public class ShowConfigDialogOptions
	{
		/// <summary>
		/// Neither setting is validated. Owner may stay null, and ShowApplicationName is false by
		/// default.
		/// </summary>
		private IWin32Window _owner;
		private bool _showApplicationName;

		/// <summary>
		/// Sets the owner of the configuration dialog.
		/// </summary>
		/// <value>
		/// The owner window of the configuration dialog.
		/// </value>
		/// <seealso cref="IWin32Window"/>
		public IWin32Window Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		/// <summary>
		/// Determines whether the dialog box shows the name of the FSquare module host application.
		/// </summary>
		/// <value>
		/// If <value>true</value>, the name of the application is displayed in the title bar of the dialog.
		/// </value>
		public bool ShowApplicationName
		{
			get { return _showApplicationName; }
			set { _showApplicationName = value; }
		}
	}
}
