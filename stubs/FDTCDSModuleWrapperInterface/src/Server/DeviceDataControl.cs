// Stands in for the CDS module server's presentation object (its ActiveX control): a WinForms control showing the
// device's data held by the business object, refreshed when the data change (after an upload).
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace FDTCDSModuleWrapperInterface.Server
{
	[ComVisible(true)]
	[Guid("5E2A9C71-3B84-4D0F-9A16-C7E08B2F4D35")]
	[ProgId(CDSBusinessObject.PresentationProgId)]
	public class DeviceDataControl : UserControl, ICDSPresentationObject, ICDSPresentationObject2
	{
		private readonly TextBox _data = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical, Font = new Font(FontFamily.GenericMonospace, 9f) };
		private CDSBusinessObject _bo;

		public DeviceDataControl()
		{
			Controls.Add(_data);
		}

		/// <summary>The text shown.</summary>
		public string DataText => _data.Text;

		public void Init(ICDSBusinessObject businessObject, ICDSPOWrapper wrapper, ref string invokeId)
		{
			_bo = businessObject as CDSBusinessObject;
			if (_bo != null)
			{
				_bo.DataChanged += OnDataChanged;
				_data.Text = _bo.Describe();
			}
		}

		private void OnDataChanged()
		{
			if (IsHandleCreated)
				BeginInvoke((Action)delegate { _data.Text = _bo.Describe(); });
		}

		public int ReleaseRequest(IAsyncStatus status)
		{
			if (_bo != null)
				_bo.DataChanged -= OnDataChanged;
			status.SetResult(enumAsyncResult.RESULT_DTM_OK);
			status.SetStatus(enumAsyncStatus.StatusDtmAccept);
			return 0;
		}

		/// <summary>The data are shown read-only in any case.</summary>
		public void SetReadOnly(bool readOnly)
		{
		}
	}
}
