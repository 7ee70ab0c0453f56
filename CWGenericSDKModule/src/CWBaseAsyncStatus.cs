/*
 * Holds the data of one asynchronous SDK operation and reports when it ends. Setting Status to
 * finished or canceled reports the stored Result as a success, and setting it to error reports it
 * as a failure. The report goes through the callback given at construction or, when that is null,
 * through the overridable OnAsyncResult hook.
 */
using SDKTYPELIBLib;

namespace CWGenericSDKModule
{
	/// <summary>
	/// Generic implementation of SDKTYPELIBLib.ISDKAsyncStatus 
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CWBaseAsyncStatus : SDKTYPELIBLib.ISDKAsyncStatus
	{
		#region members
		object _WorkerData;
		object _Result;
		object _OwnerData;
		string _ErrorInformation = "";
		SDKTYPELIBLib.enumSDKAsyncStatus _enStatus = SDKTYPELIBLib.enumSDKAsyncStatus.iASYNC_FINISHED;
		int _AsnycObjectID;
		IXPAsyncStatusCallback _Callback = null;
		#endregion members

		#region construction/release
		public CWBaseAsyncStatus(int AsyncObjectID, IXPAsyncStatusCallback pCallback)
		{
			_AsnycObjectID = AsyncObjectID;
			_Callback = pCallback;
		}
		/// <summary>
		/// After the callback is cleared here, later finished, canceled or error statuses are
		/// reported through OnAsyncResult instead.
		/// </summary>
		public virtual void Release()
		{
			_Callback = null;
		}
		protected virtual void OnAsyncResult(int AsyncObjectID, object Value, bool bSuccess)
		{
		}
		#endregion construction/release

		#region implementation of interface SDKTYPELIBLib.ISDKAsyncStatus

		public object WorkerData
		{
			get
			{
				return _WorkerData;
			}
			set
			{
				_WorkerData = value;
			}
		}
		public object Result
		{
			get
			{
				return _Result;
			}
			set
			{
				_Result = value;
			}
		}
		public object OwnerData
		{
			get
			{
				return _OwnerData;
			}
			set
			{
				_OwnerData = value;
			}
		}
		public string ErrorInformation
		{
			get
			{
				return _ErrorInformation;
			}
			set
			{
				_ErrorInformation = value;
			}
		}
		public SDKTYPELIBLib.enumSDKAsyncStatus Status
		{
			get
			{
				return _enStatus;
			}
			set
			{
				_enStatus = value;
				// Result is read at this moment, so it must be set before Status; any other status
				// value is only stored.
				if (_enStatus == SDKTYPELIBLib.enumSDKAsyncStatus.iASYNC_FINISHED ||
					_enStatus == SDKTYPELIBLib.enumSDKAsyncStatus.iASYNC_CANCELED )
				{
					if ( _Callback != null )
						_Callback.OnAsyncResult(_AsnycObjectID, _Result, true);
					else
						OnAsyncResult(_AsnycObjectID, _Result, true);
				}
				else if (_enStatus == SDKTYPELIBLib.enumSDKAsyncStatus.iASYNC_ERROR)
				{
					if (_Callback != null)
						_Callback.OnAsyncResult(_AsnycObjectID, _Result, false);
					else
						OnAsyncResult(_AsnycObjectID, _Result, false);
				}
			}
		}
		#endregion
	}
}
