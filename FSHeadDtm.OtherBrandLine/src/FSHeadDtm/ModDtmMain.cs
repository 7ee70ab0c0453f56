/*
 * Acts as the COM-visible gateway DTM for a head module. It builds its device properties and its
 * channels from module catalogue entries, and it owns an IStation model that is created lazily.
 * The host FDT topology and the station's module list are kept in step in both directions.
 * Station-driven changes go through InsertDtm, RemoveDtm and MoveDtm, which list the request only
 * while the host call runs, so the ICDSTopology callbacks and the DTMChannel handlers can tell
 * those changes apart from changes the host makes on its own. On a backplane channel, address 0 is
 * this DTM's host board and higher one-based addresses map to zero-based slot numbers kept in each
 * child's SlaveAddress attribute. On other channels, an address counts levels of chained children,
 * and the station is built either through InitStation or, when loading a project, from services
 * offered by the parent DTM.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using CDSDtmInterfaces;
using CWBaseDefinitions;
using CyleNor;
using DTMCommon;
using SolsaTra.V1.Dtm;
using SolsaTra.V1.Implementations.ModuleManager;
using SolsaTra.V1.Module.Atab;
using SolsaTra.V1.Module.FdtCatalog;
using SolsaTra.V1.Module.Versions;
using SolsaTra.V1.Station.Fdt;
using SolsaTra.V1.Station.Fdt.FdtFunctions;
using SolsaTra.V1.Station.Fdt.FdtParameters;
using SolsaTra.V1.Station.Fdt.ModuleList;
using SolsaTra.V1.Station.Fdt.Online;
using SolsaTra.V1.Station.Fdt.Persistence;
using SolsaTra.V1.Station.Fdt.Sdl;
using SolsaTra.V1.Station.FlexiLink;
using FSModuleManager;
using Jigfdt.Fdt100;
using log4net;
using Microsoft.Win32;
using Norvatec.SyteVo.FSRegisterInterface.CpuRI;
using Norvatec.SyteVo.FSStation.Station.Fdt;
using Norvatec.SyteVo.FSStation.Station.Fdt.Persistence;
using Norvatec.SyteVo.Misc.UIControls;
using Norvatec.RK512Utilities;

namespace FSHeadDtm
{
    /// <summary>
    /// The Guid value is the same CLSID string used in RegisterClass, UnregisterClass and as the
    /// ModificationFlag in UpdateFdtCatalogUpdatesFlags, so all of them must change together.
    /// </summary>
    [Guid("8ED0F677-32A2-4bf1-9833-0B0EB6B7DC54")]
    [ComVisible(true)]
    [ProgId("SPHeadDtm.ModDtmMain")]
    public sealed class ModDtmMain : CWGatewayDTM, IDisposable, ICDSTopology,
                                     IDtmModuleList,
                                     IDtmFdtFunctions,
                                     IDtmFdtParameters, IDtmSdlChainInfo, IHeadDtm,
                                     IServiceProvider, IDtm
    {
        /// <summary>
        /// Starts true and is cleared only by HandleIDtm_InitNew, so any instance that was not
        /// created new is handled as a project load. That skips the FlexiLink letter check in
        /// IsAllowedToCreateStation and makes HandleIDtm_Config post
        /// EnforceParentAndChildDtmCreation.
        /// </summary>
        private bool _isLoadingProject = true;
        /// <summary>
        /// Set only by SetupImport and read only in CreateStation, where it chooses
        /// IProjectImport.LoadInstance with an exact version match instead of the normal
        /// stored-instance load.
        /// </summary>
        private bool _doImport;
        /// <summary>
        /// Holds a station-driven insert request only while Topology.CreateChild runs.
        /// GetQueryInsertModuleDtmInfo searches it from ICDSTopology.OnAddChild and from the
        /// DTMChannel add handlers.
        /// </summary>
        private readonly List<InsertDtmInfo> _newModuleInfoList = new List<InsertDtmInfo>();
        /// <summary>
        /// Holds a station-driven removal address only while Topology.DeleteChild runs.
        /// GetQueryRemoveModuleDtmInfo searches it by address alone, so a listed entry stops the
        /// host callbacks from removing the module from the station a second time.
        /// </summary>
        private readonly List<DtmAddress> _removeModuleInfoList = new List<DtmAddress>();

        /// <summary>
        /// The "%s" placeholder is filled with a plain string Replace, not with a format call. The
        /// query selects the string attribute of one exported variable's value, and
        /// SetChildParameter and ExtractExportedVariableValue both use it.
        /// </summary>
        private const string XpathDtmVariableString = "//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariable[@name='%s']/fdt:Value/fdt:Variant/fdt:StringData/@string";
        /// <summary>
        /// Used by GetFdtFunctions to find the root Functions element of a child's GetFunctions
        /// answer, which FillFunctions then walks.
        /// </summary>
        private const string XpathFunctions = "//x:FDT/x:Functions";

        /// <summary>
        /// Stays null until InitStation supplies a letter. For a new device other than
        /// "Uninitialized", IsAllowedToCreateStation needs it to be non-null, and CreateStation
        /// falls back to the default letter when it is null.
        /// </summary>
        private FlexiLinkLetter? _letter = null;
        
        /// <summary>
        /// Created in the constructor, handed to InitializeComponents and to every DTMChannel, and
        /// set to null only after a successful managed Dispose.
        /// </summary>
        private DTMComm _communication;
        private DTMBO _bo;
        /// <summary>
        /// Stays 0 until the first HandleIDtm_SetLanguage. That 0 makes the first call run the base
        /// handler twice, and CreateStation passes the stored value on to a new station.
        /// </summary>
        private int _languageId;
        private bool _disposed;

        /// <summary>
        /// Null until CreateStation and again after Dispose. ICDSTopology.OnAddChild and
        /// OnRemoveChild query it without checking for null, so they expect the station to exist by
        /// then.
        /// </summary>
        private IStation _station;
        /// <summary>
        /// Together with _languages and _channelDescriptions, null means not loaded yet.
        /// InitializeDeviceProperties replaces all three at once.
        /// </summary>
        private List<BusCategory> _busCategories;
        private List<int> _languages;
        private List<ChannelDescriptor> _channelDescriptions;
        /// <summary>
        /// Empty means the constructor succeeded. Otherwise HandleIDtm_Config reports this text and
        /// returns false without running the base configuration.
        /// </summary>
        private readonly string _stationInitializeError = "";
        /// <summary>
        /// Cache of the frame's DTM info list, filled by CheckFrameDtmInfoListXml and searched by
        /// GetDevInfoStr.
        /// </summary>
        private string _frameDevicesXmlStream = "";
        /// <summary>
        /// Captured on the thread that constructs this object. InsertDtm sends every station-driven
        /// insert to it.
        /// </summary>
        private readonly SynchronizationContext _syncContext;
        /// <summary>
        /// Only SetNextConnectIsPartOfScan writes this flag, and the ConnectForScan property
        /// exposes it.
        /// </summary>
        private bool _connectForScan;
        /// <summary>
        /// Stored only when the base configuration succeeds, and passed to the station in
        /// CreateStation. It is still null if the station is built before a successful
        /// HandleIDtm_Config.
        /// </summary>
        private string _userInfo;
        /// <summary>
        /// Holds the system tags of non-backplane children that are expected to finish loading.
        /// CollectCdsTopologyChilds fills it before LoadInstance, and each
        /// ICDSTopology.OnAfterLoaded removes one entry.
        /// </summary>
        private readonly List<string> _topologyChildsList = new List<string>();
        /// <summary>
        /// Scan result XML passed to InitStation. It is read only when a new station instance is
        /// created, to find the firmware version block.
        /// </summary>
        private string _scanXmlParameter;
        /// <summary>
        /// Comes either from InitStation or from the parent DTM's service provider. CreateStation
        /// registers the station with it and Dispose unregisters it.
        /// </summary>
        private IFlexiLinkOperations _flexiLinkOperations;
        private static readonly ILog Log = LogManager.GetLogger(typeof(ModDtmMain));

        /// <summary>
        /// Set once at the start of CreateStation and never cleared, so a station is built at most
        /// once per instance.
        /// </summary>
        private bool _isStationCreated;
        /// <summary>
        /// Catalogue entry chosen by InitializeDeviceProperties. CalculateParameters reads its icon
        /// when it is set.
        /// </summary>
        private IFdtCatalogInfo _fdtCatalogInfo;

        /// <summary>
        /// No exception leaves this constructor. Any failure is turned into
        /// _stationInitializeError, which later makes HandleIDtm_Config refuse the configuration.
        /// </summary>
        public ModDtmMain()
        {
            Tracer.TraceIn();
            try
            {
                _syncContext = SynchronizationContext.Current;

                Configuration.ExportMode = EXPORT.NOTPOSSIBLE;
                Configuration.OnlineValidationState = false;
                // The communication and business-object modules are created before
                // InitializeComponents receives them, and the same instances are later passed into
                // every DTMChannel.
                _communication = new DTMComm();
                _bo = new DTMBO();
                // A false result is stored as an error text instead of being thrown, so the COM
                // object is still created.
                if (!InitializeComponents(_communication, _bo))
                {
                    _stationInitializeError = "Environment could not be initialized!";
                }
            }
            catch (Exception e)
            {
                _stationInitializeError = e.Message;
            }
            Tracer.TraceOut();
        }

        /// <summary>
        /// The finalizer path does no managed cleanup; Dispose(false) only sets the fields to null,
        /// and any exception is swallowed.
        /// </summary>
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

        #region interface IDisposable

        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                // Finalisation is suppressed only if managed cleanup succeeded. If cleanup failed,
                // the finalizer stays registered, but _disposed already blocks a second Dispose().
                if (Dispose(true))
                {
                    GC.SuppressFinalize(this);
                }
            }
        }

        /// <summary>
        /// In the explicit path the steps run in this order: clear the request lists, dispose
        /// communication, unhook the station event, unregister from FlexiLink, dispose the station
        /// and then the business object. An exception skips the remaining steps and returns false,
        /// so the fields keep their references.
        /// </summary>
        private bool Dispose(bool disposing)
        {
            bool ret = false;
            if (disposing)
            {
                try
                {
                    // Once Dispose() has set _disposed, GetQueryInsertModuleDtmInfo and
                    // GetQueryRemoveModuleDtmInfo already return null, so clearing here only drops
                    // the stored entries.
                    _removeModuleInfoList.Clear();
                    _newModuleInfoList.Clear();
                    _communication.Dispose();
                    if (_station != null)
                    {
                        // The handler is removed before the station is disposed, so a disposed
                        // station never calls back into this object.
                        IStationFdtFunctions stationFdtFunctions = _station.QueryFdtInterface<IStationFdtFunctions>();
                        stationFdtFunctions.FdtFunctionsChanged -= StationFdtFunctionsChanged;
                        
                        if (_flexiLinkOperations != null)
                        {
                            _flexiLinkOperations.UnregisterStation(_station);
                        }
                        
                        _station.Dispose();
                    }
                    _bo.Dispose();
                    ret = true;
                }
                catch (Exception e)
                {
                    ExceptionHandler.Handle(Tracer, TRACE_MODULE.UI, e);
                }
            }
            else
            {
                // The finalizer path only reaches the field reset below and touches no other
                // managed object.
                ret = true;
            }

            // Fields are set to null only after cleanup succeeded. After that, lazy getters such
            // as BusCategoryArray would reload the catalogue.
            if (ret)
            {
                _communication = null;
                _bo = null;
                _busCategories = null;
                _channelDescriptions = null;
                _languages = null;
                _fdtCatalogInfo = null;
                _station = null;
            }

            return ret;
        }

        #endregion

        /// <summary>
        /// All three lists are replaced with empty ones first. Because of that, a missing catalogue
        /// or a device name with no match still leaves non-null lists, and the lazy getters do not
        /// try again.
        /// </summary>
        private void InitializeDeviceProperties()
        {
            _busCategories = new List<BusCategory>();
            _channelDescriptions = new List<ChannelDescriptor>();
            _languages = new List<int>();

            // The catalogue is loaded again from the assembly's directory on every call, with
            // recursive search.
            IList<IFdtCatalogInfo> fdtCatalog = LoadFdtCatalogFromDirectoryStructure();
            if (fdtCatalog != null)
            {
                // "Uninitialized" selects the catalogue entry marked AsUninitialized. Any other
                // name must match an FdtName exactly. If nothing matches, the lists stay empty.
                if (DtmDeviceName == "Uninitialized")
                {
                    foreach (var catalogInfo in fdtCatalog)
                    {
                        if (catalogInfo.AsUninitialized)
                        {
                            _fdtCatalogInfo = catalogInfo;
                            break;
                        }
                    }
                }
                else
                {
                    foreach (var catalogInfo in fdtCatalog)
                    {
                        if (catalogInfo.FdtName == DtmDeviceName)
                        {
                            _fdtCatalogInfo = catalogInfo;
                            break;
                        }
                    }
                }

                if (_fdtCatalogInfo != null)
                {
                    foreach (var busCategory in _fdtCatalogInfo.BusCategories)
                    {
                        COMMTYPE commType;
                        // Only RK512 and EthernetIP have a COMMTYPE of their own. Every other
                        // communication type, FlexiLink included, is reported as UNKNOWN.
                        switch (busCategory.CommunicationType)
                        {
                            case CommunicationType.RK512:
                                commType = COMMTYPE.RK512;
                                break;
                            case CommunicationType.EthernetIP:
                                commType = COMMTYPE.ETHERNETIP;
                                break;
                            default:
                                commType = COMMTYPE.UNKNOWN;
                                break;
                        }
                        BusCategory busCat = new BusCategory(busCategory.Guid, busCategory.Name, commType);
                        _busCategories.Add(busCat);
                    }
                    foreach (var languageId in _fdtCatalogInfo.SupportedLanguages)
                    {
                        _languages.Add(languageId);
                    }
                    // Each channel descriptor gets exactly one bus category, the channel's own,
                    // plus its backplane flag, which InitializeChannels passes to the DTMChannel
                    // constructor.
                    foreach (var channelDescription in _fdtCatalogInfo.Channels)
                    {
                        List<string> supportedChannelBusCategories = new List<string>();
                        supportedChannelBusCategories.Add(channelDescription.BusCategory);
                        _channelDescriptions.Add(new ChannelDescriptor(channelDescription.Name, supportedChannelBusCategories, channelDescription.IsBackplane));
                    }
                }
            }
        }

        /// <summary>
        /// Searches the folder of the executing assembly and its subfolders. Both
        /// InitializeDeviceProperties and HandleIDtmInformation_GetInformation use this filter.
        /// </summary>
        private static IList<IFdtCatalogInfo> LoadFdtCatalogFromDirectoryStructure()
        {
            return LoadFdtCatalog(new DirectoryModuleTypeFilter
            {
                Directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                SearchRecursive = true
            });
        }

        /// <summary>
        /// Used only by CreateStation, which takes the supported bus categories from the head
        /// modules that require the RK512 category.
        /// </summary>
        private static IList<IFdtCatalogInfo> LoadFdtCatalogFromRK512BusCategory()
        {
            return LoadFdtCatalog(new RequiredBusCategoryModuleTypeFilter
            {
                NeededRequiredBusCategories = new[] { "F22BF6F3-E35C-4FBC-8351-F56ADD60FDF8" } // RK512 bus category
            });
        }

        /// <summary>
        /// Only head modules are kept. Any failure returns null instead of a partial list, and
        /// callers treat null as "no catalogue".
        /// </summary>
        private static IList<IFdtCatalogInfo> LoadFdtCatalog(IModuleTypeFilter filter)
        {
            try
            {
                var moduleTypes = ModuleManager.GetModuleTypes(filter);
                var fdtCatalog = new List<IFdtCatalogInfo>();
                foreach (var moduleType in moduleTypes)
                {
                    var fdtCatalogInfo = moduleType.FdtCatalogInfo as IFdtCatalogInfo;
                    // An entry is dropped when its catalogue info is not an IFdtCatalogInfo or is
                    // not marked as a head, so device catalogues list head modules only.
                    if (fdtCatalogInfo != null && fdtCatalogInfo.IsHead)
                    {
                        fdtCatalog.Add(fdtCatalogInfo);
                    }
                }
                return fdtCatalog;
            }
            catch (Exception exception)
            {
                Log.Error("Error loading the module types.", exception);
                return null;
            }
        }


        /// <summary>
        /// Null before CreateStation and after a successful Dispose. Callers such as
        /// CalculateFunctions check it for null first.
        /// </summary>
        internal IStation Station
        {
            get
            {
                return _station;
            }
        }

        /// <summary>
        /// Each of the three lazy getters calls InitializeDeviceProperties when its own list is
        /// null. That method fills all three lists, so one call serves every getter.
        /// </summary>
        internal List<BusCategory> BusCategoryArray
        {
            get
            {
                if (_busCategories == null)
                {
                    InitializeDeviceProperties();
                }
                return _busCategories;
            }
        }

        internal List<int> LanguageArray
        {
            get
            {
                if (_languages == null)
                {
                    InitializeDeviceProperties();
                }
                return _languages;
            }
        }

        internal List<ChannelDescriptor> ChannelDescriptionArray
        {
            get
            {
                if (_channelDescriptions == null)
                {
                    InitializeDeviceProperties();
                }
                return _channelDescriptions;
            }
        }

        /// <summary>
        /// Returns false until SetNextConnectIsPartOfScan sets it.
        /// </summary>
        internal bool ConnectForScan
        {
            get { return _connectForScan; }
        }

        /// <summary>
        /// Takes effect only when called before the station is created, because CreateStation is
        /// the only reader of _doImport.
        /// </summary>
        public void SetupImport()
        {
            _doImport = true;
        }

        /// <summary>
        /// Overwrites the value of an exported variable in a child's FDT parameters. It does
        /// nothing when the child is not an IDtmParameter, its parameters are empty or the variable
        /// is missing, so it never creates the variable.
        /// </summary>
        internal void SetChildParameter(string childsystemtag, string parname, string pardata)
        {
            IDtmParameter childDtmParameter = Topology.GetDtmForSystemTag(childsystemtag) as IDtmParameter;
            if (childDtmParameter != null)
            {
                // The reference is released before the parameters are read and written, just as
                // GetChildParameterXml does.
                Topology.ReleaseDtmForSystemTag(childsystemtag);
                string stream = childDtmParameter.GetParameters("FDT");
                if (stream != "")
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(stream);
                    XmlNamespaceManager mgr = new XmlNamespaceManager(xmlDoc.NameTable);
                    BaseFunctions.InitializeXMLNSManager(ref mgr, xmlDoc.DocumentElement, "x");
                    // The variable name is inserted into the XPath unescaped, so a name containing
                    // a quote breaks the query.
                    XmlAttribute xmlDataNode = xmlDoc.SelectSingleNode(XpathDtmVariableString.Replace("%s", parname), mgr) as XmlAttribute;
                    if (xmlDataNode != null)
                    {
                        xmlDataNode.Value = pardata;
                        // The whole document is written back, but only when the variable was found
                        // and changed.
                        childDtmParameter.SetParameters("FDT", xmlDoc.OuterXml);
                    }
                }
            }
        }

        /// <summary>
        /// Finds a pending station-driven insert by device name. An address above 0 must also
        /// match, and 0 matches any address. For example, with an entry named "A" at address 2, a
        /// query of ("A", 0) or ("A", 2) returns it, but ("A", 1) does not. The first match in list
        /// order wins.
        /// </summary>
        internal InsertDtmInfo? GetQueryInsertModuleDtmInfo(string devicename, int address)
        {
            if (_disposed)
            {
                return null;
            }

            int cntInfo = _newModuleInfoList.Count;
            InsertDtmInfo insertInfo;
            for (int i = 0; i < cntInfo; ++i)
            {
                insertInfo = _newModuleInfoList[i];
                if (address > 0)
                {
                    if (insertInfo.InsertAddress.ChannelAddress != address)
                    {
                        continue;
                    }
                }
                if (insertInfo.FdtName == devicename)
                {
                    return insertInfo;
                }
            }
            return null;
        }

        /// <summary>
        /// Only ChannelAddress is compared, not the channel name. RemoveDtm stores a backplane
        /// address one lower, so a removal of backplane address 3 is listed as 2 and found by a
        /// query for slot 2.
        /// </summary>
        internal DtmAddress? GetQueryRemoveModuleDtmInfo(int address)
        {
            if (_disposed)
            {
                return null;
            }

            int cntAddr = _removeModuleInfoList.Count;
            for (int i = 0; i < cntAddr; ++i)
            {
                DtmAddress addressInfo = _removeModuleInfoList[i];
                if (addressInfo.ChannelAddress == address)
                {
                    return addressInfo;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns "" when the lookup throws or the child is not an IDtmParameter, and callers
        /// treat "" as "no child parameters". A found child is released before GetParameters is
        /// called.
        /// </summary>
        internal string GetChildParameterXml(string childsystemtag)
        {
            IDtmParameter childDtmParameter = null;
            string stream = "";

            try
            {
                childDtmParameter = Topology.GetDtmForSystemTag(childsystemtag) as IDtmParameter;
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(Tracer, TRACE_MODULE.UI, e);
            }
            if (childDtmParameter != null)
            {
                Topology.ReleaseDtmForSystemTag(childsystemtag);
                stream = childDtmParameter.GetParameters("FDT");
            }
            return stream;
        }

        /// <summary>
        /// Returns the name attribute of the first VersionInformation under a DtmDeviceType, or ""
        /// for empty input or when there is no such attribute. This is the name compared with
        /// InsertDtmInfo.FdtName, and malformed XML throws from LoadXml.
        /// </summary>
        internal static string GetChildDeviceName(string xmlstream)
        {
            string childname = "";
            if (xmlstream != "")
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xmlstream);
                XmlNamespaceManager mgr = new XmlNamespaceManager(xmlDoc.NameTable);
                BaseFunctions.InitializeXMLNSManager(ref mgr, xmlDoc.DocumentElement, "x");
                XmlElement xmlVersionNode = xmlDoc.SelectSingleNode("//x:FDT//fdt:DtmDeviceType" + "//fdt:VersionInformation", mgr) as XmlElement;
                if (xmlVersionNode != null && xmlVersionNode.HasAttribute("name"))
                {
                    childname = xmlVersionNode.Attributes["name"].Value;
                }
            }
            return childname;
        }

        /// <summary>
        /// A child without a slave address reads as 0, which also is a real slot number.
        /// DTMChannel's backplane add handler therefore treats 0 as a slot that has not been
        /// assigned yet.
        /// </summary>
        internal static int GetChildSlotNumber(string xmlstream)
        {
            int slotnumber = 0;
            if (xmlstream != "")
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xmlstream);
                XmlNamespaceManager mgr = new XmlNamespaceManager(xmlDoc.NameTable);
                BaseFunctions.InitializeXMLNSManager(ref mgr, xmlDoc.DocumentElement, "x");
                XmlElement xmlChildNode = xmlDoc.SelectSingleNode("//x:FDT//x:DtmDevice" + "//x:BusInformation" + "//x:SlaveAddress", mgr) as XmlElement;
                if (xmlChildNode != null && xmlChildNode.HasAttribute("slaveAddress"))
                {
                    // The slot number defaults to 0 if the parameter XML has no slave address.
                    slotnumber = CToolFunctions.ToInt(xmlChildNode.Attributes["slaveAddress"].Value);
                }
            }
            return slotnumber;
        }

        #region register/unregister
        /// <summary>
        /// Run by COM registration. It adds two implemented-category subkeys under this class's
        /// CLSID only if the key already exists, touches the catalogue-update flag, and registers
        /// the module types that require the RK512 category. Any exception is logged and rethrown,
        /// so registration fails.
        /// </summary>
        [ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            try
            {
                using (RegistryKey k = Registry.ClassesRoot.OpenSubKey(@"CLSID\{8ED0F677-32A2-4bf1-9833-0B0EB6B7DC54}\Implemented Categories", true))
                {
                    if (k != null)
                    {
                        k.CreateSubKey("{036D1490-387B-11D4-86E1-00E0987270B9}");
                        k.CreateSubKey("{15E5ED7E-7D14-4E1C-9F83-C5C07730153F}");
                    }
                }

                // The catalogue-update flag is written so the frame notices the change to the
                // device catalogue.
                UpdateFdtCatalogUpdatesFlags();

                var registrationStrategy = new RequiredBusCategoryRegistrationStrategy
                {
                Directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                NeededRequiredBusCategories = new[] { "F22BF6F3-E35C-4FBC-8351-F56ADD60FDF8" }, // RK512 bus category
                SearchRecursive = true
            };
                ModuleManager.RegisterModuleTypes(registrationStrategy);
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(null, TRACE_MODULE.UI, e);
                throw;
            }
        }

        /// <summary>
        /// Writes to HKEY_LOCAL_MACHINE, so it needs write access there, and it creates the key if
        /// the key is missing.
        /// </summary>
        private static void UpdateFdtCatalogUpdatesFlags()
        {
            // FDT catalog updates are going to be detected by the FRAME
            // because the registry key HKEY_LOCAL_MACHINE\SOFTWARE\FDT\DTMCatalogUpdates is updated here
            using (RegistryKey rootKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\FDT\DTMCatalogUpdates"))
            {
                // The timestamp is written with the invariant culture and changes on every call,
                // so every registration or unregistration leaves a new value.
                rootKey.SetValue("ModificationComment", DateTime.Now.ToString(CultureInfo.InvariantCulture));
                rootKey.SetValue("ModificationFlag", "8ED0F677-32A2-4bf1-9833-0B0EB6B7DC54");
            }
        }

        /// <summary>
        /// Mirrors RegisterClass. DeleteSubKey with false does not throw when a subkey is already
        /// gone, and unlike registration this method has no catch block.
        /// </summary>
        [ComUnregisterFunction]
        private static void UnregisterClass(string key)
        {
            using (RegistryKey k = Registry.ClassesRoot.OpenSubKey(@"CLSID\{8ED0F677-32A2-4bf1-9833-0B0EB6B7DC54}\Implemented Categories", true))
            {
                if (k != null)
                {
                    k.DeleteSubKey("{036D1490-387B-11D4-86E1-00E0987270B9}", false);
                    k.DeleteSubKey("{15E5ED7E-7D14-4E1C-9F83-C5C07730153F}", false);
                }
            }

            UpdateFdtCatalogUpdatesFlags();

            var registrationStrategy = new RequiredBusCategoryRegistrationStrategy
            {
                Directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                NeededRequiredBusCategories = new[] { "F22BF6F3-E35C-4FBC-8351-F56ADD60FDF8" }, // RK512 bus category
                SearchRecursive = true
            };
            ModuleManager.UnregisterModuleTypes(registrationStrategy);
        }
        #endregion

        #region overrides
        /// <summary>
        /// Disposes this object before the base release. The _disposed guard makes a later
        /// Dispose() call do nothing.
        /// </summary>
        protected override bool ReleaseComponents()
        {
            Dispose();
            return base.ReleaseComponents();
        }

        /// <summary>
        /// Fills the parameter info from the catalogue's languages and bus categories, the
        /// communication module's bus address and the tag stored in the business object. The icon
        /// is added only when a catalogue entry was chosen.
        /// </summary>
        protected override bool CalculateParameters(ref ParameterInfo parameterInfo)
        {
            bool ret = false;
            Tracer.TraceIn();

            parameterInfo.Initialize(DtmDeviceName, "Bribelia Electric GmbH",
                                     DTMCommon.ACCESS.DTM, "1.1.0.12", DTMConsts.CDEV_DATE);

            // Reading LanguageArray can load the whole catalogue if the lists are still null.
            List<int> languageIdArray = LanguageArray;
            if (languageIdArray.Count > 0)
            {
                foreach (var languageId in languageIdArray)
                {
                    parameterInfo.AddLanguage(Convert.ToString(languageId));
                }
            }
            else
            {
                // English is reported when the chosen catalogue entry lists no languages or no
                // entry was found.
                parameterInfo.AddLanguage(LANGUAGE_ID.LANGUAGE_ID_ENGLISH);
            }

            List<BusCategory> busCategoryArray = BusCategoryArray;
            if (busCategoryArray != null)
            {
                foreach (var bus in busCategoryArray)
                {
                    parameterInfo.AddBusCategory(bus.BusGuid, bus.BusName, bus.CommType);
                }
            }

            // PadLeft(1, '0') changes only a string shorter than one character, so a number's text
            // stays as it is.
            parameterInfo.SetAddress(Convert.ToString(_communication.BusAddress).PadLeft(1, '0'));
            parameterInfo.Tag = (string)BOModule.GetObject(DATASET.CONFIG, BOInstance.CONFIG_DEVICE_TAG).String;

            if (_fdtCatalogInfo != null)
            {
                parameterInfo.SetIcon(_fdtCatalogInfo.Icon);
            }

            ret = true;

            Tracer.TraceOut();
            return ret;
        }

        /// <summary>
        /// Creates one DTMChannel for each channel descriptor of the chosen catalogue entry. It
        /// returns true even when there are no channels.
        /// </summary>
        protected override bool InitializeChannels(string deviceName)
        {
            bool ret = false;
            Tracer.TraceIn();

            List<ChannelDescriptor> channelDescriptionArray = ChannelDescriptionArray;
            if (channelDescriptionArray != null)
            {
                foreach (var channelDescription in channelDescriptionArray)
                {
                    AddChannel(new DTMChannel(channelDescription.ChannelName, this, _communication, _bo,
                                              channelDescription.IsBackplane,
                                              channelDescription.ChannelCommCategories.ToArray()));
                }
            }

            ret = true;

            Tracer.TraceOut();
            return ret;
        }

        /// <summary>
        /// Reports the station's function list to the base class. Standard functions are mapped
        /// from their label to an APPLIDS value, while user functions keep their label and UI flag,
        /// and the Enabled flag maps to ENABLED or DISABLED.
        /// </summary>
        protected override bool CalculateFunctions(ref FunctionInfo funcInfo)
        {
            bool ret = false;
            Tracer.TraceIn();

            IList<FdtFunctionInfo> stationFdtFunctions = null;
            if (Station != null)
            {
                IStationFdtFunctions stationFunctions = Station.QueryFdtInterface<IStationFdtFunctions>();
                stationFdtFunctions = stationFunctions.FdtFunctions;
            }

            if (stationFdtFunctions != null)
            {
                foreach (FdtFunctionInfo fdtFunctionInfo in stationFdtFunctions)
                {
                    if (fdtFunctionInfo.IsStandardFunction)
                    {
                        APPLIDS appId;
                        // For example, "fdtDiagnosis" gives FCT_DIAGNOSIS, while an unlisted label
                        // such as "fdtOther" gives APP_CONFIG, the same as "fdtConfiguration".
                        switch (fdtFunctionInfo.Label)
                        {
                            case "fdtAdjustSetValue":
                                appId = APPLIDS.FCT_ADJUST;
                                break;
                            case "fdtAssetManagement":
                                appId = APPLIDS.FCT_AM;
                                break;
                            case "fdtAuditTrail":
                                appId = APPLIDS.FCT_AUDIT;
                                break;
                            case "fdtDiagnosis":
                                appId = APPLIDS.FCT_DIAGNOSIS;
                                break;
                            case "fdtForce":
                                appId = APPLIDS.FCT_FORCE;
                                break;
                            case "fdtManagement":
                                appId = APPLIDS.APP_MGM;
                                break;
                            case "fdtObserve":
                                appId = APPLIDS.FCT_OBSERVE;
                                break;
                            case "fdtOfflineCompare":
                                appId = APPLIDS.APP_OFF_COMP;
                                break;
                            case "fdtOfflineParameterize":
                                appId = APPLIDS.APP_OFF_PARAM;
                                break;
                            case "fdtOnlineCompare":
                                appId = APPLIDS.APP_ON_COMP;
                                break;
                            case "fdtOnlineParameterize":
                                appId = APPLIDS.APP_ON_PARAM;
                                break;
                            case "fdtConfiguration":
                                appId = APPLIDS.APP_CONFIG;
                                break;
                            default:
                                appId = APPLIDS.APP_CONFIG;
                                break;
                        }
                        funcInfo.AddStandardFunction(appId, "", "", fdtFunctionInfo.FunctionId, fdtFunctionInfo.Enabled?STATUS.ENABLED:STATUS.DISABLED, "", "", DATASET.CONFIG);
                    }
                    else
                    {
                        funcInfo.AddUserFunction(fdtFunctionInfo.Label, "", "", fdtFunctionInfo.FunctionId, fdtFunctionInfo.Enabled ? STATUS.ENABLED : STATUS.DISABLED, fdtFunctionInfo.HasUI? FEATURE.CONTAINS_UI : FEATURE.NO_UI, "", "", DATASET.CONFIG);
                    }
                }
            }
            else
            {
                // With no station yet, one enabled online-parameterize function is still reported.
                funcInfo.AddStandardFunction(APPLIDS.APP_ON_PARAM, "", "", 11111, STATUS.ENABLED, "", "", DATASET.CONFIG);
            }

            ret = true;

            Tracer.TraceOut();
            return ret;
        }

        /// <summary>
        /// No license is checked; every device name is accepted, and UncheckLicense below only
        /// traces.
        /// </summary>
        protected override bool CheckLicense(string dtmDeviceName)
        {
            bool ret = false;
            Tracer.TraceIn();

            ret = true;

            Tracer.TraceOut();
            return ret;
        }

        protected override void UncheckLicense()
        {
            Tracer.TraceIn();

            Tracer.TraceOut();
        }

        protected override bool HandleIDtm_InitNew(string deviceType)
        {
            bool ret = false;
            Tracer.TraceIn();

            // A new instance is not a project load. This matters for IsAllowedToCreateStation and
            // for HandleIDtm_Config.
            _isLoadingProject = false;

            ret = base.HandleIDtm_InitNew(deviceType);

            Tracer.TraceOut();
            return ret;
        }

        protected override bool HandleIDtm_Config(string userInfo)
        {
            bool ret = false;
            Tracer.TraceIn();

            // With an initialisation error, the base configuration and the storing of _userInfo
            // are skipped. The post below still happens while loading.
            if (_stationInitializeError != "")
            {
                Events.OnErrorMessage("Error initilizing device <" + DtmDeviceName + ">\nError: " + _stationInitializeError);
            }
            else
            {
                ret = base.HandleIDtm_Config(userInfo);
                if (ret)
                {
                    _userInfo = userInfo;
                }
            }

            // While a project is loading, parent and child DTM creation is deferred through the UI
            // context instead of happening inside this call.
            if (_isLoadingProject)
            {
                UIContext.Post(EnforceParentAndChildDtmCreation);
            }

            Tracer.TraceOut();
            return ret;
        }

        /// <summary>
        /// Returns null when there is no scan XML, no document element or no block 22. Otherwise
        /// the block bytes are decoded into a FirmwareVersion.
        /// </summary>
        private FirmwareVersion GetFirmwareVersionFromScanXmlParameter()
        {
            XmlDocument xmlDoc = GetFirmwareVersionXml();
            byte[] blockData = GetFirmwareVersionBlockData(xmlDoc);
            if (blockData == null)
            {
                return null;
            }

            return DeviceIdentifyingBlockReader.DeserializeSoftwareReleaseBlock(blockData);
        }

        private XmlDocument GetFirmwareVersionXml()
        {
            if (string.IsNullOrEmpty(_scanXmlParameter))
            {
                return null;
            }

            XmlDocument xmlDoc = new XmlDocument();
            // Malformed scan XML throws here, and the exception reaches CreateStation through
            // GetFirmwareVersionFromScanXmlParameter.
            xmlDoc.LoadXml(_scanXmlParameter);
            return xmlDoc;
        }

        private static byte[] GetFirmwareVersionBlockData(XmlDocument xmlDoc)
        {
            if (xmlDoc == null || xmlDoc.DocumentElement == null)
            {
                return null;
            }

            XmlNamespaceManager mgr = new XmlNamespaceManager(xmlDoc.NameTable);
            mgr.AddNamespace(string.Empty, "x-schema:DTMTopologyScanSchema.xml");
            mgr.AddNamespace("fdtRK512", "x-schema:DTMRK512DeviceSchema.xml");

            // Block 22 of the scanned RK512 device data is read as the software release block.
            string xpath =
                string.Format("fdtRK512:RK512Device/fdtRK512:RK512BlockData[@blockId='{0}']/@blockData",
                              22);

            // The query uses only the fdtRK512 prefix and runs relative to the document element,
            // so RK512Device must be a direct child of the root.
            XmlNode node = xmlDoc.DocumentElement.SelectSingleNode(xpath, mgr);
            if (node == null)
            {
                return null;
            }

            string dataBlockString = node.Value;
            // The attribute text is turned into bytes by RK512XmlCoder, which defines the
            // encoding.
            byte[] blockData = RK512XmlCoder.BlockData2Array(dataBlockString);
            return blockData;

        }

        #region scan parent and child dtms
        /// <summary>
        /// Returns the parent DTM after its reference has been released, or null when this DTM has
        /// no parent.
        /// </summary>
        private IDtm GetParentDtm()
        {
            string systemTag = GetParentDtmSystemTag();
            if (!string.IsNullOrEmpty(systemTag))
            {
                IDtm dtm = Topology.GetDtmForSystemTag(systemTag);
                Topology.ReleaseDtmForSystemTag(systemTag);
                return dtm;
            }
            return null;
        }

        /// <summary>
        /// Returns null, not "", when GetParentNodes fails. The path to the parent is not used.
        /// </summary>
        private string GetParentDtmSystemTag()
        {
            string parentSystemTag = string.Empty;
            string[] pathToParent = null;
            if (Topology.GetParentNodes(SystemTag, ref parentSystemTag, ref pathToParent))
            {
                return parentSystemTag;
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Backplane children are never collected, so OnAfterLoaded waits only for children on the
        /// other channels. Entries are added to the list and never cleared here.
        /// </summary>
        private void CollectCdsTopologyChilds()
        {
            foreach (DTMChannel channel in ChannelCollection)
            {
                ChannelDescriptor channelDescription = GetChannelDescription(channel.ChannelName);
                if (channelDescription != null && !channelDescription.IsBackplane)
                {
                    string[] childdtms = null;
                    Topology.GetChildNodes(SystemTag, SystemTag + "/" + channel.ChannelName, ref childdtms);
                    if (childdtms != null)
                    {
                        _topologyChildsList.AddRange(childdtms);
                    }
                }
            }
        }

        /// <summary>
        /// The communication module is told only after the base class accepted the communication
        /// interface; either failure returns false.
        /// </summary>
        protected override bool HandleIDtm_SetCommunication(IFdtCommunication communication)
        {
            bool ret = false;
            Tracer.TraceIn();

            ret = base.HandleIDtm_SetCommunication(communication);
            if (ret)
            {
                ret = _communication.SetCommunication();
            }
            Tracer.TraceOut();
            return ret;
        }

        /// <summary>
        /// As with SetCommunication, the communication module prepares its release only after the
        /// base class succeeded.
        /// </summary>
        protected override bool HandleIDtm_PrepareToReleaseCommunication()
        {
            bool ret = false;
            Tracer.TraceIn();

            ret = base.HandleIDtm_PrepareToReleaseCommunication();
            if (ret)
            {
                ret = _communication.PrepareReleaseCommunication();
            }
            Tracer.TraceOut();
            return ret;
        }

        protected override bool HandleIDtm_SetLanguage(int languageId)
        {
            bool ret = false;
            Tracer.TraceIn();

            ret = base.HandleIDtm_SetLanguage(languageId);
            // The base language handler runs a second time only on the first call, while
            // _languageId is still 0.
            if (_languageId == 0)
            {
                ret = base.HandleIDtm_SetLanguage(languageId);
            }
            _languageId = languageId;

            // The station gets the new language on every call. Without a station, CreateStation
            // passes the stored _languageId on later.
            if (_station != null)
            {
                IStationMisc stationMisc = _station.QueryFdtInterface<IStationMisc>();
                stationMisc.SetLanguage(_languageId);
            }

            Tracer.TraceOut();
            return ret;
        }

        /// <summary>
        /// Only the topology scan function is handled, and the scan's result is returned. Any other
        /// function id returns false.
        /// </summary>
        protected override bool HandleIDtm_InvokeFunctionRequest(string invokeId, long functionId,
                                                                 string functionCall)
        {
            bool ret = false;
            Tracer.TraceIn();

            long functionIdLong = functionId;
            switch (functionIdLong)
            {
                case CFunctions.DTM_PREFUNC_FUNCID_TOPOCOMM_SCAN:
                    {
                        ret = _communication.ScanRequest(invokeId);
                        break;
                    }

                default:
                    break;
            }
            Tracer.TraceOut();
            return ret;
        }

        // ReSharper disable InconsistentNaming
        bool IDtm.PrepareToRelease()
        // ReSharper restore InconsistentNaming
        {
            // The data-modified flag is normalised before the base release, as in
            // HandleIDtmParameter_GetParameters.
            SetDataModified();
            return base.PrepareToRelease();
        }
        #endregion

        #region handle info-function
        /// <summary>
        /// Lists each catalogue entry with a non-empty FdtName as a device type. The version falls
        /// back to "1.1.0", the language falls back to English, and bus categories are mapped as in
        /// InitializeDeviceProperties.
        /// </summary>
        protected override void HandleIDtmInformation_GetInformation(ref InformationInfo dtmInfo)
        {
            Tracer.TraceIn();
            int deviceTypeCount = 0;

            dtmInfo.Initialize("SPHeadDtm", "Bribelia Electric GmbH", DTMCommon.ACCESS.DTM, Assembly.GetExecutingAssembly().GetName().Version.ToString(), DTMConsts.CDEV_DATE);

            IList<IFdtCatalogInfo> fdtCatalog = LoadFdtCatalogFromDirectoryStructure();
            if (fdtCatalog != null)
            {
                foreach (var catalogInfo in fdtCatalog)
                {
                    if (!string.IsNullOrEmpty(catalogInfo.FdtName))
                    {
                        ++deviceTypeCount;
                        string version = !string.IsNullOrEmpty(catalogInfo.Version) ? catalogInfo.Version : "1.1.0";

                        DeviceTypeInfo deviceTypeData = new DeviceTypeInfo(catalogInfo.FdtName, "Bribelia Electric GmbH", Convert.ToString((byte)0), Convert.ToString((byte)0), 
                                                                            "", DTMCommon.ACCESS.DTM, version, DTMConsts.CDEV_DATE);
                        if (!string.IsNullOrEmpty(catalogInfo.Icon))
                        {
                            deviceTypeData.SetIcon(catalogInfo.Icon);
                        }
                        if (catalogInfo.SupportedLanguages.Count > 0)
                        {
                            foreach (var language in catalogInfo.SupportedLanguages)
                            {
                                deviceTypeData.AddLanguage(language.ToString());
                            }
                        }
                        else
                        {
                            deviceTypeData.AddLanguage(LANGUAGE_ID.LANGUAGE_ID_ENGLISH);
                        }

                        foreach (var busCategory in catalogInfo.BusCategories)
                        {
                            COMMTYPE busCommType;
                            switch (busCategory.CommunicationType)
                            {
                                case CommunicationType.RK512:
                                    busCommType = COMMTYPE.RK512;
                                    break;
                                case CommunicationType.EthernetIP:
                                    busCommType = COMMTYPE.ETHERNETIP;
                                    break;
                                default:
                                    busCommType = COMMTYPE.UNKNOWN;
                                    break;
                            }
                            deviceTypeData.AddBusCategory(busCategory.Guid, busCategory.Name, busCommType);
                        }
                        dtmInfo.AddDeviceType(deviceTypeData);
                    }
                }
            }
            
            Tracer.TraceOut();
        }
        #endregion

        #region handle IDtmParameterIF
        /// <summary>
        /// Copies the slave address and the tag from the incoming document into the business
        /// object, then lets the base class store the document. An absent node leaves that value
        /// unchanged.
        /// </summary>
        protected override bool HandleIDtmParameter_SetParameters(string parameterPath, string fdtXmlDocument)
        {
            bool ret = false;
            Tracer.TraceIn();

            XmlSeeker xmlSeeker = new XmlSeeker(fdtXmlDocument);
            XmlNode xmlNode = xmlSeeker.SelectSingleNode("//x:FDT/x:DtmDevice/x:BusInformation/x:SlaveAddress/@slaveAddress");
            if (xmlNode != null)
            {
                // The slave address is parsed as decimal and cut to a byte, so values above 255
                // wrap around.
                byte address = (byte)Convert.ToInt16(xmlNode.InnerXml.Trim(), 10);
                _bo.WriteValue(DATASET.CONFIG, BOInstance.CONFIG_DEVICE_ADRESS, address);
            }
            xmlNode = xmlSeeker.SelectSingleNode("//x:FDT/x:DtmDevice/@fdt:tag");
            if (xmlNode != null)
            {
                _bo.WriteValue(DATASET.CONFIG, BOInstance.CONFIG_DEVICE_TAG, xmlNode.InnerText);
            }

            ret = base.HandleIDtmParameter_SetParameters(parameterPath, fdtXmlDocument);

            Tracer.TraceOut();
            return ret;
        }

        /// <summary>
        /// Without a station only the base serialisation runs. With a station, the device-specific
        /// data and the version information are read at DtmAddress.Empty into the business object,
        /// and the parameter address is taken from the station's head communication address.
        /// </summary>
        protected override bool HandleIDtmParameter_GetParameters(string parameterPath, ref string parameters)
        {
            bool ret = false;
            Tracer.TraceIn();

            if (_station != null)
            {
                // The station parameters are copied into the business object before the base class
                // serialises it, so the exported parameters show the current station state.
                lock (this)
                {
                    // ReSharper disable UnusedVariable
                    IStationStorage stationStorage = Station.QueryFdtInterface<IStationStorage>();
                    // ReSharper restore UnusedVariable

                    IOnlineOperations stationOnlineOperations = Station.QueryFdtInterface<IOnlineOperations>();
                    IStationFdtParameters stationFdtparameters = Station.QueryFdtInterface<IStationFdtParameters>();
                    if (stationFdtparameters != null)
                    {
                        CWGenericDataType dataType = BOModule.GetObject(DATASET.CONFIG, BOInstance.CONFIG_DEVICE_SPECIFIC);
                        // DtmAddress.Empty addresses the station itself rather than a child
                        // module.
                        dataType.Value = stationFdtparameters.GetParameter(DtmAddress.Empty, VAR.DeviceSpecificData.ToString());
                        dataType = BOModule.GetObject(DATASET.CONFIG, BOInstance.CONFIG_DEVICE_VERSION);
                        dataType.Value = stationFdtparameters.GetParameter(DtmAddress.Empty, VAR.StationVersionInformation.ToString());
                    }

                    SetDataModified();
                    Parameter.SetAddress(stationOnlineOperations.HeadCommunicationAddress.ToString());
                }

            }
            ret = base.HandleIDtmParameter_GetParameters(parameterPath, ref parameters);

            Tracer.TraceOut();
            return ret;
        }

        /// <summary>
        /// Called before both the base release and the parameter export, so the flag is always "1"
        /// or "" when written out.
        /// </summary>
        private void SetDataModified()
        {
            CWGenericDataType dataType = BOModule.GetObject(DATASET.CONFIG, BOInstance.CONFIG_DEVICE_DATA_MODIFIED);
            // A non-empty modified flag is normalised to "1", and an empty one stays empty.
            if (dataType.String != "")
            {
                dataType.Value = "1";
            }
            else
            {
                dataType.Value = "";
            }
        }
        #endregion

        #region handle IDtmActiveXInformationIF
        /// <summary>
        /// The same ProgId is returned for every function id, and GetActiveXGuid below likewise
        /// returns one fixed GUID.
        /// </summary>
        protected override bool HandleIDtmActiveXInformation_GetActiveXProgId(string functionCall, int iFunctionId, ref string progId)
        {
            bool ret = false;
            Tracer.TraceIn();

            progId = "SPHeadDtm.FSStationUiWrapperControl";

            ret = true;

            Tracer.TraceOut();
            return ret;
        }

        protected override bool HandleIDtmActiveXInformation_GetActiveXGuid(string functionCall, int iFunctionId, ref string guid)
        {
            bool ret = false;
            Tracer.TraceIn();

            guid = "62A5EF34-EE02-4a66-96D7-33189AC3110C";

            ret = true;

            Tracer.TraceOut();
            return ret;
        }
        #endregion

        /// <summary>
        /// Subscribed in CreateStation and removed in Dispose. Every change of the station's
        /// function list recalculates the reported functions.
        /// </summary>
        private void StationFdtFunctionsChanged(object sender, EventArgs e)
        {
            Tracer.TraceIn();
            RecalculateFunctions(true);
            Tracer.TraceOut();
        }

        /// <summary>
        /// Walks a Functions element recursively. A Status child sets enabled, hidden and separator
        /// for the current element. Functions and StandardFunctions children become groups whose
        /// entries are filled by recursion, and StandardFunction and Function children add their
        /// entries to the current collection. After its children, a visible StandardFunction or
        /// Function element adds itself as an entry.
        /// </summary>
        private static void FillFunctions(ICollection<FdtFunctionInfo> fdtFunctions, XmlElement element)
        {
            bool enabled = true;
            bool visible = true;
            bool isSeparator = false;
            foreach (XmlNode node in element.ChildNodes)
            {
                XmlElement childElement = node as XmlElement;
                if (childElement != null)
                {
                    switch (childElement.Name)
                    {
                        case "Status":
                            // Missing attributes default to enabled "1", hidden "0" and separator
                            // "0". A group takes the enabled value seen so far, so a Status that
                            // comes after the group's element does not change it.
                            enabled = CToolFunctions.GetXmlAttributeValue(childElement, "enabled", "1").Trim() == "1";
                            visible = CToolFunctions.GetXmlAttributeValue(childElement, "hidden", "0").Trim() == "0";
                            isSeparator = CToolFunctions.GetXmlAttributeValue(childElement, "separator", "0").Trim() == "1";
                            break;

                        case "Functions":
                        case "StandardFunctions":
                            {
                                FdtFunctionInfo childInfo = new FdtFunctionInfo();
                                string name = CToolFunctions.GetXmlAttributeValue(childElement, "label");
                                if (string.IsNullOrEmpty(name))
                                {
                                    name = CToolFunctions.GetXmlAttributeValue(childElement, "fdt:name");
                                }
                                childInfo.Label = name;
                                childInfo.Enabled = enabled;
                                FillFunctions(childInfo.ChildFdtFunctions, childElement);
                                fdtFunctions.Add(childInfo);
                            }
                            break;

                        case "StandardFunction":
                        case "Function":
                            FillFunctions(fdtFunctions, childElement);
                            break;

                        default:
                            break;
                    }
                }
            }

            // A root element named Functions or StandardFunctions never adds itself here; only
            // StandardFunction and Function elements do.
            if (visible)
            {
                switch (element.Name)
                {
                    case "StandardFunction":
                    case "Function":
                        {
                            FdtFunctionInfo info = new FdtFunctionInfo();
                            // A separator is added without a label, function id or enabled state.
                            info.IsSeparator = isSeparator;
                            if (!info.IsSeparator)
                            {
                                info.IsStandardFunction = element.Name == "StandardFunction";
                                if (info.IsStandardFunction)
                                {
                                    info.HasUI = true;
                                }
                                else
                                {
                                    // Convert.ToBoolean accepts "true" or "false" in any case and
                                    // throws a FormatException for other text such as "1".
                                    info.HasUI = Convert.ToBoolean(CToolFunctions.GetXmlAttributeValue(element, "hasGUI", "false"));
                                }
                                info.Enabled = enabled;
                                info.FunctionId = CToolFunctions.ToInt(CToolFunctions.GetXmlAttributeValue(element, "functionId"));
                                string name = CToolFunctions.GetXmlAttributeValue(element, "label");
                                if (string.IsNullOrEmpty(name))
                                {
                                    name = CToolFunctions.GetXmlAttributeValue(element, "fdt:name");
                                }
                                info.Label = name;
                            }
                            fdtFunctions.Add(info);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Returns "" for an unknown channel or when no child is found. On the backplane, address 3
        /// finds the child whose slot is 2. On another channel, address 0 is the first node
        /// directly on this DTM's channel, and address 2 first walks two chained levels.
        /// </summary>
        private string GetChildDtmSystemTag(string channelName, int childAddress)
        {
            ChannelDescriptor channelDescription = GetChannelDescription(channelName);
            if (channelDescription == null)
            {
                return string.Empty;
            }
            // On the backplane, address 0 means the host board, which this DTM represents itself.
            if (channelDescription.IsBackplane && childAddress == 0)
            {
                return SystemTag;
            }
            if (channelDescription.IsBackplane)
            {
                // Child dtms could be removed in between, we need to recheck.
                string[] childDtms = null;
                Topology.GetChildNodes(SystemTag, SystemTag + "/" + channelDescription.ChannelName, ref childDtms);

                if (childDtms != null)
                {
                    for (int i = 0; i < childDtms.Length; i++)
                    {
                        string childParameter = GetChildParameterXml(childDtms[i]);
                        // Slot numbers stored in the child parameters are zero-based, while
                        // backplane addresses are one-based.
                        if (GetChildSlotNumber(childParameter) == childAddress - 1)
                        {
                            return childDtms[i];
                        }
                    }
                }
                return string.Empty;
            }
            else
            {
                string pathToAncestor = SystemTag;
                string pathToRemainder = SystemTag + "/" + channelDescription.ChannelName;
                // On a non-backplane channel each address step follows one chained child, so
                // address N walks N levels down from this DTM's channel.
                for (int i = 0; i < childAddress; i++)
                {
                    if (!GetChildChannelPath(ref pathToAncestor, ref pathToRemainder))
                    {
                        return string.Empty;
                    }
                }
                if (!string.IsNullOrEmpty(pathToAncestor))
                {
                    string[] nodeListPath = null;
                    Topology.GetChildNodes(pathToAncestor, pathToRemainder, ref nodeListPath);
                    if (nodeListPath == null || nodeListPath.Length == 0)
                    {
                        return string.Empty;
                    }
                    // Only the first node under the reached channel is taken as the child at this
                    // address.
                    return nodeListPath[0];
                }
                // Reached only when the walk left pathToAncestor null or empty, so the empty value
                // is what comes back.
                return pathToAncestor;
            }
        }

        /// <summary>
        /// Extracts the value of a exported FDT Variable.
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        /// <param name="parameters">The parameters that are an XML document returned from GetParameters()</param>
        private static string ExtractExportedVariableValue(string variableName, string parameters)
        {
            // Returns null, not "", for empty parameters or a missing variable. RequestParameter
            // checks with IsNullOrEmpty, so both cases are treated the same there.
            string returnValue = null;
            if (parameters != "")
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(parameters);
                XmlNamespaceManager mgr = new XmlNamespaceManager(xmlDoc.NameTable);
                BaseFunctions.InitializeXMLNSManager(ref mgr, xmlDoc.DocumentElement, "x");
                XmlAttribute xmlDataNode = xmlDoc.SelectSingleNode(XpathDtmVariableString.Replace("%s", variableName), mgr) as XmlAttribute;
                if (xmlDataNode != null)
                {
                    returnValue = xmlDataNode.Value;
                }
            }

            return returnValue;
        }

        #region interface CDS functions

        void ICDSTopology.OnAddChild(string channelpath, string childsystemtag)
        {
            Tracer.TraceIn();

            string childStream = GetChildParameterXml(childsystemtag);
            if (childStream != "")
            {
                int childAddressIndex = 0;
                string childDevName = GetChildDeviceName(childStream);
                // The first segment of the channel path is dropped and the second is the FDT
                // channel name. Each further pair of segments is one level of chaining, and the
                // number of pairs gives the child address. For example, "a/ch/b/c" gives channel
                // "ch" and address 1.
                CToolFunctions.NextString(ref channelpath, "/");
                string fdtChannel = CToolFunctions.NextString(ref channelpath, "/");
                while (channelpath != "")
                {
                    CToolFunctions.NextString(ref channelpath, "/");
                    CToolFunctions.NextString(ref channelpath, "/");
                    ++childAddressIndex;
                }
                // With childAddressIndex 0 the lookup ignores the address and matches by name
                // alone. A direct child therefore counts as station-driven when any pending insert
                // has the same device name.
                InsertDtmInfo? queryInsertInfo = GetQueryInsertModuleDtmInfo(childDevName, childAddressIndex);
                // No matching entry means the host tree changed on its own, for example by a user
                // action in the frame, so the station model has to follow with its own insert.
                if (queryInsertInfo == null) // this means it is not a query insert, so we have to handle that we have added a module already
                {
                    IStationModuleList stationModuleList = Station.QueryFdtInterface<IStationModuleList>();
                    InsertDtmInfo insertInfo = new InsertDtmInfo(new DtmAddress(fdtChannel, childAddressIndex), childDevName);
                    stationModuleList.InsertDtm(insertInfo);
                }
            }
            Tracer.TraceOut();
        }

        void ICDSTopology.OnRemoveChild(string channelpath, string childsystemtag)
        {
            Tracer.TraceIn();

            int childAddressIndex = 0;
            // This parses the path the same way as OnAddChild, so an insert and a remove of the
            // same path produce the same address.
            CToolFunctions.NextString(ref channelpath, "/");
            string fdtChannel = CToolFunctions.NextString(ref channelpath, "/");
            while (channelpath != "")
            {
                CToolFunctions.NextString(ref channelpath, "/");
                CToolFunctions.NextString(ref channelpath, "/");
                ++childAddressIndex;
            }

            // Only the address is compared, so a pending removal with the same address on any
            // channel suppresses the station update.
            DtmAddress? queryRemoveInfo = GetQueryRemoveModuleDtmInfo(childAddressIndex); 
            // No matching entry means the host removed the child itself, so the station model must
            // remove the module too.
            if (queryRemoveInfo == null) // this means it is not a query remove, so we have to handle that we have removed a module already
            {
                IStationModuleList stationModuleList = Station.QueryFdtInterface<IStationModuleList>();
                stationModuleList.RemoveDtm(new DtmAddress(fdtChannel, childAddressIndex));
            }

            Tracer.TraceOut();
        }

        void ICDSTopology.OnAfterLoaded(string channelpath, string childsystemtag)
        {
            Tracer.TraceIn();

            // Each child that finishes loading is crossed off the list collected before
            // LoadInstance. Once the list is empty, the station is told that all children are
            // loaded.
            if (_topologyChildsList.Contains(childsystemtag))
            {
                _topologyChildsList.Remove(childsystemtag);
            }
            // The check runs on every load callback. After the list has become empty, each later
            // callback renumbers the backplane slots and notifies the station again.
            CheckChildrenLoaded();

            Tracer.TraceOut();
        }

        private void CheckChildrenLoaded()
        {
            // The storage interface is queried before the count check. Without a station there is
            // nothing to notify yet.
            if (_station == null)
            {
                return;
            }
            IStationStorage stationStorage = _station.QueryFdtInterface<IStationStorage>();
            if (_topologyChildsList.Count == 0)
            {
                // Slot numbers are set from the order in which the host lists the backplane
                // children, before the station is notified, so the station sees consistent slots.
                UpdateChildSlotNumbersAfterLoad();
                stationStorage.AfterChildrenLoaded();
            }
        }

        /// <summary>
        /// Goes through every channel descriptor; the per-channel overload skips unknown and
        /// non-backplane channels.
        /// </summary>
        private void UpdateChildSlotNumbersAfterLoad()
        {
            List<ChannelDescriptor> descriptions = ChannelDescriptionArray;
            if (descriptions == null)
            {
                return;
            }
            foreach (var description in descriptions)
            {
                UpdateChildSlotNumbersAfterLoad(description.ChannelName);
            }
        }

        /// <summary>
        /// Renumbers the backplane children in the order the host lists them. For example, children
        /// listed as A, B and C get slots 0, 1 and 2, whatever their stored slots were.
        /// </summary>
        private void UpdateChildSlotNumbersAfterLoad(string channelName)
        {
            DTMChannel channel = GetChannel(channelName);
            if (channel == null || !channel.IsBackplane)
            {
                return;
            }
            string[] childDtms = new string[0];
            Topology.GetChildNodes(SystemTag, SystemTag + "/" + channel.ChannelName, ref childDtms);
            if (childDtms != null)
            {
                int index = 0;
                foreach (var childDtm in childDtms)
                {
                    channel.SetChildDtmSlotNumber(childDtm, index);
                    ++index;
                }
            }
        }

        #endregion

        #region IDtmModuleList Members

        /// <summary>
        /// Returns the device name of the child at the address, not its system tag, or "" when no
        /// child is there.
        /// </summary>
        public string GetChildDtm(DtmAddress dtmAddress)
        {
            Log.DebugFormat("Get child dtm information at FDT channel '{0}', address {1}.", dtmAddress.FdtChannel, dtmAddress.ChannelAddress);

            string childdevicename = GetChildDeviceName(dtmAddress.FdtChannel, dtmAddress.ChannelAddress);

            Log.DebugFormat("Finished child DTM '{0}' found at FDT channel '{1}', address {2}.", childdevicename, dtmAddress.FdtChannel, dtmAddress.ChannelAddress);

            return childdevicename;
        }

        public void InsertDtm(InsertDtmInfo insertInfo)
        {
            // The insert runs synchronously on the synchronization context captured in the
            // constructor, so topology changes happen on the thread that created this object. Send
            // blocks the caller until CoreQueryInsertModuleDtm returns, so its exceptions reach
            // the caller.
            _syncContext.Send(delegate
                                  {
                                      CoreQueryInsertModuleDtm(insertInfo);
                                  }, null);
        }

        /// <summary>
        /// On the backplane, address 0 only clears the host-board value that
        /// CoreQueryInsertModuleDtm set. An address with no child counts as success. An unknown
        /// channel or a failed DeleteChild leaves bret false and throws a ModuleListException.
        /// </summary>
        public void RemoveDtm(DtmAddress dtmAddress)
        {
            Tracer.TraceIn();
            Log.DebugFormat("Removing DTM at '{0}'.", dtmAddress);

            bool bret = false;
            ChannelDescriptor channelDescription = GetChannelDescription(dtmAddress.FdtChannel);
            if (channelDescription != null)
            {
                if (channelDescription.IsBackplane && dtmAddress.ChannelAddress == 0)
                {
                    bret = true;
                    BOModule.GetObject(DATASET.CONFIG, BOInstance.CONFIG_HOST_BOARD).Value = "";

                }
                else
                {
                    string childsystemTag = GetChildDtmSystemTag(dtmAddress.FdtChannel, dtmAddress.ChannelAddress);
                    if (!string.IsNullOrEmpty(childsystemTag))
                    {
                        // Backplane address 0 is the host board, so child modules start at address
                        // 1. Their slot index is therefore address minus one, for example address
                        // 3 gives slot 2.
                        DtmAddress removeInfo = channelDescription.IsBackplane ? new DtmAddress(dtmAddress.FdtChannel, dtmAddress.ChannelAddress - 1) : dtmAddress;
                        // The removal is listed only while DeleteChild runs, so
                        // ICDSTopology.OnRemoveChild knows the station started it and does not
                        // remove the module from the station model again. On the backplane the
                        // address is stored one lower, which matches the zero-based index
                        // OnRemoveChild computes.
                        _removeModuleInfoList.Add(removeInfo);

                        bret = Topology.DeleteChild(childsystemTag, SystemTag + "/" + channelDescription.ChannelName);

                        // As with inserts, if DeleteChild throws, this entry stays in the list.
                        _removeModuleInfoList.Remove(removeInfo);
                    }
                    else
                    {
                        bret = true;
                    }
                }
            }

            if (!bret)
            {
                throw new ModuleListException("Couldn't remove the DTM from the topology.");
            }

            Log.DebugFormat("Finished removing DTM at '{0}'.", dtmAddress);

            Tracer.TraceOut();
        }

        /// <summary>
        /// Both addresses must be on the same channel, and equal addresses do nothing but log. The
        /// helpers subtract one from both addresses, so they treat the addresses as one-based
        /// backplane positions.
        /// </summary>
        public void MoveDtm(DtmAddress dtmAddress, DtmAddress newDtmAddress)
        {
            Tracer.TraceIn();
            Log.DebugFormat("Moving DTM at '{0}' to '{1}'.", dtmAddress, newDtmAddress);

            if (dtmAddress.FdtChannel != newDtmAddress.FdtChannel)
            {
                throw new ModuleListException("Moving a DTM to another DTM channel is currently not supported.");
            }

            if (newDtmAddress.ChannelAddress < dtmAddress.ChannelAddress)
            {
                MoveToLowerAddress(dtmAddress.FdtChannel, dtmAddress.ChannelAddress, newDtmAddress.ChannelAddress);
            }
            else if (newDtmAddress.ChannelAddress > dtmAddress.ChannelAddress)
            {
                MoveToHigherAddress(dtmAddress.FdtChannel, dtmAddress.ChannelAddress, newDtmAddress.ChannelAddress);
            }

            Log.DebugFormat("Finished moving DTM at '{0}' to '{1}'.", dtmAddress, newDtmAddress);

            Tracer.TraceOut();
        }

        /// <summary>
        /// Every sibling is read from the host's current child list, so the moved module is found
        /// by its system tag and left out of the shift.
        /// </summary>
        private void MoveToLowerAddress(string channelName, int oldAddress, int newAddress)
        {
            DTMChannel channel = GetChannel(channelName);
            string oldChildDtm = GetChildDtmSystemTag(channelName, oldAddress);
            // The one-based backplane addresses are turned into zero-based slot numbers here to
            // match GetChildSlotNumber. The child's system tag is looked up first, while
            // oldAddress is still one-based.
            oldAddress--;
            newAddress--;

            string[] childDtms = new string[0];
            Topology.GetChildNodes(SystemTag, SystemTag + "/" + channelName, ref childDtms);

            if (childDtms != null)
            {
                foreach (var childDtm in childDtms)
                {
                    if (oldChildDtm == childDtm)
                    {
                        continue;
                    }
                    string childDtmParameter = GetChildParameterXml(childDtm);
                    int childAddress = GetChildSlotNumber(childDtmParameter);
                    // Modules in the range [new, old) each move up one slot to make room. For
                    // example, moving old slot 4 to new slot 1 shifts slots 1, 2 and 3 to 2, 3 and
                    // 4, and the moved module takes slot 1.
                    if (childAddress >= newAddress && childAddress < oldAddress)
                    {
                        channel.SetChildDtmSlotNumber(childDtm, childAddress + 1);
                    }
                }
            }
            // The moved module is placed last, after the other modules have shifted, so that the
            // loop did not skip it.
            channel.SetChildDtmSlotNumber(oldChildDtm, newAddress);
        }

        /// <summary>
        /// As an example, moving from address 2 to address 5 gives old slot 1 and new slot 3. The
        /// siblings at slots 2 and 3 move down to 1 and 2, and the moved module takes slot 3, just
        /// before the module at slot 4.
        /// </summary>
        private void MoveToHigherAddress(string channelName, int oldAddress, int newAddress)
        {
            DTMChannel channel = GetChannel(channelName);
            string oldChildDtm = GetChildDtmSystemTag(channelName, oldAddress);
            oldAddress--;
            newAddress--;
            // The extra decrement puts the module just before the target. This matches moving to a
            // higher address meaning "insert before the module now at newAddress", because the
            // modules in between close the gap.
            newAddress--;

            string[] childDtms = new string[0];
            Topology.GetChildNodes(SystemTag, SystemTag + "/" + channelName, ref childDtms);

            if (childDtms != null)
            {
                foreach (var childDtm in childDtms)
                {
                    if (oldChildDtm == childDtm)
                    {
                        continue;
                    }
                    string childDtmParameter = GetChildParameterXml(childDtm);
                    int childAddress = GetChildSlotNumber(childDtmParameter);
                    // Modules in the range (old, new] each move down one slot to close the gap the
                    // moved module leaves behind.
                    if (childAddress > oldAddress && childAddress <= newAddress)
                    {
                        channel.SetChildDtmSlotNumber(childDtm, childAddress - 1);
                    }
                }
            }
            channel.SetChildDtmSlotNumber(oldChildDtm, newAddress);
        }

        /// <summary>
        /// A case-sensitive linear search over the base class's channels. It returns null when no
        /// channel has this name.
        /// </summary>
        private DTMChannel GetChannel(string channelName)
        {
            foreach (DTMChannel channel in GetChannels())
            {
                if (channel.ChannelName == channelName)
                {
                    return channel;
                }
            }
            return null;
        }

        /// <summary>
        /// An unknown channel throws. On the backplane, address 0 only records the device name as
        /// the host board. Otherwise the device type XML is looked up, and when it is not found
        /// nothing is created and no exception is thrown.
        /// </summary>
        private void CoreQueryInsertModuleDtm(InsertDtmInfo insertInfo)
        {
            Tracer.TraceIn();
            Log.DebugFormat("Inserting DTM '{0}' at '{1}'.", insertInfo.FdtName, insertInfo.InsertAddress);

            ChannelDescriptor channelDescription = GetChannelDescription(insertInfo.InsertAddress.FdtChannel);
            if (channelDescription == null)
            {
                throw new ModuleListException("Couldn't get channel description.");
            }

            if (channelDescription.IsBackplane && insertInfo.InsertAddress.ChannelAddress == 0)
            {
                BOModule.GetObject(DATASET.CONFIG, BOInstance.CONFIG_HOST_BOARD).Value = insertInfo.FdtName;
            }
            else
            {
                // The frame's device list must be cached before GetDevInfoStr searches it.
                CheckFrameDtmInfoListXml();
                string xmlParms = GetDevInfoStr(insertInfo.FdtName);
                if (!string.IsNullOrEmpty(xmlParms))
                {
                    string channelSystemTag = SystemTag + "/" + channelDescription.ChannelName;
                    // On a non-backplane channel the new child is created on the channel of the
                    // DTM reached after ChannelAddress chained steps. On the backplane it goes
                    // directly on this DTM's channel, and the DTMChannel handlers assign its slot
                    // from the listed insert info.
                    if (!channelDescription.IsBackplane)
                    {
                        string pathToAncestor = SystemTag;
                        for (int index = 0; index < insertInfo.InsertAddress.ChannelAddress; ++index)
                        {
                            if (!GetChildChannelPath(ref pathToAncestor, ref channelSystemTag))
                            {
                                // When the chain ends early, the deepest channel reached is used.
                                break;
                            }
                        }
                    }

                   
                    // The insert info is listed only while CreateChild runs. The host calls
                    // ICDSTopology.OnAddChild back during CreateChild, and the entry tells that
                    // callback the insert came from the station, so it does not insert the module
                    // into the station model a second time.
                    _newModuleInfoList.Add(insertInfo);
                    string systemTag = Topology.CreateChild(xmlParms, channelSystemTag);
                    // The entry is removed right after CreateChild returns. If CreateChild throws,
                    // the entry stays in the list and a later OnAddChild for the same name and
                    // address would be taken for a station-driven insert.
                    _newModuleInfoList.Remove(insertInfo);
                    if (string.IsNullOrEmpty(systemTag))
                    {
                        throw new ModuleListException("Couldn't created DTM.");
                    }

                    if (!string.IsNullOrEmpty(insertInfo.XmlParameters))
                    {
                        // SetChildParameter overwrites this exported variable only when it already
                        // exists in the new child's parameters.
                        SetChildParameter(systemTag, "CDSScanParameter", insertInfo.XmlParameters);
                    }
                }
            }

            Log.DebugFormat("Finished inserting DTM '{0}' at '{1}'.", insertInfo.FdtName, insertInfo.InsertAddress);

            Tracer.TraceOut();
        }

        /// <summary>
        /// Returns the DtmDeviceType element that holds the first VersionInformation with a
        /// matching name, wrapped in its own FDT info-list root. It returns "" when the list is not
        /// cached or nothing matches.
        /// </summary>
        private string GetDevInfoStr(string deviceName)
        {
            if (!string.IsNullOrEmpty(_frameDevicesXmlStream))
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(_frameDevicesXmlStream);
                XmlNamespaceManager mgr = new XmlNamespaceManager(xmlDoc.NameTable);
                BaseFunctions.InitializeXMLNSManager(ref mgr, xmlDoc.DocumentElement, "x");
                // The device name is concatenated into the XPath unescaped. The first matching
                // device type is wrapped in its own FDT info list root.
                XmlNodeList devNodes = xmlDoc.SelectNodes(@"//x:FDT/x:DtmInfoList/dtmInfo:DtmInfo/dtmInfo:DtmDeviceTypes/fdt:DtmDeviceType/fdt:VersionInformation[@name='" + deviceName + "']", mgr);
                for (int i = 0; i < devNodes.Count; ++i)
                {
                    XmlElement xmlElem = devNodes[i] as XmlElement;
                    if (xmlElem != null)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append("<FDT xmlns=\"x-schema:DTMInfoListSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" xmlns:dtmInfo=\"x-schema:DTMInformationSchema.xml\">\n");
                        sb.Append(xmlElem.ParentNode.OuterXml);
                        sb.Append("\n</FDT>");
                        return sb.ToString();
                    }
                }
            }
            return string.Empty;
        }

        private void CheckFrameDtmInfoListXml()
        {
            if (string.IsNullOrEmpty(_frameDevicesXmlStream))
            {
                // The frame's DTM info list is fetched once and cached. A null result is stored as
                // empty, so the next call fetches it again.
                _frameDevicesXmlStream = Topology.GetDtmInfoList() ?? string.Empty;
            }
        }

        /// <summary>
        /// Uses exact, case-sensitive name matching and can trigger the lazy catalogue load. It
        /// returns null for an unknown name.
        /// </summary>
        private ChannelDescriptor GetChannelDescription(string channelName)
        {
            List<ChannelDescriptor> channelArray = ChannelDescriptionArray;
            if (channelArray != null)
            {
                foreach (var channelDescription in channelArray)
                {
                    if (channelDescription.ChannelName == channelName)
                    {
                        return channelDescription;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns "" when no child is at the address, and otherwise the name from that child's
        /// parameters.
        /// </summary>
        private string GetChildDeviceName(string channelName, int childAddress)
        {
            string childDeviceName = string.Empty;
            string childDtm = GetChildDtmSystemTag(channelName, childAddress);
            if (!string.IsNullOrEmpty(childDtm))
            {
                string parameterStream = GetChildParameterXml(childDtm);
                childDeviceName = GetChildDeviceName(parameterStream);
            }
            return childDeviceName;
        }
        #endregion

        #region IDtmFdtFunctions Members

        /// <summary>
        /// Returns an empty collection when there is no DTM at the address or it reports no
        /// functions. On the backplane, address 0 resolves to this DTM itself, so its own functions
        /// are parsed.
        /// </summary>
        public FdtFunctionInfoCollection GetFdtFunctions(DtmAddress dtmAddress)
        {
            FdtFunctionInfoCollection fdtFunctionInfos = new FdtFunctionInfoCollection();
            string associatedDtmSystemTag = GetChildDtmSystemTag(dtmAddress.FdtChannel, dtmAddress.ChannelAddress);
            if (string.IsNullOrEmpty(associatedDtmSystemTag))
            {
                return fdtFunctionInfos;
            }

            IDtm associatedDtm = Topology.GetDtmForSystemTag(associatedDtmSystemTag);
            // The DTM is released before its functions are read, so the call goes through a
            // reference that the topology no longer holds.
            if (associatedDtm == null)
            {
                return fdtFunctionInfos;
            }

            Topology.ReleaseDtmForSystemTag(associatedDtmSystemTag);


            // Functions are requested for the runtime operation phase.
            string inputXml = "<?xml version=\"1.0\"?> <FDT xmlns=\"x-schema:FDTOperationPhaseSchema.xml\" operationPhase=\"runtime\"/>";

            string functionsXml = associatedDtm.GetFunctions(inputXml);
            if (string.IsNullOrEmpty(functionsXml))
            {
                return fdtFunctionInfos;
            }

            var xmldoc = new XmlDocument();
            xmldoc.LoadXml(functionsXml);
            var mgr = new XmlNamespaceManager(xmldoc.NameTable);
            BaseFunctions.InitializeXMLNSManager(ref mgr, xmldoc.DocumentElement, "x");
            var functionsElement = xmldoc.SelectSingleNode(XpathFunctions, mgr) as XmlElement;

            FillFunctions(fdtFunctionInfos, functionsElement);

            return fdtFunctionInfos;
        }

        /// <summary>
        /// A null or disabled function, an unknown channel or an address with no DTM returns
        /// without doing anything. On the backplane, address 0 targets this DTM.
        /// </summary>
        public void InvokeFdtFunction(DtmAddress dtmAddress, FdtFunctionInfo fdtFunction)
        {
            Tracer.TraceIn();
            if (fdtFunction == null || !fdtFunction.Enabled)
            {
                Tracer.TraceOut();
                return;
            }

            ChannelDescriptor channelDescription = GetChannelDescription(dtmAddress.FdtChannel);
            if (channelDescription == null)
            {
                Tracer.TraceOut();
                return;
            }

            var associatedSystemTag = string.Empty;
            if (channelDescription.IsBackplane && dtmAddress.ChannelAddress == 0)
            {
                associatedSystemTag = SystemTag;
            }
            else
            {
                associatedSystemTag = GetChildDtmSystemTag(dtmAddress.FdtChannel, dtmAddress.ChannelAddress);
            }
            if (string.IsNullOrEmpty(associatedSystemTag))
            {
                Tracer.TraceOut();
                return;
            }

            int functionId = fdtFunction.FunctionId;

            // Functions with a UI open through the frame. Functions without a UI are invoked
            // directly with a new invoke id.
            if (fdtFunction.HasUI)
            {
                var uiinstanceId = string.Empty;
                ActiveX.OpenActiveXRequest(associatedSystemTag, functionId, ref uiinstanceId);
            }
            else
            {
                var associatedDtm = Topology.GetDtmForSystemTag(associatedSystemTag);
                if (associatedDtm != null)
                {
                    try
                    {
                        // The function id is the only value placed into the call document, and
                        // each direct call gets a fresh GUID as its invoke id.
                        var functionCall = @"<?xml version=""1.0""?> <FDT xmlns=""x-schema:DTMFunctionCallSchema.xml"" xmlns:func=""x-schema:DTMFunctionsSchema.xml""><FDTFunctionCall func:functionId=""" +
                                           functionId +
                                           @"""></FDTFunctionCall></FDT>";
                        associatedDtm.InvokeFunctionRequest(Guid.NewGuid().ToString(), functionCall);
                    }
                    finally
                    {
                        // The DTM is released in finally, so a throwing InvokeFunctionRequest
                        // still releases it.
                        Topology.ReleaseDtmForSystemTag(associatedSystemTag);
                    }
                }
            }
            Tracer.TraceOut();
        }
        #endregion

        #region IDtmFdtParameters Members

        /// <summary>
        /// Returns null when no child is found. GetChildDtmSystemTag returns "" in that case, which
        /// is what the check below compares with.
        /// </summary>
        public string RequestParameter(DtmAddress dtmAddress, string parameterName)
        {
            Tracer.TraceIn();

            var returnValue = default(string);
            var childDtmSystemTag = GetChildDtmSystemTag(dtmAddress.FdtChannel, dtmAddress.ChannelAddress);

            if (childDtmSystemTag != "")
            {
                object actualDTM = Topology.GetDtmForSystemTag(childDtmSystemTag);
                if (actualDTM != null)
                {
                    Topology.ReleaseDtmForSystemTag(childDtmSystemTag);
                }

                var cdsParameters = actualDTM as ICdsParameters;
                if (cdsParameters != null)
                {
                    returnValue = cdsParameters.GetParameter(parameterName);
                }

                // The CDS parameter interface is tried first. The exported FDT variable is used
                // only if that gives no value.
                if (string.IsNullOrEmpty(returnValue))
                {
                    var parameters = actualDTM as IDtmParameter;
                    if (parameters != null)
                    {
                        var xmlstream = parameters.GetParameters("FDT");
                        var oldValue = ExtractExportedVariableValue(parameterName, xmlstream);
                        if (!string.IsNullOrEmpty(oldValue))
                        {
                            returnValue = oldValue;
                        }
                    }
                }
            }

            Tracer.TraceOut();
            return returnValue;
        }

        #endregion

        #region IDtmSdlChainInfo Members

        /// <summary>
        /// Chaining is never allowed on the backplane. On other channels a broken path refuses it.
        /// When the host DTM is missing or does not implement ICDSTopologyInfo, the add is allowed.
        /// With address 0, the host asked is the DTM at this DTM's own system tag.
        /// </summary>
        public bool CanAddToChain(DtmAddress hostAddress, string fdtName)
        {
            Tracer.TraceIn();
            var returnValue = false;

            var channelDescription = GetChannelDescription(hostAddress.FdtChannel);
            if (channelDescription != null && !channelDescription.IsBackplane)
            {
                var pathToAncestor = SystemTag;
                var pathToRemainder = SystemTag + "/" + channelDescription.ChannelName;
                var lastResult = true;
                // Walks to the DTM at the host address. If the path is missing, chaining is
                // refused. If the host has no ICDSTopologyInfo, the add is allowed.
                for (var i = 0; i < hostAddress.ChannelAddress; i++)
                {
                    if (!GetChildChannelPath(ref pathToAncestor, ref pathToRemainder))
                    {
                        lastResult = false;
                        break;
                    }
                }

                if (lastResult)
                {
                    returnValue = true;
                    var hostDTM = Topology.GetDtmForSystemTag(pathToAncestor);
                    if (hostDTM != null)
                    {
                        var chainInfo = hostDTM as ICDSTopologyInfo;
                        if (chainInfo != null)
                        {
                            returnValue = chainInfo.AddChildPossible(fdtName);
                        }
                        Topology.ReleaseDtmForSystemTag(pathToAncestor);
                    }
                }
            }

            Tracer.TraceOut();
            return returnValue;
        }

        /// <summary>
        /// On the backplane only address 0, the head itself, supports chaining. On another channel,
        /// address N needs N + 1 successful steps; for example, address 0 needs at least one child
        /// on the channel.
        /// </summary>
        public bool SupportsChaining(DtmAddress dtmAddress)
        {
            Tracer.TraceIn();
            var retVal = false;
            var channelDescription = GetChannelDescription(dtmAddress.FdtChannel);
            if (channelDescription != null)
            {
                if (channelDescription.IsBackplane)
                {
                    retVal = dtmAddress.ChannelAddress == 0;
                }
                else
                {
                    string pathToAncestor = SystemTag;
                    string pathToRemainder = SystemTag + "/" + channelDescription.ChannelName;
                    bool lastResult = true;
                    // The loop runs one step further than the address, so chaining is supported
                    // only if a child exists at this address.
                    for (int i = 0; i <= dtmAddress.ChannelAddress; i++)
                    {
                        if (!GetChildChannelPath(ref pathToAncestor, ref pathToRemainder))
                        {
                            lastResult = false;
                            break;
                        }
                    }
                    retVal = lastResult;
                }
            }

            Tracer.TraceOut();
            return retVal;
        }
        #endregion

        /// <summary>
        /// If a station already exists, the new values are stored, but CreateStation returns early
        /// and does not use them.
        /// </summary>
        public void InitStation(string scanXmlParameter, FlexiLinkLetter? letter, IFlexiLinkOperations flexiLinkOperations)
        {
            _scanXmlParameter = scanXmlParameter;
            _letter = letter;
            _flexiLinkOperations = flexiLinkOperations;
            CreateStation();
        }

        /// <summary>
        /// A project load and the "Uninitialized" device may always build a station. Any other new
        /// device needs a letter from InitStation.
        /// </summary>
        private bool IsAllowedToCreateStation()
        {
            if (_isLoadingProject)
            {
                return true;
            }

            if (DtmDeviceName == "Uninitialized")
            {
                return true;
            }

            return _letter != null;
        }

        private void CreateStation()
        {
            // A station is created only once per instance. Later calls from
            // EnforceParentAndChildDtmCreation or InitStation return without doing anything.
            if (_isStationCreated)
                return;

            // A new device other than "Uninitialized" may only build its station after InitStation
            // has supplied a FlexiLink letter. When loading a project, this check is skipped.
            if (!IsAllowedToCreateStation())
            {
                throw new InvalidOperationException("Something went wrong (most likely InitStation() wasn't called). This indicates that the FDT frame did a call to the DTM while it was created and before ValidateAddChild() was called on the RK512 or FlexiLink channel.");
            }

            // The flag is set before the work starts, so a failure partway through is never
            // retried.
            _isStationCreated = true;
            // Bus category GUIDs are collected without duplicates across all RK512 head modules.
            List<string> supportedBusCategories = new List<string>();
            IList<IFdtCatalogInfo> fdtCatalog = LoadFdtCatalogFromRK512BusCategory();
            if (fdtCatalog != null)
            {
                foreach (var module in fdtCatalog)
                {
                    foreach (var busCategory in module.BusCategories)
                    {
                        if (!supportedBusCategories.Contains(busCategory.Guid))
                        {
                            // Only FlexiLink and EthernetIP categories of the RK512 head modules
                            // are offered as supported categories, each category GUID once.
                            if (busCategory.CommunicationType == CommunicationType.FlexiLink ||
                                busCategory.CommunicationType == CommunicationType.EthernetIP)
                            {
                                supportedBusCategories.Add(busCategory.Guid);
                            }
                        }
                    }
                }
            }

            CreateStationInfo info = new CreateStationInfo
                                         {
                                             RequiredBusCategories = new[] { "F22BF6F3-E35C-4FBC-8351-F56ADD60FDF8" }, // RK512 bus category,
                                             SupportedBusCategories = supportedBusCategories,
                                             FlexiLinkOperations = _flexiLinkOperations
                                         };
            // If no letter was supplied, the default letter value is used.
            info.Letter = _letter != null ? _letter.Value : default(FlexiLinkLetter);
            _station = StationFactory.CreateStation(info);

            // This object is registered as the station's four callback interfaces before the
            // instance is created or loaded below.
            _station.SetDtmInterface<IDtmModuleList>(this);
            _station.SetDtmInterface<IDtmFdtFunctions>(this);
            _station.SetDtmInterface<IDtmFdtParameters>(this);
            _station.SetDtmInterface<IDtmSdlChainInfo>(this);

            IStationFdtFunctions stationFdtFunctions = _station.QueryFdtInterface<IStationFdtFunctions>();
            // Removed again in Dispose before the station is disposed.
            stationFdtFunctions.FdtFunctionsChanged += StationFdtFunctionsChanged;
            IStationMisc stationMisc = _station.QueryFdtInterface<IStationMisc>();
            stationMisc.SetUserInfo(_userInfo);
            stationMisc.SetLanguage(_languageId);

            // The communication module gets the station before any instance is created or loaded.
            _communication.OnStationInitialized(_station);

            // The stored user name decides between a new instance and loading a stored one.
            string userName = BOModule.GetObject(DATASET.CONFIG, BOInstance.CONFIG_USER_NAME).String;

            IStationStorage stationPersistence = _station.QueryFdtInterface<IStationStorage>();
            IProjectImport projectImport = _station.QueryFdtInterface<IProjectImport>();
            // An empty user name means a new station: the instance is created from the scanned
            // firmware version, or left empty for "Uninitialized". A non-empty user name means a
            // stored instance is loaded.
            if (userName == string.Empty)
            {
                if (DtmDeviceName != "Uninitialized")
                {
                    // The version is null when the scan XML holds no firmware block, and it is
                    // passed on unchanged.
                    FirmwareVersion version = GetFirmwareVersionFromScanXmlParameter();
                    stationPersistence.CreateInstance(DtmDeviceName, version);
                }
            }
            else
            {
                // we need to collect the childs in order to avoid autonomous child creation when DTM gets loaded
                CollectCdsTopologyChilds();

                try
                {
                    if (_doImport)
                    {
                        // An import loads with the exact version match. Otherwise the stored
                        // instance is loaded normally.
                        projectImport.LoadInstance(userName, VersionValue.EXACT);
                    }
                    else
                    {
                        stationPersistence.LoadInstance(userName);
                    }
                }
                catch (SerializationException exception)
                {
                    // serialized a old version. This should be ignored.
                    Events.OnErrorMessage(exception.Message);
                }

                // is needed if station contains not children to persist
                CheckChildrenLoaded();
            }

            // _flexiLinkOperations must be non-null here. It comes either from InitStation or from
            // the parent's service provider.
            _flexiLinkOperations.RegisterStation(_station);

            // Functions are recalculated once the station exists, so CalculateFunctions reads the
            // station's list instead of its fallback entry.
            RecalculateFunctions(true);
        }


        /// <summary>
        /// Runs later through UIContext.Post from HandleIDtm_Config during a project load. It uses
        /// the parent DTM only when FlexiLink operations are still missing.
        /// </summary>
        private void EnforceParentAndChildDtmCreation()
        {
            IDtm parentDtm = GetParentDtm();
            // When loading, the FlexiLink operations come from the parent DTM, and only then can
            // the station be built. If the parent offers no service provider, no station is
            // created here.
            if (_flexiLinkOperations == null)
            {
                // in case of flexi link we'll get the FlexiLinkOperations as a service from the parent DTM

                var serviceProvider = parentDtm as IServiceProvider;
                if (serviceProvider != null)
                {
                    _flexiLinkOperations = (IFlexiLinkOperations)serviceProvider.GetService(typeof(IFlexiLinkOperations));
                    CreateStation();
                }
            }
            // Child creation is posted again, so it runs after the parent step has finished.
            UIContext.Post(EnforceChildDtmCreation);
        }

        /// <summary>
        /// Goes through every channel, backplane included, and uses each channel's own path rather
        /// than building it from SystemTag and the channel name.
        /// </summary>
        private void EnforceChildDtmCreation()
        {
            foreach (IFdtChannel channel in GetChannels())
            {
                string[] nodes = null;
                Topology.GetChildNodes(SystemTag, channel.GetChannelPath(), ref nodes);
                // An empty list is used if GetChildNodes leaves nodes null.
                foreach (var childSystemTag in nodes ?? new string[0])
                {
                    // A node equal to this DTM's own system tag is skipped, so the head never
                    // requests itself.
                    if (childSystemTag != SystemTag)
                    {
                        // Getting and releasing each child's DTM makes the host instantiate it.
                        // This is what triggers OnAfterLoaded for each child.
                        Topology.GetDtmForSystemTag(childSystemTag);
                        Topology.ReleaseDtmForSystemTag(childSystemTag);
                    }
                }
            }
        }

        public void SetNextConnectIsPartOfScan(bool connectForScan)
        {
            _connectForScan = connectForScan;
        }

        /// <summary>
        /// Returns the same field as the internal Station property, so it is null before
        /// CreateStation.
        /// </summary>
        IStation IHeadDtm.Station
        {
            get { return _station; }
        }

        /// <summary>
        /// Only IHeadDtm is served, by this object itself; any other service type gives null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IHeadDtm))
            {
                return this;
            }

            return null;
        }
    }
}
