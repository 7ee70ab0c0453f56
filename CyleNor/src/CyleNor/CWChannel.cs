/*
 * Provides an abstract base for a DTM channel that implements the FDT channel, sub-topology,
 * ActiveX-information, function-block and communication interfaces. Most public interface methods
 * first check the owning DTM module's CurrentState. They then call a protected virtual Handle...
 * method inside a try/catch that traces any exception and falls back to a default return value, so
 * subclasses change behaviour by overriding the handlers rather than the entry points. A connect
 * request either becomes a comm link at once when the DTM is ONLINE, or waits in a pending table
 * until ConnectionResult answers every waiting entry. Established links sit in a second table
 * keyed by CommRef, which disconnect, abort and AbortAllCommLinks read. The parameterised
 * constructor must run before use, and Release clears the component references again.
 */
using System;
using CWBaseDefinitions;
using System.Collections;
using System.Xml;
using System.Reflection;
using Jigfdt.Fdt100;

namespace CyleNor
{
    /// <summary>
    /// Derived channels hand their name, owning modules, async flag and protocol list to the
    /// parameterised constructor. They may install an XML converter through SetXMLConverter and
    /// override the virtual handlers. Entry points that dereference DTMModule or Tracer need a
    /// constructed channel that has not been released.
    /// </summary>
    public abstract class CWChannel:IFdtChannel,
                                                              IFdtChannelSubTopology,
                                                              IFdtChannelActiveXInformation,
                                                              IFdtFunctionBlockData,
                                                              IFdtCommunication,
                                                              ITransactionCallback
    {


        /// <summary>
        /// Leaves every component reference, both tables, the converter and the protocol list
        /// unset. A channel built this way needs them assigned before any method that touches
        /// DTMModule, Tracer, the tables or _SupportedProtocols is called.
        /// </summary>
        public CWChannel()
        {
        }
        #region Basic Properties

        /// <summary>
        /// Returns the name of the channel
        /// </summary>
        public string ChannelName
        {
            get
            {
                return m_ChannelName;
            }
        }

        /// <summary>
        /// Get Path to this channel
        /// </summary>
        public string ChannelPath
        {
            get
            {
                // Recomputed on each read from the DTM's current SystemTag. For example, a
                // SystemTag of "Dev1" and a channel name of "Ch0" give "Dev1/Ch0".
                return DTMModule.SystemTag + "/" + ChannelName;
            }
        }

        /// <summary>
        /// Returns the actual instance of CustomBusinessObject
        /// </summary>
        public CWCustomBusinessObject CustomBO
        {
            get
            {
                // The cast result is cached, so it is attempted only while the cache is still
                // null.
                if (_CustomBO == null)
                {
                    
                    try
                    {
                        // If BOModule is not a CWCustomBusinessObject, the InvalidCastException is
                        // swallowed and the property returns null, and the next read tries the
                        // cast again. A null BOModule casts to null without an exception.
                        _CustomBO = (CWCustomBusinessObject)BOModule;
                    }
                    catch
                    {
                    }

                }
                return _CustomBO;
            }
        }



        
        #endregion

        

#region IFdtCommunication implementation


        /// <summary>
        /// Answers every request queued in PendingConnectRequests with the same bResult and then
        /// empties the table, so each stored request gets one response per call. With nothing
        /// pending, the loop does nothing and the table is simply cleared.
        /// </summary>
        internal void ConnectionResult(bool bResult)
        {
            if (Tracer != null && Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "Channel: Got connection result (" +  bResult.ToString() + ")");
            }
            if (PendingConnectRequests != null)
            {

                foreach (DictionaryEntry CEntry in PendingConnectRequests)
                {
  

                    BaseConnectInfo CInfo = (BaseConnectInfo)CEntry.Value;

                    if (Tracer.IsEnabled)
                    {
                        Tracer.Trace(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "Channel: Handle " + CInfo.OriginInvokeId);
                    }
                    // On success each request becomes a comm link keyed by its CommRef. An
                    // exception here is traced, and the remaining entries are still answered.
                    try
                    {
                        Handle_OnConnectResponse(bResult, CInfo);
                    }
                    catch (Exception e)
                    {
                        Tracer.Exception(TRACE_MODULE.COMMUNICATION, e);
                    }
                }
                // Cleared only after the loop finishes, because changing a Hashtable while a
                // foreach is enumerating it invalidates the enumerator.
                PendingConnectRequests.Clear();
            }
        }


        /// <summary>
        /// The handle of ConnectResponse can be overwritten to modify the result.
        /// </summary>
        protected virtual bool Handle_OnConnectResponse(bool bResult, BaseConnectInfo CInfo)
        {
            // On failure no link is recorded, but the requester is still answered below with the
            // converter's failure document.
            if (bResult)
            {
                if (Tracer.IsEnabled)
                {
                    Tracer.Trace(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "Channel: Added CommLink " + CInfo.CommRef);
                }
                // AddCommLink uses Hashtable.Add, so a CommRef that is already linked throws
                // ArgumentException here, before the callback is invoked. The calling method
                // traces that exception.
                AddCommLink(CInfo.CommRef, CInfo);
            }
            // The converter builds the response document from both the result flag and the
            // request's data, so success and failure share one code path.
            string sDoc = XMLConverter.ConvertConnectResponse(bResult, CInfo);
            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "Channel: OnConnectResponse " + CInfo.OriginInvokeId);
                Tracer.Trace(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.AVERAGED, sDoc);
            }
            // The response goes back through the callback stored with the request and carries the
            // invokeId the requester originally supplied.
            CInfo.Callback.OnConnectResponse(CInfo.OriginInvokeId, sDoc);
            // The base always reports true. ConnectionResult and the ONLINE branch of the connect
            // handler ignore this value.
            return true;
        }

        protected virtual bool Handle_OnDisconnectResponse(bool bResult, BaseConnectInfo CInfo)
        {
            // The link is removed only on success. Hashtable.Remove does nothing for a CommRef
            // that is not present.
            if (bResult)
            {
                if (Tracer.IsEnabled)
                {
                    Tracer.Trace(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "Channel: Removed CommLink " + CInfo.CommRef);
                }
                RemoveCommLink(CInfo.CommRef);
            }
            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "Channel: OnDisconnectResponse " + CInfo.OriginInvokeId);
            }
            // The requester is answered whether or not the link was removed, with a document built
            // from bResult and the connection info.
            CInfo.Callback.OnDisconnectResponse(CInfo.OriginInvokeId, XMLConverter.ConvertDisconnectResponse(bResult, CInfo));
            return true;
        }
        
        #endregion





        #region Protected Members

        /// <summary>
        /// Holds the invokeId of the scan still awaiting OnScanResponse, or an empty string when
        /// none is active.
        /// </summary>
        protected string ActiveScan
        {
            get
            {
                return m_strScanActive;
            }
        }

        /// <summary>
        /// Returns the module passed to the constructor. This accessor, and the three that follow,
        /// return null after Release.
        /// </summary>
        public CWBaseDTM DTMModule
        {
            get
            {
                return m_DTMModule;
            }
        }
        public CWBaseComm CommModule
        {
            get
            {
                return m_CommModule;
            }
        }
        public CWBaseBusinessObject BOModule
        {
            get
            {
                return m_BOModule;
            }
        }
        protected CWTracer Tracer
        {
            get
            {
                return _Tracer;
            }
        }

        #endregion
        #region Private Members
        // Channel Attributes
        private string m_ChannelName;
        /// <summary>
        /// Starts equal to the channel name. SetChannelParameters replaces it with the tag read
        /// from the incoming document, and GetChannelParameters writes it out escaped.
        /// </summary>
        private string m_ChannelTag;
        /// <summary>
        /// An empty string means no scan is active. ScanRequest and OnScanResponse keep this rule.
        /// </summary>
        private string m_strScanActive = "";

        // Channel Components
        private CWBaseDTM m_DTMModule;
        private CWBaseComm m_CommModule;
        private CWBaseBusinessObject m_BOModule;
        private CWTracer _Tracer;

        /// <summary>
        /// Caches the result of the cast performed by CustomBO.
        /// </summary>
        private CWCustomBusinessObject _CustomBO;

        // Asynchronous interface Implementation
        private System.IAsyncResult m_AsyncResult;
        /// <summary>
        /// Created only in async mode and disposed in Release. TransactionRequest uses it under the
        /// same flag.
        /// </summary>
        private Asynchronizer m_Asynchronizer;
        /// <summary>
        /// Bound to PerformTransactionRequest. TransactionRequest passes it to the Asynchronizer
        /// with the invokeId and frame as arguments.
        /// </summary>
        private DelegateTransactionRequest m_AsyncTransactionDelegate;
        /// <summary>
        /// Bound to PerformAsyncConnectRequest in async mode.
        /// </summary>
        private DelegateAsyncConnectRequest m_AsyncConnectRequestDelegate;
        private bool m_bAsyncMode;

        /// <summary>
        /// Compared case-insensitively by SupportsProtocol, scanned by ValidateAddChild, and
        /// emitted verbatim by the GetSupportedProtocols handler.
        /// </summary>
        private string [] _SupportedProtocols;
        

        /// <summary>
        /// Holds connect requests keyed by the requester's invokeId until ConnectionResult answers
        /// them. Hashtable.Add throws when the same invokeId is stored twice.
        /// </summary>
        private Hashtable _PendingConnectRequests;
        /// <summary>
        /// Holds established comm links keyed by CommRef, each value the BaseConnectInfo of the
        /// request that created it.
        /// </summary>
        private Hashtable _ChildDTMs;
        /// <summary>
        /// Null until a subclass assigns one through SetXMLConverter. The connect, disconnect and
        /// abort handlers dereference it.
        /// </summary>
        private CWBaseXMLConverter _XMLConverter;


        #endregion

        /// <summary>
        /// Because of params, a call may pass zero protocols. In that case SupportsProtocol is
        /// always false, ValidateAddChild always rejects, and GetSupportedProtocols lists no bus
        /// category.
        /// </summary>
        public CWChannel(string ChannelName,
                                                          CWBaseDTM DTMModule,
                                                          CWBaseComm CommModule,
                                                          CWBaseBusinessObject BOModule,
                                                          bool bAsyncMode,
                                                          params string[] SupportedProtocols)
        {                        

            // Generic Channel Attributes
            m_ChannelName = ChannelName;
            // The tag defaults to the name until SetChannelParameters supplies another.
            m_ChannelTag = ChannelName;

            // Channel Components
            m_DTMModule = DTMModule;
            m_CommModule = CommModule;
            m_BOModule = BOModule;
            // The tracer is borrowed from the DTM module, so DTMModule must not be null when this
            // constructor runs.
            _Tracer = DTMModule.Tracer;

            // Setup Asynchronous Interface
            m_bAsyncMode = bAsyncMode;
            m_AsyncResult = null;
            // Both tables are created in sync and async mode alike, because connect handling uses
            // them in either mode.
            _ChildDTMs = new Hashtable();
            _PendingConnectRequests = new Hashtable();
            // The Asynchronizer and both delegates exist only when bAsyncMode is true, and
            // TransactionRequest reaches them only under that same flag.
            if (m_bAsyncMode)
            {
                m_Asynchronizer = new Asynchronizer();
                m_AsyncConnectRequestDelegate = new DelegateAsyncConnectRequest(PerformAsyncConnectRequest);
                m_AsyncTransactionDelegate = new DelegateTransactionRequest(PerformTransactionRequest);
            }


            // The array reference is stored as given, so later changes the caller makes to its
            // elements are visible to this channel.
            _SupportedProtocols = SupportedProtocols;
            
        }

        internal void Release()
        {
            try
            {
                // OnRelease runs first, while components, tables and tracer are still set, so
                // overrides can use them. An exception from it is traced and release continues.
                OnRelease();
            }
            catch (Exception e)
            {
                Tracer.Exception(TRACE_MODULE.GENERICBASE, e);
            }

            // Asynchronizer
            if ((m_bAsyncMode) && (m_Asynchronizer != null))
            {
                // Disposed and nulled only in async mode, since only that mode created it.
                m_Asynchronizer.Dispose();
                m_Asynchronizer = null;
            }

            // Channel Components
            m_DTMModule = null;
            m_CommModule = null;
            m_BOModule = null;
            _Tracer = null;

            // Requests still waiting are dropped without any response. The table reference is then
            // set to null.
            _PendingConnectRequests.Clear();
            _PendingConnectRequests = null;

            // Assigning null through the setter calls ReleaseComponents on the current converter
            // before dropping it.
            SetXMLConverter = null;



        }

        /// <summary>
        /// Hook for subclasses to free their own resources. It is called by Release before the base
        /// references are cleared.
        /// </summary>
        protected virtual void OnRelease() 
        {
        }

        #region IFdtChannel implementation

        /// <summary>
        /// FDT specific method used to obtain all necessary parameters 
        /// to configure a channel.
        /// </summary>
        public virtual string GetChannelParameters(string parameterPath, string protocolId)
        {
            // Tracing follows the pattern used by the interface methods: TraceIn, optional detail
            // while IsEnabled, then TraceOut before returning.
            Tracer.TraceIn();
            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.CHANNEL, TRACE_LEVEL.FREQUENTLY, "GetChannelParameters [Path:" + parameterPath + "] [ProtocolId: " + protocolId + "]");
            }
            
            // Stays empty when the state check fails, or when the handler throws before assigning
            // it, so the frame receives "" in those cases.
            string strParams = "";

            // Accepts seven states, from RUNNING through GOINGOFFLINE. Any other state only logs
            // an error, and the method returns an empty string.
            if (DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.RUNNING ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.CONFIGURED ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.COMMUNICATIONSET ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.GOINGONLINE ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.ONLINE_VALIDATING ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.ONLINE ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.GOINGOFFLINE)
            {
                try
                {
                    // The result comes back through the ref parameter, so the handler decides both
                    // content and format.
                    HandleIFdtChannel_GetChannelParameters(parameterPath, protocolId, ref strParams);
                }
                catch (Exception e)
                {
                    Tracer.Exception(TRACE_MODULE.FDT, e);
                }
            }
            else
            {
                if (Tracer.IsEnabled)
                {
                    Tracer.Error(TRACE_MODULE.CHANNEL, TRACE_LEVEL.ALWAYS, "GetChannelParameters ignored due to wrong FDT state");
                }
            }
            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.CHANNEL, TRACE_LEVEL.AVERAGED, "GetChannelParameters [Return: " + strParams + "]");
            }
            Tracer.TraceOut();
            return strParams;
        }

        /// <summary>
        /// FDT specific method used to configuration of the channel.
        /// </summary>
        public bool SetChannelParameters(string parameterPath, string protocolId, string XmlDocument)
        {
            Tracer.TraceIn();
            if (Tracer.IsEnabled)
            {
                Tracer.Params(TRACE_MODULE.CHANNEL, TRACE_LEVEL.FREQUENTLY, "[Path:" + parameterPath + "] [ProtocolId: " + protocolId + "]");
            }
            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.CHANNEL, TRACE_LEVEL.FREQUENTLY, "SetChannelParameters [XmlDocument:" + XmlDocument + "]");
            }
            // Stays false for a wrong state, an observer user, a handler that returns false, or a
            // handler that throws.
            bool bRet = false;

            if (DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.RUNNING ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.CONFIGURED ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.COMMUNICATIONSET ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.GOINGONLINE ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.ONLINE_VALIDATING ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.ONLINE ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.GOINGOFFLINE)
            {
                // An observer-level user is rejected before the handler runs, and no error message
                // is raised to the DTM's events.
                if (DTMModule.UserInfo.UserLevel != USERLEVEL.USER_LEVEL_OBSERVER)
                {
                    try
                    {
                        bRet = HandleIFdtChannel_SetChannelParameters(parameterPath, protocolId, XmlDocument);
                    }
                    catch (Exception e)
                    {
                        Tracer.Exception(TRACE_MODULE.FDT, e);
                    }
                    // A handler exception leaves bRet false, so a throw and an explicit false both
                    // produce the same user-visible error message.
                    if (bRet == false)
                    {
                        DTMModule.Events.OnErrorMessage("Set parameters in Channel " + ChannelName + " failed");
                    }
                }
                else
                {
                    if (Tracer.IsEnabled)
                    {
                        Tracer.Error(TRACE_MODULE.CHANNEL, TRACE_LEVEL.ALWAYS, "SetChannelParameters rejected due to wrong UserLevel");
                    }
                }
            }
            else
            {
                if (Tracer.IsEnabled)
                {
                    Tracer.Error(TRACE_MODULE.CHANNEL, TRACE_LEVEL.ALWAYS, "SetChannelParameters rejected due to wrong FDT state");
                }
            }
            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.CHANNEL, TRACE_LEVEL.AVERAGED, "SetChannelParameters [Return: " + bRet.ToString() + "]");
            }
            Tracer.TraceOut();
            return bRet;
        }

        /// <summary>
        /// FDT specific method used to get the alias of the topology path. 
        /// </summary>
        public string GetChannelPath()
        {
            Tracer.TraceIn();

            // Stays empty in a rejected state. Otherwise it is set to ChannelPath after the
            // handler runs.
            string strParam = "";
            if (DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.RUNNING ||
                DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.CONFIGURED ||
                DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.COMMUNICATIONSET ||
                DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.GOINGONLINE ||
                DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.ONLINE_VALIDATING ||
                DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.ONLINE ||
                DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.GOINGOFFLINE)
            {
                try
                {
                    // The handler only receives the path as a notification. It has no return value
                    // and cannot change what is returned.
                    HandleIFdtChannel_GetChannelPath(ChannelPath);

                }
                catch (Exception e)
                {
                    Tracer.Exception(TRACE_MODULE.FDT, e);
                }
                // ChannelPath is returned even when the handler threw, because the catch only
                // traces.
                strParam = ChannelPath;
            }
            else
            {
                if (Tracer.IsEnabled)
                {
                    Tracer.Error(TRACE_MODULE.CHANNEL, TRACE_LEVEL.ALWAYS, "GetChannelPath ignored due to wrong FDT state");

                }
            }

            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.CHANNEL, TRACE_LEVEL.AVERAGED, "GetChannelPath [Return: " + strParam + "]");
            }
            Tracer.TraceOut();
            return strParam;
        }

        #endregion

        #region IFdtChannelSubTopology implementation


        /// <summary>
        /// Indicates, that a scan should be performed. 
        /// The DTM starts his scan and has to indicate with the ScanResponse method.
        /// </summary>
        public bool ScanRequest(string invokeId)
        {
            // Stays false when the state is wrong, the handler declines, or the handler throws.
            // The base handler always declines, so a subclass must override it before any scan is
            // recorded.
            bool bRet = false;
            // This state set is narrower than the other entry points: RUNNING and GOINGOFFLINE are
            // rejected. CONFIGURED passes only when invokeId equals c_HARTScanInvokeId.
            if (DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.COMMUNICATIONSET ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.GOINGONLINE ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.ONLINE_VALIDATING ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.ONLINE ||
                          // This is just for now to enable the start up mode.
                          (DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.CONFIGURED && invokeId == c_HARTScanInvokeId))
            {
                try
                {
                    bRet = HandleIFdtChannelSubTopology_ScanRequest(invokeId);
                }
                catch (Exception e)
                {
                    Tracer.Exception(TRACE_MODULE.FDT, e);
                }
                // The scan is recorded only when the handler accepted it. A declined request
                // leaves any earlier active scan untouched.
                if (bRet)
                {
                    // When a new scan is accepted while another is still active, the old one is
                    // answered first with an empty topology document. OnScanResponse clears
                    // m_strScanActive before the new invokeId is stored. For example, with "A"
                    // active and "B" accepted, the frame gets the empty response for "A", and "B"
                    // becomes active.
                    if (m_strScanActive != "")
                    {
                        if (Tracer.IsEnabled)
                        {
                            Tracer.Error(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "ScanRequest by Frame, while old request was not responded!");
                            Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "Old ScanRequest discarded!");
                        }
                        OnScanResponse("<?xml version=\"1.0\" ?><TopologyScan xmlns=\"x-schema:DTMTopologyScanSchema.xml\" xmlns:fdthart=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:dtminfo=\"x-schema:DTMInformationSchema.xml\" xmlns:fdthartdevice=\"x-schema:DTMHARTDeviceSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"/>");
                    }
                    // Stored after the old scan is answered; doing it earlier would send the empty
                    // response under the new invokeId.
                    m_strScanActive = invokeId;
                }

            }
            else
            {
                if (Tracer.IsEnabled)
                {
                    Tracer.Error(TRACE_MODULE.CHANNEL, TRACE_LEVEL.ALWAYS, "ScanRequest rejected due to wrong FDT state");
                }
            }
            return bRet;
        }

        /// <summary>
        /// Indicates, that a child was added to the Channel.
        /// If the system tag is unknown, the GetDtmForSystemTag method have to be called.
        /// </summary>
        public void OnAddChild(string childsystemTag)
        {

            // Same seven-state check as GetChannelParameters. Outside these states the child
            // notification is logged and dropped.
            if (DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.RUNNING ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.CONFIGURED ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.COMMUNICATIONSET ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.GOINGONLINE ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.ONLINE_VALIDATING ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.ONLINE ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.GOINGOFFLINE)
            {
                try
                {
                    // The handler's boolean result is ignored, and OnAddChild returns nothing to
                    // the caller.
                    HandleIFdtChannelSubTopology_OnAddChild(childsystemTag);
                }
                catch (Exception e)
                {
                    Tracer.Exception(TRACE_MODULE.FDT, e);
                }
            }
            else
            {
                if (Tracer.IsEnabled)
                {
                    Tracer.Error(TRACE_MODULE.CHANNEL, TRACE_LEVEL.ALWAYS, "OnAddChild ignored due to wrong FDT state");
                }
            }
        }

        /// <summary>
        /// Indicates, that a child was removed from the Channel.
        /// </summary>
        public void OnRemoveChild(string childsystemTag)
        {
            if (DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.RUNNING ||
                         DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.CONFIGURED ||
                         DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.COMMUNICATIONSET ||
                         DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.GOINGONLINE ||
                         DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.ONLINE_VALIDATING ||
                         DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.ONLINE ||
                         DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.GOINGOFFLINE)
            {
                try
                {
                    // As with OnAddChild, the handler's result is not passed on.
                    HandleIFdtChannelSubTopology_OnRemoveChild(childsystemTag);
                }
                catch (Exception e)
                {
                    Tracer.Exception(TRACE_MODULE.FDT, e);
                }
            }
            else
            {
                if (Tracer.IsEnabled)
                {
                    Tracer.Error(TRACE_MODULE.CHANNEL, TRACE_LEVEL.ALWAYS, "OnRemoveChild ignored due to wrong FDT state");
                }
            }
        }

        /// <summary>
        /// Checks if a child can be added to the topology tree.
        /// If the system tag is unknown, the GetDtmForSystemTag method have to be called. 
        /// </summary>
        public bool ValidateAddChild(string childsystemTag)
        {
            // Stays false for a wrong state, an unknown child, no shared protocol, or a handler
            // that throws.
            bool bRet = false;
            if (DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.RUNNING ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.CONFIGURED ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.COMMUNICATIONSET ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.GOINGONLINE ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.ONLINE_VALIDATING ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.ONLINE ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.GOINGOFFLINE)
            {
                // Check if the child is present in the topology view.
                IDtm ChildDTM = DTMModule.Topology.GetDtmForSystemTag(childsystemTag);
                // A system tag the topology cannot resolve gives false without calling the
                // handler.
                if (ChildDTM != null)
                {
                    // The DTM reference is released right away; only its existence was needed, and
                    // the protocol check goes through the topology by system tag.
                    DTMModule.Topology.ReleaseDtmForSystemTag(childsystemTag);

                    // Check if the child supports one of our protocols.
                    foreach (string Protocol in _SupportedProtocols)
                    {
                        // The first protocol the child supports is enough to pass this step. With
                        // an empty protocol list the loop never runs and the child is rejected.
                        if (DTMModule.Topology.DTMSupportsProtocol(childsystemTag, Protocol, false))
                        {
                            // Supported Protocol found. 
                            bRet = true;
                            break;
                        }
                    }

                    // Obtain if the child can be added.
                    if (bRet)
                    {
                        try
                        {
                            // The handler is consulted only after the topology and protocol checks
                            // pass; the base handler always accepts.
                            bRet = HandleIFdtChannelSubTopology_ValidateAddChild(childsystemTag);
                        }
                        catch (Exception e)
                        {
                            Tracer.Exception(TRACE_MODULE.FDT, e);
                            // Resets the result because the protocol check had already set it to
                            // true before the handler threw.
                            bRet = false;
                        }
                    }
                }
            }
            else
            {
                if (Tracer.IsEnabled)
                {
                    Tracer.Error(TRACE_MODULE.CHANNEL, TRACE_LEVEL.ALWAYS, "ValidateAddChild rejected due to wrong FDT state");
                }
            }
            return bRet;
        }

        /// <summary>
        /// Checks if a child can be removed from the topology tree.
        /// </summary>
        public bool ValidateRemoveChild(string childsystemTag)
        {
            // Unlike ValidateAddChild, removal checks no protocol. The child only has to be
            // resolvable in the topology, and then the handler decides.
            bool bRet = false;
            if (DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.RUNNING ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.CONFIGURED ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.COMMUNICATIONSET ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.GOINGONLINE ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.ONLINE_VALIDATING ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.ONLINE ||
                          DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.GOINGOFFLINE)
            {
                // Check if the child is present in the topology view.
                IDtm ChildDTM = DTMModule.Topology.GetDtmForSystemTag(childsystemTag);
                if (ChildDTM != null)
                {
                    // Released at once, as in ValidateAddChild, since only presence was checked.
                    DTMModule.Topology.ReleaseDtmForSystemTag(childsystemTag);

                    // Obtain if the child can be removed.
                    try
                    {
                        bRet = HandleIFdtChannelSubTopology_ValidateRemoveChild(childsystemTag);
                    }
                    catch (Exception e)
                    {
                        Tracer.Exception(TRACE_MODULE.FDT, e);
                        bRet = false;
                    }
                }
            }
            else
            {
                if (Tracer.IsEnabled)
                {
                    Tracer.Error(TRACE_MODULE.CHANNEL, TRACE_LEVEL.ALWAYS, "ValidateRemoveChild rejected due to wrong FDT state");
                }
            }
            return bRet;
        }

        #endregion

        #region IFdtChannelActiveXInformation implementation


        public string GetChannelFunctions(string operationState)
        {
            // Ends up as the handler's document, as a minimal FDT document when the handler
            // returns false, or as "" when the handler throws.
            string functions = "";
            try
            {
                // The base handler always returns true with a default functions document, so the
                // fallback below applies only to overrides that return false.
                if (!HandleIFdtChannelActiveXInformation_GetChannelFunctions(operationState, ref functions))
                {
                    functions = "<?xml version=\"1.0\" ?><FDT></FDT>";
                }
            }
            catch (Exception e)
            {
                Tracer.Exception(TRACE_MODULE.FDT, e);
            }
            return functions;
        }

        public string GetChannelActiveXGuid(string functionCall)
        {
            string Guid = "";
            int FunctionId;
            // The functionId is read before the try, so an exception while parsing functionCall or
            // converting the attribute reaches the caller instead of being traced. For example, a
            // functionId attribute of "3" gives FunctionId 3.
            CWBaseDefinitions.XmlSeeker xmlSeeker = new CWBaseDefinitions.XmlSeeker(functionCall);
            XmlNode node = xmlSeeker.SelectSingleNode("//x:FDT/x:FDTFunctionCall/@func:functionId");
            FunctionId = System.Convert.ToInt32(node.Value);
            try
            {
                // The base handler returns false and leaves Guid empty, so without an override the
                // method returns "".
                HandleIFdtChannelActiveXInformation_GetChannelActiveXGuid(functionCall, FunctionId, ref Guid);
            }
            catch (Exception e)
            {
                Tracer.Exception(TRACE_MODULE.FDT, e);
            }
            return Guid;
        }


        public string GetChannelActiveXProgId(string functionCall)
        {
            string ProgId = "";
            int FunctionId;
            // Parses functionId the same way as GetChannelActiveXGuid, also outside the try.
            CWBaseDefinitions.XmlSeeker xmlSeeker = new CWBaseDefinitions.XmlSeeker(functionCall);
            XmlNode node = xmlSeeker.SelectSingleNode("//x:FDT/x:FDTFunctionCall/@func:functionId");
            FunctionId = System.Convert.ToInt32(node.Value);
            try
            {
                // The base handler leaves ProgId empty, so without an override the method returns
                // "".
                HandleIFdtChannelActiveXInformation_GetChannelActiveXProgId(functionCall, FunctionId, ref ProgId);
            }
            catch (Exception e)
            {
                Tracer.Exception(TRACE_MODULE.FDT, e);
            }
            return ProgId;
        }

        #endregion 

        public string GetFBInstanceData(string systemTag)
        {
            string instanceData = "";
            try
            {
                // The handler's boolean is ignored; only the ref string is returned, and the base
                // leaves it "".
                HandleIFdtFunctionBlockData_GetFBInstanceData(systemTag, ref instanceData);
            }
            catch (Exception e)
            {
                Tracer.Exception(TRACE_MODULE.FDT, e);
            }
            return instanceData;

        }

        public bool SelectFBInstance(string systemTag)
        {
            bool bRet = false;
            try
            {
                // The base handler accepts every system tag; a throw yields false.
                bRet = HandleIFdtFunctionBlockData_SelectFBInstance(systemTag);
            }
            catch (Exception e)
            {
                Tracer.Exception(TRACE_MODULE.FDT, e);
            }
            return bRet;
        }




        #region IFdtCommunication implementation

        public bool SequenceBegin(string fieldbusFrame)
        {
            Tracer.TraceIn();
            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.CHANNEL, TRACE_LEVEL.FREQUENTLY, "SequnceBegin [XmlDocument:" + fieldbusFrame + "]");
            }
            bool bRet = false;
            try
            {
                // No state check is made here, and the base handler returns false, so sequences
                // are refused unless a subclass overrides it.
                bRet = HandleIFdtCommunication_SequenceBegin(fieldbusFrame);

            }
            catch (Exception e)
            {
                Tracer.Exception(TRACE_MODULE.FDT, e);
            }
            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.CHANNEL, TRACE_LEVEL.AVERAGED, "SequenceBegin [Return: " + bRet + "]");
            }
            Tracer.TraceOut();
            return bRet;
        }


        public bool SequenceStart(string fieldbusFrame)
        {
            Tracer.TraceIn();
            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.CHANNEL, TRACE_LEVEL.FREQUENTLY, "SequenceStart [XmlDocument:" + fieldbusFrame + "]");
            }
            bool bRet = false;
            try
            {
                // As with SequenceBegin, the base handler refuses.
                bRet = HandleIFdtCommunication_SequenceStart(fieldbusFrame);

            }
            catch (Exception e)
            {
                Tracer.Exception(TRACE_MODULE.FDT, e);
            }
            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.CHANNEL, TRACE_LEVEL.AVERAGED, "SequenceStart [Return: " + bRet + "]");
            }
            Tracer.TraceOut();
            return bRet;
        }

        public bool SequenceEnd(string fieldbusFrame)
        {

            Tracer.TraceIn();
            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.CHANNEL, TRACE_LEVEL.FREQUENTLY, "SequenceEnd [XmlDocument:" + fieldbusFrame + "]");
            }
            bool bRet = false;
            try
            {
                // As with SequenceBegin, the base handler refuses.
                bRet = HandleIFdtCommunication_SequenceEnd(fieldbusFrame);

            }
            catch (Exception e)
            {
                Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.CHANNEL, TRACE_LEVEL.AVERAGED, "SequenceEnd [Return: " + bRet + "]");
            }
            Tracer.TraceOut();

            return bRet;
        }




        public bool ConnectRequest(IFdtCommunicationEvents callBack,
            string invokeId,
            string protocolId,
            string fieldbusFrame)
        {
            Tracer.TraceIn();
            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.CHANNEL, TRACE_LEVEL.FREQUENTLY, "ConnectRequest [Callback:" + callBack.ToString() + "] [InvokeId: " + invokeId + "][ProtocolId: " + protocolId + "]");
            }
            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.CHANNEL, TRACE_LEVEL.FREQUENTLY, "ConnectRequest [XmlDocument:" + fieldbusFrame + "]");
            }
            bool bRet = false;
            try
            {
                // The handler decides between answering immediately, queuing, or rejecting. A
                // throw, including a duplicate invokeId in the pending table, is traced and
                // returns false.
                bRet = HandleIFdtCommunication_ConnectRequest(callBack, invokeId, protocolId, fieldbusFrame);

            }
            catch (Exception e)
            {
                Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.CHANNEL, TRACE_LEVEL.AVERAGED, "ConnectRequest [Return: " + bRet + "]");
            }
            Tracer.TraceOut();
            return bRet;
        }



        public bool DisconnectRequest(string invokeId, string fieldbusFrame)
        {

            Tracer.TraceIn();
            if (Tracer.IsEnabled)
            {
                Tracer.Params(TRACE_MODULE.CHANNEL, TRACE_LEVEL.FREQUENTLY, invokeId, fieldbusFrame);
            }
            bool bRet = false;
            try
            {
                // The handler answers through the stored callback only when the DTM is ONLINE and
                // the CommRef is linked; otherwise false is returned.
                bRet = HandleIFdtCommunication_DisconnectRequest(invokeId, fieldbusFrame);

            }
            catch (Exception e)
            {
                Tracer.Exception(TRACE_MODULE.FDT, e);
            }
            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.CHANNEL, TRACE_LEVEL.AVERAGED, "DisconnectRequest [Return: " + bRet + "]");
            }
            Tracer.TraceOut();
            return bRet;

        }
        public void Abort(string fieldbusFrame)
        {
            if (Tracer.IsEnabled)
            {
                Tracer.TraceIn();
            }
            try
            {
                // Abort has no return value, so the caller cannot see whether a link was found and
                // removed.
                HandleIFdtCommunication_Abort(fieldbusFrame);

            }
            catch (Exception e)
            {
                Tracer.Exception(TRACE_MODULE.FDT, e);
            }
            if (Tracer.IsEnabled)
            {
                Tracer.TraceOut();
            }
        }
        public string GetSupportedProtocols()
        {
            if (Tracer.IsEnabled)
            {
                Tracer.TraceIn();
            }
            string strProtocols = "";
            try
            {
                // The protocol document comes back through the ref parameter; a throw leaves it
                // "".
                HandleIFdtCommunication_GetSupportedProtocols(ref strProtocols);

            }
            catch (Exception e)
            {
                Tracer.Exception(TRACE_MODULE.FDT, e);
            }
            if (Tracer.IsEnabled)
            {
                Tracer.TraceOut();
            }
            return strProtocols;

        }



        public bool TransactionRequest(string invokeId, string fieldbusFrame)
        {

            if (Tracer.IsEnabled)
            {
                Tracer.TraceIn();
            }
            bool bRet = false;
            try
            {
                // In async mode, TransactionRequest returns only whether the transaction was
                // accepted, not its outcome.
                if (m_bAsyncMode)
                {
                    // The assignment inside the condition is deliberate.
                    // HandleNewIFdtCommunication_TransactionRequest decides acceptance
                    // synchronously, and only an accepted request is queued.
                    if (bRet = HandleNewIFdtCommunication_TransactionRequest(invokeId, fieldbusFrame))
                    {
                        object[] Args = { invokeId, fieldbusFrame };
                        // The Asynchronizer invokes PerformTransactionRequest with these two
                        // arguments, which in turn calls
                        // HandleIFdtCommunication_TransactionRequest. m_AsyncResult is overwritten
                        // by each accepted request.
                        m_AsyncResult = m_Asynchronizer.BeginInvoke(m_AsyncTransactionDelegate, Args);
                    }
                }
                else
                {
                    // In sync mode the handler runs inline, and its result is returned directly.
                    bRet = HandleIFdtCommunication_TransactionRequest(invokeId, fieldbusFrame);
                }

            }
            catch (Exception e)
            {
                Tracer.Exception(TRACE_MODULE.FDT, e);
            }
            if (Tracer.IsEnabled)
            {
                Tracer.TraceOut();
            }
            return bRet;
        }

        #endregion

        #region Handlers Interface Implementation

        #region IFdtChannel implementation

        protected virtual void HandleIFdtChannel_GetChannelParameters(string strParameterPath,
                                                                                                                 string strProtocolId,
                                                                                                                 ref string strParams)
        {
            if (Tracer.IsEnabled)
            {
                Tracer.TraceIn();
            }

            // An unsupported protocol gets an FDT root with no content instead of an error, so
            // callers must check for the missing FDTBasicChannel element.
            if (SupportsProtocol(strProtocolId))
            {
                // Build standard response
                strParams = "<?xml version=\"1.0\"?>" +
                    "<FDT xmlns=\"x-schema:FDTBasicChannelParameterSchema.xml\" " +
                    "xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
                    "<FDTChannelType>" +
                        "<fdt:VersionInformation name=\"" + ChannelName + "\"" +
                            " vendor=\"" + DTMModule.Parameter.Vendor + "\"" +
                            " version=\"" + DTMModule.AssemblyVersion.ToString(3) + "\"" +
                            " date=\"" + DTMModule.Parameter.Date.ToString("yyyy-MM-dd") + "\"/>" +
                        "</FDTChannelType>" +
                        "<FDTBasicChannel fdt:tag=\"" + System.Security.SecurityElement.Escape(m_ChannelTag) +
                        "\" fdt:id=\"" + ChannelName + "\" />" +
                        "</FDT>";
            }
            else
            {
                // The same root element and namespaces as the full response, but with no channel
                // data.
                strParams = "<?xml version=\"1.0\"?>" +
                    "<FDT xmlns=\"x-schema:FDTBasicChannelParameterSchema.xml\" " +
                    "xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
                    "</FDT>";

            }


            if (Tracer.IsEnabled)
            {
                Tracer.TraceOut();
            }
        }

        /// <summary>
        /// Succeeds only for a supported protocol and a document that contains an FDTBasicChannel
        /// element. A missing tag attribute keeps the current tag and still succeeds.
        /// </summary>
        protected virtual bool HandleIFdtChannel_SetChannelParameters(string strParameterPath,
                                                            string strProtocolId,
                                                            string xmlDocument)
        {
            if (Tracer.IsEnabled)
            {
                Tracer.TraceIn();
            }
            // Seeks the parameters in the XML document
            bool bRet = false;
            if (SupportsProtocol(strProtocolId))
            {
                // The seeker is built outside the try, so a document that fails to load throws
                // into SetChannelParameters. That method traces the exception and returns false.
                CWBaseDefinitions.XmlSeeker xmlSeeker = new CWBaseDefinitions.XmlSeeker(xmlDocument);
                try
                {
                    XmlNode node;
                    node = xmlSeeker.SelectSingleNode("//x:FDT/x:FDTBasicChannel");
                    if (node != null)
                    {
                        node = xmlSeeker.SelectSingleNode("//x:FDT/x:FDTBasicChannel/@fdt:tag");
                        if (node != null)
                        {
                            // InnerText of an attribute node is the attribute's value, which
                            // becomes the tag used by the next GetChannelParameters call.
                            m_ChannelTag = node.InnerText;

                        }
                        // Set once FDTBasicChannel exists, whether or not the tag attribute was
                        // present.
                        bRet = true;

                    }
                }
                catch
                {
                    // Lookup failures inside the document give false rather than an exception.
                    bRet = false;
                }
            }
            if (Tracer.IsEnabled)
            {
                Tracer.TraceOut();
            }
            return bRet;
        }


        /// <summary>
        /// The base does nothing but trace. It is an override point that GetChannelPath calls with
        /// the computed path.
        /// </summary>
        protected virtual void HandleIFdtChannel_GetChannelPath(string strChannelPath)
        {
            if (Tracer.IsEnabled)
            {
                Tracer.TraceIn();
            }
            if (Tracer.IsEnabled)
            {
                Tracer.TraceOut();
            }
        }


        #endregion

        #region IFdtChannelSubTopology implementation

        protected virtual bool HandleIFdtChannelSubTopology_ScanRequest(string invokeId)
        {
            // The base never starts a scan, so ScanRequest returns false and records nothing
            // unless this is overridden.
            return false;
        }

        protected virtual bool HandleIFdtChannelSubTopology_OnAddChild(string childsystemTag)
        {
            // Returning true here has no effect, because OnAddChild ignores the result.
            return true;
        }

        protected virtual bool HandleIFdtChannelSubTopology_OnRemoveChild(string childsystemTag)
        {
            // As with OnAddChild, OnRemoveChild ignores this result.
            return true;
        }

        protected virtual bool HandleIFdtChannelSubTopology_ValidateAddChild(string childsystemTag)
        {
            // Reached only after the topology and protocol checks in ValidateAddChild pass; true
            // accepts the child.
            return true;
        }

        protected virtual bool HandleIFdtChannelSubTopology_ValidateRemoveChild(string childsystemTag)
        {
            // Reached only when the child is resolvable in the topology; true accepts the removal.
            return true;
        }

        #endregion

        #region IFdtChannelActiveXInformation implementation

        protected virtual bool HandleIFdtChannelActiveXInformation_GetChannelFunctions(string operationState, ref string Functions)
        {

            // A default functions list with one empty Functions element, returned for any
            // operationState.
            Functions = "<?xml version=\"1.0\" ?>"
            + "<FDT xmlns=\"x-schema:DTMChannelFunctionsSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" xmlns:appId=\"x-schema:FDTApplicationIdSchema.xml\" >"
            + "<Functions label=\"DefaultChannelFunctions\" fdt:name=\"\" help=\"\"/></FDT>";
            return true;
        }

        protected virtual bool HandleIFdtChannelActiveXInformation_GetChannelActiveXGuid(string functionCall,
            int functionId,
            ref string Guid)
        {
            // Returning false leaves Guid empty; GetChannelActiveXGuid ignores the boolean and
            // returns the string.
            return false;
        }

        protected virtual bool HandleIFdtChannelActiveXInformation_GetChannelActiveXProgId(string functionCall,
            int functionId,
            ref string ProgId)
        {
            // Returning false leaves ProgId empty; GetChannelActiveXProgId ignores the boolean and
            // returns the string.
            return false;
        }
        #endregion


        #region IFdtFunctionBlockData

        protected virtual bool HandleIFdtFunctionBlockData_GetFBInstanceData(string systemTag, ref string InstanceData)
        {
            // Leaves InstanceData unchanged, so GetFBInstanceData returns "".
            return true;
        }



        protected virtual bool HandleIFdtFunctionBlockData_SelectFBInstance(string systemTag)
        {
            // Accepts every selection.
            return true;
        }


        #endregion



        #region IFdtCommunication

        protected virtual bool HandleIFdtCommunication_SequenceStart(string fieldbusFrame)
        {
            if (Tracer.IsEnabled)
            {
                Tracer.TraceIn();
            }
            if (Tracer.IsEnabled)
            {
                Tracer.TraceOut();

            }
            // Refuses sequence starts by default; only tracing happens.
            return false;
        }

        protected virtual bool HandleIFdtCommunication_SequenceEnd(string fieldbusFrame)
        {
            if (Tracer.IsEnabled)
            {
                Tracer.TraceIn();
            }
            if (Tracer.IsEnabled)
            {
                Tracer.TraceOut();
            }
            // Refuses sequence ends by default.
            return false;
        }

        protected virtual bool HandleIFdtCommunication_ConnectRequest(IFdtCommunicationEvents callBack,
                string invokeId,
                string protocolId,
                string fieldbusFrame)
        {
            if (Tracer.IsEnabled)
            {
                Tracer.TraceIn();
            }

            // Stays false when conversion yields no info, when the immediate response throws, when
            // the comm module fails to start connecting, or when a connect was already tried in
            // COMMUNICATIONSET.
            bool bDone = false;

            // A null result from the converter rejects the request without any callback response.
            BaseConnectInfo CInfo = XMLConverter.ConvertConnectRequest(callBack, invokeId, protocolId, fieldbusFrame);

            if (CInfo != null)
            {
                // When ONLINE, the link is created and the requester is answered before this
                // method returns.
                if (DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.ONLINE)
                {
                    try
                    {
                        // The handler's return value is ignored; bDone becomes true only if no
                        // exception was thrown.
                        Handle_OnConnectResponse(true, CInfo);
                        bDone = true;
                    }
                    catch (Exception e)
                    {
                        Tracer.Exception(TRACE_MODULE.COMMUNICATION, e);
                    }
                    if (bDone)
                    {
                        // default behaviour
                        if (Tracer.IsEnabled)
                        {
                            Tracer.Trace(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "HandleIFdtCommunication_ConnectRequest: Handled and Accepted.");
                        }
                    }
                    else
                    {
                        if (Tracer.IsEnabled)
                        {
                            Tracer.Trace(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "HandleIFdtCommunication_ConnectRequest: Rejecting");
                        }
                    }
                }
                else if (DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.COMMUNICATIONSET && CommModule.TriedConnect == false)
                {
                    // Hashtable.Add throws on a duplicate invokeId, which aborts this method.
                    // ConnectRequest traces the exception and returns false.
                    _PendingConnectRequests.Add(invokeId, CInfo);
                    bDone = CommModule.ConnectRequest();
                    if (!bDone)
                    {
                        // Removed again when the connect trigger fails, so ConnectionResult never
                        // answers a request the caller was told was rejected.
                        _PendingConnectRequests.Remove(invokeId);
                        if (Tracer.IsEnabled)
                        {
                            Tracer.Trace(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "HandleIFdtCommunication_ConnectRequest: Rejecting (ConnectRequest in CommModule failed)");
                        }
                    }
                    else
                    {
                        if (Tracer.IsEnabled)
                        {
                            Tracer.Trace(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "HandleIFdtCommunication_ConnectRequest: Stored and Accepted. Triggering GoingOnline.");
                        }
                    }
                }
                else if (DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.COMMUNICATIONSET && CommModule.TriedConnect == true)
                {
                    // Once the comm module has tried to connect while the DTM is still in
                    // COMMUNICATIONSET, later requests are rejected without being stored.
                    if (Tracer.IsEnabled)
                    {
                        Tracer.Trace(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "HandleIFdtCommunication_ConnectRequest Rejected. Already tried connect and failed.");
                    }
                    bDone = false;
                }
                else
                {
                    // Not yet online, but not (possibly) failing
                    if (Tracer.IsEnabled)
                    {
                        // Covers every other state. For example, a request arriving in GOINGONLINE
                        // is stored and accepted, and it is answered only when ConnectionResult
                        // runs.
                        Tracer.Trace(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "HandleIFdtCommunication_ConnectRequest Stored and Accepted. Waiting for online state.");
                    }
                    _PendingConnectRequests.Add(invokeId, CInfo);
                    bDone = true;
                }
            }

            if (Tracer.IsEnabled)
            {
                Tracer.TraceOut();
            }

            return bDone;
        }


        protected virtual bool HandleIFdtCommunication_SequenceBegin(string fieldbusFrame)
        {
            if (Tracer.IsEnabled)
            {
                Tracer.TraceIn();
            }
            if (Tracer.IsEnabled)
            {
                Tracer.TraceOut();
            }
            return false;
        }


        protected virtual bool HandleIFdtCommunication_DisconnectRequest(string invokeId, string fieldbusFrame)
        {
            if (Tracer.IsEnabled)
            {
                Tracer.TraceIn();
            }
            bool bRet = false;
            // Disconnects are served only when ONLINE; in any other state the method returns false
            // and sends no response.
            if (DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.ONLINE)
            {
                // The converter pulls the CommRef out of the disconnect frame. That CommRef is the
                // key under which the connect response stored the link.
                string CommRef = XMLConverter.GetCommRefInDisconnect(fieldbusFrame);

                BaseConnectInfo CInfo = GetCommInfo(CommRef);
                if (CInfo != null)
                {

                    // Overwrites the stored invokeId, so the disconnect response carries the
                    // disconnect request's invokeId rather than the original connect's. The change
                    // lasts on the shared BaseConnectInfo object.
                    CInfo.OriginInvokeId = invokeId;
                    try
                    {
                        // Removes the link and answers through the stored callback. An exception
                        // is traced and leaves the result false.
                        bRet = Handle_OnDisconnectResponse(true, CInfo);

                    }
                    catch (Exception e)
                    {
                        Tracer.Exception(TRACE_MODULE.CHANNEL, e);
                    }
                }
                else
                {
                    if (Tracer.IsEnabled)
                    {
                        Tracer.Error(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "HandleIFdtCommunication_DisconnectRequest: CommRef " + CommRef + " not found");
                    }
                }
            }
            else
            {
                if (Tracer.IsEnabled)
                {
                    Tracer.Error(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "HandleIFdtCommunication_DisconnectRequest can't be handled because the DTM is not online");
                }
            }
            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.CHANNEL, TRACE_LEVEL.ALWAYS, "HandleIFdtCommunication_DisconnectRequest returns " + bRet.ToString());
                Tracer.TraceOut();
            }
            return bRet;
        }
        protected virtual void HandleIFdtCommunication_Abort(string fieldbusFrame)
        {
            if (Tracer.IsEnabled)
            {
                Tracer.TraceIn();
            }

            // Outside ONLINE the abort is only traced, and any link stays in place.
            if (DTMModule.CurrentState == CWBaseDefinitions.FDT_STATE.ONLINE)
            {
                string strCommRef = XMLConverter.GetCommRefInAbort(fieldbusFrame);
                BaseConnectInfo CInfo = GetCommInfo(strCommRef);
                if (CInfo != null)
                {
                    // The link is dropped without calling the child's OnAbort, unlike
                    // AbortAllCommLinks.
                    RemoveCommLink(CInfo.CommRef);
                    if (Tracer.IsEnabled)
                    {
                        Tracer.Trace(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "HandleIFdtCommunication_Abort: CommRef " + strCommRef + " removed");
                    }
                }
                else
                {
                    if (Tracer.IsEnabled)
                    {
                        Tracer.Trace(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "HandleIFdtCommunication_Abort: CommRef " + strCommRef + " not found");
                    }
                }
            }
            else
            {
                if (Tracer.IsEnabled)
                {
                    Tracer.Trace(TRACE_MODULE.COMMUNICATION, TRACE_LEVEL.ALWAYS, "HandleIFdtCommunication_Abort can't be handled, because the DTM is not online");
                }
            }

            if (Tracer.IsEnabled)
            {
                Tracer.TraceOut();
            }

        }

        /// <summary>
        /// Builds the protocols document from _SupportedProtocols. For two protocols "A" and "B",
        /// it produces two BusCategory elements, each containing one supported
        /// CommunicationTypeEntry. An empty list yields an empty BusCategories element.
        /// </summary>
        protected virtual bool HandleIFdtCommunication_GetSupportedProtocols(ref string Protocols)
        {
            string strProtocol = "<?xml version=\"1.0\"?>";
            // The opening FDT element comes from the constant, and the matching close is appended
            // after the categories.
            strProtocol += _strXMLDTMProtocolsSchema;
            strProtocol += "<fdt:BusCategories>";
            foreach (string Protocol in _SupportedProtocols)
            {
                strProtocol += "<fdt:BusCategory busCategory=\"" + Protocol + "\">";
                strProtocol += "<fdt:CommunicationTypeEntry communicationType=\"supported\" />";
                strProtocol += "</fdt:BusCategory>";
            }
            strProtocol += "</fdt:BusCategories>";
            strProtocol += "</FDT>";
            // Always succeeds; the whole document is assigned at once through the ref parameter.
            Protocols = strProtocol;
            return true;
        }




        // Asynchronous behaviour
        protected virtual bool HandleIFdtCommunication_TransactionRequest(string invokeId, string fieldbusFrame)
        {
            // Accepts every transaction. It runs inline in sync mode and through the Asynchronizer
            // in async mode.
            return true;
        }
        // Non asycnchronous behaviour
        protected virtual bool HandleNewIFdtCommunication_TransactionRequest(string invokeId, string fieldbusFrame)
        {
            // Called synchronously in async mode to decide whether a transaction is queued at all;
            // the base accepts every request.
            return true;
        }

        #endregion

        #endregion


        #region CallBack Delegate Implementation

        /// <summary>
        /// Target of m_AsyncTransactionDelegate. It forwards the queued arguments to the
        /// transaction handler.
        /// </summary>
        private bool PerformTransactionRequest(string invokeId, string fieldbusFrame)
        {
            return HandleIFdtCommunication_TransactionRequest(invokeId, fieldbusFrame);

        }
        /// <summary>
        /// Target of m_AsyncConnectRequestDelegate. It forwards to the same transaction handler as
        /// PerformTransactionRequest.
        /// </summary>
        private bool PerformAsyncConnectRequest(string invokeId, string fieldbusFrame)
        {
            return HandleIFdtCommunication_TransactionRequest(invokeId, fieldbusFrame);

        }
        #endregion



        /// <summary>
        /// Subclasses call this when a scan finishes. It reports the document under the active
        /// invokeId and then clears it, so the next ScanRequest does not discard anything. With no
        /// active scan, the event carries an empty invokeId.
        /// </summary>
        protected virtual void OnScanResponse(string strDocument)
        {
            DTMModule.Events.OnScanResponse(m_strScanActive, strDocument);
            m_strScanActive = "";
        }

        /// <summary>
        /// Exposes the live table, not a copy, and returns null after Release.
        /// </summary>
        public Hashtable PendingConnectRequests
        {
            get
            {
                return _PendingConnectRequests;
            }
        }
        protected void AddCommLink(string CommRef, BaseConnectInfo CInfo)
        {
            // Throws ArgumentException when the CommRef is already linked, which leaves the
            // existing link in place.
            _ChildDTMs.Add(CommRef, CInfo);
        }
        protected void RemoveCommLink(string CommRef)
        {
            // A CommRef that is not present is ignored.
            _ChildDTMs.Remove(CommRef);
        }
        /// <summary>
        /// Returns null for an unknown CommRef, so callers must check before invoking the callback.
        /// </summary>
        protected IFdtCommunicationEvents GetCommCallback(string CommRef)
        {
            if (_ChildDTMs.Contains(CommRef) == true)
            {
                return ((BaseConnectInfo)_ChildDTMs[CommRef]).Callback;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Returns null for an unknown CommRef, which is how the disconnect and abort handlers
        /// detect a missing link.
        /// </summary>
        protected BaseConnectInfo GetCommInfo(string CommRef)
        {
            if (_ChildDTMs.Contains(CommRef) == true)
            {
                return (BaseConnectInfo)(_ChildDTMs[CommRef]);
            }
            else
            {
                return null;
            }
        }
        public void AbortAllCommLinks()
        {
            // Iterating a shallow clone lets Handle_AbortCommLink overrides remove entries from
            // _ChildDTMs without invalidating the enumerator. The clone still holds the same
            // BaseConnectInfo objects.
            Hashtable cloned = (Hashtable)_ChildDTMs.Clone();
            foreach (DictionaryEntry childDTM in cloned)
            {
                BaseConnectInfo CInfo = (BaseConnectInfo)childDTM.Value;
                try
                {
                    // The subclass hook runs before the child is told, and a throw from it does
                    // not stop that child's notification.
                    Handle_AbortCommLink((string)childDTM.Key, CInfo);
                }
                catch (Exception e)
                {
                    Tracer.Exception(TRACE_MODULE.CHANNEL, e);
                }

                // An exception from a child's OnAbort is traced, and the remaining children are
                // still notified.
                try
                {
                    // Each child receives OnAbort with the CommRef its link was stored under.
                    CInfo.Callback.OnAbort((string)childDTM.Key);
                }
                catch (Exception e)
                {
                    Tracer.Exception(TRACE_MODULE.CHANNEL, e);
                }
            }
            cloned.Clear();
            // Every link is dropped after the loop, including those whose hook or callback threw.
            _ChildDTMs.Clear();
        }


        /// <summary>
        /// Override point called once per link by AbortAllCommLinks, before the child's OnAbort;
        /// the base does nothing.
        /// </summary>
        public virtual void Handle_AbortCommLink(string strCommRef, BaseConnectInfo CInfo)
        {

        }

        public CWBaseXMLConverter XMLConverter
        {
            get
            {
                return _XMLConverter;
            }
        }
        protected CWBaseXMLConverter SetXMLConverter
        {
            // The setter releases the previous converter before replacing it and initializes the
            // new one with this channel. Null is allowed and simply leaves no converter. Assigning
            // the current instance again releases it and then initializes it once more.
            set
            {
                if (_XMLConverter != null)
                {
                    _XMLConverter.ReleaseComponents();
                }
                _XMLConverter = value;
                if (_XMLConverter != null)
                {
                    _XMLConverter.InitializeComponents(null, this);
                }
            }
        }

        public virtual bool OnConnectResponse(BaseTransactionInfo TInfo)
        {
            // Default for this transaction callback; it reports false and takes no action.
            return false;
        }

        /// <summary>
        /// Default no-op for transaction responses.
        /// </summary>
        public virtual void OnTransactionResponse(BaseTransactionInfo TInfo)
        {
        }
        /// <summary>
        /// Default no-op for transaction block state changes.
        /// </summary>
        public virtual void OnTransactionBlockStateChange(TransactionBlock TBlock, CWBaseDefinitions.TBLOCK_STATE blockState)
        {
        }
        public virtual bool OnDisconnectResponse(BaseTransactionInfo TInfo)
        {
            // Default for this disconnect callback; it reports false and takes no action.
            return false;
        }
        public virtual bool OnAbort(BaseTransactionInfo TInfo)
        {
            // Default for this abort callback; it reports false and takes no action.
            return false;
        }

        /// <summary>
        /// Persistence hook with a no-op base; subclasses restore their own values from the
        /// dictionary.
        /// </summary>
        internal virtual void Load(Hashtable dict)
        {
        }
        /// <summary>
        /// Persistence hook with a no-op base; subclasses write their own values to the resource
        /// writer.
        /// </summary>
        internal virtual void Save(System.Resources.ResXResourceWriter xmlres)
        {
        }

        /// <summary>
        /// Checks if the give protocol is supported by this channel
        /// </summary>
        public bool SupportsProtocol(string strProtocolId)
        {
            bool bResult = false;
            // Both sides are upper-cased before comparing, so "abc" matches a stored "ABC". A null
            // strProtocolId throws here.
            strProtocolId = strProtocolId.ToUpper();
            foreach (string Protocol in _SupportedProtocols)
            {
                if (strProtocolId == Protocol.ToUpper())
                {
                    bResult = true;
                    // The loop stops at the first match; an empty protocol list returns false.
                    break;
                }
            }
            return bResult;
        }

        public static void BuildDTMSupportedProtocolFrame(string strBusCategory, ref string strSupportedProtocol)
        {
            // Builds a protocols frame with a single bus category and no communication-type
            // entries. The category string is inserted as given.
            strSupportedProtocol = "<?xml version=\"1.0\"?>" +
              "<FDT xmlns=\"x-schema:DTMProtocolsSchema.xml\" " +
              "xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
              "<fdt:BusCategories>" +
              "<fdt:BusCategory busCategory=\"" + strBusCategory + "\"/>" +
              "</fdt:BusCategories>" +
              "</FDT>";
        }
        /// <summary>
        /// Holds only the opening FDT element with its namespaces; the GetSupportedProtocols
        /// handler appends the closing tag.
        /// </summary>
        protected const string _strXMLDTMProtocolsSchema = "<FDT xmlns=\"x-schema:DTMProtocolsSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">";
        /// <summary>
        /// ScanRequest compares invokeId with this value to decide whether a scan may start in the
        /// CONFIGURED state.
        /// </summary>
        private const string c_HARTScanInvokeId = "C382775E-FA1C-4f40-95B1-980491531FFF";

    }
}
