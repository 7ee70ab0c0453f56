using System;
using System.Windows.Forms ; 
using System.Runtime.InteropServices ; 

using Jigfdt.Fdt100;
using CWBaseDefinitions;

namespace CyleNor
{
    /// <summary>
    /// Base class for the device-specific derived class.<br/>
    /// It is derived from the following classes:<br/>
    /// <see cref="CWBaseDTM"/><br/>
    /// and implements the following fdt interfaces<br/>
    /// IFdtCommunicationEvents
    /// </summary>
    [ComVisible(true)]
    public abstract class CWDeviceDTM : CWBaseDTM, Jigfdt.Fdt100.IFdtCommunicationEvents, Jigfdt.Fdt100.IDtmOnlineParameter 
    {
        
        #region IFdtCommunication Implementation
        public CWDeviceDTM ()
            : base ()
        {
        }
        /// <summary>
        /// Overrides the base handler for a new communication interface. A null interface is
        /// rejected with false and leaves any previously stored FdtCommunication in place.
        /// </summary>
        protected override bool HandleIDtm_SetCommunication(Jigfdt.Fdt100.IFdtCommunication communication)
        {
            bool retVal = false;

            if (communication != null) 
            {
                // Only reached for a non-null interface, so FdtCommunication never becomes null
                // through this method.
                FdtCommunication = communication;
                retVal = true;
            }

            return retVal ; 
        }

        /// <summary>
        /// FDT-Method: Response to a previous connect request.<br/>
        /// Implementation calls OnConnectResponse method of communication module.
        /// </summary>
        /// <param name="invokeId">Response to this ID</param>
        /// <param name="response">Response document</param>
        public void OnConnectResponse(string invokeId, string response)
        {
            ((CWBaseCommFDTCommEvents)CommModule).OnConnectResponse(invokeId, response);
        }

        /// <summary>
        /// FDT-Method: Response to transaction request..<br/>
        /// Implementation calls OnTransactionResponse method of communication module.
        /// </summary>
        /// <param name="invokeId">Response to this ID</param>
        /// <param name="response">Response document</param>
        public void OnTransactionResponse(string invokeId, string response)
        {
            ((CWBaseCommFDTCommEvents)CommModule).OnTransactionResponse(invokeId, response);
        }

        /// <summary>
        /// FDT-Method: Response to a previous disconnect request.<br/>
        /// Implementation calls OnDisconnectResponse method of communication module.
        /// </summary>
        /// <param name="invokeId">Response to this ID</param>
        /// <param name="response">Response document</param>
        public void OnDisconnectResponse(string invokeId, string response)
        {
            ((CWBaseCommFDTCommEvents)CommModule).OnDisconnectResponse(invokeId, response);
        }

        /// <summary>
        /// FDT-Method: Communication abort request.<br/>
        /// Implementation calls OnAbort method of communication module.
        /// </summary>
        /// <param name="communicationReference">Reference to connected communication channels</param>
        public void OnAbort(string communicationReference)
        {
            ((CWBaseCommFDTCommEvents)CommModule).OnAbort(communicationReference);
        }

        #endregion

        #region OnlineParameters Implementation

        /// <summary>
        /// FDT-Method: Declaration of an upload request to the DTM.<br/>
        /// </summary>
        /// <param name="invokeId">The communication-specific information that represents the FDT-Frame-Header used by the process communication channel initiated by this method</param>
        /// <param name="parameterPath">XPath query of the parameter to be uploaded.</param>
        /// <returns>Confirmation whether the upload has definitly been started</returns>
        public bool UploadRequest(string invokeId, string parameterPath)
        {
            // Starts an upload only in ONLINE, ONLINE_VALIDATING, GOINGONLINE or COMMUNICATIONSET.
            // In any other state, or when the dataset cannot be locked, it returns false without
            // raising any event.
            Tracer.TraceIn();

            // Stays false unless the communication module accepts the request. An exception is
            // traced and also reported as false.
            bool bUploadStarted = false;
            try
            {
                //Check state machine
                if (CurrentState == FDT_STATE.ONLINE      ||
                    CurrentState == FDT_STATE.ONLINE_VALIDATING ||
                    CurrentState == FDT_STATE.GOINGONLINE || 
                    CurrentState == FDT_STATE.COMMUNICATIONSET) 
                {
                    //Lock the device dataset while upload
                    if (LockDataset())
                    { 
                        // Raised before the module is asked, so listeners see Started first and
                        // then, on refusal, Cancelled for the same invokeId.
                        Events.OnUploadStarted(invokeId);
                        try
                        {
                            bUploadStarted = CommModule.UploadRequest(invokeId, parameterPath);
                        }
                        finally
                        {
                            // If the module refuses, the lock taken above must be released here.
                            // Otherwise the dataset would stay locked with no upload running to end
                            // it.
                            if (!bUploadStarted)
                            {
                                //Unlock dataset
                                Events.OnUploadCancelled(invokeId);
                                // Cancelled is raised before unlocking, so listeners still see the
                                // locked dataset while handling it.
                                UnlockDataset();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are not passed back to the caller. They are traced under the FDT
                // module, and the method returns whatever bUploadStarted held.
                Tracer.Exception(TRACE_MODULE.FDT, ex);
            }

            Tracer.TraceOut();
            return bUploadStarted;
        }

        /// <summary>
        /// FDT-Method: Declaration of an download request to the DTM.<br/>
        /// </summary>
        /// <param name="invokeId">The communication-specific information that represents the FDT-Frame-Header used by the process communication channel initiated by this method</param>
        /// <param name="parameterPath">XPath query of the parameter to be downloaded.</param>
        /// <returns>Confirmation whether the download has definitely been started</returns>
        public bool DownloadRequest(string invokeId, string parameterPath)
        {
            // Same rules as UploadRequest: same accepted states, lock first, Started before the
            // request, and Cancelled plus unlock when the module refuses.
            Tracer.TraceIn();

            bool bDownloadStarted = false;
            try
            {
                //Check state machine
                if (CurrentState == FDT_STATE.ONLINE      ||
                    CurrentState == FDT_STATE.ONLINE_VALIDATING ||
                    CurrentState == FDT_STATE.GOINGONLINE || 
                    CurrentState == FDT_STATE.COMMUNICATIONSET) 
                {
                    //Lock the device dataset while download
                    if (LockDataset())
                    { 
                        Events.OnDownloadStarted(invokeId);
                        try
                        {
                            bDownloadStarted = CommModule.DownloadRequest(invokeId, parameterPath);
                        }
                        finally
                        {
                            // A refused download must release the lock. No other path in this method
                            // unlocks it.
                            if (!bDownloadStarted)
                            {
                                //Unlock dataset
                                Events.OnDownloadCancelled(invokeId);
                                UnlockDataset();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Traced and swallowed. The caller sees false unless the module had already
                // accepted.
                Tracer.Exception(TRACE_MODULE.FDT, ex);
            }
            
            Tracer.TraceOut();
            return bDownloadStarted;
        }

        /// <summary>
        /// FDT-Method: Declaration of an cancel the current action to the DTM.<br/>
        /// </summary>
        /// <param name="invokeId">The communication-specific information that represents the FDT-Frame-Header used by the process communication channel initiated by this method</param>
        /// <returns>Confirmation whether the cancel was received</returns>
        public bool CancelAction(string invokeId)
        {
            // Accepts a cancel only in the same four states as upload and download. It takes no
            // lock and raises no event itself, and the result is whatever the communication module
            // returns.
            Tracer.TraceIn();

            bool bCancelling = false;
            try
            {
                //Check state machine
                if (CurrentState == FDT_STATE.ONLINE      ||
                    CurrentState == FDT_STATE.ONLINE_VALIDATING ||
                    CurrentState == FDT_STATE.GOINGONLINE || 
                    CurrentState == FDT_STATE.COMMUNICATIONSET) 
                {
                    // The invokeId is passed unchanged, so it must match the id given to the
                    // earlier UploadRequest or DownloadRequest.
                    bCancelling = CommModule.CancelAction(invokeId);
                }
            }
            catch (Exception ex)
            {
                // An exception is traced, and the cancel is reported as not received.
                Tracer.Exception(TRACE_MODULE.FDT, ex);
            }
            
            Tracer.TraceOut();
            return bCancelling;
        }
        #endregion
      
    }
}
