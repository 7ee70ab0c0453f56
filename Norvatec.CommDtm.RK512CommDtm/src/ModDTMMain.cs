using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;
using CWBaseDefinitions;
using CyleNor;
using ParameterInfo = CyleNor.ParameterInfo;
using Jigfdt.Fdt100;
using Microsoft.Win32;
using Norvatec.CommDtm.RK512CommServer;
using System.Windows.Forms;
using System.Threading;
using Norvatec.CommDtm.RK512CommServer.Common;
using System.IO;
using Norvatec.CommDtm.RK512CommServer.FlexiLink;
using Norvatec.SyteVo.Misc.UIControls;
using Norvatec.RK512CommServer.Common;
using SolsaTra.V1.Station.FlexiLink;

namespace Norvatec.CommDtm.RK512CommDtm
{
    [ComVisible(true), ProgId("MELSECCommDtm2.ModDtmMain")]
    [Guid("1F862088-6A82-46CC-ACDF-AEEDA39B8E49")]
    public class ModDtmMain : CWCommDTM, IDisposable, IServiceProvider
    {
        #region member variables

        private const string XpathDtmVariable = "//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariable[@name='%s']";
        private const string XpathUserNameUserInfo = "x:FDT/x:FDTUserInformation/@userName";
        private const string XpathDtmVariableString = "./fdt:Value/fdt:Variant/fdt:StringData/@string";

        private const string CATTR_COMMREF = "communicationReference";
        private const string GuidFSDUserName = "{4BE88694-5BAD-41fd-A0EC-5499AE8545A2}";
        private static readonly string[] ChildVendors = { "NORVATEC AG", "Melvirix" };

        private DTMComm _communication;
        private DTMBO _bo;
        private int _languageId = 0;

        private bool _disposed = false;
        private string _frameDevicesXmlStream = "";
        private string _deviceVendor = "";
        private string _deviceVersion = "";
        private RK512CommServer.RK512CommServer _rk512CommServer;
        private bool _createChildActive;
        private bool _isRunningUnderStandardFrame = true;
        private DateTime _deviceDate;
        private List<BusCategory> _busCategories;
        private List<LANGUAGE_ID> _languages;
        private readonly SynchronizationContext _syncContext;
        private readonly RK512Channel _rk512Channel;
        private readonly FlexiLinkChannel _flexiLinkChannel;
        private readonly Hashtable m_ConnectInfoCol;
        private readonly Hashtable m_WaitingConnectRequests;

        #endregion

        #region constructor + destructor + dispose

        /// <summary>Default Constructor</summary>
        public ModDtmMain()
            : base()
        {
            Tracer.TraceIn();

            _syncContext = SynchronizationContext.Current;

            Configuration.ExportMode = EXPORT.TAG_ARRAY_ORDERED;

            _communication = new DTMComm();
            _bo = new DTMBO();

            m_ConnectInfoCol = new Hashtable();
            m_WaitingConnectRequests = new Hashtable();

            _rk512Channel = new RK512Channel("RK512", this, _communication, _bo,
                new[] {"D11D6D03-A90D-412C-B797-29ECE8FF2D87"});

            _flexiLinkChannel = new FlexiLinkChannel("FlexiLink", this, _communication, _bo,
                new[] {"452188F6-8D13-4B17-A9AF-455C90653A3F"});
            
            _rk512CommServer = new RK512CommServer.RK512CommServer(_flexiLinkChannel);

            _rk512CommServer.CreateChild += HandleRK512CommServerCreateChild;
            _rk512CommServer.OnProgress += HandleRK512CommServerOnProgress;
            _rk512CommServer.OnError += HandleRK512CommServerOnError;
            _rk512CommServer.OnFunctionCallFinished += HandleRK512CommServerOnFunctionCallFinished;
            _rk512CommServer.OnFunctionChange += HandleRK512CommServerOnFunctionChange;
            _rk512CommServer.OnConnectResponse += HandleRK512CommServerOnConnectResponse;
            _rk512CommServer.OnDisconnectResponse += HandleRK512CommServerOnDisconnectResponse;
            _rk512CommServer.OnTransactionResponse += HandleRK512CommServerOnTransactionResponse;
            _rk512CommServer.OnAbort += HandleRK512CommServerOnAbort;
            _rk512CommServer.ConfigurationChanged += HandleRK512CommServerConfigurationChanged;

            FlexiLinkNetwork.NetworkSettingsDownloaded += FlexiLinkNetwork_NetworkSettingsDownloaded;

            if (!InitializeComponents(_communication, _bo))
            {
                MessageBox.Show("Environment could not be initialized!");
            }

            Tracer.TraceOut();
        }

        /// <summary>Destructor</summary>
        ~ModDtmMain()
        {
            try
            {
                Dispose(false);
            }
            catch
            {
            }
        }

        /// <summary>Cleanup-Callers must not call finalize.</summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                if (Dispose(true))
                {
                    GC.SuppressFinalize(this);
                }
                _disposed = true;
            }
        }

        /// <summary>Dispose</summary>
        /// <param name="disposing">true/false</param>
        private bool Dispose(bool disposing)
        {
            bool returnCode = false;

            if (disposing)
            {
                try
                {
                    FlexiLinkNetwork.NetworkSettingsDownloaded -= FlexiLinkNetwork_NetworkSettingsDownloaded;
                    
                    m_ConnectInfoCol.Clear();
                    m_WaitingConnectRequests.Clear();

                    if (_communication != null)
                    {
                        _communication.Dispose();
                    }
                    if (_bo != null)
                    {
                        _bo.Dispose();
                    }

                    DestroyCommConnector();

                    returnCode = true;
                }
                catch (Exception e)
                {
                    Tracer.Exception(TRACE_MODULE.TMO_USER, e);
                }
            }
            else
            {
                returnCode = true;
            }
            if (returnCode)
            {
                _communication = null;
                _bo = null;
                _rk512CommServer = null;
            }
            return (returnCode);
        }

        #endregion

        #region COM-functions

        /// <summary>Update the FDT Catalog</summary>
        private static void UpdateFdtCatalogUpdatesFlags()
        {
            // Create the catalog updates subkey and write ModificationComment and ModificationFlag
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\FDT\\DTMCatalogUpdates"))
            {
                key.SetValue("ModificationComment", DateTime.Now.ToString(CultureInfo.InvariantCulture));
                key.SetValue("ModificationFlag", "1F862088-6A82-46CC-ACDF-AEEDA39B8E49");
            }
        }

        /// <summary>class fuctions for imlementation of component categories during registration</summary>
        /// <param name="key">Key value</param>
        [ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            try
            {
                using (RegistryKey registryKey = Registry.ClassesRoot.OpenSubKey("CLSID\\{1F862088-6A82-46CC-ACDF-AEEDA39B8E49}\\Implemented Categories", true))
                {
                    if (registryKey == null)
                    {
                        return;
                    }

                    registryKey.CreateSubKey("{036D1490-387B-11D4-86E1-00E0987270B9}").Close();
                    registryKey.CreateSubKey("{15E5ED7E-7D14-4E1C-9F83-C5C07730153F}").Close();
                }

                UpdateFdtCatalogUpdatesFlags();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>unregister implemented categories during unregister</summary>
        /// <param name="key">Key value</param>
        [ComUnregisterFunction]
        private static void UnregisterClass(string key)
        {
            try
            {
                using (RegistryKey registryKey = Registry.ClassesRoot.OpenSubKey("CLSID\\{1F862088-6A82-46CC-ACDF-AEEDA39B8E49}\\Implemented Categories", true))
                {
                    if (registryKey == null)
                    {
                        return;
                    }

                    registryKey.DeleteSubKey("{036D1490-387B-11D4-86E1-00E0987270B9}", false);
                    registryKey.DeleteSubKey("{15E5ED7E-7D14-4E1C-9F83-C5C07730153F}", false);
                }

                UpdateFdtCatalogUpdatesFlags();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region create-/destroycomponents

        /// <summary>Destroy the RK512CommServer</summary>
        private void DestroyCommConnector()
        {
            if (_rk512CommServer != null)
            {
                _rk512CommServer.OnProgress -= HandleRK512CommServerOnProgress;
                _rk512CommServer.OnError -= HandleRK512CommServerOnError;
                _rk512CommServer.CreateChild -= HandleRK512CommServerCreateChild;
                _rk512CommServer.OnFunctionCallFinished -= HandleRK512CommServerOnFunctionCallFinished;
                _rk512CommServer.OnFunctionChange -= HandleRK512CommServerOnFunctionChange;
                _rk512CommServer.OnConnectResponse -= HandleRK512CommServerOnConnectResponse;
                _rk512CommServer.OnDisconnectResponse -= HandleRK512CommServerOnDisconnectResponse;
                _rk512CommServer.OnTransactionResponse -= HandleRK512CommServerOnTransactionResponse;
                _rk512CommServer.OnAbort -= HandleRK512CommServerOnAbort;
                _rk512CommServer.ConfigurationChanged -= HandleRK512CommServerConfigurationChanged;

                _rk512CommServer.Dispose();
                _rk512CommServer = null;
            }
        }

        /// <summary>Initialize vendor, version, date, bus categories and languages of the device</summary>
        private void InitializeDeviceDescription()
        {
            _deviceVendor = "Mitsubishi";

            Assembly assembly = Assembly.GetExecutingAssembly();
            var fileVersion = Attribute.GetCustomAttribute(assembly, typeof(AssemblyFileVersionAttribute)) as AssemblyFileVersionAttribute;
            if (fileVersion != null)
            {
                _deviceVersion = fileVersion.Version;
            }
            else
            {
                _deviceVersion = assembly.GetName().Version.ToString();
            }

            try
            {
                FileInfo fileInfo = new FileInfo(assembly.Location);
                _deviceDate = fileInfo.LastWriteTime;
            }
            catch (Exception)
            {
                _deviceDate = DTMConsts.CDEV_DATE;
            }

            _busCategories = new List<BusCategory>();
            _languages = new List<LANGUAGE_ID>();

            _busCategories.Add(new BusCategory("D11D6D03-A90D-412C-B797-29ECE8FF2D87", "RK512", COMMTYPE.REAL));
            _busCategories.Add(new BusCategory("452188F6-8D13-4B17-A9AF-455C90653A3F", "FlexiLink", COMMTYPE.REAL));

            _languages.Add(LANGUAGE_ID.En_US);
            _languages.Add(LANGUAGE_ID.De_DE);
        }
        #endregion

        #region additional functions

        /// <summary>Get the device vendor</summary>
        private string DeviceVendor
        {
            get
            {
                InitializeDeviceDescription();
                return _deviceVendor;
            }
        }

        /// <summary>Indicates whether a child creation is active</summary>
        internal bool CreateChildActive
        {
            get { return _createChildActive; }
        }

        /// <summary>Get the RK512CommServer which is needed by the RK512CommDtm Channel</summary>
        internal IRK512CommServer RK512CommServer
        {
            get { return _rk512CommServer; }
        }

        /// <summary>State Information from the FDT Config</summary>
        public bool IsRunningUnderStandardFrame
        {
            get { return _isRunningUnderStandardFrame; }
        }

        /// <summary>Get the FlexiLinkNetwork</summary>
        internal IFlexiLinkNetwork FlexiLinkNetwork
        {
            get
            {
                IServiceProvider serviceProvider = _rk512CommServer;
                return (IFlexiLinkNetwork)serviceProvider?.GetService(typeof(IFlexiLinkNetwork));
            }
        }

        /// <summary>Check if the DTM is in ReadOnly Mode</summary>
        internal bool ReadOnly
        {
            get { return !HasDatasetLock; }
        }
        #endregion

        #region event handlers

        /// <summary>Handles the RK512CommServers create child event</summary>
        /// <param name="parentsystemtag">The string parentsystemtag</param>
        /// <param name="channel">The string channel</param>
        /// <param name="devicetype">The string devicetype</param>
        /// <param name="xmlParameter">The string xmlParameter</param>
        /// <returns>System Tag of the new instance or <see cref="String.Empty"/></returns>
        private string HandleRK512CommServerCreateChild(string parentsystemtag, string channel, string devicetype, string xmlParameter)
        {
            return CreateChild(parentsystemtag, devicetype, channel, xmlParameter);
        }
        #endregion

        #region public CreateChild, DeleteChild, etc...

        /// <summary>Create a child for a device</summary>
        /// <returns>System Tag of the new instance or <see cref="String.Empty"/></returns>
        public string CreateChild(string parentsystemtag, string devicetype, string channel)
        {
            return CreateChild(parentsystemtag, devicetype, channel, string.Empty);
        }

        /// <summary>Note: Access mode for deleting is defined in matrix for the
        /// predefined DTM such as Communication DTM their
        /// deleting access is disabled. Simply channels are enabled and encoder DTMs are disabled
        /// Method will do the removing operation in DTM and FDT.
        /// Don't forget to keep in mind that it may affect back FDT container</summary>
        /// <returns>true if removed successfully</returns>
        public bool DeleteChild(string childSystemtag, string channelName)
        {
            return Topology.DeleteChild(childSystemtag, SystemTag + "/" + channelName);
        }

        /// <summary>Obtain child nodes</summary>
        /// <returns>String array containg the system tag of the child nodes / null in case of an error</returns>
        public string[] GetChildNodes(string channelName)
        {
            if ((CurrentState == FDT_STATE.READY_TO_CREATE_CHILD)
                || (CurrentState == FDT_STATE.READY_TO_DELETE_CHILD)
                || (CurrentState == FDT_STATE.READY_TO_CREATE_DELETE_CHILD))
            {
                return null;
            }

            string[] systemTags = null;
            Topology.GetChildNodes(SystemTag, SystemTag + "/" + channelName, ref systemTags);
            return systemTags;
        }

        #endregion

        #region Function Implementations

        /// <summary>Deletes all child nodes</summary>
        private void DeleteAllChildNodes()
        {
            foreach (CWChannel currentChannel in ChannelCollection)
            {
                if (currentChannel != null)
                {
                    DeleteChildNodes(currentChannel.ChannelName);
                }
            }
        }

        /// <summary>Deletes all child nodes of a channel</summary>
        /// <param name="channelName">name of the channel</param>
        private void DeleteChildNodes(string channelName)
        {
            string[] systemTags = GetChildNodes(channelName);
            foreach (string systemTag in systemTags ?? new string[0])
            {
                DeleteChild(systemTag, channelName);
            }
        }

        /// <summary>Create a child for a device</summary>
        /// <returns>System Tag of the new instance or <see cref="String.Empty"/></returns>
        private string CreateChild(string parentsystemtag, string devicetype, string channel, string xmlParameter)
        {
            string rc = string.Empty;
            _syncContext.Send(param0 => { rc = InternalCreateChild(parentsystemtag, devicetype, channel, xmlParameter); }, null);
            return rc;
        }

        /// <summary>Can be used by DTM/FDT to access a scan xml string before background work (e.g. DtmInitial) is done</summary>
        public string ScanXmlParameter { get; private set; }

        /// <summary>Get the FlexiLinkOperations</summary>
        internal SolsaTra.V1_4_0.Station.FlexiLink.IFlexiLinkOperations2 FlexiLinkOperations
        {
            get
            {
                return _flexiLinkChannel; 
            }
        }

        /// <summary>call createchild of fdt</summary>
        private string InternalCreateChild(string parentsystemtag, string devicetype, string channel, string xmlParameter)
        {
            string childsystemtag = string.Empty;
            _createChildActive = true;

            Tracer.TraceIn();

            // first check to see if an updated frame device list is needed
            CheckFrameDevicesList();

            // then obtain the device info for the device type from the frame device list
            string deviceInfo = GetDeviceInfoXml(devicetype);
            if (!string.IsNullOrEmpty(deviceInfo))
            {
                try
                {
                    ScanXmlParameter = xmlParameter;
                    childsystemtag = Topology.CreateChild(deviceInfo, parentsystemtag + "/" + channel);
                }
                finally
                {
                    ScanXmlParameter = null;
                }
            }

            if (!string.IsNullOrEmpty(childsystemtag) && !string.IsNullOrEmpty(xmlParameter))
            {
                SetExtendedParameters(childsystemtag, xmlParameter);
            }

            Tracer.TraceOut();
            _createChildActive = false;
            return childsystemtag;
        }

        /// <summary>Sets parameters in child</summary>
        /// <param name="systemTag">system tag of child</param>
        /// <param name="xmlParameter">XML parameters</param>
        private void SetExtendedParameters(string systemTag, string xmlParameter)
        {
            IDtmParameter parameterInterface = Topology.GetDtmForSystemTag(systemTag) as IDtmParameter;
            if (parameterInterface != null)
            {
                string parameters = parameterInterface.GetParameters("FDT");
                if (parameters != "")
                {
                    XmlDocument parametersXmlDocument = new XmlDocument();
                    parametersXmlDocument.LoadXml(parameters);
                    var nsManager = new XmlNamespaceManager(parametersXmlDocument.NameTable);
                    BaseFunctions.InitializeXMLNSManager(ref nsManager, parametersXmlDocument.DocumentElement, "x");
                    
                    var intAttribute = parametersXmlDocument.SelectSingleNode(XpathDtmVariable.Replace("%s", "CDSScanParameter"), nsManager) as XmlElement;
                    if (intAttribute != null)
                    {
                        var valueAttribute = intAttribute.SelectSingleNode(XpathDtmVariableString, nsManager) as XmlAttribute;
                        if (valueAttribute != null)
                        {
                            valueAttribute.Value = xmlParameter;
                            parameterInterface.SetParameters("FDT", parametersXmlDocument.OuterXml);
                        }
                    }
                }
            }
            Topology.ReleaseDtmForSystemTag(systemTag);
        }

        /// <summary>Obtains DTM info xml for indicated device type</summary>
        private string GetDeviceInfoXml(string devicetype)
        {
            string deviceInfo = string.Empty;
            if (!string.IsNullOrEmpty(_frameDevicesXmlStream))
            {
                XmlDocument frameDevicesDocument = new XmlDocument();
                frameDevicesDocument.LoadXml(_frameDevicesXmlStream);
                var nsManager = new XmlNamespaceManager(frameDevicesDocument.NameTable);
                BaseFunctions.InitializeXMLNSManager(ref nsManager, frameDevicesDocument.DocumentElement, "x");

                var nodes = frameDevicesDocument.SelectNodes("//x:FDT/x:DtmInfoList/dtmInfo:DtmInfo/dtmInfo:DtmDeviceTypes/fdt:DtmDeviceType/fdt:VersionInformation[@name='" + devicetype + "']", nsManager);

                for (int i = 0; i < nodes.Count; i++)
                {
                    var versionInformation = nodes[i] as XmlElement;
                    // The children's DTMs report their own vendors (CDS DTM, head DTM), not this DTM's.
                    if ((versionInformation != null) && versionInformation.HasAttribute(("vendor")) && (Array.IndexOf(ChildVendors, versionInformation.Attributes["vendor"].Value) >= 0))
                    {
                        deviceInfo = "<FDT xmlns=\"x-schema:DTMInfoListSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" xmlns:dtmInfo=\"x-schema:DTMInformationSchema.xml\">\n";
                        deviceInfo += versionInformation.ParentNode.OuterXml;
                        deviceInfo += "\n</FDT>";
                        break;
                    }
                }
            }
            return deviceInfo;
        }

        /// <summary>Obtains new frame devices info xml is needed</summary>
        private void CheckFrameDevicesList()
        {
            if (string.IsNullOrEmpty(_frameDevicesXmlStream))
            {
                _frameDevicesXmlStream = Topology.GetDtmInfoList() ?? string.Empty;
            }
        }

        /// <summary>Extract the communication reference from an XML Document</summary>
        /// <param name="xmlstream">The string xmlstream</param>
        /// <returns>Empty string on error</returns>
        private static string GetCommRefFromXml(string xmlstream)
        {
            var comref = "";
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlstream);
            var nsManager = new XmlNamespaceManager(doc.NameTable);
            BaseFunctions.InitializeXMLNSManager(ref nsManager, doc.DocumentElement, "x");

            var communicationReference = doc.SelectSingleNode("//@" + CATTR_COMMREF, nsManager);
            if (communicationReference != null)
            {
                comref = communicationReference.Value;
            }

            return comref;
        }

        #region GetParameter XML helper functions

        /// <summary>Get the child parameter XML</summary>
        /// <param name="childsystemtag">The string childsystemtag</param>
        /// <returns>
        /// The parameter xml as string
        /// or null on error
        /// </returns>
        internal string GetChildParameterXml(string childsystemtag)
        {
            if ((CurrentState == FDT_STATE.READY_TO_CREATE_CHILD)
                || (CurrentState == FDT_STATE.READY_TO_DELETE_CHILD)
                || (CurrentState == FDT_STATE.READY_TO_CREATE_DELETE_CHILD))
            {
                return null;
            }


            IDtmParameter parameterInterface = null;
            try
            {
                parameterInterface = Topology.GetDtmForSystemTag(childsystemtag) as IDtmParameter;
            }
            catch (Exception exception)
            {
                Tracer.Exception(TRACE_MODULE.TMO_USER, exception);
            }

            Topology.ReleaseDtmForSystemTag(childsystemtag);
            if (parameterInterface != null)
            {
                return parameterInterface.GetParameters("FDT");
            }

            return string.Empty;
        }

        /// <summary>Extracts the slot number of the child parameter xml</summary>
        /// <param name="childParameterXml">Xml of the childparameter (may be empty)</param>
        /// <returns>Slot number |-1 in case of errors</returns>
        internal static int GetChildSlotNumber(string childParameterXml)
        {
            if (string.IsNullOrEmpty(childParameterXml))
            {
                return -1;
            }

            XmlDocument childDocument = new XmlDocument();
            childDocument.LoadXml(childParameterXml);
            var nsManager = new XmlNamespaceManager(childDocument.NameTable);
            BaseFunctions.InitializeXMLNSManager(ref nsManager, childDocument.DocumentElement, "x");

            var attribute = childDocument.SelectSingleNode(
                "//x:FDT" +
                "//x:DtmDevice" +
                "//x:BusInformation" +
                "//x:SlaveAddress", nsManager
                )
                as XmlElement;

            if ((attribute != null) && attribute.HasAttribute("slaveAddress"))
            {
                return CToolFunctions.ToInt(attribute.Attributes["slaveAddress"].Value);
            }

            return -1;
        }

        #endregion GetParameter XML helper functions

        #endregion

        #region Event Handlers

        /// <summary>Handles the RK512CommServers error event</summary>
        /// <param name="text">The string text</param>
        private void HandleRK512CommServerOnError(string text)
        {
            Tracer.TraceIn();
            Events.OnErrorMessage(text);
            Tracer.TraceOut();
        }

        /// <summary>Handles the RK512CommServers progress event</summary>
        /// <param name="text">The string text</param>
        /// <param name="progress">The short progress</param>
        /// <param name="show">The bool show</param>
        private void HandleRK512CommServerOnProgress(string text, short progress, bool show)
        {
            Tracer.TraceIn();
            Events.OnProgress(text, progress, show);
            Tracer.TraceOut();
        }

        /// <summary>Handles the RK512CommServers function change event</summary>
        private void HandleRK512CommServerOnFunctionChange()
        {
            Tracer.TraceIn();
            RecalculateFunctions(true);
            Tracer.TraceOut();
        }

        /// <summary>Handles the RK512CommServers function call finished event</summary>
        /// <param name="functionid">The FunctionCode functionid</param>
        /// <param name="invokeid">The string invokeid</param>
        /// <param name="success">The bool success</param>
        private void HandleRK512CommServerOnFunctionCallFinished(FunctionCode functionid, string invokeid, bool success)
        {
            Tracer.TraceIn();
            if (!string.IsNullOrEmpty(invokeid))
            {
                Events.OnInvokedFunctionFinished(invokeid, success);
            }
            Tracer.TraceOut();
        }


        /// <summary>Handles a response from the underlying network for a connect request</summary>
        /// <param name="invokeId">unique InvokeId</param>
        /// <param name="xmlstream">XML document containing the result of the connect request</param>
        private void HandleRK512CommServerOnConnectResponse(string invokeId, string xmlstream)
        {
            Tracer.TraceIn();

            IFdtCommunicationEvents callback = null;
            lock (m_WaitingConnectRequests.SyncRoot)
            {
                if (m_WaitingConnectRequests.Contains(invokeId))
                {
                    callback = m_WaitingConnectRequests[invokeId] as IFdtCommunicationEvents;
                    m_WaitingConnectRequests.Remove(invokeId);
                }
            }

            if (callback != null)
            {
                var commref = GetCommRefFromXml(xmlstream);
                if (commref != "")
                {
                    lock (m_ConnectInfoCol.SyncRoot)
                    {
                        if (!m_ConnectInfoCol.Contains(commref))
                        {
                            ConnectInfo connectInfo = new ConnectInfo(commref, callback);
                            m_ConnectInfoCol.Add(commref, connectInfo);
                        }
                    }
                }

                callback.OnConnectResponse(invokeId, xmlstream);
            }

            Tracer.TraceOut();
        }

        /// <summary>Handles a response from the underlying network for a disconnect request</summary>
        /// <param name="invokeId">unique InvokeId</param>
        /// <param name="xmlstream">XML document containing the result of the disconnect request</param>
        private void HandleRK512CommServerOnDisconnectResponse(string invokeId, string xmlstream)
        {
            Tracer.TraceIn();

            var commref = GetCommRefFromXml(xmlstream);
            if (commref != "")
            {
                ConnectInfo connectInfo = null;
                lock (m_ConnectInfoCol.SyncRoot)
                {
                    if (m_ConnectInfoCol.Contains(commref))
                    {
                        connectInfo = m_ConnectInfoCol[commref] as ConnectInfo;
                        m_ConnectInfoCol.Remove(commref);
                    }
                }

                connectInfo?.Callback.OnDisconnectResponse(invokeId, xmlstream);
            }
            Tracer.TraceOut();
        }

        /// <summary>Handles a response from the underlying network for a transaction request</summary>
        /// <param name="invokeId">unique InvokeId</param>
        /// <param name="xmlstream">XML document containing the result of the transaction request</param>
        private void HandleRK512CommServerOnTransactionResponse(string invokeId, string xmlstream)
        {
            Tracer.TraceIn();

            var commref = GetCommRefFromXml(xmlstream);
            if (commref != "")
            {
                ConnectInfo connectInfo = null;
                lock (m_ConnectInfoCol.SyncRoot)
                {
                    if (m_ConnectInfoCol.Contains(commref))
                    {
                        connectInfo = m_ConnectInfoCol[commref] as ConnectInfo;
                    }
                }

                connectInfo?.Callback.OnTransactionResponse(invokeId, xmlstream);
            }
            Tracer.TraceOut();
        }

        /// <summary>Handles a request from the underlying network to abort all activities related to a certain communication reference</summary>
        /// <param name="communicationReference">communication reference</param>
        private void HandleRK512CommServerOnAbort(string communicationReference)
        {
            Tracer.TraceIn();

            ConnectInfo connectInfo = null;
            lock (m_ConnectInfoCol.SyncRoot)
            {
                if (m_ConnectInfoCol.Contains(communicationReference))
                {
                    connectInfo = m_ConnectInfoCol[communicationReference] as ConnectInfo;
                    m_ConnectInfoCol.Remove(communicationReference);
                }
            }

            connectInfo?.Callback.OnAbort(communicationReference);
            Tracer.TraceOut();
        }

        /// <summary>Handles the FlexiLinkNetworks NetworkSettingsDownloaded event</summary>
        /// <param name="sender">The object sender</param>
        /// <param name="e">The EventArgs e</param>
        private void FlexiLinkNetwork_NetworkSettingsDownloaded(object sender, EventArgs e)
        {
            _flexiLinkChannel.OnNetworkSettingsDownloaded(EventArgs.Empty);
        }

        /// <summary>Handles the RK512CommServers configuration changed event</summary>
        private void HandleRK512CommServerConfigurationChanged()
        {
            UpdateConfiguration();
            OnParameterChanged(true);
        }

        #endregion

        #region functions overwritten for FDT interface implementation

        /// <summary>Release the components</summary>
        /// <returns>true/false</returns>
        protected override bool ReleaseComponents()
        {
            Dispose();
            return base.ReleaseComponents();
        }

        /// <summary>Calculate the dtm parameters.</summary>
        /// <param name="parameterInfo">Structure that the following information is to be set.
        /// DtmDeviceName, DeviceType, Revision, DeviceDate, VendorName,
        /// LanguageCollection, BusCategoryCollection</param>
        /// <returns>True if successfull, otherwise false</returns>
        protected override bool CalculateParameters(ref ParameterInfo parameterInfo)
        {
            bool returnCode = false;

            Tracer.TraceIn();

            InitializeDeviceDescription();

            parameterInfo.Initialize(DtmDeviceName, _deviceVendor, DTMACCESS.ALLOWED, _deviceVersion, _deviceDate);

            for (int i = 0; i < _languages.Count; i++)
            {
                parameterInfo.AddLanguage(_languages[i]);
            }

            foreach (BusCategory bus in _busCategories)
            {
                parameterInfo.AddBusCategory(bus.BusGuid, bus.BusName, bus.CommType);
            }

            parameterInfo.Tag = BOModule.GetObject(DATASET.WORKING, 3).String;

            returnCode = true;
            Tracer.TraceOut();
            return returnCode;
        }

        /// <summary>Initialize the dtm ChannelCollection.</summary>
        /// <param name="deviceName">Device name.</param>
        protected override bool InitializeChannels(string deviceName)
        {
            bool returnCode = false;

            Tracer.TraceIn();

            InitializeDeviceDescription();
            AddChannel(_rk512Channel);
            AddChannel(_flexiLinkChannel);

            returnCode = true;
            Tracer.TraceOut();
            return returnCode;
        }

        /// <summary>Calculate the functions.</summary>
        /// <param name="funcInfo">Structure that the following informations are to be set.
        /// DtmFunctions, FunctionBlockCollection</param>
        /// <returns>True if successfull, otherwise false</returns>
        protected override bool CalculateFunctions(ref FunctionInfo funcInfo)
        {
            bool returnCode = false;

            Tracer.TraceIn();

            var functions = ((IRK512CommServerUIConnector)_rk512CommServer).GetFunctions();
            if (functions != null)
            {
                for (int i = 0; i < functions.Count; i++)
                {
                    IRK512CommServerDtmFunctionInfo function = functions[i];

                    if (function.IsStandardFunction)
                    {
                        APPLIDS applicationId;
                        switch (function.Label)
                        {
                            case "fdtAdjustSetValue":
                                applicationId = APPLIDS.ADJSETVALUE;
                                break;
                            case "fdtAssetManagement":
                                applicationId = APPLIDS.ASSET_MANAGEMENT;
                                break;
                            case "fdtAuditTrail":
                                applicationId = APPLIDS.AUDIT_TRAIL;
                                break;
                            case "fdtDiagnosis":
                                applicationId = APPLIDS.DIAGNOSY;
                                break;
                            case "fdtForce":
                                applicationId = APPLIDS.FORCE;
                                break;
                            case "fdtManagement":
                                applicationId = APPLIDS.MANAGEMENT;
                                break;
                            case "fdtObserve":
                                applicationId = APPLIDS.OBSERVE;
                                break;
                            case "fdtOfflineCompare":
                                applicationId = APPLIDS.OFFLINE_COMPARE;
                                break;
                            case "fdtOfflineParameterize":
                                applicationId = APPLIDS.OFFLINE_PARAMETERIZE;
                                break;
                            case "fdtOnlineCompare":
                                applicationId = APPLIDS.ONLINE_COMPARE;
                                break;
                            case "fdtOnlineParameterize":
                                applicationId = APPLIDS.ONLINE_PARAMETERIZE;
                                break;
                            default:
                                applicationId = APPLIDS.FUNCTION;
                                break;
                        }

                        funcInfo.AddStandardFunction(applicationId, "", "", (int)function.FunctionId,
                            function.Enabled ? STATUS.ENABLED : STATUS.VISIBLE, "", "", DATASET.WORKING);
                    }
                    else
                    {
                        funcInfo.AddUserFunction(function.Label, "", "", (int)function.FunctionId,
                            function.Enabled ? STATUS.ENABLED : STATUS.VISIBLE,
                            function.HasUI ? FEATURE.HAS_UI : FEATURE.NO_UI, "", "", DATASET.WORKING);
                    }
                }
            }

            returnCode = true;
            Tracer.TraceOut();
            return returnCode;
        }

        /// <summary>Enforces child DTM Creation</summary>
        private void EnforceChildDtmCreation()
        {
            foreach (CWChannel channel in ChannelCollection)
            {
                string[] childNodes = GetChildNodes(channel.ChannelName);
                foreach (string child in childNodes ?? new string[0])
                {
                    Topology.GetDtmForSystemTag(child);
                    Topology.ReleaseDtmForSystemTag(child);
                }
            }
        }


        /// <summary>Check, if the license is ok.</summary>
        /// <param name="dtmDeviceName">Device name.</param>
        /// <returns>License is ok</returns>
        protected override bool CheckLicense(string dtmDeviceName)
        {
            bool returnCode = false;

            Tracer.TraceIn();
            returnCode = true;
            Tracer.TraceOut();

            return returnCode;
        }

        /// <summary>Uncheck license usage.</summary>
        protected override void UncheckLicense()
        {
            Tracer.TraceIn();

            Tracer.TraceOut();
        }
        #endregion

        #region Helper functions

        /// <summary>Sets the is running under standard flag</summary>
        /// <param name="userInfo">The xml userInfo string</param>
        private void SetIsRunningUnderFlag(string userInfo)
        {
            Tracer.TraceIn();

            XmlDocument userInfoDocument = new XmlDocument();
            userInfoDocument.LoadXml(userInfo);
            XmlNamespaceManager nsManager = new XmlNamespaceManager(userInfoDocument.NameTable);
            nsManager.AddNamespace("x", "x-schema:FDTUserInformationSchema.xml");

            
            var nameElement = userInfoDocument.SelectSingleNode(XpathUserNameUserInfo, nsManager);
            if (nameElement != null)
            {
                _isRunningUnderStandardFrame = nameElement.Value != GuidFSDUserName;
            }
            else
            {
                _isRunningUnderStandardFrame = true;
            }
            Tracer.TraceOut();
        }
        #endregion
        /// <summary>
        /// Releasing the communication.
        /// </summary>
        /// <returns></returns>
        protected override bool HandleIDtm_ReleaseCommunication()
        {
            bool returnCode = false;

            Tracer.TraceIn();

            returnCode = _communication.ReleaseCommunication();

            if (returnCode)
            {
                _bo.ReleaseCommunication();
                returnCode = base.HandleIDtm_ReleaseCommunication();
            }

            Tracer.TraceOut();

            return returnCode;
        }

        /// <summary>
        /// Setting the comminication.
        /// </summary>
        /// <param name="communication"></param>
        /// <returns></returns>
        protected override bool HandleIDtm_SetCommunication(IFdtCommunication communication)
        {
            bool returnCode = false;

            Tracer.TraceIn();

            returnCode = true;
            _bo.SetCommunication();

            Tracer.TraceOut();

            return returnCode;
        }

        /// <summary>
        /// Setting the language.
        /// </summary>
        /// <param name="languageId"></param>
        /// <returns></returns>
        protected override bool HandleIDtm_SetLanguage(int languageId)
        {
            bool returnCode = false;

            Tracer.TraceIn();

            returnCode = base.HandleIDtm_SetLanguage(languageId);
            
            if (_languageId == 0)
            {
                returnCode = base.HandleIDtm_SetLanguage(languageId);
            }

            if(returnCode)
            {
                _rk512CommServer.SetLanguage(languageId);
            }
            _languageId = languageId;

            Tracer.TraceOut();

            return returnCode;
        }

        /// <summary>
        /// Configuration of the DTM.
        /// </summary>
        /// <param name="userInfo"></param>
        /// <returns></returns>
        protected override bool HandleIDtm_Config(string userInfo)
        {
            bool returnCode = false;

            Tracer.TraceIn();
            UIContext.FixMessageLoopProblem();

            returnCode = base.HandleIDtm_Config(userInfo);

            if (returnCode)
            {
                SetIsRunningUnderFlag(userInfo);
                returnCode = _rk512CommServer.Initialize(DtmDeviceName, SystemTag, IsRunningUnderStandardFrame);
            }

            if (returnCode)
            {
                string xml;

                if (_bo.GetObject(DATASET.WORKING, 4).Int > -1)
                {
                    // Wurde der alte COM-Port Konfigurationsweg benutzt, dann muss der wert in die Konfiguration übernommen werden.
                    // Damit der COM-Port nicht wieder überschrieben wird, wird über das ConnNr das überspringen realisiert.
                    xml = "<?xml version=\"1.0\"?>";
                    xml += "<RK512Configuration portName=\"COM" + _bo.GetObject(DATASET.WORKING, 4).String +
                                              "\" lastBaudRate=\"" + _bo.GetObject(DATASET.WORKING, 5).String +
                                              "\" auxBaudRate=\"" + _bo.GetObject(DATASET.WORKING, 6).String +
                                              "\"/>";
                    // Das ConnNr auf new setzen, so dass nicht in jedem Fall der alte Weg genutzt wird.
                    _bo.GetObject(DATASET.WORKING, 4).Value = -1;
                }
                else
                {
                    xml = _bo.GetObject(DATASET.WORKING, 7).String;
                }

                if (xml != "")
                {
                    returnCode = _rk512CommServer.SetConfiguration(xml);
                    UIContext.Post(new MethodInvoker(EnforceChildDtmCreation));
                }
            }

            Tracer.TraceOut();

            return returnCode;
        }

        /// <summary>
        /// Invoke function request.
        /// </summary>
        /// <param name="invokeId"></param>
        /// <param name="functionId"></param>
        /// <param name="functionCall"></param>
        /// <returns></returns>
        protected override bool HandleIDtm_InvokeFunctionRequest(string invokeId, long functionId, string functionCall)
        {
            bool returnCode = false;

            Tracer.TraceIn();

            FunctionCode code = (FunctionCode)functionId;

            if (code == FunctionCode.SCAN)
            {
                DeleteAllChildNodes();
                //resolve which Channel to send the Scan-Command to
                if(_flexiLinkChannel.CanExecuteFunction(code))
                {
                    returnCode = _flexiLinkChannel.ExecuteFunction(code, invokeId);
                }
                else if(_rk512Channel.CanExecuteFunction(code))
                {
                    returnCode = _rk512Channel.ExecuteFunction(code, invokeId);
                }
                else
                {
                    returnCode = false;
                }
            }
            else
            {
                returnCode = _rk512CommServer.StartFunctionCall(code, invokeId);
            }

            Tracer.TraceOut();

            return returnCode;
        }

        /// <summary>
        /// Get the DTM information.
        /// </summary>
        /// <param name="dtmInfo"></param>
        protected override void HandleIDtmInformation_GetInformation(ref InformationInfo dtmInfo)
        {
            Tracer.TraceIn();

            InitializeDeviceDescription();

            dtmInfo.Initialize("MELSECCommDtm2", _deviceVendor, DTMACCESS.ALLOWED, _deviceVersion, _deviceDate);

            DeviceTypeInfo device = new DeviceTypeInfo("MELSEC Communication DTM", _deviceVendor, "0", "0", string.Empty, DTMACCESS.ALLOWED, _deviceVersion, _deviceDate);
            device.AddLanguage(LANGUAGE_ID.En_US);
            device.AddLanguage(LANGUAGE_ID.De_DE);

            device.AddBusCategory("D11D6D03-A90D-412C-B797-29ECE8FF2D87", "RK512", COMMTYPE.REAL);
            device.AddBusCategory("452188F6-8D13-4B17-A9AF-455C90653A3F", "FlexiLink", COMMTYPE.REAL);

            dtmInfo.AddDeviceType(device);

            Tracer.TraceOut();
        }

        protected override bool HandleIDtmParameter_SetParameters(string parameterPath, string fdtXmlDocument)
        {
            bool returnCode = false;

            Tracer.TraceIn();

            XmlDocument parameters = new XmlDocument();
            parameters.LoadXml(fdtXmlDocument);
            XmlNamespaceManager nsManager = new XmlNamespaceManager(parameters.NameTable);
            BaseFunctions.InitializeXMLNSManager(ref nsManager, parameters.DocumentElement, "x");

            var tagAttribute = parameters.SelectSingleNode("//x:FDT/x:DtmDevice/@fdt:tag", nsManager) as XmlAttribute;
            if (tagAttribute != null)
            {
                _bo.WriteValue(DATASET.WORKING, 3, tagAttribute.Value);
            }
            returnCode = base.HandleIDtmParameter_SetParameters(parameterPath, fdtXmlDocument);

            Tracer.TraceOut();

            return returnCode;
        }

        protected override bool HandleIDtmParameter_GetParameters(string parameterPath, ref string parameters)
        {
            bool returnCode = false;

            Tracer.TraceIn();

            returnCode = base.HandleIDtmParameter_GetParameters(parameterPath, ref parameters);

            Tracer.TraceOut();

            return returnCode;
        }

        private void UpdateConfiguration()
        {
            if (_rk512CommServer == null)
            {
                return;
            }

            string xmlconfig = _rk512CommServer.GetConfiguration();
            CWGenericDataType dataType = BOModule.GetObject(DATASET.WORKING, 7);
            if (xmlconfig != dataType.String)
            {
                dataType.Value = xmlconfig;
            }
        }

        /// <summary>Handle the Documentation</summary>
        /// <param name="xmlFdtFunctionCall">The function call parameter (e.g. Logging.Enable without parameter)</param>
        /// <param name="functionId">The function id</param>
        /// <param name="xmlFdtDocumentation">The docu xml</param>
        /// <returns>
        /// true on success
        /// false on failure
        /// </returns>
        protected override bool HandleIDtmDocumentation_GetDocumentation(string xmlFdtFunctionCall, int functionId, ref string xmlFdtDocumentation)
        {
            bool returnCode = false;

            Tracer.TraceIn();

            Tracer.TraceOut();

            return returnCode;
        }

        protected override bool HandleIDtmActiveXInformation_GetActiveXProgId(string functionCall, int iFunctionId, ref string progId)
        {
            bool returnCode = false;

            Tracer.TraceIn();

            progId = "MELSECCommDtm2.RK512UiWrapperControl";
            returnCode = true;

            Tracer.TraceOut();

            return returnCode;
        }

        protected override bool HandleIDtmActiveXInformation_GetActiveXGuid(string functionCall, int iFunctionId, ref string guid)
        {
            bool returnCode = false;

            Tracer.TraceIn();

            guid = "69FCBA06-58D7-46CC-8CD0-AB9E627521E0";
            returnCode = true;

            Tracer.TraceOut();

            return returnCode;
        }

        #region IFdtCommunication

        /// <summary>Connect to device's field bus interface</summary>
        /// <remarks>This method does not block waiting for the response.</remarks>
        /// <param name="channelType">The channel type</param>
        /// <param name="callback">The <see cref="IFdtCommunicationEvents"/> interface of the callback.</param>
        /// <param name="invokeId">Transaction identifier.</param>
        /// <param name="protocolId">Protocol identifier. No permitted values are defined outside of this context.</param>
        /// <param name="fieldbusFrame">XML document containing information which is passed to the underlying field bus
        /// system to implement the bus specific connection mechanism.</param>
        /// <returns>true, if method invocation was processed successfully, false otherwise</returns>
        internal bool HandleConnectRequest(RK512CommServerChannel channelType, IFdtCommunicationEvents callback, string invokeId, string protocolId, string fieldbusFrame)
        {
            bool returnCode = false;

            Tracer.TraceIn();

            if (CurrentState == FDT_STATE.READY_TO_DOMAIN_SPECIFIC_ON_RUNNING)
            {
                lock (m_WaitingConnectRequests.SyncRoot)
                {
                    m_WaitingConnectRequests.Add(invokeId, callback);
                }

                returnCode = _rk512CommServer.ConnectRequest(channelType, callback, invokeId, fieldbusFrame);
                if (!returnCode)
                {
                    lock (m_WaitingConnectRequests.SyncRoot)
                    {
                        m_WaitingConnectRequests.Remove(invokeId);
                    }
                }
            }

            Tracer.TraceOut();

            return returnCode;
        }

        /// <summary>Disconnect from device's field bus interface</summary>
        /// <remarks>This method does not block waiting for the response.</remarks>
        /// <param name="channelType">The channel type</param>
        /// <param name="invokeId">Transaction identifier.</param>
        /// <param name="fieldbusFrame">XML document containing information which is passed to the underlying field bus
        /// system to implement the bus specific connection mechanism.</param>
        /// <returns>true, if method invocation was processed successfully, false otherwise</returns>
        internal bool HandleDisconnectRequest(RK512CommServerChannel channelType, string invokeId, string fieldbusFrame)
        {
            bool returnCode = false;

            Tracer.TraceIn();

            if (CurrentState == FDT_STATE.READY_TO_DOMAIN_SPECIFIC_ON_RUNNING)
            {
                returnCode = _rk512CommServer.DisconnectRequest(channelType, invokeId, fieldbusFrame);
            }

            Tracer.TraceOut();

            return returnCode;
        }

        /// <summary>Request a transaction to be sent to the device</summary>
        /// <remarks>This method does not block waiting for the response.</remarks>
        /// <remarks>
        /// Certain communication parameters are pre-filled with a default value. If their value is not provided,
        /// the default value is used on the field bus protocol level:
        /// - Message type (Default = 0)
        /// - Message priority: A higher number means a higher priority. (Default = 0)
        /// - RSC: Responder services class. Bit 0: Tx address format, Bit 1: Rx address format. (Default = 0)
        /// - Message exit: Indirect Segment table entry. (Default = 0)
        /// - TAR(TND): Function Management Block number. (Default = 0)
        /// - ROT(PrTime): Timeout value [ms] for the responder station to answer a request. (Default = 100)
        /// - GWT: Timeout[ms] value for a gateway between 2 buses. (Default = 10000)
        /// - RC: Retries of message transmissions. (Default = 3)
        /// </remarks>
        /// <param name="channelType">The channel type</param>
        /// <param name="invokeId">Transaction identifier.</param>
        /// <param name="fieldbusFrame">XML document containing a complete transaction. Additional, bus system specific
        /// elements are allowed. Bus system specific elements are, e.g., the channel attributes MVZ or TAR. The
        /// transaction XML may also contain multiple function blocks.</param>
        /// <returns>true, if method invocation was processed successfully, false otherwise</returns>
        internal bool HandleTransactionRequest(RK512CommServerChannel channelType, string invokeId, string fieldbusFrame)
        {
            bool returnCode = false;

            Tracer.TraceIn();

            if (CurrentState == FDT_STATE.READY_TO_DOMAIN_SPECIFIC_ON_RUNNING)
            {
                returnCode = _rk512CommServer.TransactionRequest(channelType, invokeId, fieldbusFrame);
            }

            Tracer.TraceOut();

            return returnCode;
        }

        /// <summary>Abort all activities related to a commref</summary>
        /// <param name="channel">The channel</param>
        /// <param name="fieldbusFrame">containing comref</param>
        internal void HandleAbort(CWChannel channel, string fieldbusFrame)
        {
            Tracer.TraceIn();

            if (CurrentState == FDT_STATE.READY_TO_DOMAIN_SPECIFIC_ON_RUNNING)
            {
                var commref = GetCommRefFromXml(fieldbusFrame);
                if (commref != "")
                {
                    var commrefFound = false;
                    lock (m_ConnectInfoCol.SyncRoot)
                    {
                        if (m_ConnectInfoCol.Contains(commref))
                        {
                            commrefFound = true;
                            m_ConnectInfoCol.Remove(commref);
                        }
                    }
                    if (commrefFound)
                    {
                        _rk512CommServer.Abort(fieldbusFrame);
                    }
                }
            }
            Tracer.TraceOut();
        }

        #endregion


        /// <summary>Validates if a channel is able to add a child</summary>
        /// <param name="channel">The channel</param>
        /// <returns> True if the channel can add a child; false othewise</returns>
        internal bool ValidateAddChild(CWChannel channel)
        {
            string otherChannelName;
            if (channel == _rk512Channel)
            {
                otherChannelName = _flexiLinkChannel.ChannelName;
            }
            else
            {
                otherChannelName = _rk512Channel.ChannelName;
            }
            var childNodes = GetChildNodes(otherChannelName);
            return (childNodes != null) && (childNodes.Length == 0);
        }

        /// <summary>Validates if a channel is able to remove a child</summary>
        /// <param name="channel">The channel</param>
        /// <returns> True if the channel can remove a child; false otherwise</returns>
        internal bool ValidateRemoveChild(CWChannel channel)
        {
            return true;
        }

        internal bool OnAddChild(RK512CommDtmChannel rk512CommDtmChannel, string childsystemTag)
        {
            var uiConnector = RK512CommServer as IRK512CommServerUIConnector;
            if (uiConnector != null)
            {
                uiConnector.SetEnabled(FunctionCode.IRTMODUL, !_rk512Channel.HasChildren);
            }
            return true;
        }

        internal bool OnRemoveChild(RK512CommDtmChannel rk512CommDtmChannel, string childsystemTag)
        {
            var uiConnector = RK512CommServer as IRK512CommServerUIConnector;
            if (uiConnector != null)
            {
                uiConnector.SetEnabled(FunctionCode.IRTMODUL, !_rk512Channel.HasChildren);
            }
            return true;
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IFlexiLinkOperations))
            {
                return _flexiLinkChannel;
            }
            return null;
        }
    }
}
