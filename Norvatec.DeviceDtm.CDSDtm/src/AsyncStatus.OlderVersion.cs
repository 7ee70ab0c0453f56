using System;
using System.Runtime.InteropServices;
using FDTCDSModuleWrapperInterface;


namespace Norvatec.DeviceDtm.CDSDtm
{
	/// <summary>
	/// ASYNCSTATUSTYPE values.
	/// </summary>
	public enum ASYNCSTATUSTYPE
	{
	UNKNOWN,
	CONNECTREQUEST,
	DISCONNECTREQUEST,
	TRANSACTIONREQUEST
	}

#if ASYNCSTATUS_OLD // other version of the class; AsyncStatus.cs is the one the DTM uses, only the enum above is built
	/// <summary>
	/// AsyncStatus Class.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	internal class AsyncStatus: IAsyncStatus, IDisposable
	{
		private enumAsyncStatus m_Status = enumAsyncStatus.AsyncStatus_Idle;
		private int m_Progress = 0;
		private string m_Text = "";
		private bool m_Visible = false;
		private IAsyncStatusCallback m_Callback;

		/// <summary>
		/// Constructor.
		/// </summary>
		internal AsyncStatus( IAsyncStatusCallback callback )
		{
			m_Callback = callback;
		}

		/// <summary>
		/// Dispose all references to allow GC to clean up.
		/// </summary>
		public void Dispose()
		{
			m_Callback = null;
		}

		/// <summary>
		/// Target of IAsyncStatus.GetProgress();
		/// </summary>
		/// <returns>Progress</returns>
		public int GetProgress()
		{
			return m_Progress;
		}

		/// <summary>
		/// Target of IAsyncStatus.GetStatus.
		/// </summary>
		/// <returns>enumAsyncStatus: Current status</returns>
		public enumAsyncStatus GetStatus()
		{
			return m_Status;
		}

		/// <summary>
		/// Target of IAsyncStatus.GetText.
		/// </summary>
		/// <returns>Text-based information about the current status.</returns>
		public string GetText()
		{
			return m_Text;
		}

		/// <summary>
		/// Target of IAsyncStatus.IsVisible.
		/// </summary>
		/// <returns>True if the progress bar can be shown, false if not.</returns>
		public bool IsVisible()
		{
			return m_Visible;
		}

		/// <summary>
		/// Updates the status member variable to hold exactly one STATUS information.
		///	This method also calls OnAsyncEvent if the status ist invoked the the first time (e.g. from IDLE to FAILED).
		/// </summary>
		/// <param name="status"></param>
		internal void SetStatus( enumAsyncStatus status )
		{
			switch (m_Status)
			{
				case enumAsyncStatus.AsyncStatus_Idle:
					// change status to any new stati
					if (status != enumAsyncStatus.AsyncStatus_Idle)
					{
						m_Status = status;
						m_Callback.OnAsyncEvent(this);
					}
					break;

				case enumAsyncStatus.AsyncStatus_Progress:
					// change status from PROGRESS to any other status
					if (status != enumAsyncStatus.AsyncStatus_Progress)
					{
						m_Status = status;
						m_Callback.OnAsyncEvent(this);
					}
					break;

				// if any other status is set, don't change it anymore
				default:
					break;
			}
		}
		/// <summary>
		/// Base-method to change AsyncStatus properties.
		/// </summary>
		/// <param name="progress">Sets a new value for the progress bar.</param>
		/// <param name="text">Sets a new value for the status text field.</param>
		/// <param name="visible">Sets the visibility of the progress bar.</param>
		internal void OnProgress(int progress, string text, bool visible)
		{
			m_Status = enumAsyncStatus.AsyncStatus_Progress;

			// change progress if has higher value than last reported
			if (progress>m_Progress)
				m_Progress = progress>100 ? 100 : progress;

			// change text if set
			if (text != "")
				m_Text = text;

			// change visibility if changed
			if (visible != m_Visible)
				m_Visible = visible;
		}
	}
#endif
}
