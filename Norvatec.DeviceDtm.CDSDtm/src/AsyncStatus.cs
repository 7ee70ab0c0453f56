/*
 * Tracks one asynchronous operation: its progress value and text, result, status, and request and
 * response strings, and reports changes to an IAsyncStatusCallback. SetProgress and
 * SetProgressText mark progress as visible and push OnProgress at once. SetStatus with a finished,
 * aborted or error status latches m_Finished, sends one last progress update if progress was being
 * shown, then calls OnAsyncEvent. The callback is cleared after its first OnAsyncEvent, so it gets
 * at most one. Status changes take _lockObject, while the progress setters do not.
 */
using System;

using CyleNor;
using FDTCDSModuleWrapperInterface;


namespace Norvatec.DeviceDtm.CDSDtm
{
	/// <summary>
	/// Summary description for AsyncStatus.
	/// </summary>
	internal class AsyncStatus : IDisposable, ICommTransaction, IAsyncStatus
	{
		private bool				m_Disposed;

		private string				m_ProgressText = "";
		private enumAsyncResult		m_Result;
		private enumAsyncStatus		m_Status;
		private bool				m_Finished;
		private int					m_Progress = 0;

		private string				m_RequestData = "";
		private string				m_ResponseData = "";

		private bool				m_ProgressVisible;
		private IAsyncStatusCallback m_Callback;

		private readonly object      _lockObject = new object();
		private ASYNCSTATUSTYPE		m_StatusType;
		private string				m_InvokeId = "";

		public AsyncStatus(IAsyncStatusCallback callback)
		{
			m_Callback = callback;
		}
		public AsyncStatus(IAsyncStatusCallback callback, string invokeid, ASYNCSTATUSTYPE statustype)
		{
			m_Callback = callback;
			m_InvokeId = invokeid;
			m_StatusType = statustype;
		}

		#region IDisposable Members

		~AsyncStatus()
		{ 
			try
			{
				this.Dispose(false);
			}
			catch
			{}
		}

		public void Dispose()
		{
			// The flag makes repeated Dispose calls no-ops; the finalizer path changes no state.
			if(!m_Disposed)
			{
				if(this.Dispose(true))
				{
					System.GC.SuppressFinalize(this);
				}
				m_Disposed = true;
			}
		}

		private bool Dispose(bool disposing)
		{
			bool bReturn = false;


			if(disposing)
			{
				try
				{
					lock(_lockObject)
					{
						// Marks the operation finished without notifying the callback, so later
						// SetStatus calls are ignored.
						m_Status = enumAsyncStatus.ASYNC_STATUS_FINISHED;
						m_Finished = true;
						if (m_ProgressVisible)
						{
							m_ProgressVisible = false;
						}
					}
					
					bReturn = true;
				}
				catch
				{
				}
			}
			else
			{
				bReturn = true;
			}

			return bReturn;
		}

		#endregion


		#region private methods

		private void UpdateProgress()
		{
			// Fires while running, or once finished with progress hidden. Example: after
			// SetStatus(ASYNC_STATUS_FINISHED) it reports OnProgress(p, text, false), but a later
			// SetProgress sets visible again and is skipped.
			if(!m_Finished || !m_ProgressVisible)
			{
				// The local copy keeps the null check and the call on the same reference if
				// SetStatus clears m_Callback in between.
				IAsyncStatusCallback callback = m_Callback;

				if(callback != null)
				{
					callback.OnProgress(m_Progress, m_ProgressText, m_ProgressVisible);
				}
			}
		}

		#endregion

		public string InvokeId
		{
			get{return m_InvokeId;}
		}
		public ASYNCSTATUSTYPE StatusType
		{
			get{return m_StatusType;}
		}
		#region IAsyncStatus Members

		public int GetProgress()
		{
			return m_Progress;
		}

		public string GetProgressText()
		{
			return m_ProgressText;
		}

		public enumAsyncResult GetResult()
		{
			return m_Result;
		}

		public enumAsyncStatus GetStatus()
		{
			return m_Status;
		}

		public void SetProgress(int aProgress)
		{
			m_Progress = aProgress;
			m_ProgressVisible = true;
			UpdateProgress();
		}

		public void SetProgressText(ref string aProgressText)
		{
			m_ProgressText = aProgressText;
			m_ProgressVisible = true;
			UpdateProgress();
		}

		public void SetResult(enumAsyncResult aAsyncResult)
		{
			m_Result = aAsyncResult;
		}

		public void SetStatus(enumAsyncStatus aStatus)
		{
			IAsyncStatusCallback callback = null;

			bool finishedprogress = false;

			lock(_lockObject)
			{
				// Once finished, further statuses are dropped and no callback is fired.
				if(!m_Finished)
				{
					m_Status = aStatus;
					switch(m_Status)
					{
						case enumAsyncStatus.ASYNC_STATUS_FINISHED:
						case enumAsyncStatus.ASYNC_STATUS_ABORTED:
						case enumAsyncStatus.ASYNC_STATUS_ERROR:
							m_Finished = true;
							if (m_ProgressVisible)
							{
								m_ProgressVisible = false;
								finishedprogress = true;
							}
							break;
					}

					callback = m_Callback;
				}
			}

			// Callbacks run outside the lock, so a callback can call back into this object without
			// blocking.
			if (finishedprogress)
				UpdateProgress();

			if(callback != null)
			{
				callback.OnAsyncEvent(this);
				// Clearing the callback also stops any later OnProgress calls.
				m_Callback = null;
			}
		}

		#endregion

		#region ICommTransaction Members

		public void GetRequestData(out string requestdata)
		{
			requestdata = m_RequestData;
		}

		public void GetResponseData(out string responsedata)
		{
			responsedata = m_ResponseData;
		}

		public void SetRequestData(ref string aRequestdata)
		{
			m_RequestData = aRequestdata;
		}

		public void SetResponseData(ref string aResponsedata)
		{
			m_ResponseData = aResponsedata;
		}

		#endregion
	}
}
