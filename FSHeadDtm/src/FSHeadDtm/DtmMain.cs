/*
 * Provides the head DTM's helpers for labels and child FDT parameter XML, its business object, and
 * its gateway communication module. FdtParameterXml takes a child DTM from the topology by system
 * tag, reads its "FDT" parameters, lets tag and slot be read or rewritten through XPath, and
 * writes the edited XML back with UpdateDtm. DTMBO registers the dataset variables and saves the
 * station instance under a fixed key, keeping the loaded copy until GetAndReleaseStationData hands
 * it out once. DTMComm builds the serial communication proxy and its handler in SetCommunication,
 * forwards connect, disconnect, transaction and abort events to that handler, and maps download,
 * upload and identify requests onto the station's online operations. Completion of those
 * operations comes back through OnlineOperationFinished, which reports it under the invoke ids
 * stored when each request was made.
 */
using System;
using System.Collections;
using System.Resources;
using System.Reflection;
using System.Runtime.InteropServices;
using Jigfdt.Fdt100;
using System.Threading;
using System.Xml;
using System.Globalization;

using CWBaseDefinitions;
using CyleNor;
using SolsaTra.V1.Station.Fdt.Online;
using SolsaTra.V1.Station.Fdt;
using SolsaTra.PrivateInterfaces.Fdt.Persistence;

using DTMCommon;

namespace FSHeadDtm
{
	#region DTM Utility Functions

    [ComVisible(false)]
	public class DTMUtilFunctions
    {
        /// <summary>
        /// Falls back to defvalue when the resource lookup returns null or an empty string. With
        /// doxmltagging, every double quote is replaced by &amp;quot;, including quotes in the
        /// fallback, so the label can sit inside an XML attribute value. Example: a missing entry
        /// with defvalue `a"b` returns `a&amp;quot;b`.
        /// </summary>
        internal static string GetLabel(PacResource resource, string entryname, string defvalue, bool doxmltagging)
        {
            string label = "";

            label = resource.GetResourceLabel(entryname);
            if (label == null)
            {
                label = defvalue;
            }
            else if (label == "")
            {
                label = defvalue;
            }

            if (doxmltagging)
            {
                label = label.Replace("\"", "&quot;");
            }

            return label;
        }

        /// <summary>
        /// Uses "#name#" as the fallback and always escapes quotes, so menustr "About" with no
        /// resource entry yields "#About#".
        /// </summary>
        internal static string GetLabel(PacResource resource, string menustr)
        {
            return GetLabel(resource, menustr, "#" + menustr + "#", true);
        }
    }

	#endregion

    /// <summary>
    /// Wraps one DTM's FDT parameter XML as a string. Every getter reparses _xml, and every setter
    /// reparses, edits and reserializes it, so a value read after a setter reflects the edit. An
    /// empty instance answers empty strings, 0 or false and ignores setters.
    /// </summary>
    internal sealed class FdtParameterXml
    {
        private const string SlotNumberXPath = "//x:FDT//x:DtmDevice//x:BusInformation//x:SlaveAddress/@slaveAddress";
        private const string TagNameXPath = "//x:FDT/x:DtmDevice/@fdt:tag";
		private const string DeviceNameXPath = "//x:FDT//fdt:DtmDeviceType//fdt:VersionInformation/@name";

        private string _xml;

        /// <summary>
        /// Returns Empty when the DTM does not implement IDtmParameter, and also when any exception
        /// occurs; the exception goes to ExceptionHandler instead of the caller. The finally block
        /// releases the DTM only when one was obtained, so every successful GetDtmForSystemTag is
        /// balanced by ReleaseDtmForSystemTag, even on the early return.
        /// </summary>
        public static FdtParameterXml Load(PacTopology topology, string systemTag)
        {
            IDtm dtm = null;
            try
			{
				dtm = topology.GetDtmForSystemTag(systemTag);
                IDtmParameter dtmNeedsParameters = dtm as IDtmParameter;
                if (dtmNeedsParameters == null)
				{
					return Empty;
				}

                // "FDT" selects the parameter set. UpdateDtm writes to the same key, so a Load,
                // edit and UpdateDtm sequence puts the edited XML back where it came from.
                string unprocessedParameters = dtmNeedsParameters.GetParameters("FDT");
                return new FdtParameterXml(unprocessedParameters);
            }
            catch (Exception ex)
            {
				ExceptionHandler.Handle(null, TRACE_MODULE.TM_generic, ex);
                return FdtParameterXml.Empty;
            }
            finally
            {
                if (dtm != null)
                {
                    topology.ReleaseDtmForSystemTag(systemTag);
                }
            }
        }

        /// <summary>
        /// Stores the string without parsing it. Malformed XML only shows up later, when a property
        /// that parses it is used.
        /// </summary>
        public static FdtParameterXml FromXml(string xml)
        {
            return new FdtParameterXml(xml);
        }

        private FdtParameterXml(string xml)
        {
            _xml = xml;
        }

        /// <summary>
        /// Builds a new empty instance on every access, so no state is shared between callers.
        /// </summary>
        public static FdtParameterXml Empty
        {
            get
            {
                return new FdtParameterXml(string.Empty);
            }
        }

        public string TagName
        {
            get
            {
                XmlNode xmlNode = SelectNode(TagNameXPath);
                if (xmlNode == null)
                {
                    return string.Empty;
                }
                return xmlNode.InnerText;
            }
            set
            {
                ChangeNode(TagNameXPath, value);
            }
        }

        public bool HasTagNameParameter
        {
            get
            {
                return SelectNode(TagNameXPath) != null;
            }
        }

        public string DeviceName 
        {	
            get
			{
                XmlNode xmlNode = SelectNode(DeviceNameXPath);
                if (xmlNode == null)
                {
                    return string.Empty;
                }
                return xmlNode.InnerText;
			}
		}
			
        /// <summary>
        /// A missing SlaveAddress node reads as 0, which looks the same as slot 0;
        /// HasSlotNumberParameter tells the two apart. The setter formats with the invariant
        /// culture, so the stored text does not depend on the thread's locale.
        /// </summary>
        public int SlotNumber
        {
            get
            {
                XmlNode xmlNode = SelectNode(SlotNumberXPath);
                if (xmlNode == null)
                {
                    return 0;
                }
                return CToolFunctions.ToInt(xmlNode.InnerText);
            }
            set
            {
                ChangeNode(SlotNumberXPath, value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public bool HasSlotNumberParameter
        {
            get
            {
                return SelectNode(SlotNumberXPath) != null;
            }
        }

        public string Xml
        {
            get
            {
                return _xml ?? string.Empty;
            }
        }

        /// <summary>
        /// Treats both null and "" as empty, matching Xml, which maps null to "".
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return string.IsNullOrEmpty(_xml);
            }

        }

        private XmlNode SelectNode(string xPath)
        {
            if (string.IsNullOrEmpty(_xml))
            {
                return null;
            }
            XmlSeeker xs = new XmlSeeker(_xml);
            return xs.SelectSingleNode(xPath);
        }

        /// <summary>
        /// Only rewrites the value of a node that already exists. If _xml is empty or the XPath
        /// matches nothing, _xml is left unchanged and no node is created, so setting SlotNumber on
        /// XML without a SlaveAddress attribute has no effect.
        /// </summary>
        private void ChangeNode(string xPath, string value)
        {
            if (string.IsNullOrEmpty(_xml))
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading the document cannot fetch external resources such as DTDs
            // or entities.
            doc.XmlResolver = null;
            doc.LoadXml(_xml);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            BaseFunctions.InitializeXMLNSManager(ref nsmgr, doc.DocumentElement, "x");
            XmlNode node = doc.SelectSingleNode(xPath, nsmgr);

            if (node == null)
            {
                return;
            }

            node.Value = value;
            // _xml is replaced by the reserialized document only after the node has been found and
            // changed.
            _xml = doc.OuterXml;
        }

        /// <summary>
        /// Skips empty instances, so an Empty result from Load is never written over a DTM's
        /// parameters. Exceptions are handled here and not rethrown, so the caller gets no sign of
        /// a failed write. The DTM is released in finally exactly as in Load.
        /// </summary>
        public void UpdateDtm(PacTopology topology, string systemTag)
        {
            if (IsEmpty)
            {
                return;
            }

            IDtm dtm = null;
            try
            {
                dtm = topology.GetDtmForSystemTag(systemTag);
                IDtmParameter dtmNeedsParameters = dtm as IDtmParameter;
                if (dtmNeedsParameters != null)
                {
                    dtmNeedsParameters.SetParameters("FDT", this.Xml);
                }
            }
            catch (Exception ex)
            {
				ExceptionHandler.Handle(null, TRACE_MODULE.TM_generic, ex);
            }
            finally
            {
                if (dtm != null)
                {
                    topology.ReleaseDtmForSystemTag(systemTag);
                }
            }
        }

        public override string ToString()
        {
            return this.Xml;
        }
    }

    #region DTM Business Object

    [ComVisible(false)]
	public class DTMBO : CWCustomBusinessObject, IDisposable
    {
        private const string StationDataKey = "_MAIN_1_StationData";
        
        #region member variables

		private bool _disposed = false;

        private string _stationData;

        #endregion

		#region AddObject

		/// <summary>
		/// Creates a data object named after the enum member's text and registers it under the
		/// enum's integer value, with an optional callback for changes.
		/// </summary>
		private CWGenericDataType AddObjectInt(VAR var, object defvalue, string unit, PERSISTENT persistent, bool validity, ObjectChanged changedcallback)
        {
            CWGenericDataType objAdded = new CWGenericDataType(var.ToString(), defvalue, unit, persistent);
            objAdded.Validity = validity;
            this.AddObject((int)var, objAdded, changedcallback);
            return objAdded;
        }
		#endregion

		#region construction / destruction

		public DTMBO()
        {
            base.SetDataSet(null, new CWBaseDataSet());
        }

		~DTMBO()
        {
			try 
			{
				this.Dispose(false);
			}
			catch
			{
			}
		}

		public void Dispose()
        {
            if (!_disposed)
            {

                if (this.Dispose(true))
                {
                    GC.SuppressFinalize(this);
                }
                _disposed = true;
            }
        }

		/// <summary>
		/// Returns true in both branches, so Dispose() always calls GC.SuppressFinalize.
		/// </summary>
		private bool Dispose(bool disposing)
        {
            bool bRetVal = false;

            if (disposing)
            {
                bRetVal = true;
            }
            else
            {
                bRetVal = true;
            }

            return bRetVal;
        }

		#endregion

		#region Business Object Change event handlers

		/// <summary>
		/// Called through the callback attached to VAR.Address in InitializeDataSet. The new byte
		/// is set as the comm module's bus address and passed to the DTM parameter as decimal text;
		/// for example, 7 gives "7".
		/// </summary>
		public void OnAddressChanged(CWGenericDataType Changed)
        {
            base.Tracer.TraceIn();
            
            // sets the address of the bus module
            base.CommModule.BusAddress = Changed.Byte;
            // sets the DTM module's parameter
            base.DTMModule.Parameter.SetAddress(Convert.ToString(Changed.Byte).PadLeft(1, '0'));
            
            base.Tracer.TraceOut();
        }

		/// <summary>
		/// Compares first, so assigning the current tag again does not raise OnParameterChanged.
		/// </summary>
		public void OnTagChanged(CWGenericDataType Changed)
        {
            base.Tracer.TraceIn();

            if (base.DTMModule.Parameter.Tag != Changed.String)
            {
                // sets the DTM module's parameter
                base.DTMModule.Parameter.Tag = Changed.String;
                base.DTMModule.OnParameterChanged(true);
            }
            base.Tracer.TraceOut();
        }

		#endregion
		
		#region InitializeDataSet

		/// <summary>
		/// Registers every variable before calling base.InitializeDataSet. Address, Tagname,
		/// HeadDeviceName and ChangeIndicator are persistent; the rest are rebuilt on each
		/// initialization.
		/// </summary>
		public override void InitializeDataSet(string DeviceName)
        {
            base.Tracer.TraceIn();

			CWGenericDataType objInstance = null;

			// ### Internal variables 
			AddObjectInt(VAR.DeviceName, DeviceName, "", PERSISTENT.no, true, null);

            // Menu Items
			AddObjectInt(VAR.MenuAbout, "", "", PERSISTENT.no, true, null);
			// Transient handling is set on the informational entries right after each one is
			// added.
			objInstance = AddObjectInt(VAR.Manufacturer, "Melvirix", "", PERSISTENT.no, true, null);
			objInstance.Handling = HANDLING.transient;
            objInstance = AddObjectInt(VAR.Version, "1.1.0.12 / " + DTMConsts.CDEV_DATE.ToShortDateString(), "", PERSISTENT.no, true, null);
			objInstance.Handling = HANDLING.transient;
            objInstance = AddObjectInt(VAR.InstallPath, this.GetType().Assembly.Location, "", PERSISTENT.no, true, null);
			objInstance.Handling = HANDLING.transient;
            objInstance = AddObjectInt(VAR.Copyright, "(C) 2008 Melvirix", "", PERSISTENT.no, true, null);
            objInstance.Handling = HANDLING.transient;

			AddObjectInt(VAR.MenuParameter, "", "", PERSISTENT.no, true, null);
            AddObjectInt(VAR.Address, (byte)0, "", PERSISTENT.yes, true, new ObjectChanged(this.OnAddressChanged));
            AddObjectInt(VAR.Tagname, "", "", PERSISTENT.yes, true, new ObjectChanged(this.OnTagChanged));

            // must only be set in DTM if it has been set outside
            string sDtmDeviceName = "";
            // The literal "Uninitialized" counts as no device name, so HeadDeviceName starts
            // empty. SetCommunication reads this variable back when DtmDeviceName still equals
            // that literal.
            if (DeviceName != "Uninitialized")
            {
                sDtmDeviceName = DeviceName;
            }
            else
            {
                sDtmDeviceName = "";
            }
			objInstance = AddObjectInt(VAR.HeadDeviceName, sDtmDeviceName, "", PERSISTENT.yes, true, null);
            objInstance.ExportVariable = true;

            // for notification
            AddObjectInt(VAR.ChangeIndicator, "", "", PERSISTENT.yes, true, null);

			// further settings
			objInstance = AddObjectInt(VAR.CDSCommunicationParentType, "3389C5C1-FC75-4466-993F-C4159EF0CFF4", "", PERSISTENT.no, true, null);
			objInstance.ExportVariable = true;

            objInstance = AddObjectInt(VAR.DeviceSpecificData, "", "", PERSISTENT.no, true, null);
            objInstance.ExportVariable = true;

            objInstance = AddObjectInt(VAR.StationVersionInformation, "", "", PERSISTENT.no, true, null);
            objInstance.ExportVariable = true;

            base.InitializeDataSet(DeviceName);
            base.Tracer.TraceOut();
        }
		#endregion

		#region Persistent Data

        /// <summary>
        /// Keeps the station blob in memory until GetAndReleaseStationData takes it. If the key is
        /// absent, any earlier _stationData is kept, and a value that is not a string makes the
        /// cast throw.
        /// </summary>
        public override void LoadPersistentData(Hashtable dict)
        {
            base.LoadPersistentData(dict);

            if (dict.ContainsKey(StationDataKey))
            {
                object blob = dict[StationDataKey];
                _stationData = (string)blob;
            }
        }

        /// <summary>
        /// The station instance is saved under StationDataKey before the base data. On any
        /// exception the message is sent to the DTM's error event and the exception is rethrown, so
        /// the save fails and TraceOut is skipped.
        /// </summary>
        public override void SavePersistentData(ResXResourceWriter resWriter)
        {
            base.Tracer.TraceIn();

            IStationStorage2 storage = ((ModDtmMain)DTMModule).Station.QueryFdtInterface<IStationStorage2>();
            try
            {    
                string blob = storage.SaveInstance();
                resWriter.AddResource(StationDataKey, blob);

                base.SavePersistentData(resWriter);
            }
            catch (Exception ex)
            {
				DTMModule.Events.OnErrorMessage(ex.Message);
                throw;
            }

            base.Tracer.TraceOut();
        }

        /// <summary>
        /// Read and discard station data.
        /// </summary>
        public string GetAndReleaseStationData()
        {
            // Clears the field, so the stored data is returned only once; a second call returns
            // null until LoadPersistentData runs again.
            string blob = _stationData;
            _stationData = null;
            return blob;
        }

        #endregion
    }

	#endregion
    
    #region DTM Communication

    [ComVisible(false)]
	public class DTMComm : CWBaseGatewayComm, IDisposable
    {
        #region member variables

		private bool m_Disposed = false;

        private Norvatec.SyteVo.FSRegisterInterface.RK512SerialCommProxy.RK512SerialCommunicationProxy m_CommProxy;
        private CommProxyCommunicationHandler m_CommProxyHandler;

        /// <summary>
        /// The finished event carries only the operation type, so these fields keep the caller's
        /// invoke id until completion. A new request of the same type overwrites the pending id.
        /// </summary>
        private string m_DownloadInvokeId = "";
        private string m_UploadInvokeId = "";
        private string m_CreateSubTopologyIvokeId = "";

		#endregion

		#region construction / destruction

		/// <summary>
		/// CTOR.
		/// </summary>
		public DTMComm() : base(false)
        {
            base.SetXMLConverter = new StationXmlConverter();
            base.Configuration.DirectConnect = false;
        }

		/// <summary>
		/// DTOR.
		/// </summary>
		~DTMComm()
		{
			this.Dispose(false);
		}

		/// <summary>
		/// public disposer.
		/// </summary>
		public void Dispose()
		{
			if (!m_Disposed)
			{
				if (this.Dispose(true))
				{
					GC.SuppressFinalize(this);
				}

				m_Disposed = true;
			}
		}

		/// <summary>
		/// disposer delegating DTOR.
		/// </summary>
		/// <param name="disposing"></param>
		/// <returns></returns>
		private bool Dispose(bool disposing)
		{
			bool bRetVal = false;

			if (disposing)
			{
				bRetVal = true;
			}

			return bRetVal;
		}
        #endregion

        #region Setting Station online

        /// <summary>
        /// On a thread that runs a WinForms message loop, the method queues itself on the thread
        /// pool and returns. The pooled call has no message loop and goes on to connect. It
        /// connects only when the station reports Connect as possible, and ConnectForScan chooses
        /// the scan variant.
        /// </summary>
        private void SetStationOnline()
        {
            if (System.Windows.Forms.Application.MessageLoop)
            {
                // The Client or Landingpage always runs in an STA thread, which would otherwise be blocked by this operation.
                // Putting it to the threadpool prevents deadlocks.

                ThreadPool.QueueUserWorkItem(
                    delegate
                    {
                        SetStationOnline();
                    });
                return;
            }

            ModDtmMain dtm = (ModDtmMain)DTMModule;

            IOnlineOperations ops = dtm.Station.QueryFdtInterface<IOnlineOperations>();
            if (ops.IsOperationPossible(OnlineOperationType.Connect))
            {
                if (dtm.ConnectForScan)
                {
                    ops.ConnectAsPartOfScan();
                }
                else
                {
                    ops.Connect();
                }
            }
        }

	    #endregion

        #region Eventhandlers

        /// <summary>
        /// On initialization subscribe to some events to get communication.
        /// </summary>
        protected override void OnInitialized()
        {
            base.Tracer.TraceIn();

            // The base initialization runs before the state-change handler is attached.
            base.OnInitialized();

            // There are some state information we need within the DTM
            PacDelegates deleg = base.DTMModule.Delegates;
            deleg.DelegateStateChanged += new DelegateStateChanged(OnStateChange);

            base.Tracer.TraceOut();
        }

        /// <summary>
        /// These two handlers are the only code in this class that reports progress and completion
        /// of download, upload and identify back to the DTM events.
        /// </summary>
        public void OnStationInitialized(IStation station)
        {
            IOnlineOperations ops = station.QueryFdtInterface<IOnlineOperations>();
            ops.OnlineOperationFinished += new EventHandler<OnlineOperationFinishedEventArgs>(OnlineOperationFinished);
            ops.OnlineOperationProgress += new EventHandler<OnlineOperationProgressEventArgs>(OnlineOperationProgress);
        }

		/// <summary>
        /// In case of a download / upload, we absolutely cannot do anything, as we complete the transactions
        /// in the events.
		/// </summary>
		/// <param name="TDownload"></param>
		/// <param name="TCallback"></param>
        protected override void GetDownloadTransactions(ref TransactionQueue TDownload,
            ref ITransactionCallback TCallback)
        {
        }

        protected override void GetUploadTransactions(ref TransactionQueue TUpload, ref ITransactionCallback TCallback)
        {
        }

		/// <summary>
		/// Queues no transactions and reports success.
		/// </summary>
		protected override bool GetValidationTransactions(ref TransactionQueue TValidation, ref ITransactionCallback TCallback)
        {
            return true;
        }

		/// <summary>
		/// Only the change from DataExchange to ReadyToAct brings the station online; every other
		/// transition is ignored here.
		/// </summary>
		private void OnStateChange(FDT_STATE oldState, FDT_STATE newState)
        {
            base.Tracer.TraceIn();
            
            switch (newState)
            {
                case FDT_STATE.ReadyToAct :
                    if (oldState == FDT_STATE.DataExchange)
                    {
                        this.SetStationOnline();
                    }
                   
                    break;
       
                default :
                    break;
            }

            base.Tracer.TraceOut();
        }
       
        /// <summary>
        /// Uses the head device name from the dataset when the DTM's name is still "Uninitialized".
        /// The handler is created first because the proxy is constructed with it, and the proxy is
        /// then handed to the station's online operations. Returns true on every path that does not
        /// throw, and each call replaces the previous handler and proxy.
        /// </summary>
        internal bool SetCommunication()
		{   
			bool retVal = false;
			
			base.Tracer.TraceIn();

            String parameters = "";

            IOnlineOperations ops = ((ModDtmMain)DTMModule).Station.QueryFdtInterface<IOnlineOperations>();
            if (base.DTMModule.DtmDeviceName == "Uninitialized")
            {
                parameters = base.BOModule.GetObject(DATASET.TOOLINFO, (int)VAR.HeadDeviceName).String;
            }
            else
            {
                parameters = base.DTMModule.DtmDeviceName;
            }

            m_CommProxyHandler = new CommProxyCommunicationHandler(this);
            m_CommProxy = new Norvatec.SyteVo.FSRegisterInterface.RK512SerialCommProxy.RK512SerialCommunicationProxy(m_CommProxyHandler, 
                "D11D6D03-A90D-412c-B797-29ECE8FF2D87", parameters);

            ops.SetCommProxy(m_CommProxy);

            retVal = true;
            
            base.Tracer.TraceOut();
			return retVal;
		}

        /// <summary>
        /// Disconnects the station in any state other than ReadyToAct. Returns true unless an
        /// exception is thrown.
        /// </summary>
        internal bool PrepareReleaseCommunication()
        {
            bool retVal = false;
            base.Tracer.TraceIn();

             if (base.DTMModule.CurrentState != FDT_STATE.ReadyToAct)
             {
                 this.SetStationOffline();
             }

            retVal = true;

            base.Tracer.TraceOut();
            return retVal;
        }

        private void SetStationOffline()
        {
            IOnlineOperations ops = ((ModDtmMain)DTMModule).Station.QueryFdtInterface<IOnlineOperations>();

            // Disconnect is requested only when the station reports it as possible, so calling
            // this while offline does nothing.
            if (ops.IsOperationPossible(OnlineOperationType.Disconnect))
            {
                ops.Disconnect();
            }
        }

        /// <summary>
        /// The id is stored before Identify starts, so the finished event can report under it.
        /// Returns false only when the station has no IOnlineOperations interface.
        /// </summary>
        internal bool ScanRequest(string invokeid)
        {
            bool retVal = false;
            m_CreateSubTopologyIvokeId = invokeid;
            IOnlineOperations ops = ((ModDtmMain)DTMModule).Station.QueryFdtInterface<IOnlineOperations>();
            if (ops != null)
            {
                ops.Identify();
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Null until SetCommunication has run; DTMChannel and the event forwarders below use this
        /// value.
        /// </summary>
        internal CommProxyCommunicationHandler CommProxyHandler
        {
            get
            {
                return m_CommProxyHandler;
            }
        }

		/// <summary>
		/// Returns true whether or not a handler exists to receive the abort.
		/// </summary>
		protected override bool HandleIFdtCommunicationEvent_OnAbort(string response)
        {
            bool retVal = false;

            base.Tracer.TraceIn();
            
            if (m_CommProxyHandler != null)
			{
                m_CommProxyHandler.OnAbort(response);
			}
         
            retVal = true;
            
            base.Tracer.TraceOut();

			return retVal;
		}

		/// <summary>
		/// Runs the base handling first, and stops there if it fails. Otherwise the raw response
		/// goes to the proxy handler, even when it holds an error. The result is then true only if
		/// the response has no fdt:CommunicationError element under FDT. LoadXml throws on a
		/// malformed response.
		/// </summary>
		protected override bool HandleIFdtCommunicationEvent_OnConnectResponse(BaseTransactionInfo TInfo)
        {
            bool retVal = false;

            base.Tracer.TraceIn();

            retVal = base.HandleIFdtCommunicationEvent_OnConnectResponse(TInfo);
            if (retVal)
			{
                XmlDocument xm = null;
                XmlElement e = null;
                XmlNamespaceManager nsmgr = null;

                if (m_CommProxyHandler != null)
				{
                    m_CommProxyHandler.OnConnectResponse(TInfo.FieldbusFrameResponse);
				}
          
              // Now determine, whether we have got a communication error within, XML or whether it is fine.
                xm = new XmlDocument();
                xm.XmlResolver = null;
                xm.LoadXml(TInfo.FieldbusFrameResponse);

                nsmgr = new XmlNamespaceManager(xm.NameTable);
                BaseFunctions.InitializeXMLNSManager(ref nsmgr, xm.DocumentElement, "x");

                e = xm.SelectSingleNode("//x:FDT//fdt:CommunicationError", nsmgr) as XmlElement;
                retVal = (e == null);
            }
            
            base.Tracer.TraceOut();
            return retVal;
        }

		/// <summary>
		/// Returns true whatever the base handling and bSuccess report.
		/// </summary>
		protected override bool HandleIFdtCommunicationEvent_OnDisconnectResponse(bool bSuccess, string response)
        {
            bool retVal = false;

            base.Tracer.TraceIn();

            retVal = base.HandleIFdtCommunicationEvent_OnDisconnectResponse(bSuccess, response);
            if (m_CommProxyHandler != null)
            {
                m_CommProxyHandler.OnDisconnectResponse(response);
            }
          
            retVal = true;
            
			base.Tracer.TraceOut();

            return retVal;
        }

        /// <summary>
        /// Base processing comes first, then the proxy handler gets the same transaction info.
        /// </summary>
        public override void OnTransactionResponse(BaseTransactionInfo TInfo)
        {
            base.Tracer.TraceIn();

            base.OnTransactionResponse(TInfo);

            if (m_CommProxyHandler != null)
            {
                m_CommProxyHandler.OnTransactionResponse(TInfo);
            }

            base.Tracer.TraceOut();        
        }

		protected override bool HandleIDtmOnlineParameter_CancelAction(string invokeId)
        {
            bool retVal = false;
            base.Tracer.TraceIn();

            retVal = base.HandleIDtmOnlineParameter_CancelAction(invokeId);
          
            base.Tracer.TraceOut();
            
			return retVal;
        }

        /// <summary>
        /// Stores the id and starts the station download, returning true at once. The outcome
        /// arrives later through OnlineOperationFinished as OnDownloadFinished with this id.
        /// </summary>
        protected override bool HandleIDtmOnlineParameter_DownloadRequest(string invokeId, string parameterPath)
        {
            bool retVal = false;
            base.Tracer.TraceIn();

            m_DownloadInvokeId = invokeId;

            IOnlineOperations ops = ((ModDtmMain)DTMModule).Station.QueryFdtInterface<IOnlineOperations>();
            ops.Download();

            retVal = true;

            base.Tracer.TraceOut();

            return retVal;
        }
		
        /// <summary>
        /// Works like the download request, with the result reported as OnUploadFinished.
        /// </summary>
        protected override bool HandleIDtmOnlineParameter_UploadRequest(string invokeId, string parameterPath)
        {
            bool retVal = false;
            base.Tracer.TraceIn();

            m_UploadInvokeId = invokeId;

            IOnlineOperations ops = ((ModDtmMain)DTMModule).Station.QueryFdtInterface<IOnlineOperations>();
            ops.Upload();

            retVal = true;

            base.Tracer.TraceOut();

            return retVal;
        }

        private void OnlineOperationProgress(object sender, OnlineOperationProgressEventArgs e)
        {
            base.Tracer.TraceIn();

            // The station's progress percentage is narrowed to short for the DTM progress event.
            base.DTMModule.Events.OnProgress("", (short)e.ProgressPercentage, true);

            base.Tracer.TraceOut();
        }

        /// <summary>
        /// Each completion first sets progress to 100 and hides the bar, then reports under the
        /// stored invoke id. Operation types not listed are ignored.
        /// </summary>
        private void OnlineOperationFinished(object sender, OnlineOperationFinishedEventArgs e)
        {
            base.Tracer.TraceIn();

            switch (e.Type)
            {
                case OnlineOperationType.Upload:
                    base.DTMModule.Events.OnProgress("", 100, false);
                    base.DTMModule.Events.OnUploadFinished(m_UploadInvokeId, e.Successfull);
                    break;

                case OnlineOperationType.Download:
                    base.DTMModule.Events.OnProgress("", 100, false);
                    base.DTMModule.Events.OnDownloadFinished(m_DownloadInvokeId, e.Successfull);
                    break;
                case OnlineOperationType.Identify:
                    base.DTMModule.Events.OnProgress("", 100, false);
                    // Only an identify started by ScanRequest has an id. Clearing it after
                    // reporting means a later identify from elsewhere reports nothing.
                    if (m_CreateSubTopologyIvokeId != "")
                    {
                        base.DTMModule.Events.OnInvokedFunctionFinished(m_CreateSubTopologyIvokeId, e.Successfull);
                        m_CreateSubTopologyIvokeId = "";
                    }
                    break;

            }
            base.Tracer.TraceOut();
        }

		#endregion    
	}

	#endregion
}
