/*
 * Implements the FDT communication side of a DTM: it sends connect, disconnect and transaction
 * requests through an IFdtCommunication and receives their answers through the
 * IFdtCommunicationEvents methods. Transactions are grouped into TransactionBlocks that wait in
 * five priority queues. PerformNextJob makes one block current at a time and sends its
 * transactions one per call, with no more than Configuration.MaxPendingJobs outstanding; each
 * transaction response triggers the next call. Connect responses move the module from
 * COMMUNICATIONSET through GOINGONLINE to ONLINE_VALIDATING or ONLINE, and a subclass-supplied
 * validation block runs before any postponed upload or download. Disconnects, aborts and failed
 * connects end every sent, running and waiting job through ClearAllJobs, and all outstanding
 * requests are looked up by lowercased invoke id.
 */
using System;
namespace CyleNor {
    using System.Collections;
    using CWBaseDefinitions;
    using Jigfdt.Fdt100;

    

    /// <summary>
    /// Subclasses supply the validation, upload and download transactions. The class is also the
    /// default ITransactionCallback for blocks it builds itself, and its callback members here are
    /// empty, so those blocks get no per-transaction handling unless a subclass overrides them.
    /// </summary>
    public abstract class CWBaseCommFDTCommEvents : CWBaseComm, IFdtCommunicationEvents, ITransactionCallback {
        /// <summary>
        /// Outgoing interface stored by SetCommunication; every connect, disconnect and transaction
        /// request is sent through it, so it has to be set before the first request.
        /// </summary>
        private IFdtCommunication _FdtCommunication;

        
        /// <summary>
        /// Transactions already sent and still waiting for a reply, keyed by lowercased invoke id.
        /// Its SyncRoot is also the lock that guards the waiting-block table, the priority queues
        /// and the current block, so code that touches any of these takes this lock.
        /// </summary>
        private Hashtable _PendingTransactions;
	    /// <summary>
	    /// Blocks that have been accepted but not started, keyed by the block invoke id exactly as
	    /// given. This table decides whether a block still exists: cancelling removes it here while
	    /// its id stays in a priority queue, and GetNextTransactionBlock then skips that id.
	    /// </summary>
	    private Hashtable _htWaitingTransactionBlocks;
        /// <summary>
        /// Five FIFO queues holding block invoke ids only, indexed by the block priority cast to
        /// uint; GetNextTransactionBlock searches index 0 first.
        /// </summary>
        private System.Collections.Queue[] _queueWaitingTransactionBlocks;
        /// <summary>
        /// For each queue, the number of blocks it may hand out in a row before the next queue gets
        /// one turn; the constructor sets 3 and SetPriorityQueueLimit changes it.
        /// </summary>
        private uint[] _PriorityQueueLimit;
        /// <summary>
        /// Blocks taken from each queue since that queue's counter was last reset by
        /// GetNextTransactionBlock.
        /// </summary>
        private uint[] _PriorityCounter;
        /// <summary>
        /// The only block whose transactions are being sent; null when none. PerformNextJob
        /// replaces it only after its transaction queue is empty and the block has been retired.
        /// </summary>
        private TransactionBlock _CurrentTransactionBlock;
        /// <summary>
        /// When true, TriggerNextJob queues PerformNextJob on the Asynchronizer instead of running
        /// it on the caller's thread.
        /// </summary>
        private bool _bAsyncMode = true;
        /// <summary>
        /// Connect requests sent and not yet answered, keyed by lowercased invoke id; the stored
        /// info's Channel tells OnConnectResponse whether a channel or the DTM itself asked.
        /// </summary>
        private Hashtable _PendingConnectRequests;
        /// <summary>
        /// Only channel-invoked disconnects are stored here. The DTM's own disconnects are not,
        /// which is how OnDisconnectResponse tells the two apart.
        /// </summary>
        private Hashtable _PendingDisconnectRequests;
        /// <summary>
        /// Set just before a DTM-side connect request goes out. Whichever runs first,
        /// OnConnectResponse or the sending method after the call returns, sets GOINGONLINE and
        /// clears the flag. A response delivered during the ConnectRequest call is therefore not
        /// followed by a late GOINGONLINE that would overwrite ONLINE.
        /// </summary>
        private bool _bCheckDirectResponse;
        /// <summary>
        /// Created only in async mode and disposed by ReleaseComponents.
        /// </summary>
        private Asynchronizer _Asynchronizer;
        private delegate bool DelegatePerformNextJob(int nRecursionLevel);
        private delegate bool DelegateDisconnectRequest();
        /// <summary>
        /// Bound to PerformNextJob for the Asynchronizer; null when not in async mode or after
        /// ReleaseComponents.
        /// </summary>
        private DelegatePerformNextJob _AsyncPerformNextJob;
        /// <summary>
        /// Bound to DisconnectRequest in both modes, because PerformNextJob uses it when a
        /// validation block fails.
        /// </summary>
        private DelegateDisconnectRequest _AsyncDisconnectRequest;
        /// <summary>
        /// Re-entry guard for PerformNextJob. A top-level call at level 0 finds 0, raises it to 1,
        /// and its own recursive call at level 1 passes (1 &lt;= 1) and raises it to 2. A fresh
        /// PerformNextJob(0) reached on the same thread through a callback while the count is 1 or
        /// more fails the check and returns false without doing anything.
        /// </summary>
        private int _PerformNextJobRecursionLevel;

        /// <summary>
        /// The subclass fills TValidation and may replace TCallback. A false return means no
        /// validation block is built, and PerformValidation then returns null.
        /// </summary>
        protected abstract bool GetValidationTransactions(ref TransactionQueue TValidation, ref ITransactionCallback TCallback);
        /// <summary>
        /// The subclass fills TUpload and may replace TCallback. There is no return value, so
        /// PerformUpload always builds a block; an empty one is marked FINISHED at once by
        /// TransactionRequest.
        /// </summary>
        protected abstract void GetUploadTransactions(ref TransactionQueue TUpload, ref ITransactionCallback TCallback);
        /// <summary>
        /// Same contract as GetUploadTransactions, used by PerformDownload for the download block.
        /// </summary>
        protected abstract void GetDownloadTransactions(ref TransactionQueue TDownload, ref ITransactionCallback TCallback);

        /// <summary>
        /// bAsyncMode selects whether the job loop runs through an Asynchronizer or directly on the
        /// caller's thread.
        /// </summary>
        public CWBaseCommFDTCommEvents(bool bAsyncMode)
        {
            _FdtCommunication = null;
            _PendingTransactions = new Hashtable();
            _PendingConnectRequests = new Hashtable();
            _PendingDisconnectRequests = new Hashtable();
            _queueWaitingTransactionBlocks = new Queue[5];
           _PriorityQueueLimit = new uint[5];
           _PriorityCounter = new uint[5];
           // Each of the five priority levels starts with an empty queue, a limit of 3 blocks in a
           // row and a zero counter.
           for (int i = 0; i < 5; i++) {
                _queueWaitingTransactionBlocks[i] = new Queue(); 
                _PriorityQueueLimit[i] = 3; 
                _PriorityCounter[i] = 0; 
            }
           _htWaitingTransactionBlocks = new Hashtable();
           _CurrentTransactionBlock = null;
           _bAsyncMode = bAsyncMode;
           // Only async mode needs the Asynchronizer and the PerformNextJob delegate;
           // TriggerNextJob calls PerformNextJob directly otherwise.
           if (_bAsyncMode) {
                _Asynchronizer = new Asynchronizer();
                _AsyncPerformNextJob = new DelegatePerformNextJob(this.PerformNextJob);
            }
           // Created in both modes, because the validation-failure path in PerformNextJob hands it
           // to ThreadUtil.FireAndForget.
           _AsyncDisconnectRequest = new DelegateDisconnectRequest(this.DisconnectRequest);
           _PerformNextJobRecursionLevel = 0;
        }
	

        #region Internal Membember  ********************************************************************
        /// <summary>
        /// Stores the interface every outgoing request uses; nothing is sent until it is set.
        /// </summary>
        internal sealed override void SetCommunication(IFdtCommunication fdtCommunication) {
            this._FdtCommunication = fdtCommunication; 
        }

        /// <summary>
        /// Runs the base release first, then disposes the Asynchronizer and drops the async job
        /// delegate so no further jobs are queued through it.
        /// </summary>
        internal sealed override void ReleaseComponents() {
            base.ReleaseComponents();
            if (this._Asynchronizer != null) {
                this._Asynchronizer.Dispose();
                this._Asynchronizer = null;
                this._AsyncPerformNextJob = null;
            }
        }
        #endregion
        #region IFdtCommunicationEvents interface methods  *********************************************
        /// <summary>
        /// Handles the answer to a connect request sent by ConnectRequest. A DTM-side connect moves
        /// the module to ONLINE_VALIDATING or ONLINE and starts validation or job processing. A
        /// failed connect returns it to COMMUNICATIONSET and fails all jobs. A channel-side connect
        /// is passed back to that channel.
        /// </summary>
        public void OnConnectResponse(string invokeId, string response) {
     
            if (Tracer.IsEnabled) {
                Tracer.TraceIn();
                Tracer.Trace(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.AVERAGED, response);
            }
            bool bRes = false;
            // Pending tables store lowercased ids, so the incoming id is lowercased before lookup;
            // an id that is not pending is ignored without tracing.
            invokeId = invokeId.ToLower();
            try {
                if (_PendingConnectRequests.Contains(invokeId)) {
                    BaseTransactionInfo TInfo = (BaseTransactionInfo)_PendingConnectRequests[invokeId];
                    _PendingConnectRequests.Remove(invokeId);
                    TInfo.FieldbusFrameResponse = response;
                    // A null Channel marks the request as the DTM's own connect, made by
                    // ConnectRequest(string) or the non-channel branch of
                    // ConnectRequest(BaseTransactionInfo).
                    if (TInfo.Channel == null) { // ConnectRequest by DTM 
                        // The flag is still set only when this response arrives before the sending
                        // method has processed the return value, so GOINGONLINE is applied here
                        // and the sender then leaves the state alone.
                        if (this._bCheckDirectResponse) {
                            this.DTMModule.SetState(FDT_STATE.GOINGONLINE);
                            this._bCheckDirectResponse = false;
                        }
                        // A response in any other state is only traced; processing continues.
                        if (this.DTMModule.CurrentState != FDT_STATE.GOINGONLINE && Tracer.IsEnabled) {
                            Tracer.Error(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "Got connect response in state " + this.DTMModule.CurrentState.ToString());
                        }
                        string sComRef = "";
                        bRes = XMLConverter.ConvertIFdtCommunicationEvent_OnConnectResponse(response, ref sComRef);
                        // The && short-circuits, so the subclass hook runs only when the converter
                        // accepted the response and extracted the communication reference.
                        bRes = bRes && HandleIFdtCommunicationEvent_OnConnectResponse(TInfo);

                        if (bRes) {
                            SetCommunicationReference = sComRef;
                            // With online validation configured, the module stays in
                            // ONLINE_VALIDATING until the validation block finishes in
                            // PerformNextJob.
                            if (DTMModule.Configuration.OnlineValidationState) { // Validation pending
                                this.DTMModule.SetState(FDT_STATE.ONLINE_VALIDATING);
                                // If release of communication was signalled meanwhile, the
                                // connection is closed instead of being validated.
                                if (!this.DTMModule.ReleaseCommSignaled) {
                                    // PerformValidation returns null when the subclass supplies no
                                    // validation; TransactionRequest then returns false, and no
                                    // validation block is queued.
                                    TransactionRequest(this.PerformValidation());
                                }
                                else {
                                    DisconnectRequest();
                                }
                            }
                            else { // Communication Set
                                DTMModule.SetState(FDT_STATE.ONLINE);
                                // A pending release request is honoured right after going online.
                                if (this.DTMModule.ReleaseCommSignaled) {
                                    DisconnectRequest();
                                }
                            }
                            // Starts processing any blocks that were queued while the connection
                            // was being set up.
                            TriggerNextJob();
                        } 
                        else {
                            // On failure the module returns to COMMUNICATIONSET. Any postponed
                            // upload or download is reported as failed, a pending release is
                            // confirmed to the module, and every queued or running job is failed
                            // with NO_CONNECTION.
                            DTMModule.SetState(FDT_STATE.COMMUNICATIONSET);
                            CancelUpDownload();
                            if (this.DTMModule.ReleaseCommSignaled) {
                                DTMModule.OnPreparedToReleaseCommunication();
                            }
                            ClearAllJobs(COMMUNICATION_ERROR.NO_CONNECTION);
                        }
                    }
                    else { // Connect was invoked by channel
                        // Channel-invoked connects change no DTM state here; the channel handles
                        // the result itself.
                        TInfo.Channel.OnConnectResponse(TInfo);
                    }
                }
            } catch (Exception ex) {
                // Exceptions are traced and swallowed, so the caller of this event never sees them
                // and TraceOut still runs.
                Tracer.Exception(TRACE_MODULE.FDT, ex);
            }
            Tracer.TraceOut();
        }

        /// <summary>
        /// Handles the answer to a disconnect request. Channel-invoked disconnects are passed back
        /// to their channel. Any other disconnect is treated as the DTM's own, which on success
        /// ends all jobs and returns the module to COMMUNICATIONSET.
        /// </summary>
        public void OnDisconnectResponse(string invokeId,string response) {
            if (Tracer.IsEnabled) {
                Tracer.TraceIn();
                Tracer.Trace(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, response);
            }
            bool bRes = false;
            if (invokeId != null) {
                invokeId = invokeId.ToLower();
            }
            try {
                BaseTransactionInfo TInfo = null;
                if (_PendingDisconnectRequests.Contains(invokeId)) {
                    TInfo = (BaseTransactionInfo)_PendingDisconnectRequests[invokeId];
                    _PendingDisconnectRequests.Remove(invokeId);
                    TInfo.FieldbusFrameResponse = response;
                }
                // No stored info means the request came from DisconnectRequest(string), which
                // never records its invoke id.
                if (TInfo == null) {    // This Transaction was invoked by DTM -> handle response in base
                    try {
                        if (this.DTMModule.CurrentState != FDT_STATE.GOINGOFFLINE) {
                            Tracer.Error(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "Got connect response in state " + this.DTMModule.CurrentState.ToString());
                        }
                        bool bSuccess = XMLConverter.ConvertIFdtCommunicationEvent_OnDisconnectResponse(response);
                        // The default hook returns the converter's success flag unchanged;
                        // subclasses can override the decision.
                        bRes = this.HandleIFdtCommunicationEvent_OnDisconnectResponse(bSuccess, response);
                        // Success order: fail postponed up/downloads, fail every job with
                        // NO_CONNECTION, drop the communication reference, enter COMMUNICATIONSET,
                        // then confirm a pending release to the module.
                        if (bRes) {
                            CancelUpDownload();
                            ClearAllJobs(COMMUNICATION_ERROR.NO_CONNECTION);
                            SetCommunicationReference = "";
                            DTMModule.SetState(FDT_STATE.COMMUNICATIONSET);
                            if (DTMModule.ReleaseCommSignaled) {
                                DTMModule.OnPreparedToReleaseCommunication();
                            }
                        } 
                        else {
                            // A failed disconnect puts the module back in ONLINE, whatever state
                            // it was in before.
                            DTMModule.SetState(FDT_STATE.ONLINE);
                        }
                    } catch (Exception ex) {
                        Tracer.Exception(TRACE_MODULE.FDT, ex);
                    }     
                }
                else if (TInfo.Channel != null) { // This Transaction was invoked by Channel -> handle response in channel
                    TInfo.Channel.OnDisconnectResponse(TInfo);
                }
            }
            catch(Exception ex) {
                Tracer.Exception(TRACE_MODULE.FDT, ex);
            }     
            Tracer.TraceOut();
        }

        /// <summary>
        /// Handles the answer to one sent transaction. It updates the owning block's counters,
        /// calls the block's callback, marks the block FINISHED when its last transaction has been
        /// answered, and then runs the job loop again.
        /// </summary>
        public void OnTransactionResponse(string invokeId, string response) {
            if (Tracer.IsEnabled) {
                Tracer.TraceIn();
                Tracer.Trace(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "TransactionResponse: " + invokeId);
                Tracer.Trace(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.AVERAGED, response);
            }
            invokeId = invokeId.ToLower();
            BaseTransactionInfo TInfo = null;
            // The entry is removed under the lock, so a repeated response with the same id finds
            // nothing and goes to the else branch.
            lock (_PendingTransactions.SyncRoot)  { 
                if (_PendingTransactions.Contains(invokeId)) { 
                    TInfo = (BaseTransactionInfo)_PendingTransactions[invokeId];
                    _PendingTransactions.Remove(invokeId);
                }
            }
            if (TInfo != null) {
                TInfo.FieldbusFrameResponse = response;
                // The converter runs before the callback, so the callback receives the already
                // converted response data.
                XMLConverter.ConvertIFdtCommunicationEvent_OnTransactionResponse(TInfo);
                // The pending and finished counts change under the same lock that PerformNextJob
                // uses when it increments the pending count on send.
                lock (_PendingTransactions.SyncRoot) {
                    TInfo.TBlock.SetPendingTransactions--;
                    TInfo.TBlock.SetFinishedTransactions++;
                }
                // The callback runs before the FINISHED check, so it sees the incremented finished
                // count but the block's previous state.
                TInfo.TBlock.Callback.OnTransactionResponse(TInfo);
                // Example: in a block of 3 transactions, the third response raises
                // FinishedTransactions to 3, which equals NumberOfTransactions, so the block
                // becomes FINISHED. That is the state a WAIT_UNTIL_FINISHED block needs before
                // PerformNextJob retires it.
                if (TInfo.TBlock.FinishedTransactions == TInfo.TBlock.NumberOfTransactions) {
                    TInfo.TBlock.SetCurrentState = TBLOCK_STATE.FINISHED;
                    if (Tracer.IsEnabled) Tracer.Trace(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "Setting BlockState [Id:" + TInfo.TBlock.InvokeId + "] [NewState:" + TInfo.TBlock.CurrentState + "]");
                }
                // A pending slot has just been freed, so the loop can send the next transaction or
                // retire the finished block.
                TriggerNextJob();
            }
            else {
                if (Tracer.IsEnabled) {
                    Tracer.Error(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "TransactionInfo lost in CWBaseComm");
                }
                // The job loop is also run for an unknown id.
                TriggerNextJob();
            }
            Tracer.TraceOut();
        }

        /// <summary>
        /// Handles the parent's abort of the connection. In every state the module is set to
        /// COMMUNICATIONSET, reported offline, loses its communication reference, and has all jobs
        /// failed with ABORT.
        /// </summary>
        public void OnAbort(string communicationReference) {
            Tracer.TraceIn();
            try {
                // An abort outside the four connected or transitional states is only traced; the
                // reset below still happens.
                if (DTMModule.CurrentState != FDT_STATE.ONLINE && DTMModule.CurrentState != FDT_STATE.ONLINE_VALIDATING && DTMModule.CurrentState != FDT_STATE.GOINGONLINE && DTMModule.CurrentState != FDT_STATE.GOINGOFFLINE) {
                    Tracer.Error(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "Got abort in wrong state " + this.DTMModule.CurrentState.ToString());
                }
                if (Tracer.IsEnabled) {
                    Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "Abort received for CommRef: " + communicationReference);
                }
                this.HandleIFdtCommunicationEvent_OnAbort(communicationReference);
                DTMModule.SetState(FDT_STATE.COMMUNICATIONSET);
                DTMModule.Events.OnOnlineStateChanged(false);
                SetCommunicationReference = "";
                ClearAllJobs(COMMUNICATION_ERROR.ABORT);
            } catch (Exception ex) {
                Tracer.Exception(TRACE_MODULE.FDT, ex);
            }
            Tracer.TraceOut();
        }

        /// <summary>
        /// Default subclass hooks. Abort and connect accept unconditionally; disconnect passes the
        /// converter's result through.
        /// </summary>
        protected virtual bool HandleIFdtCommunicationEvent_OnAbort(string response) {return true;}
        protected virtual bool HandleIFdtCommunicationEvent_OnConnectResponse(BaseTransactionInfo TInfo) {return true;}
        protected virtual bool HandleIFdtCommunicationEvent_OnDisconnectResponse(bool bSuccess, string response) {return bSuccess;}
        #endregion
        #region CWBaseComm overrides  ******************************************************************
        /// <summary>
        /// The DTM's own connect, using the connect frame built by the XML converter.
        /// </summary>
        public sealed override bool ConnectRequest() {
            return this.ConnectRequest(XMLConverter.ConnectRequest()); 
        }

        /// <summary>
        /// Closes the DTM's own connection. When PerformTransactionsOnDisconnect is set and
        /// TriggerNextJob reports work, the disconnect is not sent here. It is left to
        /// TriggerNextJob, which sends it once ReleaseCommSignaled is set and no blocks wait and no
        /// transactions are pending.
        /// </summary>
        public sealed override bool DisconnectRequest() {
            bool bSuccess = true; 
            if (!this.Configuration.PerformTransactionsOnDisconnect) {
                bSuccess = DisconnectRequest(XMLConverter.DisconnectRequest()); 
            }
            else {
                // In async mode TriggerNextJob always returns true, so this branch always defers.
                // In sync mode it defers only when PerformNextJob actually sent a transaction.
                if (!TriggerNextJob()) {
                    bSuccess = DisconnectRequest(XMLConverter.DisconnectRequest());
                }
                else {
                    bSuccess = true;
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// Sends a channel's disconnect and records it so OnDisconnectResponse can hand the answer
        /// back to the channel. Without a channel it sends nothing and returns false.
        /// </summary>
        public sealed override bool DisconnectRequest(BaseTransactionInfo TInfo) {
            bool bSuccess = false;
            lock (this) {
                if (TInfo.Channel != null) { // A registered channel invoked the request
                    // Hashtable.Add throws on an invoke id that is already pending, and that
                    // exception leaves this method.
                    _PendingDisconnectRequests.Add(TInfo.InvokeID.ToLower(), TInfo);
                    try {
                        bSuccess = this._FdtCommunication.DisconnectRequest(TInfo.InvokeID.ToLower(), TInfo.FieldbusFrameRequest);
                    }
                    catch (Exception ex) {
                        Tracer.Exception(TRACE_MODULE.FDT, "Exception in DisconnectRequest call to parent DTM", ex);
                        bSuccess = false;
                    }
                }
            }
            return bSuccess; 
        }

        /// <summary>
        /// Sends the DTM's own connect with a fresh GUID invoke id. It sends only in
        /// COMMUNICATIONSET and returns false in any other state or without a module. On acceptance
        /// the module moves to GOINGONLINE unless the response has already arrived.
        /// </summary>
        internal virtual bool ConnectRequest(string FieldbusFrame) {
            Tracer.TraceIn();
            bool bSuccess = false;
            if (DTMModule != null && DTMModule.CurrentState == FDT_STATE.COMMUNICATIONSET) {
                // Must be set before the call, because the parent may deliver OnConnectResponse
                // before ConnectRequest returns.
                this._bCheckDirectResponse = true;
                string invokeId = System.Guid.NewGuid().ToString().ToLower();
                _PendingConnectRequests.Add(invokeId, new BaseTransactionInfo(invokeId, FieldbusFrame));
                if (Tracer.IsEnabled) {
                    Tracer.Trace(TRACE_MODULE.FDT | TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "Sending ConnectRequest: " + invokeId);
                    Tracer.Trace(TRACE_MODULE.FDT | TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.AVERAGED, FieldbusFrame);
                }
                try {
                    // The DTM module, cast to IFdtCommunicationEvents, is passed as the receiver
                    // of the connect events.
                    bSuccess = this._FdtCommunication.ConnectRequest((IFdtCommunicationEvents)this.DTMModule, invokeId, XMLConverter.ProtocolId(), FieldbusFrame);
                } catch (Exception ex) {
                    Tracer.Exception(TRACE_MODULE.FDT, "Exception in ConnectRequest call to parent DTM", ex);
                    bSuccess = false;
                }
                // A rejected or throwing request has its pending entry removed, so no response is
                // expected for it.
                if (!bSuccess) {
                    if (Tracer.IsEnabled) {
                        Tracer.Trace(TRACE_MODULE.FDT | TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.AVERAGED, "ConnectRequest rejected" + invokeId);
                    }
                    _PendingConnectRequests.Remove(invokeId);
                }
                // Still set means no response arrived during the call, so the state change happens
                // here instead of in OnConnectResponse.
                if (bSuccess && this._bCheckDirectResponse) {
                    this._bCheckDirectResponse = false;
                    DTMModule.SetState(FDT_STATE.GOINGONLINE);
                }
            }
            Tracer.TraceOut();
            return bSuccess;
        }

        /// <summary>
        /// Connects using the caller's invoke id and frame. A channel's request is sent in any
        /// module state. A request without a channel is treated as the DTM's own connect and is
        /// sent only in COMMUNICATIONSET; otherwise the method returns false without sending.
        /// </summary>
        public override bool ConnectRequest(BaseTransactionInfo TInfo) {
            bool bSuccess = false;
            if (DTMModule != null) {
                // This channel path does not touch _bCheckDirectResponse or the module state; the
                // channel handles the response.
                if (TInfo.Channel != null) { // A registered channel invoked the request
                    _PendingConnectRequests.Add(TInfo.InvokeID.ToLower(), TInfo);
                    if (Tracer.IsEnabled) {
                        Tracer.Trace(TRACE_MODULE.FDT | TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "Sending ConnectRequest: " + TInfo.InvokeID.ToLower());
                        Tracer.Trace(TRACE_MODULE.FDT | TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.AVERAGED, TInfo.FieldbusFrameRequest);
                    }
                    try {
                        bSuccess = this._FdtCommunication.ConnectRequest((IFdtCommunicationEvents)this.DTMModule, TInfo.InvokeID.ToLower(), XMLConverter.ProtocolId(), TInfo.FieldbusFrameRequest);
                    } catch (Exception ex) {
                        Tracer.Exception(TRACE_MODULE.FDT, "Exception in ConnectRequest call to parent DTM", ex);
                        bSuccess = false;
                    }
                }
                else if (DTMModule.CurrentState == FDT_STATE.COMMUNICATIONSET) { // We must first setup connection ourselves in this case
                    this._bCheckDirectResponse = true;
                    _PendingConnectRequests.Add(TInfo.InvokeID.ToLower(), TInfo);
                    if (Tracer.IsEnabled) {
                        Tracer.Trace(TRACE_MODULE.FDT | TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "Sending ConnectRequest: " + TInfo.InvokeID.ToLower());
                        Tracer.Trace(TRACE_MODULE.FDT | TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.AVERAGED, TInfo.FieldbusFrameRequest);
                    }
                    try {
                       bSuccess = this._FdtCommunication.ConnectRequest((IFdtCommunicationEvents)this.DTMModule, TInfo.InvokeID.ToLower(), XMLConverter.ProtocolId(), TInfo.FieldbusFrameRequest);
                    } catch (Exception ex) {
                        Tracer.Exception(TRACE_MODULE.FDT, "Exception in ConnectRequest call to parent DTM", ex);
                        bSuccess = false;
                    }
                    if (!bSuccess) {
                        if (Tracer.IsEnabled) {
                            Tracer.Trace(TRACE_MODULE.FDT | TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "ConnectRequest rejected" + TInfo.InvokeID.ToLower());
                        }
                        _PendingConnectRequests.Remove(TInfo.InvokeID.ToLower());
                    }
                    if (bSuccess && this._bCheckDirectResponse) {
                        this._bCheckDirectResponse = false;
                        DTMModule.SetState(FDT_STATE.GOINGONLINE);
                    }
                }
            }
            return bSuccess;
        }
        
        /// <summary>
        /// Sends the DTM's own disconnect, only from ONLINE or ONLINE_VALIDATING; in other states
        /// it returns false without sending. The module is put into GOINGOFFLINE before the call
        /// and set back to ONLINE if the parent rejects it.
        /// </summary>
        internal bool DisconnectRequest(string FieldbusFrame) {
            bool bSuccess = false;
            lock (this) {
                if (DTMModule.CurrentState == FDT_STATE.ONLINE || DTMModule.CurrentState == FDT_STATE.ONLINE_VALIDATING) {
                    if (DTMModule.CurrentState == FDT_STATE.ONLINE || DTMModule.CurrentState == FDT_STATE.ONLINE_VALIDATING) {
                        DTMModule.SetState(FDT_STATE.GOINGOFFLINE);
                    }
                    // The id is not stored in _PendingDisconnectRequests, so OnDisconnectResponse
                    // treats the answer as DTM-invoked.
                    string invokeId = System.Guid.NewGuid().ToString().ToLower();
                    if (Tracer.IsEnabled) {
                        Tracer.Trace(TRACE_MODULE.FDT | TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "Sending DisconnectRequest: " + invokeId);
                        Tracer.Trace(TRACE_MODULE.FDT | TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.AVERAGED, FieldbusFrame);
                    }
                    try {
                        bSuccess = this._FdtCommunication.DisconnectRequest(invokeId, FieldbusFrame);
                    } catch (Exception ex) {
                        Tracer.Exception(TRACE_MODULE.FDT, "Exception in DisconnectRequest call to parent DTM", ex);
                        bSuccess = false;
                    }
                    if (!bSuccess) {
                        if (Tracer.IsEnabled) {
                            Tracer.Trace(TRACE_MODULE.FDT | TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "ConnectRequest rejected" + invokeId);
                        }
                        // After a rejection the state becomes ONLINE even when the disconnect
                        // started from ONLINE_VALIDATING.
                        if (DTMModule.CurrentState == FDT_STATE.GOINGOFFLINE) {
                            DTMModule.SetState(FDT_STATE.ONLINE);
                        }
                    }
                }
            }
            return bSuccess;
        }
        #endregion
        #region DTM method handlers  *******************************************************************

        /// <summary>
        /// Builds the validation block at HIGH priority with VALIDATE type, a fresh GUID id and an
        /// empty progress label. The callback defaults to this object unless the subclass replaces
        /// it. Returns null when GetValidationTransactions returns false.
        /// </summary>
        private TransactionBlock PerformValidation() {
            Tracer.TraceIn();
            ITransactionCallback TCallback = this;
            TransactionQueue TValidation = new TransactionQueue();
            TransactionBlock TBlock = null;
            if (GetValidationTransactions(ref TValidation, ref TCallback)) {
                TBlock = new TransactionBlock(TValidation,
                                              TCallback,
                                              TRANSACTION_TYPE.VALIDATE,
                                              TRANSACTION_PRIORITY.HIGH,
                                              TBLOCK_ATTRIBUTES.NOTHING,
                                              System.Guid.NewGuid().ToString(),
                                              "");
            }
            Tracer.TraceOut();
            return TBlock;
        }

        /// <summary>
        /// Starts or postpones a download depending on the module state. The request's invoke id
        /// becomes the block id, so a later cancel or finished event uses the same id.
        /// </summary>
        protected override bool HandleIDtmOnlineParameter_DownloadRequest(string invokeId, string parameterPath) {
            bool bSuccess = true;
            switch (DTMModule.CurrentState) {
            // Remembers the id and connects. The id is cleared again if the connect is not sent,
            // so no stale request is picked up later.
            case FDT_STATE.COMMUNICATIONSET: // Not online, we must first go online 
                this.DownloadRequestInvokeId = invokeId;
                bSuccess = ConnectRequest(); 
                if (!bSuccess) {
                    this.DownloadRequestInvokeId = "";
                }
                break;
            // While connecting or validating, only the id is kept. When the validation block
            // succeeds, PerformNextJob starts the download from it.
            case FDT_STATE.GOINGONLINE:
            case FDT_STATE.ONLINE_VALIDATING:
                this.DownloadRequestInvokeId = invokeId; // Postpone download till we are online
                break;
            // Already online: the download block is queued at once.
            case FDT_STATE.ONLINE:
                TransactionRequest(this.PerformDownload(invokeId));
               
                break;
            // Any other state, for example GOINGOFFLINE, refuses the request.
            default:
                bSuccess = false;
                break;
            }
            return bSuccess;
        }

        /// <summary>
        /// Wraps the subclass's download transactions in a HIGHEST-priority DOWNLOAD block labelled
        /// "Download", reusing the request's invoke id as the block id.
        /// </summary>
        private TransactionBlock PerformDownload(string invokeId) {
            Tracer.TraceIn(); 
            ITransactionCallback TCallback = this;
            TransactionQueue TDownload = new TransactionQueue();
            GetDownloadTransactions(ref TDownload, ref TCallback);
            TransactionBlock TBlock = new TransactionBlock(TDownload,
                                                  TCallback,
                                                  TRANSACTION_TYPE.DOWNLOAD,
                                                  TRANSACTION_PRIORITY.HIGHEST,
                                                  TBLOCK_ATTRIBUTES.NOTHING,
                                                  invokeId, 
                                                  "Download");
            Tracer.TraceOut();
            return TBlock;
        }
    
        /// <summary>
        /// Same state rules as the download handler, using UploadRequestInvokeId and an UPLOAD
        /// block.
        /// </summary>
        protected override bool HandleIDtmOnlineParameter_UploadRequest(string invokeId, string parameterPath) {
            bool bSuccess = true;
            switch (DTMModule.CurrentState) {
            case FDT_STATE.COMMUNICATIONSET: // Not online, we must first go online 
                this.UploadRequestInvokeId = invokeId;
                bSuccess = ConnectRequest(); 
                if (!bSuccess) {
                    this.UploadRequestInvokeId = ""; 
                }
                break;
            case FDT_STATE.GOINGONLINE:
            case FDT_STATE.ONLINE_VALIDATING:
                this.UploadRequestInvokeId = invokeId; // Postpone upload till we are online
                break;
            case FDT_STATE.ONLINE:
                TransactionRequest(this.PerformUpload(invokeId));
                break;
            default:
                bSuccess = false;
                break;
            }
            return bSuccess;
        }

        /// <summary>
        /// Wraps the subclass's upload transactions in a HIGHEST-priority UPLOAD block labelled
        /// "Upload", reusing the request's invoke id as the block id.
        /// </summary>
        private TransactionBlock PerformUpload(string invokeId) {
            Tracer.TraceIn(); 
            ITransactionCallback TCallback = this;
            TransactionQueue TUpload = new TransactionQueue();
            GetUploadTransactions(ref TUpload, ref TCallback);
            TransactionBlock TBlock = new TransactionBlock(TUpload,
                                                  TCallback,
                                                  TRANSACTION_TYPE.UPLOAD,
                                                  TRANSACTION_PRIORITY.HIGHEST,
                                                  TBLOCK_ATTRIBUTES.NOTHING,
                                                  invokeId, 
                                                  "Upload");
            Tracer.TraceOut();
            return TBlock;
        }

        
        /// <summary>
        /// Cancels the block with the given id. The current block is marked failed and CANCELLED
        /// and loses its unsent transactions; transactions already sent stay pending. A waiting
        /// block is marked failed and CANCELLED and dropped from the waiting table. Returns false
        /// if neither matches.
        /// </summary>
        protected override bool HandleIDtmOnlineParameter_CancelAction(string invokeId) {
            bool bSuccess = false;
            TransactionBlock TBlock;
            lock (this._PendingTransactions.SyncRoot) {
                // The current block is checked first, and the else means a waiting block is looked
                // at only when the current one does not match.
                if (_CurrentTransactionBlock != null && _CurrentTransactionBlock.InvokeId == invokeId) {
                    _CurrentTransactionBlock.BlockResult = BLOCK_RESULT.FALSE;
                    _CurrentTransactionBlock.SetCurrentState = TBLOCK_STATE.CANCELLED;
                    // With its queue empty, PerformNextJob retires the block on a later pass and
                    // reports the failed result.
                    _CurrentTransactionBlock.Transactions.Clear();
                    bSuccess = true;
                } 
                else {
                    if (_htWaitingTransactionBlocks.Contains(invokeId)) {
                        TBlock = (TransactionBlock)_htWaitingTransactionBlocks[invokeId];
                        TBlock.BlockResult = BLOCK_RESULT.FALSE;
                        TBlock.SetCurrentState = TBLOCK_STATE.CANCELLED;
                        // Only the table entry is removed; the id left in the priority queue is
                        // skipped when GetNextTransactionBlock dequeues it.
                        _htWaitingTransactionBlocks.Remove(invokeId);
                        bSuccess = true;
                    }
                }
            }
            return bSuccess;
        }
        #endregion
	#region TransactionRequests  *******************************************************************
		/// <summary>
		/// Convenience overloads wrap one transaction in a queue. Unless the caller says otherwise
		/// they use NORMAL priority, STANDARD type, a new GUID block id, this object as callback
		/// and a null progress label.
		/// </summary>
		public override bool TransactionRequest(BaseTransactionInfo TransInfo) {
			return TransactionRequest(new TransactionQueue(TransInfo), this, TRANSACTION_PRIORITY.NORMAL, TRANSACTION_TYPE.STANDARD, System.Guid.NewGuid().ToString(), null);
		}
		public override bool TransactionRequest(BaseTransactionInfo TransInfo, ITransactionCallback pCallback) {
			return TransactionRequest(new TransactionQueue(TransInfo), pCallback, TRANSACTION_PRIORITY.NORMAL, TRANSACTION_TYPE.STANDARD, System.Guid.NewGuid().ToString(), null);
		}
		public override bool TransactionRequest(BaseTransactionInfo TransInfo, ITransactionCallback pCallback, TRANSACTION_PRIORITY nPriority){
			return TransactionRequest(new TransactionQueue(TransInfo), pCallback, nPriority, TRANSACTION_TYPE.STANDARD, System.Guid.NewGuid().ToString(), null);
		}

        public override bool TransactionRequest(BaseTransactionInfo TInfo, TRANSACTION_PRIORITY nPriority) {
            return TransactionRequest(new TransactionQueue(TInfo), this, nPriority, TRANSACTION_TYPE.STANDARD, System.Guid.NewGuid().ToString(), null);
        }

        /// <summary>
        /// Queue-based overload: NORMAL priority and this object as callback, with the caller's
        /// type, block id and label.
        /// </summary>
        public override bool TransactionRequest(TransactionQueue TInfos, TRANSACTION_TYPE type, string invokeId, string strProgressLabel) {
            return TransactionRequest(TInfos, this, TRANSACTION_PRIORITY.NORMAL, type, invokeId, strProgressLabel);
        }

        /// <summary>
        /// Wraps the queue in a block without attributes and hands it to the block overload.
        /// </summary>
        public override bool TransactionRequest(TransactionQueue TInfos, ITransactionCallback pCallback, TRANSACTION_PRIORITY nPriority, TRANSACTION_TYPE type, string invokeId, string strProgressLabel) {
            return TransactionRequest(new TransactionBlock(TInfos, pCallback, type, nPriority, TBLOCK_ATTRIBUTES.NOTHING, invokeId, strProgressLabel));
        }

       
        /// <summary>
        /// Accepts a block if one is given and TransactionRequestAllowed agrees. It registers the
        /// block, connects first if the module is in COMMUNICATIONSET, and queues the block by
        /// priority. A validation block may instead become current directly. The job loop is then
        /// triggered. Returns false when the block is refused or the connect could not be sent.
        /// </summary>
        public override bool TransactionRequest(TransactionBlock TBlock) {
            bool bSuccess = TBlock != null && TransactionRequestAllowed();
            if (bSuccess) {
                lock (this._PendingTransactions.SyncRoot) {
                    if (Tracer.IsEnabled) Tracer.Trace(TRACE_MODULE.JOB, TRACE_LEVEL.ALWAYS, "Adding new TBlock [Id:" + TBlock.InvokeId + "]");
                    // A duplicate block invoke id makes Hashtable.Add throw ArgumentException to
                    // the caller.
                    _htWaitingTransactionBlocks.Add(TBlock.InvokeId, TBlock);
                    // An empty block is FINISHED straight away but is still queued, so
                    // PerformNextJob retires it and fires its finished event like any other block.
                    if (TBlock.Transactions.Count > 0) {
                        TBlock.SetCurrentState = TBLOCK_STATE.WAITING;
                    }
                    else {
                        TBlock.SetCurrentState = TBLOCK_STATE.FINISHED;
                    }
                    if (Tracer.IsEnabled) Tracer.Trace(TRACE_MODULE.JOB, TRACE_LEVEL.ALWAYS, "Setting BlockState [Id:" + TBlock.InvokeId + "] [NewState:" + TBlock.CurrentState + "]");
                    // Reaching here in COMMUNICATIONSET means TransactionRequestAllowed found
                    // DirectConnect off, so the block itself starts the connection.
                    if (DTMModule.CurrentState == FDT_STATE.COMMUNICATIONSET) {
                        bSuccess = ConnectRequest();
                    }
                    if (bSuccess) { 
                        // We only interleave validation transactions with normal transactions
                        // These have highest priority, but for some reasons might occur later 
                        if (DTMModule.CurrentState == FDT_STATE.ONLINE_VALIDATING &&
                            TBlock.Type == TRANSACTION_TYPE.VALIDATE && _CurrentTransactionBlock == null) { 
                            _htWaitingTransactionBlocks.Remove(TBlock.InvokeId);
                            _CurrentTransactionBlock = TBlock;
                        }   
                        else { 
                            // The priority value is used directly as the queue index, so it must
                            // fall within 0 to 4.
                            _queueWaitingTransactionBlocks[(uint)TBlock.Priority].Enqueue(TBlock.InvokeId);
                        }
                    }  
                    else {
                        // When the connect could not be sent, the block is unregistered again and
                        // the caller gets false.
                        _htWaitingTransactionBlocks.Remove(TBlock.InvokeId);
                    }
                }
                // Runs after the lock is released, for accepted and refused blocks alike.
                TriggerNextJob();
            }
			return bSuccess;
		}

        /// <summary>
        /// Removes a waiting block with the given id and marks it CANCELLED. If the current block
        /// has that id, it is marked failed and its unsent transactions are dropped; its state is
        /// not changed here. Both checks run, and true means at least one matched.
        /// </summary>
        public override bool TransactionBlockCancel(string invokeId) {
            bool bSuccess = false;
            TransactionBlock TBlock;
            lock (this._PendingTransactions.SyncRoot) {
                if (_htWaitingTransactionBlocks.Contains(invokeId)) {
                    TBlock = (TransactionBlock)_htWaitingTransactionBlocks[invokeId];
                    TBlock.SetCurrentState = TBLOCK_STATE.CANCELLED;
                    if (Tracer.IsEnabled) Tracer.Trace(TRACE_MODULE.JOB, TRACE_LEVEL.ALWAYS, "Setting BlockState [Id:" + TBlock.InvokeId + "] [NewState:" + TBlock.CurrentState + "]");
                    _htWaitingTransactionBlocks.Remove(invokeId);
                    bSuccess = true;
                }
                // Transactions of the current block that were already sent stay in
                // _PendingTransactions until answered.
                if (_CurrentTransactionBlock != null && _CurrentTransactionBlock.InvokeId == invokeId) {
                    _CurrentTransactionBlock.BlockResult = BLOCK_RESULT.FALSE;
                    _CurrentTransactionBlock.Transactions.Clear();
                    bSuccess = true;
                }
            }
            return bSuccess;
		}

        /// <summary>
        /// Sets the per-queue limits in order, starting at queue 0; values past the fifth are
        /// ignored, and queues without a value keep their limit. Example: SetPriorityQueueLimit(1,
        /// 10) sets queue 0 to 1 and queue 1 to 10 and leaves queues 2 to 4 unchanged.
        /// </summary>
        public void SetPriorityQueueLimit(params uint[] iPriorityQueueMaximum) {
            int i = 0;
            foreach(uint iMax in iPriorityQueueMaximum) {
                if (i < 5) {
                    _PriorityQueueLimit[i] = iMax;
                    ++i;
                }
            }
        }

        /// <summary>
        /// Moves the job loop on, or closes the connection when release has been signalled and
        /// nothing waits or is pending. Returns true in async mode once the job is queued, and in
        /// sync mode only when PerformNextJob sent a transaction.
        /// </summary>
        private bool TriggerNextJob() {
            bool bNextJob = false;
            Tracer.TraceIn();
            // Only waiting blocks and sent transactions are counted; a current block with unsent
            // transactions does not hold back the disconnect.
            if (DTMModule.ReleaseCommSignaled && this._htWaitingTransactionBlocks.Count == 0 && this._PendingTransactions.Count == 0 ) {
                DisconnectRequest(XMLConverter.DisconnectRequest());
            }
            else {
                if (this._bAsyncMode) {
                    object[] args = new object[1];
                    // Each asynchronous run starts at recursion level 0, so it is checked against
                    // _PerformNextJobRecursionLevel like any top-level call.
                    args[0] = 0; // start with level 0 recursion
                    _Asynchronizer.BeginInvoke(this._AsyncPerformNextJob, args);
                    bNextJob = true;
                }
                else {
                    bNextJob = PerformNextJob(0);
                }
            }
            Tracer.TraceOut();
            return bNextJob;
        }

        /// <summary>
        /// New blocks are refused while release is signalled. Otherwise they are accepted while
        /// online, validating or going online, and in COMMUNICATIONSET only when DirectConnect is
        /// off and the module is not already releasing communication.
        /// </summary>
        private bool TransactionRequestAllowed() {
            bool bSuccess = false;
            if (DTMModule != null && !DTMModule.ReleaseCommSignaled) { // We are allowed to accept new request 
                if ( DTMModule.CurrentState == FDT_STATE.ONLINE || 
                     DTMModule.CurrentState == FDT_STATE.ONLINE_VALIDATING || 
                     DTMModule.CurrentState == FDT_STATE.GOINGONLINE ||
                     ( !Configuration.DirectConnect && !DTMModule.ReleasingComm && DTMModule.CurrentState == FDT_STATE.COMMUNICATIONSET)) {
                    bSuccess = true;
                }
            }  
            
            return bSuccess;
        }

        /// <summary>
        /// Picks the next waiting block, searching from queue nPriority downward and removing it
        /// from the waiting table. A queue that has handed out its limit of blocks in a row must
        /// first let the next queue deliver one. Example with limit 3: queue 0 holds A to E and
        /// queue 2 holds X. Calls return A, B, C; then queue 0's counter is 3, so it resets, queue
        /// 1 is empty and queue 2 yields X; then D follows.
        /// </summary>
        private TransactionBlock GetNextTransactionBlock(uint nPriority) {
            Tracer.TraceIn();
            TransactionBlock TBlock = null;
            bool bPriorityIncreased = false;
            // Index 5 ends the recursion with null.
            if (nPriority < 5) {
                // The limit is reached: the counter resets and the lower queues get one turn. If
                // they are all empty, the loop below still serves this queue.
                if (this._PriorityQueueLimit[nPriority] >= 0 && this._PriorityCounter[nPriority] >= this._PriorityQueueLimit[nPriority]) {
                    this._PriorityCounter[nPriority] = 0;
                    TBlock = GetNextTransactionBlock(nPriority + 1);
                    bPriorityIncreased = true;
                }
                if (TBlock == null) {
                    // Ids whose block was cancelled are dropped until a live block is found or the
                    // queue is empty.
                    while (this._queueWaitingTransactionBlocks[nPriority].Count > 0) { // check while because this TBlock may be cancelled in between
                        String invokeId = (string)_queueWaitingTransactionBlocks[nPriority].Dequeue();
                        if (_htWaitingTransactionBlocks.Contains(invokeId)) {
                            TBlock = (TransactionBlock)this._htWaitingTransactionBlocks[invokeId];
                            this._htWaitingTransactionBlocks.Remove(invokeId);
                            this._PriorityCounter[nPriority]++;
                            break;  // If we found an entry we can exit the while loop
                        }
                    }
                }
                // When this queue was empty and the lower queues were not already searched above,
                // they are searched now.
                if (TBlock == null && !bPriorityIncreased) { // No Job found in this priority queue -> search on next lower prio-queue
                    TBlock = GetNextTransactionBlock(nPriority + 1);
                }
            }
            Tracer.TraceOut();
            return TBlock;
        }

        /// <summary>
        /// One pass of the job loop: within the pending limit it either sends the current block's
        /// next transaction or retires a block whose queue is empty and takes up the next one.
        /// Retiring a block makes it recurse at nLevel + 1, so one pass can send a transaction from
        /// the following block. Returns true only when a transaction was accepted by the parent.
        /// </summary>
        private bool PerformNextJob(int nLevel) {
            Tracer.TraceIn();
            if (Tracer.IsEnabled) Tracer.Trace(TRACE_MODULE.JOB, TRACE_LEVEL.ALWAYS, "Entering PerformNextJob [Level:" + nLevel + "]");
            bool bSuccess = false;
            bool bMaxPendingJobReached = true;
            bool bNoMoreJobs = false;
            bool bDoReconnect = false;
            // lock(this) serializes passes from different threads; the level check covers re-entry
            // on the same thread, which the reentrant lock lets through.
            lock(this) {        
                if (this._PerformNextJobRecursionLevel <= nLevel) {
                    ++this._PerformNextJobRecursionLevel;
                    // First find out if we already reach the maximum number of pending transactions
                    lock (this._PendingTransactions.SyncRoot) {
                        // Example: with MaxPendingJobs 2 and two transactions unanswered, this
                        // pass sends nothing; the next OnTransactionResponse frees a slot and
                        // triggers another pass.
                        bMaxPendingJobReached = (this._PendingTransactions.Count >= this.Configuration.MaxPendingJobs);
                    }
                    if (!bMaxPendingJobReached) { 
                        BaseTransactionInfo TInfoNew = null;
                        // Transactions are sent only in ONLINE and ONLINE_VALIDATING; in other
                        // states blocks just wait.
                        if ((DTMModule.CurrentState == FDT_STATE.ONLINE || DTMModule.CurrentState == FDT_STATE.ONLINE_VALIDATING)) {
                            lock (this._PendingTransactions.SyncRoot) {
                                // A new block is taken only when no block is current, so blocks
                                // never interleave their transactions.
                                if (_CurrentTransactionBlock == null) {
                                    if (Tracer.IsEnabled) Tracer.Trace(TRACE_MODULE.JOB, TRACE_LEVEL.ALWAYS, "CurrentBlock is NULL -> Searching for new TBlock");
                                    _CurrentTransactionBlock = GetNextTransactionBlock(0);
                                    if (_CurrentTransactionBlock != null) {
                                        if (Tracer.IsEnabled) Tracer.Trace(TRACE_MODULE.JOB, TRACE_LEVEL.ALWAYS, "Found new TBlock [Id:" + _CurrentTransactionBlock.InvokeId + "]");
                                        _CurrentTransactionBlock.SetCurrentState = TBLOCK_STATE.RUNNING;
                                        if (Tracer.IsEnabled) Tracer.Trace(TRACE_MODULE.JOB, TRACE_LEVEL.ALWAYS, "Setting BlockState [Id:" + _CurrentTransactionBlock.InvokeId + "] [NewState:" + _CurrentTransactionBlock.CurrentState + "]");
                                    }
                                }
                                if (_CurrentTransactionBlock != null) {
                                    if (_CurrentTransactionBlock.Transactions.Count > 0) { // There are jobs in the current block
                                        if (Tracer.IsEnabled) Tracer.Trace(TRACE_MODULE.JOB, TRACE_LEVEL.ALWAYS, "JobQueue of TBlock is NOT empty [BlockId:" + _CurrentTransactionBlock.InvokeId + "]");
                                        if (Tracer.IsEnabled) Tracer.Trace(TRACE_MODULE.JOB, TRACE_LEVEL.ALWAYS, "Dequeuing next job [BlockId:" + _CurrentTransactionBlock.InvokeId + "]"); 
                                        TInfoNew = (BaseTransactionInfo)_CurrentTransactionBlock.Transactions.Dequeue();
                                        if (_CurrentTransactionBlock.ShowProgress) {
                                            // Progress counts transactions taken from the queue,
                                            // not answered ones. Example: a block of 4 after its
                                            // first dequeue has 3 left, giving (4 - 3) * 100 / 4 =
                                            // 25; after its last dequeue it reports 100.
                                            DTMModule.Events.OnProgress(_CurrentTransactionBlock.ProgressLabel, (short)(((_CurrentTransactionBlock.NumberOfTransactions - _CurrentTransactionBlock.Transactions.Count) * 100) / _CurrentTransactionBlock.NumberOfTransactions), true);
                                        }
                                        bSuccess = (TInfoNew != null);
                                    } 
                                    else if (_CurrentTransactionBlock.Attributes != TBLOCK_ATTRIBUTES.WAIT_UNTIL_FINISHED ||
                                            _CurrentTransactionBlock.CurrentState == TBLOCK_STATE.FINISHED) {
                                        // The block is retired once its queue is empty, unless it
                                        // carries WAIT_UNTIL_FINISHED, in which case it is retired
                                        // only after OnTransactionResponse has marked it FINISHED.
                                        if (Tracer.IsEnabled) Tracer.Trace(TRACE_MODULE.JOB, TRACE_LEVEL.ALWAYS, "JobQueue of TBlock is empty [BlockId:" + _CurrentTransactionBlock.InvokeId + "] [Type:" + _CurrentTransactionBlock.Type.ToString() + "]");
                                        // ZOMBIE marks a retired block; the current block is
                                        // cleared or replaced in the switch below.
                                        _CurrentTransactionBlock.SetCurrentState = TBLOCK_STATE.ZOMBIE;
                                        if (Tracer.IsEnabled) Tracer.Trace(TRACE_MODULE.JOB, TRACE_LEVEL.ALWAYS, "Setting BlockState [Id:" + _CurrentTransactionBlock.InvokeId + "] [NewState:" + _CurrentTransactionBlock.CurrentState + "]");
                                        if (_CurrentTransactionBlock.ShowProgress) {
                                            DTMModule.Events.OnProgress(_CurrentTransactionBlock.ProgressLabel, 100, false);
                                        }
                                        // Download and upload blocks report their result under the
                                        // block id; a result other than TRUE or FALSE fires no
                                        // event.
                                        switch (_CurrentTransactionBlock.Type) {
                                        case TRANSACTION_TYPE.DOWNLOAD:
                                            switch (_CurrentTransactionBlock.BlockResult) {
                                            case BLOCK_RESULT.TRUE:
                                                DTMModule.Events.OnDownloadFinished(_CurrentTransactionBlock.InvokeId, true);
                                                break;
                                            case BLOCK_RESULT.FALSE:
                                                DTMModule.Events.OnDownloadFinished(_CurrentTransactionBlock.InvokeId, false);
                                                break;
                                            }
                                            _CurrentTransactionBlock = null;
                                            break;
                                        case TRANSACTION_TYPE.UPLOAD:
                                            switch (_CurrentTransactionBlock.BlockResult) {
                                            case BLOCK_RESULT.TRUE:
                                                DTMModule.Events.OnUploadFinished(_CurrentTransactionBlock.InvokeId, true); 
                                                break;
                                            case BLOCK_RESULT.FALSE:
                                                DTMModule.Events.OnUploadFinished(_CurrentTransactionBlock.InvokeId, false);
                                                break;
                                            }
                                            _CurrentTransactionBlock = null;
                                            break;
                                        // A validation block decides whether the module goes fully
                                        // online or disconnects.
                                        case TRANSACTION_TYPE.VALIDATE:
                                            if (_CurrentTransactionBlock.BlockResult == BLOCK_RESULT.TRUE) {
                                                // The state change to ONLINE is applied after the
                                                // inner lock is released.
                                                bDoReconnect = true;
                                                // A postponed upload is preferred over a postponed
                                                // download, and its block becomes current directly
                                                // without passing through the priority queues.
                                                if (this.UploadRequestInvokeId != "") { // We had a pending upload request -> do it now
                                                    _CurrentTransactionBlock = PerformUpload(this.UploadRequestInvokeId);
                                                    this.UploadRequestInvokeId = "";
                                                }
                                                else if (this.DownloadRequestInvokeId != "") { // We had a pending download request -> do it now
                                                    _CurrentTransactionBlock = PerformDownload(this.DownloadRequestInvokeId);
                                                    this.DownloadRequestInvokeId = "";
                                                }
                                                else { // We got no up/download requests -> we are Online now
                                                    _CurrentTransactionBlock = null;
                                                }
                                            }
                                            else if (_CurrentTransactionBlock.BlockResult == BLOCK_RESULT.FALSE) { // Validation failed
                                                // Validation failure reports a postponed upload, or
                                                // otherwise a postponed download, as failed.
                                                _CurrentTransactionBlock = null;
                                                if (this.UploadRequestInvokeId != "") {
                                                    DTMModule.Events.OnUploadFinished(this.UploadRequestInvokeId, false);
                                                    this.UploadRequestInvokeId = "";
                                                }
                                                else if (this.DownloadRequestInvokeId != "") {
                                                    DTMModule.Events.OnDownloadFinished(this.DownloadRequestInvokeId, false);
                                                    this.DownloadRequestInvokeId = "";
                                                }
                                                // The disconnect is handed to
                                                // ThreadUtil.FireAndForget rather than called here,
                                                // where this pass still holds its locks.
                                                ThreadUtil.FireAndForget(this._AsyncDisconnectRequest, null);
                                            }
                                            break;
                                        // Any other block type simply ends without a finished
                                        // event.
                                        default:
                                            _CurrentTransactionBlock = null;
                                            break;
                                        }
                                        bNoMoreJobs = true;
                                    }  
                                    else { // ZombieBlocks wait for abortTransaction
                                        // A block whose queue is empty but which must wait for its
                                        // remaining responses stays current and holds back every
                                        // other block.
                                        if (_CurrentTransactionBlock.CurrentState == TBLOCK_STATE.ZOMBIE) {
                                            if (Tracer.IsEnabled) Tracer.Trace(TRACE_MODULE.JOB, TRACE_LEVEL.ALWAYS, "No new Job: CurrentBlock is ZombieBlock [BlockId:" + _CurrentTransactionBlock.InvokeId + "]");
                                        }
                                        else {
                                            if (Tracer.IsEnabled) Tracer.Trace(TRACE_MODULE.JOB, TRACE_LEVEL.ALWAYS, "No new Job: JobQueue of TBlock is empty but unfinished [BlockId:" + _CurrentTransactionBlock.InvokeId + "]");
                                        }
                                    }
                                }
                            }
                            // Applied after the inner lock is released but still inside
                            // lock(this).
                            if (bDoReconnect) {
                                DTMModule.SetState(FDT_STATE.ONLINE);
                            }
                            // Retiring a block sent nothing, so a nested pass at the next level
                            // picks the next block and may send its first transaction.
                            if (bNoMoreJobs) {
                                bNoMoreJobs = PerformNextJob(nLevel + 1);
                            }
                        }
                        else {
                            if (Tracer.IsEnabled) Tracer.Trace(TRACE_MODULE.JOB, TRACE_LEVEL.ALWAYS, "No new Job: Not in state Online or OnlineValidating");
                        }
                        // The transaction is registered as pending and converted before it is
                        // sent, so a response that arrives during the call finds it in the table.
                        if (bSuccess) { 
                            lock (this._PendingTransactions.SyncRoot) {
                                // Triggers the module's communication icon for each transaction
                                // sent.
                                DTMModule.ActiveX.TriggerCommunicationIcon();
                                // Put request in pending queue and send to server
                                _PendingTransactions.Add(TInfoNew.InvokeID.ToLower(), TInfoNew);
                                TInfoNew.TBlock.SetPendingTransactions++;
                                XMLConverter.ConvertTransactionRequest(TInfoNew);
                            }
                            if (Tracer.IsEnabled) {
                                Tracer.Trace(TRACE_MODULE.FDT | TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "Sending TransactionRequest: " + TInfoNew.InvokeID.ToLower());
                                Tracer.Trace(TRACE_MODULE.FDT | TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.AVERAGED, TInfoNew.FieldbusFrameRequest);
                            }
                            bool bRes = false;
                            try {
                                bRes = this._FdtCommunication.TransactionRequest(TInfoNew.InvokeID.ToLower(), TInfoNew.FieldbusFrameRequest);
                            }
                            catch (Exception ex) {
                                Tracer.Exception(TRACE_MODULE.FDT, "Exception in TransactionRequest call to parent DTM", ex);
                                bRes = false;
                            }
                            // A rejected or throwing send is handled as an answered failure: the
                            // counts move on, the block is marked failed, the callback gets
                            // NO_CONNECTION, and a block whose last transaction this was becomes
                            // FINISHED. Then the next pass runs.
                            if (!bRes) {
                                if (Tracer.IsEnabled) {
                                    Tracer.Trace(TRACE_MODULE.FDT | TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "Transaction request rejected " + TInfoNew.InvokeID.ToLower());
                                }
                                lock (this._PendingTransactions.SyncRoot) {
                                    TInfoNew.TBlock.SetPendingTransactions--;
                                    TInfoNew.TBlock.SetFinishedTransactions++;
                                    _CurrentTransactionBlock.BlockResult = BLOCK_RESULT.FALSE;
                                    TInfoNew.CommError = COMMUNICATION_ERROR.NO_CONNECTION;
                                    TInfoNew.TBlock.Callback.OnTransactionResponse(TInfoNew);
                                    if (TInfoNew.TBlock.FinishedTransactions == TInfoNew.TBlock.NumberOfTransactions) {
                                        TInfoNew.TBlock.SetCurrentState = TBLOCK_STATE.FINISHED;
                                        if (Tracer.IsEnabled) Tracer.Trace(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "Setting BlockState [Id:" + TInfoNew.TBlock.InvokeId + "] [NewState:" + TInfoNew.TBlock.CurrentState + "]");
                                    }
                                    _PendingTransactions.Remove(TInfoNew.InvokeID.ToLower());
                                }
                                bSuccess = false;
                                // The nested pass continues with the same block's next
                                // transaction, or retires the block if its queue is now empty.
                                this.PerformNextJob(nLevel + 1);
                            }
                        }
                    }
                    else {
                        // Nothing is sent until a response frees a slot.
                        if (Tracer.IsEnabled) Tracer.Trace(TRACE_MODULE.JOB, TRACE_LEVEL.ALWAYS, "No new Job: Max pending jobs reached");
                    }
                    Tracer.TraceOut();
                    // The level is decremented only on this path, which is the one that raised it.
                    --this._PerformNextJobRecursionLevel;
                }
                else {
                    if (Tracer.IsEnabled) Tracer.Trace(TRACE_MODULE.JOB, TRACE_LEVEL.ALWAYS, "No new Job: Max recursion depth");
                }
            }
            return bSuccess;
        }

        private bool PerformDisconnect(BaseTransactionInfo TInfoNew){ 
            Tracer.TraceIn();
            if (DTMModule.CurrentState == FDT_STATE.GOINGOFFLINE) {
                bool bRes = false;
                try {
                    bRes = this._FdtCommunication.DisconnectRequest(TInfoNew.InvokeID.ToLower(), TInfoNew.FieldbusFrameRequest);
                }
                catch (Exception ex) {
                    Tracer.Exception(TRACE_MODULE.FDT, "Exception in DisconnectRequest call to parent DTM", ex);
                    bRes = false;
                }
            }
          Tracer.TraceOut();	
            return true; 
        }

        /// <summary>
        /// Fails every job with commError in three groups: transactions already sent, the current
        /// block's unsent transactions, and every waiting block. Each transaction gets a converted
        /// failure response and is handed to its block's callback. Without a callback it goes to
        /// this object's OnTransactionResponse when it has no channel, or to its channel otherwise.
        /// </summary>
        private void ClearAllJobs(COMMUNICATION_ERROR commError){
            Tracer.TraceIn();
            lock (this._PendingTransactions.SyncRoot) {
                // Pending Transactions
                BaseTransactionInfo TInfo;
                // Exceptions from a callback are traced per transaction, so one failing receiver
                // does not stop the others from being told.
                foreach (DictionaryEntry Entry in _PendingTransactions) {
                    TInfo = (BaseTransactionInfo)Entry.Value;
                    this.XMLConverter.ConvertFailedTransactionResponse(TInfo, commError);
                    TInfo.CommError = commError;
                    try {
                        if (TInfo.TBlock.Callback != null) {
                            TInfo.TBlock.Callback.OnTransactionResponse(TInfo);
                        }
                        else if (TInfo.Channel == null) {
                            OnTransactionResponse(TInfo); // Indirect transactions 
                        }
                        else {
                            TInfo.Channel.OnTransactionResponse(TInfo); // Direct tranactions
                        }
                    } catch (Exception ex) {
                        Tracer.Exception(TRACE_MODULE.GENERICBASE, "Exception while calling callback for transaction in ClearAllJobs", ex);
                    }
                }
                // Sent transactions are forgotten, so their real responses, if they still arrive,
                // land in OnTransactionResponse's lost-info branch.
                _PendingTransactions.Clear();

                // Current running job
                if (_CurrentTransactionBlock != null) {
                    // Unsent transactions of the current block are dequeued one by one, so each
                    // gets its failure response.
                    while (_CurrentTransactionBlock.Transactions.Count > 0) {
                        TInfo = (BaseTransactionInfo)_CurrentTransactionBlock.Transactions.Dequeue();
                        this.XMLConverter.ConvertFailedTransactionResponse(TInfo, commError);
                        TInfo.CommError = commError;
                        try {
                            if (_CurrentTransactionBlock.Callback != null) {
                                _CurrentTransactionBlock.Callback.OnTransactionResponse(TInfo);
                            }
                            else if (TInfo.Channel == null) {
                                OnTransactionResponse(TInfo); // Indirect transactions 
                            }
                            else {
                                TInfo.Channel.OnTransactionResponse(TInfo); // Direct tranactions
                            }
                        } catch (Exception ex) {
                            Tracer.Exception(TRACE_MODULE.GENERICBASE, "Exception while calling callback for transaction in ClearAllJobs", ex);
                        }
                    }
                    _CurrentTransactionBlock.Transactions.Clear();
                    this._CurrentTransactionBlock.BlockResult = BLOCK_RESULT.FALSE;
                    // A block that was cancelled through HandleIDtmOnlineParameter_CancelAction
                    // gets no finished event here.
                    if (_CurrentTransactionBlock.CurrentState != TBLOCK_STATE.CANCELLED) {
                        switch (_CurrentTransactionBlock.Type) {
                        case TRANSACTION_TYPE.DOWNLOAD:
                            DTMModule.Events.OnDownloadFinished(_CurrentTransactionBlock.InvokeId, false);
                            break;
                        case TRANSACTION_TYPE.UPLOAD:
                            DTMModule.Events.OnUploadFinished(_CurrentTransactionBlock.InvokeId, false);
                            break;
                        }

                    }
                    if (_CurrentTransactionBlock.ShowProgress) {
                        DTMModule.Events.OnProgress("", 100, false);
                    }
                    // The current block ends as ABORTED and is cleared, so the next pass starts
                    // from the queues.
                    _CurrentTransactionBlock.SetCurrentState = TBLOCK_STATE.ABORTED;
                    if (Tracer.IsEnabled) Tracer.Trace(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "Setting BlockState [Id:" + _CurrentTransactionBlock.InvokeId + "] [NewState:" + _CurrentTransactionBlock.CurrentState + "]");
                    _CurrentTransactionBlock = null;
                }
                // Waiting jobs
                for (int i = 0; i < 5; i++) {
                    // Only the id queues are cleared here; the blocks themselves are reported from
                    // the waiting table below.
                    _queueWaitingTransactionBlocks[i].Clear();
                }
                TransactionBlock TBlock;
                // Blocks already removed by a cancel are no longer in the table and get no
                // callbacks here.
                foreach (DictionaryEntry Entry in _htWaitingTransactionBlocks) {
                    TBlock = (TransactionBlock)Entry.Value;
                    while (TBlock.Transactions.Count > 0) {
                        TInfo = (BaseTransactionInfo)TBlock.Transactions.Dequeue();
                        this.XMLConverter.ConvertFailedTransactionResponse(TInfo, commError);
                        TInfo.CommError = commError; 
                        try {
                            if (TBlock.Callback != null) {
                                TBlock.Callback.OnTransactionResponse(TInfo);
                            }
                            else if (TInfo.Channel == null) {
                                OnTransactionResponse(TInfo); // Indirect transactions 
                            }
                            else {
                                TInfo.Channel.OnTransactionResponse(TInfo); // Direct tranactions
                            }
                        } catch (Exception ex) {
                            Tracer.Exception(TRACE_MODULE.GENERICBASE, "Exception while calling callback for transaction in ClearAllJobs", ex);
                        }
                    }
                    // Waiting download and upload blocks that were not cancelled report failure
                    // under their own ids; their state is not changed.
                    if (TBlock.CurrentState != TBLOCK_STATE.CANCELLED) {
                        switch (TBlock.Type) {
                        case TRANSACTION_TYPE.DOWNLOAD:
                            DTMModule.Events.OnDownloadFinished(TBlock.InvokeId, false);
                            break;
                        case TRANSACTION_TYPE.UPLOAD:
                            DTMModule.Events.OnUploadFinished(TBlock.InvokeId, false);
                            break;
                        }
                    }
                    if (TBlock.ShowProgress) {
                        DTMModule.Events.OnProgress("", 100, false);
                    }
                }
                // After this every job structure is empty, so a later TriggerNextJob finds nothing
                // to send.
                _htWaitingTransactionBlocks.Clear(); 
            }  
            Tracer.TraceOut();
        }

        /// <summary>
        /// Reports a postponed upload as failed, or if there is none a postponed download, and
        /// clears that id. At most one of the two is reported per call.
        /// </summary>
        void CancelUpDownload() {
            if (this.UploadRequestInvokeId != "") {
                DTMModule.Events.OnUploadFinished(this.UploadRequestInvokeId, false);
                this.UploadRequestInvokeId = "";
            }
            else if (this.DownloadRequestInvokeId != "") {
                DTMModule.Events.OnDownloadFinished(this.DownloadRequestInvokeId, false);
                this.DownloadRequestInvokeId = "";
            }
        }
        #endregion Transaction requests
        #region ITransactionCallback Members
        /// <summary>
        /// Default callbacks used by blocks built with this object; both do nothing unless a
        /// subclass overrides them.
        /// </summary>
        public virtual void OnTransactionResponse(BaseTransactionInfo TInfo) { }
        public virtual void OnTransactionBlockStateChange(TransactionBlock TBlock, TBLOCK_STATE blockState) { }
        #endregion


    }
}
