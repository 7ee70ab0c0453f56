using System;
using System.Runtime.InteropServices;

using CWBaseDefinitions;
using Jigfdt.Fdt100;


namespace CyleNor
{
	/// <summary>
	/// This class inherits from the class "CWCommDTM" and extends some methods and the
	/// consrtructor. This class is defined to support communication via a CWGateway.
    /// This class interacts with a special kind of DD-DataProviders.
	/// </summary>
	[ComVisible(true)]
	public abstract class CWGatewayDTM : CWCommDTM, IFdtCommunicationEvents, IDtmOnlineParameter
	{
		/// <summary>
		/// The Constructor initializes all local variables - 
        /// <strong>Do not change the contents of this method!</strong>
		/// </summary>
		public CWGatewayDTM() {}

		#region IFdt Implementation
		/// <summary>
		/// "SetCommunication is called by FdtContainer to allow
		/// DTM to get access to Comminterface."
		/// </summary>
		/// <param name="communication">IFdtCommunication interface of FdtContainer to access devices.</param>
		/// <returns>True, if parameter has been accepted, False if parameter not;</returns>
		protected override bool HandleIDtm_SetCommunication(IFdtCommunication communication)
		{
			bool retVal = false;
			if (communication != null)
			{
				// A null interface is refused and the stored communication interface is kept.
				FdtCommunication = (IFdtCommunication)communication;
				retVal = true;
			}
			return retVal;
		}
		#endregion
		#region IFDtCommunicationEvents Implementation
		/// <summary>
        /// <strong>OnConnectResponse is called by FdtContainer to response on any CommunicationChannel Connect Requests.</strong>
		/// </summary>
		/// <param name="invokeId">InvokeId for communication with a device. Used for reference to the request.</param>
		/// <param name="response">communication response package.</param>
		public void OnConnectResponse(string invokeId, string response)
		{
            ((CWBaseCommFDTCommEvents)CommModule).OnConnectResponse( invokeId, response);
		}

		/// <summary>
		/// <strong>OnTransactionResponse is called by FdtContainer to response on any Transaction Requests from the same channel.</strong>
		/// </summary>
		/// <param name="invokeId">InvokeId for communication with a device. Used for reference to the request.</param>
		/// <param name="response">Response package.</param>
		public void OnTransactionResponse(string invokeId, string response)
		{
            ((CWBaseCommFDTCommEvents)CommModule).OnTransactionResponse( invokeId, response);
        }

		/// <summary>
        /// <strong>OnDisconnectResponse is called by FdtContainer to response on any Disconnect Requests.</strong>
		/// </summary>
		/// <param name="invokeId">InvokeId for communication with a device. Used for reference to the request.</param>
		/// <param name="response">Response code, success or failed.</param>
		public void OnDisconnectResponse(string invokeId, string response)
		{
            ((CWBaseCommFDTCommEvents)CommModule).OnDisconnectResponse( invokeId, response);
		}

		/// <summary>
        /// <strong>OnAbort is called by FdtContainer to communicate a communication abort (since communication comes from DataProvider)</strong>
		/// </summary>
		/// <param name="communicationReference">communication refernce package from DataProvider, returned from Container on OnAbort event.</param>
		public void OnAbort(string communicationReference)
		{
            ((CWBaseCommFDTCommEvents)CommModule).OnAbort(communicationReference);
		}
		#endregion
		#region IDtmOnlineParameter Implementation

		/// <summary>
        /// Upload parameter from protocol adapter.
        /// </summary>
        /// <param name="invokeId">Invoke id for protocol adapter.</param>
		/// <param name="parameterPath">path string indentifying all parameter of the structure to be uploaded from device</param>
		/// <returns>True if successful, else False</returns>
        public bool UploadRequest(string invokeId, string parameterPath)
        {
            Tracer.TraceIn();
            bool request = false;
            try
            {
                // Requests are accepted only in these four states; in any other state the call
                // returns false without starting anything.
                if (CurrentState == FDT_STATE.ONLINE ||
                    CurrentState == FDT_STATE.ONLINE_VALIDATING ||
                    CurrentState == FDT_STATE.GOINGONLINE ||
                    CurrentState == FDT_STATE.COMMUNICATIONSET)
                {
                    // Locking is required here as there could be a thread which start a
                    // upload on this dataset
                    if (LockDataset() == true)
                    {
                        // Fire Online Event
                        Events.OnUploadStarted( invokeId );

                        // Do The Upload with status processing and Completing
                        try
                        {
                            request = CommModule.UploadRequest( invokeId, parameterPath );
                        }
                        finally
                        {
                            // When the request is refused or throws, a cancel event is fired and the
                            // lock is released. On success the lock stays held while the request runs.
                            if(!request)
                            {
                                Events.OnUploadCancelled( invokeId );
                                UnlockDataset();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.Exception(TRACE_MODULE.FDT,ex);
            }

			Tracer.TraceOut();
			return request;
		}

		/// <summary>
        /// Download parameter from protocol adapter.
        /// </summary>
        /// <param name="invokeId">Invoke id for protocol adapter.</param>
		/// <param name="parameterPath">path string indentifying all parameter of the structure to be dowloaded to device</param>
		/// <returns>True if successful, else False</returns>
		public bool DownloadRequest(string invokeId, string parameterPath)
		{
			Tracer.TraceIn();
		    bool request = false;

            try
            {
                if (CurrentState == FDT_STATE.ONLINE ||
                    CurrentState == FDT_STATE.ONLINE_VALIDATING ||
                    CurrentState == FDT_STATE.GOINGONLINE ||
                    CurrentState == FDT_STATE.COMMUNICATIONSET)
                {
                    // Locking is required here as there could be a thread which start a
                    // download on this dataset
                    if (LockDataset() == true)
                    {
                        // Fire Online Event
                        Events.OnDownloadStarted( invokeId );

                        // Do The Download with status processing and Completing
                        try
                        {
                            request = CommModule.DownloadRequest( invokeId, parameterPath );
                        }
                        finally
                        {
                            // Mirrors the upload path: on refusal the download is cancelled and the
                            // lock is released.
                            if(!request)
                            {
                                Events.OnDownloadCancelled( invokeId );
                                UnlockDataset();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.Exception(TRACE_MODULE.FDT, ex);
            }

		    Tracer.TraceOut();
		    return request;
		}

		/// <summary>
        /// "CancelAction is called by FdtContainer to cancel any request on CommunicationChannel"
		/// </summary>
        /// <param name="invokeId">InvokeId for communication with a protocol adapter. Used for reference to the request.</param>
		/// <returns>True if successful, else False</returns>
        public bool CancelAction( string invokeId )
        {
            Tracer.TraceIn();
            bool request = false;
            try
            {
                if (CurrentState == FDT_STATE.ONLINE ||
                    CurrentState == FDT_STATE.ONLINE_VALIDATING ||
                    CurrentState == FDT_STATE.GOINGONLINE ||
                    CurrentState == FDT_STATE.COMMUNICATIONSET)
                {
                    // Cancel off communication protocol adapter
                    request = CommModule.CancelAction( invokeId );
                }
            }
            catch (Exception ex)
            {
                Tracer.Exception(TRACE_MODULE.FDT,ex);
            }

            Tracer.TraceOut();
            return request;
        }

		#endregion

		/// <summary>
		/// Steps one DTM down a chain: dtmSystemTag becomes the first child under channelPath and
		/// channelPath that child's first channel path. False when there is no child or channel.
		/// </summary>
		protected bool GetChildChannelPath(ref string dtmSystemTag, ref string channelPath)
		{
			string[] children = null;
			if (!Topology.GetChildNodes(dtmSystemTag, channelPath, ref children) || children == null || children.Length == 0)
				return false;
			IDtmChannel child = Topology.GetDtmForSystemTag(children[0]) as IDtmChannel;
			try
			{
				IFdtChannelCollection channels = child == null ? null : child.GetChannels();
				if (channels == null || channels.Count == 0)
					return false;
				object first = 1;
				dtmSystemTag = children[0];
				channelPath = channels.get_Item(ref first).GetChannelPath();
				return true;
			}
			finally
			{
				Topology.ReleaseDtmForSystemTag(children[0]);
			}
		}
	}
}
