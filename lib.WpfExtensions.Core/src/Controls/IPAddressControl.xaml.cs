using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Globalization;

namespace lib.WpfExtensions.Core.Controls
{
	/// <summary>
	/// IP address control that provides structured input for IPv4 addresses.
	/// Also see http://stackoverflow.com/questions/1551489/structure-textbox-for-ip-address.
	/// </summary>
	public partial class IPAddressControl : UserControl
	{
		private bool _updatingFromText;

		public IPAddressControl()
		{
			InitializeComponent();
			UpdateTextboxes(IPAddress);
		}

		/// <summary>
		/// Only accept digits, limiting input to IPv4 address format.
		/// </summary>
		private void UserControl_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			e.Handled = !IsAllowedDigit(e.Text);
		}

		/// <summary>
		/// Evaluate pasted text for input validation.
		/// </summary>
		private void UserControl_Pasting(object sender, DataObjectPastingEventArgs e)
		{
			if (e.DataObject.GetDataPresent(typeof(String)))
			{
				string text = (String)e.DataObject.GetData(typeof(String));
				if (!IsAllowedDigit(text))
				{
					e.CancelCommand();
				}
			}
			else
			{
				e.CancelCommand();
			}
		}

		/// <summary>
		/// Update dependency property when one of the textboxes' text changes.
		/// </summary>
		private void UserControl_TextChanged(object sender, TextChangedEventArgs e)
		{
			byte part1 = TryParseDigit(_txtPart1.Text) ?? 0;
			byte part2 = TryParseDigit(_txtPart2.Text) ?? 0;
			byte part3 = TryParseDigit(_txtPart3.Text) ?? 0;
			byte part4 = TryParseDigit(_txtPart4.Text) ?? 0;

			_updatingFromText = true;
			try
			{
				IPAddress = new IPAddress(new byte[] { part1, part2, part3, part4 });
			}
			finally
			{
				_updatingFromText = false;
			}
		}


		#region Dependency Properties

		/// <summary>
		/// Current IP address.
		/// </summary>
		public static readonly DependencyProperty IPAddressProperty =
			DependencyProperty.Register("IPAddress",
										typeof(IPAddress),
										typeof(IPAddressControl),
										new PropertyMetadata(IPAddress.None, OnIPAddressChanged));

		public IPAddress IPAddress
		{
			get { return (IPAddress)GetValue(IPAddressProperty); }
			set { SetValue(IPAddressProperty, value); }
		}

		private static void OnIPAddressChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
		{
			IPAddressControl control = (IPAddressControl)element;
			IPAddress ipAddress = (IPAddress)args.NewValue;
			if (object.Equals(args.OldValue, args.NewValue) || ipAddress == null || control._updatingFromText)
				return;
			control.UpdateTextboxes(ipAddress);
		}

		private void UpdateTextboxes(IPAddress ipAddress)
		{
			byte[] ipAddressBytes = ipAddress.GetAddressBytes();
			if (ipAddressBytes.Length != 4)
			{
				throw new ArgumentException("Invalid IP address: only IPv4 is supported.");
			}
			//Remove handler to avoid redundant binding updates during reinitialization.
			RemoveHandler(TextBox.TextChangedEvent, new TextChangedEventHandler(UserControl_TextChanged));
			_txtPart1.Text = ipAddressBytes[0].ToString(CultureInfo.InvariantCulture);
			_txtPart2.Text = ipAddressBytes[1].ToString(CultureInfo.InvariantCulture);
			_txtPart3.Text = ipAddressBytes[2].ToString(CultureInfo.InvariantCulture);
			_txtPart4.Text = ipAddressBytes[3].ToString(CultureInfo.InvariantCulture);
			AddHandler(TextBox.TextChangedEvent, new TextChangedEventHandler(UserControl_TextChanged));
		}

		/// <summary>
		/// Whether or not the user can edit the first part (textbox #1) of the IP address.
		/// </summary>
		public static readonly DependencyProperty CanEditPart1Property =
			DependencyProperty.Register("CanEditPart1",
										typeof(bool),
										typeof(IPAddressControl),
										new PropertyMetadata(true));

		public bool CanEditPart1 {
			get { return (bool)GetValue(CanEditPart1Property); }
			set { SetValue(CanEditPart1Property, value); }
		}

		/// <summary>
		/// Whether or not the user can edit the second part (textbox #2) of the IP address.
		/// </summary>
		public static readonly DependencyProperty CanEditPart2Property =
			DependencyProperty.Register("CanEditPart2",
										typeof(bool),
										typeof(IPAddressControl),
										new PropertyMetadata(true));

		public bool CanEditPart2 {
			get { return (bool)GetValue(CanEditPart2Property); }
			set { SetValue(CanEditPart2Property, value); }
		}

		/// <summary>
		/// Whether or not the user can edit the third part (textbox #3) of the IP address.
		/// </summary>
		public static readonly DependencyProperty CanEditPart3Property =
			DependencyProperty.Register("CanEditPart3",
										typeof(bool),
										typeof(IPAddressControl),
										new PropertyMetadata(true));

		public bool CanEditPart3 {
			get { return (bool)GetValue(CanEditPart3Property); }
			set { SetValue(CanEditPart3Property, value); }
		}

		/// <summary>
		/// Whether or not the user can edit the fourth part (textbox #4) of the IP address.
		/// </summary>
		public static readonly DependencyProperty CanEditPart4Property =
			DependencyProperty.Register("CanEditPart4",
										typeof(bool),
										typeof(IPAddressControl),
										new PropertyMetadata(true));

		public bool CanEditPart4 {
			get { return (bool)GetValue(CanEditPart4Property); }
			set { SetValue(CanEditPart4Property, value); }
		}

		#endregion


		public override string ToString()
		{
			return IPAddress.ToString();
		}


		#region Input Validation

		private static bool IsAllowedDigit(string text)
		{
			//Input is allowed if the given text can be parsed as a byte, on a textbox containing 0 to 3 digits.
			return TryParseDigit(text) != null;
		}

		private static byte? TryParseDigit(string text)
		{
			byte parsedByte;
			bool canParse = byte.TryParse(text, out parsedByte);
			if (!canParse)
				return null;
			return parsedByte;
		}

		#endregion
	}
}
