/*
 * Connects an FDT gateway communication base class to a station's online-operations interface.
 * SetCommunication wraps a handler that holds this object in an RK512 serial proxy and gives that
 * proxy to the station; after that, the base class's connect, disconnect, abort and transaction
 * events are passed on to the handler. Download, upload and scan requests store their invoke id in
 * a field and start the station operation, and OnlineOperationFinished later reports completion
 * under that stored id. Only OnStationInitialized subscribes the private progress and finished
 * handlers, so no completion is reported before it runs. A move into the communicating state from
 * the GUI-executed state starts an asynchronous connect.
 */
using System;
using System.Xml;
using System.Xml.Xsl;
using System.Threading;

using CWBaseDefinitions;
using CyleNor;
using Jigfdt.Fdt100;
using SolsaTra.V1.Station.Fdt.ParameterUpdate;
using Norvatec.SyteVo.FSRegisterInterface.CpuRI;
using Norvatec.SyteVo.FSRegisterInterface.RK512SerialCommProxy;




namespace FSHeadDtm
{
    /// <summary>
    /// Keeps this class out of the COM type information exported for the assembly.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DTMComm : CWBaseGatewayComm, IDisposable
    {

        #region private attributes

        /// <summary>
        /// Guards the public Dispose so its body runs at most once per instance.
        /// </summary>
        private bool m_Disposed = false;
        private RK512SerialCommunicationProxy m_CommProxy;
        private CommProxyCommunicationHandler m_CommProxyHandler;

        /// <summary>
        /// Each invoke id lives from its request until the matching finished event; a second
        /// request of the same kind before then overwrites it, so both completions report the newer
        /// id.
        /// </summary>
        private string m_DownloadInvokeId = "";
        private string m_UploadInvokeId = "";
        private string m_CreateSubTopologyIvokeId = "";
        #endregion

        public DTMComm()
            : base(false)
        {
            SetXMLConverter = new StationXmlConverter();
            // Turned off here so the gateway base does not connect directly.
            Configuration.DirectConnect = false;

        }
        ~DTMComm()
        {
            // Dispose(false) returns false and releases nothing, so finalization has no effect
            // besides the call.
            Dispose(false);
        }
        public void Dispose()
        {

            if (!m_Disposed)
            {
                // Dispose(true) returns true, so the finalizer is suppressed; m_Disposed is set
                // whether or not that happens.
                if (Dispose(true))
                    GC.SuppressFinalize(this);
                m_Disposed = true;
            }
        }
        /// <summary>
        /// Returns true only for an explicit dispose; it releases no resources in either case.
        /// </summary>
        private bool Dispose(bool disposing)
        {
            bool result = false;

            if (disposing)
            {
                result = true;
            }

            return result;
        }

        #region Station => Online

        /// <summary>
        /// Connect to station
        /// </summary>
        private void SetStationOnline()
        {
            // Application.MessageLoop is per thread, so on a UI thread the method requeues itself
            // onto a pool thread, where the check is false and the connect runs without blocking
            // the UI.
            if (System.Windows.Forms.Application.MessageLoop)
            {
                ThreadPool.QueueUserWorkItem(state => SetStationOnline());
                return;
            }

            SolsaTra.V1.Station.Fdt.Online.IOnlineOperations onlineStation =
                ((ModDtmMain)DTMModule).Station.QueryFdtInterface<SolsaTra.V1.Station.Fdt.Online.IOnlineOperations>();

            // If the station reports that connecting is not possible, the method returns without
            // any notice.
            if (onlineStation.IsOperationPossible(SolsaTra.V1.Station.Fdt.Online.OnlineOperationType.Connect))
            {
                // ConnectForScan picks the scan-specific connect, so a scan can begin on this
                // connection.
                if (((ModDtmMain)DTMModule).ConnectForScan == true)
                {
                    onlineStation.ConnectAsPartOfScan();
                }
                else
                {
                    onlineStation.Connect();
                }
            }
        }
        #endregion

        #region CWBaseGatewayComm Abstract methods

        protected override void OnInitialized()
        {
            Tracer.TraceIn();
            base.OnInitialized();
            // Subscribed after base initialization so state changes reach OnStateChange only once
            // the base is ready.
            DTMModule.Delegates.DelegateStateChanged += OnStateChange;
            Tracer.TraceOut();
           
        }


        public void OnStationInitialized(SolsaTra.V1.Station.Fdt.IStation station)
        {

            SolsaTra.V1.Station.Fdt.Online.IOnlineOperations onlineStation =
                station.QueryFdtInterface<SolsaTra.V1.Station.Fdt.Online.IOnlineOperations>();
            // Each call adds another subscription, so calling this twice for one station would
            // report every progress and finish event twice.
            onlineStation.OnlineOperationFinished += this.OnlineOperationFinished;
            onlineStation.OnlineOperationProgress += this.OnlineOperationProgress;
			
        }

        #region FDT_DTM2.0
        protected override void GetDownloadTransactions(ref TransactionQueue TDownload, ref ITransactionCallback TCallback)
        {
        }
        protected override void GetUploadTransactions(ref TransactionQueue TUpload, ref ITransactionCallback TCallback)
        {
        }
        protected override bool GetValidationTransactions(ref TransactionQueue TValidation, ref ITransactionCallback TCallback)
        {
            return true;
        }
        #endregion

        private void OnStateChange(FDT_STATE oldState, FDT_STATE newState)
        {
            Tracer.TraceIn();
            switch (newState)
            {
                case FDT_STATE.FDT_ST_COMMUNICATING:
                    // Only the move from FDT_ST_INIT_GUI_IS_EXECUTED to communicating connects;
                    // reaching communicating from any other state does nothing here.
                    if (oldState == FDT_STATE.FDT_ST_INIT_GUI_IS_EXECUTED)
                        SetStationOnline();
                    break;
                default:
                    break;
            }
            Tracer.TraceOut();
        }
        #endregion

        #region Communication Methods

        internal bool SetCommunication()
        {
            bool result = false;

            Tracer.TraceIn();
            string communication = "";
            SolsaTra.V1.Station.Fdt.Online.IOnlineOperations onlineStation =
                ((ModDtmMain)DTMModule).Station.QueryFdtInterface<SolsaTra.V1.Station.Fdt.Online.IOnlineOperations>();
            
            //For subnetwork the device name is needed
            if (DTMModule.DtmDeviceName == "Uninitialized")
            {
                // The literal "Uninitialized" is treated as having no device name, and the DTM
                // type string from the unique dataset is used instead.
                communication = BOModule.GetObject(DATASET.DS_UNIQUE, (int)UNIQUE.UNIQUE_DTM_TYPE).String;
            }
            else
            {
                communication = DTMModule.DtmDeviceName;
            }
            // The handler is created first because the proxy constructor takes it; each call
            // replaces both, and the old proxy is no longer held here.
            m_CommProxyHandler = new CommProxyCommunicationHandler(this);
            m_CommProxy = new RK512SerialCommunicationProxy(m_CommProxyHandler, "F22BF6F3-E35C-4FBC-8351-F56ADD60FDF8", communication);
            onlineStation.SetCommProxy(m_CommProxy);

            // Always true once reached; failures surface only as exceptions from the calls above.
            result = true;
            Tracer.TraceOut();

            return result;
        }
        internal bool PrepareReleaseCommunication()
        {
            bool result = false;
            Tracer.TraceIn();

            // Disconnects only when the DTM is not in the communicating state; while
            // communicating, release does nothing.
            if (DTMModule.CurrentState != CWBaseDefinitions.FDT_STATE.FDT_ST_COMMUNICATING)
            {
                SetStationOffline();
            }

            result = true;

            Tracer.TraceOut();

            return result;
        }



        private void SetStationOffline()
        {

            SolsaTra.V1.Station.Fdt.Online.IOnlineOperations onlineStation =
                ((ModDtmMain)DTMModule).Station.QueryFdtInterface<SolsaTra.V1.Station.Fdt.Online.IOnlineOperations>();

            if (onlineStation.IsOperationPossible(SolsaTra.V1.Station.Fdt.Online.OnlineOperationType.Disconnect))
            {
                onlineStation.Disconnect();
            }

        }


        internal bool ScanRequest(string invokeid)
        {
            bool result = false;

            // The id is stored before the null check, so when no interface is returned the method
            // gives false but a later Scan finish would still report under this id.
            m_CreateSubTopologyIvokeId = invokeid;
            SolsaTra.V1.Station.Fdt.Online.IOnlineOperations onlineStation =
                ((ModDtmMain)DTMModule).Station.QueryFdtInterface<SolsaTra.V1.Station.Fdt.Online.IOnlineOperations>();
            if (onlineStation != null)
            {
                // Returns true as soon as identification starts; the result arrives through
                // OnlineOperationFinished as a Scan.
                onlineStation.Identify();
                result = true;
            }
            return result;
        }
        #endregion

        #region Transactions functions

        internal CommProxyCommunicationHandler CommProxyHandler
        {
            get { return m_CommProxyHandler; }
        }

        protected override bool HandleIFdtCommunicationEvent_OnAbort(string response)
        {
            bool result = false;

            Tracer.TraceIn();

            if (m_CommProxyHandler != null)
            {
                m_CommProxyHandler.OnAbort(response);
            }
            // True is returned whether or not a handler exists yet, for example before
            // SetCommunication.
            result = true;

            Tracer.TraceOut();

            return result;
        }

        /// <summary>
        /// Check if valid response is build for the connect status request
        /// </summary>
        /// <param name="TInfo">response info</param>
        /// <returns>true if communication works else false</returns>
        protected override bool HandleIFdtCommunicationEvent_OnConnectResponse(BaseTransactionInfo TInfo)
        {
            bool result = false;

            Tracer.TraceIn();
            // The response XML is read only when the base class accepts the connect response.
            result = base.HandleIFdtCommunicationEvent_OnConnectResponse(TInfo);

            if (result)
            {
                XmlDocument xmlSourceDoc    = null;
                XmlElement  commErrorNode   = null;
                XmlNamespaceManager ns      = null;

                if (m_CommProxyHandler != null)
                {
                    // The handler sees the raw response before it is checked, so it is notified
                    // even when a CommunicationError makes this method return false.
                    m_CommProxyHandler.OnConnectResponse(TInfo.FieldbusFrameResponse);
                }
                xmlSourceDoc = new XmlDocument();
                // A malformed response makes LoadXml throw, and the exception leaves this method.
                xmlSourceDoc.LoadXml(TInfo.FieldbusFrameResponse);

                ns = new XmlNamespaceManager(xmlSourceDoc.NameTable);
                // The query below uses both the x and fdt prefixes; SelectSingleNode throws an
                // XPathException if either is not defined in ns after this call.
                BaseFunctions.InitializeXMLNSManager(ref ns, xmlSourceDoc.DocumentElement, "x");
                commErrorNode = (xmlSourceDoc.SelectSingleNode("//x:FDT//fdt:CommunicationError", ns) as XmlElement);
                // A CommunicationError element at any depth under an FDT element turns a base
                // success into false.
                result = (commErrorNode == null);
            }


            Tracer.TraceOut();

            return result;
        }

        protected override bool HandleIFdtCommunicationEvent_OnDisconnectResponse(bool bSuccess, string response)
        {
            bool result = false;

            Tracer.TraceIn();
            // The base result is overwritten with true below, so a disconnect is always reported
            // as handled.
            result = base.HandleIFdtCommunicationEvent_OnDisconnectResponse(bSuccess, response);
            if (m_CommProxyHandler != null)
            {
                m_CommProxyHandler.OnDisconnectResponse(response);
            }
            result = true;

            Tracer.TraceOut();

            return result;
        }

        public override void OnTransactionResponse(BaseTransactionInfo TInfo)
        {
            Tracer.TraceIn();
            // The base class processes the response before the proxy handler gets it.
            base.OnTransactionResponse(TInfo);

            if (m_CommProxyHandler != null)
            {
                m_CommProxyHandler.OnTransactionResponse(TInfo);
            }
            Tracer.TraceOut();
        }
        #endregion

        #region Parameter transactions

        protected override bool HandleIDtmOnlineParameter_CancelAction(string invokeId)
        {
            bool result = false;

            Tracer.TraceIn();

            // Plain pass-through: the stored invoke ids are not cleared on cancel, so a late
            // finished event still reports under them.
            result = base.HandleIDtmOnlineParameter_CancelAction(invokeId);


            Tracer.TraceOut();

            return result;
        }

        protected override bool HandleIDtmOnlineParameter_DownloadRequest(string invokeId, string parameterPath)
        {
            bool result = false;

            Tracer.TraceIn();

            SolsaTra.V1.Station.Fdt.Online.IOnlineOperations onlineStation =
                ((ModDtmMain)DTMModule).Station.QueryFdtInterface<SolsaTra.V1.Station.Fdt.Online.IOnlineOperations>();
            m_DownloadInvokeId = invokeId;
            // True means only that the download was started; completion and its success flag come
            // later through OnlineOperationFinished.
            onlineStation.Download();
            result = true;
            Tracer.TraceOut();

            return result;
        }
        protected override bool HandleIDtmOnlineParameter_UploadRequest(string invokeId, string parameterPath)
        {
            bool result = false;

            Tracer.TraceIn();

            SolsaTra.V1.Station.Fdt.Online.IOnlineOperations onlineStation =
                ((ModDtmMain)DTMModule).Station.QueryFdtInterface<SolsaTra.V1.Station.Fdt.Online.IOnlineOperations>();
            m_UploadInvokeId = invokeId;
            // As with download, the stored id is what OnUploadFinished reports when the station
            // signals the end.
            onlineStation.Upload();
            result = true;
            Tracer.TraceOut();

            return result;
        }

        #endregion


        private void OnlineOperationProgress(object sender, SolsaTra.V1.Station.Fdt.Online.OnlineOperationProgressEventArgs e)
        {
            Tracer.TraceIn();
            // The station's percentage is narrowed to short, and the empty first argument is
            // passed unchanged to OnProgress.
            DTMModule.Events.OnProgress("", (short)e.ProgressPercentage, true);
            Tracer.TraceOut();
        }

        private void OnlineOperationFinished(object sender, SolsaTra.V1.Station.Fdt.Online.OnlineOperationFinishedEventArgs e)
        {
            Tracer.TraceIn();
            // Operation types other than Upload, Download and Scan, such as Connect, produce no
            // event here.
            switch (e.Type)
            {
                case SolsaTra.V1.Station.Fdt.Online.OnlineOperationType.Upload:
                    DTMModule.Events.OnProgress("", 100, false);
                    DTMModule.Events.OnUploadFinished(m_UploadInvokeId, e.Successfull);
                    break;
                case SolsaTra.V1.Station.Fdt.Online.OnlineOperationType.Download:
                    DTMModule.Events.OnProgress("", 100, false);
                    DTMModule.Events.OnDownloadFinished(m_DownloadInvokeId, e.Successfull);
                    break;
                case SolsaTra.V1.Station.Fdt.Online.OnlineOperationType.Scan:
                    DTMModule.Events.OnProgress("", 100, false);
                    // Clearing the id after reporting means a scan started by other code, with no
                    // pending request, finishes without an invoked-function event.
                    if (m_CreateSubTopologyIvokeId != "")
                    {
                        DTMModule.Events.OnInvokedFunctionFinished(m_CreateSubTopologyIvokeId, e.Successfull);
                        m_CreateSubTopologyIvokeId = "";
                    }
                    break;

            }
            Tracer.TraceOut();
        }
    }
}
