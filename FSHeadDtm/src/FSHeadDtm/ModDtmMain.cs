/*
 * Implements a COM-visible head-module DTM that connects an FDT frame's topology of child DTMs
 * with a separately created station object. The constructor builds communication and
 * business-object helpers, and a device catalog, found by scanning module types below the assembly
 * directory, lazily supplies bus categories, languages and channels. CreateStation is reached
 * through InitStation or a posted callback from HandleIDtm_Config. It builds the station,
 * registers this instance as the station's module-list, function, parameter and chain-info
 * provider, and loads or creates the station data. After that, changes flow both ways: station
 * requests insert, remove or move child DTMs in the topology, and frame callbacks about children
 * are forwarded to the station, with pending-operation lists and a counter keeping this class's
 * own changes from echoing back. Dispose detaches what CreateStation attached and disposes the
 * station.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using CyleNor;
using CWBaseDefinitions;
using CDSDtmInterfaces;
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
using SolsaTra.V1_5_0.Dtm;
using SolsaTra.V1_6_1.Station.Configuration;
using Jigfdt.Fdt100;
using log4net;
using Microsoft.Win32;
using Norvatec.RK512Utilities;
using FSModuleManager;
using Norvatec.SyteVo.FSStation.Station.Fdt;
using Norvatec.SyteVo.Misc.UIControls;
using Norvatec.SyteVo.Misc.Utils;

using SolsaTra.PrivateInterfaces.Fdt;
using SolsaTra.PrivateInterfaces.Fdt.Persistence;

namespace FSHeadDtm
{
	/// <summary>
	/// Head module DTM.
	/// </summary>
	[ProgId("ElriNia.ModDtmMain")]
	[Guid("77B25B10-A56B-4aaa-A6FC-6C6D078022AF")]
	[ComVisible(true)]
	public sealed class ModDtmMain : CWGatewayDTM,
		IDisposable,
		ICDSTopology,
		IDtmModuleList,
		IDtmFdtFunctions,
		IDtmFdtParameters,
        ICpuDtmEvents,
        IDtmSdlChainInfo,
		IHeadDtm2,
		IHeadDtm,
		IServiceProvider
	{
		#region Constants

		/// <summary>
		/// XPath to the string value of one exported DTM variable; the "%s" placeholder is replaced
		/// by the variable name before use, as in SetChildParameter and
		/// ExtractExportedVariableValue.
		/// </summary>
		private const String XpathDtmVariableString = "//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariable[@name='%s']/fdt:Value/fdt:Variant/fdt:StringData/@string";
		/// <summary>
		/// XPath to the Functions element in a child DTM's GetFunctions reply; the element found is
		/// handed to FillFunctions.
		/// </summary>
		private const String XpathFunctions = "//x:FDT/x:Functions";
		/// <summary>
		/// Bus category used in three places: the catalog filter in
		/// LoadFdtCatalogFromRK512BusCategory, the COM registration strategy, and the required
		/// categories of the created station.
		/// </summary>
		private const String Rk512BusCategory = "D11D6D03-A90D-412c-B797-29ECE8FF2D87";
		/// <summary>
		/// Name of the exported child variable that receives either a scan-inserted module's XML
		/// parameters or a fixed GUID flag string.
		/// </summary>
		private const String ScanParameterName = "CDSScanParameter";
		/// <summary>
		/// Registry path below HKEY_CLASSES_ROOT whose CLSID matches this class's Guid attribute;
		/// the two category constants below are created and deleted as its subkeys.
		/// </summary>
		private const String ImplementedCategoriesKey = "CLSID\\{77B25B10-A56B-4aaa-A6FC-6C6D078022AF}\\Implemented Categories";
		private const String FdtDtmCategory = "{036D1490-387B-11D4-86E1-00E0987270B9}";
		private const String FdtDtmExtensionCategory = "{15E5ED7E-7D14-4E1C-9F83-C5C07730153F}";

		#endregion

		#region Private members

		private static readonly ILog Log = LogManager.GetLogger(typeof(ModDtmMain));

		/// <summary>
		/// Set by SetupImport; makes CreateStation load stored station data through the
		/// project-import interface instead of plain storage loading.
		/// </summary>
		private bool _doImport;
		/// <summary>
		/// Stays true until HandleIDtm_InitNew runs. While it is true, station creation is allowed
		/// unconditionally, HandleIDtm_Config posts the enforced DTM creation, and CreateStation
		/// does not pull the CPU tag name from the station.
		/// </summary>
		private bool _isLoadingProject = true;
		/// <summary>
		/// Set only by InitStation; a non-null letter permits station creation for a new named
		/// device and is copied into CreateStationInfo.
		/// </summary>
		private FlexiLinkLetter? _letter;

		/// <summary>
		/// Inserts this class is currently performing through Topology.CreateChild; callbacks
		/// raised during that call find the entry and do not report the insert back to the station.
		/// </summary>
		private readonly List<InsertDtmInfo> _newModuleInfoList = new List<InsertDtmInfo>();
		/// <summary>
		/// Same purpose as _newModuleInfoList for removals; entries hold the address that
		/// RemoveChildDtm later looks up by slot number.
		/// </summary>
		private readonly List<DtmAddress> _removeModuleInfoList = new List<DtmAddress>();
		/// <summary>
		/// Non-empty when constructor setup failed; HandleIDtm_Config then reports the text and
		/// returns false.
		/// </summary>
		private readonly String _stationInitializeError = "";
		/// <summary>
		/// Cached DtmInfoList XML of the frame, fetched on the first module insert by
		/// CheckFrameDtmInfoListXml.
		/// </summary>
		private string _frameDevicesXmlStream = "";
		/// <summary>
		/// System tags of non-backplane children that are still expected to load; OnAfterLoaded
		/// removes them, and CheckChildrenLoaded notifies the station once the list is empty.
		/// </summary>
		private readonly List<string> _topologyChildsList = new List<string>();

		private DTMComm _communication;
		private DTMBO _bo;
		private int _languageId;
		private bool _disposed;

		/// <summary>
		/// Lazy caches that InitializeDeviceProperties fills together; reading any of them while it
		/// is null rebuilds all three.
		/// </summary>
		private List<BusCategory> _busCategories;
		private List<int> _languages;
		private List<ChannelDescriptor> _channelDescriptions;
		/// <summary>
		/// Context of the creating thread; InsertDtm uses it to run the insert synchronously there.
		/// </summary>
		private readonly SynchronizationContext _syncContext;
		private bool _connectForScan;
		private string _userInfo;
		private string _scanXmlParameter;

		private IFlexiLinkOperations _flexiLinkOperations;
		/// <summary>
		/// Guards CreateStation so the station is built at most once; it is set before construction
		/// begins.
		/// </summary>
		private bool _isStationCreated;
		private IFdtCatalogInfo _fdtCatalogInfo;
		private ITagNameExchange _tagNameExchange;
		/// <summary>
		/// Re-entrancy counter, raised with Interlocked around operations that change child
		/// parameters themselves. While it is above zero, child parameter change events are not
		/// written to the station as tag names.
		/// </summary>
		private int _dontSetModuleTagNamesInTheStation;
		private IFdtOnlineOperations _fdtOnlineOperations;

		#endregion

		/// <summary>
		/// Sets the global export mode and online validation state, creates the communication and
		/// business-object helpers, and initializes the base with them. Any failure is kept as text
		/// in _stationInitializeError instead of being thrown, so COM creation still succeeds and
		/// the error shows at the first configuration call.
		/// </summary>
		public ModDtmMain()
		{
			Tracer.TraceIn();

			try
			{
                // Captured here because InsertDtm later marshals onto this context.
                _syncContext = SynchronizationContext.Current;

				Configuration.ExportMode = EXPORT.EXPORTMAIN;
				Configuration.OnlineValidationState = false;

				_communication = new DTMComm();
				_bo = new DTMBO();
				if (!InitializeComponents(_communication, _bo))
				{
					_stationInitializeError = "Environment could not be initialized!";
				}
			}
			catch (Exception exception)
			{
				_stationInitializeError = exception.Message;
			}

			Tracer.TraceOut();
		}

		/// <summary>
		/// Finalizer path: Dispose(false) only drops references. Exceptions are swallowed because
		/// an exception escaping a finalizer would end the process.
		/// </summary>
		~ModDtmMain()
		{
			try
			{
				Dispose(false);
			}
			catch {}
		}

		#region Properties

		internal IStation Station { get; private set; }

		/// <summary>
		/// Lazy accessor: the first read loads the catalog for this device. If the catalog is
		/// missing or has no matching entry, the lists stay empty rather than null.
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

		internal bool ConnectForScan
		{
			get { return _connectForScan; }
		}

		private string DtmVersion
		{
			get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
		}

		private DateTime DtmDateTime
		{
			// Reports the assembly file's last write time as the DTM date; if the file cannot be
			// inspected, DTMConsts.CDEV_DATE is used instead.
			get
			{
				Assembly assembly = Assembly.GetExecutingAssembly();
				try
				{
					return new FileInfo(assembly.Location).LastWriteTime;
				}
				catch (Exception)
				{
					return DTMConsts.CDEV_DATE;
				}
			}
		}

		public bool ReadOnly
		{
			// Read-only whenever this instance does not hold the dataset lock.
			get { return !HasDatasetLock; }
		}

		private string TagName
		{
			// The tag is stored in object 9 of the offline dataset. Reading without a BOModule
			// yields an empty string, while the setter expects BOModule to be present.
			get
			{
				if (BOModule != null)
				{
					return BOModule.GetObject(DATASET.OFFLINE, 9).String;
				}
				return string.Empty;
			}
			set
			{
				BOModule.WriteValue(DATASET.OFFLINE, 9, value);
			}
		}

		#endregion

		#region Device catalog

		/// <summary>
		/// Rebuilds the three lists from the first head catalog entry that matches this DTM. For
		/// the device name "Uninitialized" that is the entry flagged AsUninitialized, otherwise the
		/// entry whose FdtName equals DtmDeviceName. The lists are created empty first, so a
		/// missing catalog or no match leaves them empty. This method only assigns _fdtCatalogInfo
		/// and never clears it.
		/// </summary>
		private void InitializeDeviceProperties()
		{
			_busCategories = new List<BusCategory>();
			_channelDescriptions = new List<ChannelDescriptor>();
			_languages = new List<int>();

			IList<IFdtCatalogInfo> catalogInfos = LoadFdtCatalogFromDirectoryStructure();
			if (catalogInfos == null)
			{
				return;
			}

			foreach (IFdtCatalogInfo catalogInfo in catalogInfos)
			{
				bool matches = DtmDeviceName == "Uninitialized"
					? catalogInfo.AsUninitialized
					: catalogInfo.FdtName == DtmDeviceName;
				if (matches)
				{
					_fdtCatalogInfo = catalogInfo;
					break;
				}
			}

			if (_fdtCatalogInfo == null)
			{
				return;
			}

			foreach (IFdtCatalogBusCategory busCategory in _fdtCatalogInfo.BusCategories)
			{
				COMMTYPE commType;
				// Required and Supported map directly; any other communication type is reported as
				// BOTH.
				switch (busCategory.CommunicationType)
				{
					case SolsaTra.V1.Module.FdtCatalog.CommunicationType.Required: commType = COMMTYPE.REQUIRED; break;
					case SolsaTra.V1.Module.FdtCatalog.CommunicationType.Supported: commType = COMMTYPE.SUPPORTED; break;
					default: commType = COMMTYPE.BOTH; break;
				}

				_busCategories.Add(new BusCategory(busCategory.Guid, busCategory.Name, commType));
			}

			foreach (int languageId in _fdtCatalogInfo.SupportedLanguages)
			{
				_languages.Add(languageId);
			}

			foreach (IFdtCatalogChannel channel in _fdtCatalogInfo.Channels)
			{
				// Each catalog channel contributes its single bus category as a one-element list.
				List<string> channelCategories = new List<string>();
				channelCategories.Add(channel.BusCategory);
				_channelDescriptions.Add(new ChannelDescriptor(channel.Name, channelCategories, channel.IsBackplane));
			}
		}

		/// <summary>
		/// Searches module types recursively below the directory of this assembly.
		/// </summary>
		private static IList<IFdtCatalogInfo> LoadFdtCatalogFromDirectoryStructure()
		{
			DirectoryModuleTypeFilter filter = new DirectoryModuleTypeFilter();
			filter.Directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			filter.SearchRecursive = true;
			return LoadFdtCatalog(filter);
		}

		/// <summary>
		/// Selects module types that require the RK512 bus category; CreateStation collects the
		/// supported bus categories from the result.
		/// </summary>
		private static IList<IFdtCatalogInfo> LoadFdtCatalogFromRK512BusCategory()
		{
			RequiredBusCategoryModuleTypeFilter filter = new RequiredBusCategoryModuleTypeFilter();
			filter.NeededRequiredBusCategories = new[] { Rk512BusCategory };
			return LoadFdtCatalog(filter);
		}

		/// <summary>
		/// Returns only catalog entries marked IsHead, in the order the module manager yields them,
		/// and skips module types whose catalog info is not an IFdtCatalogInfo. Any exception is
		/// logged and turned into null, which each caller in this class treats as an empty catalog.
		/// </summary>
		private static IList<IFdtCatalogInfo> LoadFdtCatalog(IModuleTypeFilter filter)
		{
			try
			{
				IList<IFdtModuleType> moduleTypes = ModuleManager.GetModuleTypes(filter);
				List<IFdtCatalogInfo> headCatalogInfos = new List<IFdtCatalogInfo>();
				foreach (IFdtModuleType moduleType in moduleTypes)
				{
					IFdtCatalogInfo catalogInfo = moduleType.FdtCatalogInfo as IFdtCatalogInfo;
					if (catalogInfo != null && catalogInfo.IsHead)
					{
						headCatalogInfos.Add(catalogInfo);
					}
				}
				return headCatalogInfos;
			}
			catch (Exception exception)
			{
				Log.Error("Error loading the module types.", exception);
				return null;
			}
		}

		#endregion

		#region Disposing

		/// <summary>
		/// _disposed is set before releasing, so a second call returns at once even if the first
		/// release failed. Finalization is suppressed only when Dispose(true) reports success;
		/// otherwise the finalizer later clears the references.
		/// </summary>
		public void Dispose()
		{
			if (_disposed)
			{
				return;
			}

			_disposed = true;
			if (Dispose(true))
			{
				GC.SuppressFinalize(this);
			}
		}

		/// <summary>
		/// With disposing true, it clears the pending lists, disposes communication, detaches the
		/// handlers CreateStation attached, unregisters and disposes the station, then disposes the
		/// business object. An exception there is handled, the method reports not released, and all
		/// fields are kept. From the finalizer nothing is disposed. Once released, the references
		/// are dropped, so Station reads null afterwards.
		/// </summary>
		private bool Dispose(bool disposing)
		{
			bool released = false;

			if (disposing)
			{
				try
				{
					_removeModuleInfoList.Clear();
					_newModuleInfoList.Clear();
					_communication.Dispose();

					if (Station != null)
					{
						// These removals mirror the subscriptions CreateStation makes right after
						// building the station.
						IStationFdtFunctions stationFdtFunctions = Station.QueryFdtInterface<IStationFdtFunctions>();
						stationFdtFunctions.FdtFunctionsChanged -= StationFdtFunctionsChanged;

						if (_flexiLinkOperations != null)
						{
							_flexiLinkOperations.UnregisterStation(Station);
						}

						if (_tagNameExchange != null)
						{
							_tagNameExchange.TagNamesChanged -= TagNameExchange_TagNamesChanged;
						}

						IStationProject stationProject = Station.QueryFdtInterface<IStationProject>();
						stationProject.IsDirtyChanged -= UpdateIsDirty;

						((IDisposable)Station).Dispose();
					}

					_bo.Dispose();
					released = true;
				}
				catch (Exception exception)
				{
					ExceptionHandler.Handle(Tracer, TRACE_MODULE.DTM, exception);
				}
			}
			else
			{
				released = true;
			}

			if (released)
			{
				_communication = null;
				_bo = null;
				_busCategories = null;
				_channelDescriptions = null;
				_languages = null;
				_fdtCatalogInfo = null;
				Station = null;
			}

			return released;
		}

		#endregion

		#region COM registration

		/// <summary>
		/// Runs on both registration and unregistration and writes two values under the
		/// catalog-updates key: the current time in invariant culture as the comment, and this
		/// class's GUID as the flag.
		/// </summary>
		private static void UpdateFdtCatalogUpdatesFlags()
		{
			using (RegistryKey catalogUpdatesKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\FDT\\DTMCatalogUpdates"))
			{
				catalogUpdatesKey.SetValue("ModificationComment", DateTime.Now.ToString(CultureInfo.InvariantCulture));
				catalogUpdatesKey.SetValue("ModificationFlag", "77B25B10-A56B-4aaa-A6FC-6C6D078022AF");
			}
		}

		/// <summary>
		/// Invoked by .NET COM registration; errors are reported and then rethrown so that
		/// registration fails instead of half-succeeding silently.
		/// </summary>
		[ComRegisterFunction]
		public static void RegisterClass(string key)
		{
			try
			{
				RegisterClassCore();
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(null, TRACE_MODULE.DTM, exception, "Error registering the Head DTM.");
				throw;
			}
		}

		/// <summary>
		/// Adds the two implemented-category subkeys if the CLSID category key exists, flags the
		/// catalog update, then registers module types through the strategy. The trace handler
		/// stays attached only for that call and is removed in finally even when registration
		/// throws.
		/// </summary>
		private static void RegisterClassCore()
		{
			using (RegistryKey categoriesKey = Registry.ClassesRoot.OpenSubKey(ImplementedCategoriesKey, true))
			{
				if (categoriesKey != null)
				{
					categoriesKey.CreateSubKey(FdtDtmCategory);
					categoriesKey.CreateSubKey(FdtDtmExtensionCategory);
				}
			}

			UpdateFdtCatalogUpdatesFlags();

			ModuleManager.WriteTraceMessage += ExceptionHandler.Log;
			try
			{
				ModuleManager.RegisterModuleTypes(CreateRegistrationStrategy());
			}
			finally
			{
				ModuleManager.WriteTraceMessage -= ExceptionHandler.Log;
			}
		}

		/// <summary>
		/// Unregistration counterpart; DeleteSubKey with false does not throw when a category
		/// subkey is already gone.
		/// </summary>
		[ComUnregisterFunction]
		private static void UnregisterClass(string key)
		{
			try
			{
				UnregisterClassCore();
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(null, TRACE_MODULE.DTM, exception, "Error unregistering the Head DTM.");
				throw;
			}
		}

		private static void UnregisterClassCore()
		{
			using (RegistryKey categoriesKey = Registry.ClassesRoot.OpenSubKey(ImplementedCategoriesKey, true))
			{
				if (categoriesKey != null)
				{
					categoriesKey.DeleteSubKey(FdtDtmCategory, false);
					categoriesKey.DeleteSubKey(FdtDtmExtensionCategory, false);
				}
			}

			UpdateFdtCatalogUpdatesFlags();

			ModuleManager.WriteTraceMessage += ExceptionHandler.Log;
			try
			{
				ModuleManager.UnregisterModuleTypes(CreateRegistrationStrategy());
			}
			finally
			{
				ModuleManager.WriteTraceMessage -= ExceptionHandler.Log;
			}
		}

		/// <summary>
		/// Strategy that searches recursively below this assembly's directory for module types
		/// requiring the RK512 bus category.
		/// </summary>
		private static RequiredBusCategoryRegistrationStrategy CreateRegistrationStrategy()
		{
			RequiredBusCategoryRegistrationStrategy strategy = new RequiredBusCategoryRegistrationStrategy();
			strategy.Directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			strategy.NeededRequiredBusCategories = new[] { Rk512BusCategory };
			strategy.SearchRecursive = true;
			return strategy;
		}

		#endregion

		#region Scan and child module helpers

		/// <summary>
		/// Only sets the flag, which takes effect if it is set before CreateStation loads stored
		/// data.
		/// </summary>
		public void SetupImport()
		{
			_doImport = true;
		}

		/// <summary>
		/// Writes one exported variable of a child DTM. It reads the child's "FDT" parameter
		/// document, replaces the value attribute addressed by XpathDtmVariableString, and sets the
		/// whole document back. The DTM is released right after lookup, and the kept reference is
		/// used afterwards. Empty parameters or an unknown variable leave the child unchanged.
		/// </summary>
		internal void SetChildParameter(string childsystemtag, string parname, string pardata)
		{
			IDtmParameter childParameter = Topology.GetDtmForSystemTag(childsystemtag) as IDtmParameter;
			Topology.ReleaseDtmForSystemTag(childsystemtag);
			if (childParameter == null)
			{
				return;
			}

			string parameters = childParameter.GetParameters("FDT");
			if (parameters != "")
			{
				XmlDocument parameterXmlDoc = new XmlDocument();
				// A null resolver keeps XmlDocument from resolving external DTDs or entities while
				// loading.
				parameterXmlDoc.XmlResolver = null;
				parameterXmlDoc.LoadXml(parameters);

				XmlNamespaceManager nsmgrFdt = new XmlNamespaceManager(parameterXmlDoc.NameTable);
				BaseFunctions.InitializeXMLNSManager(ref nsmgrFdt, parameterXmlDoc.DocumentElement, "x");
				XmlAttribute attr = parameterXmlDoc.SelectSingleNode(XpathDtmVariableString.Replace("%s", parname), nsmgrFdt) as XmlAttribute;
				if (attr != null)
				{
					attr.Value = pardata;
					childParameter.SetParameters("FDT", parameterXmlDoc.OuterXml);
				}
			}
		}

		/// <summary>
		/// Finds a pending insert by device name. An address above zero must also match the channel
		/// address, while zero or less matches any address. Example: with "X" pending at address 3,
		/// the query ("X", 0) matches and ("X", 2) does not. Disposed instances report nothing.
		/// </summary>
		internal InsertDtmInfo? GetQueryInsertModuleDtmInfo(string devicename, int address)
		{
			if (!_disposed)
			{
				foreach (InsertDtmInfo insertInfo in _newModuleInfoList)
				{
					if (address > 0 && insertInfo.InsertAddress.ChannelAddress != address)
					{
						continue;
					}

					if (insertInfo.FdtName == devicename)
					{
						return insertInfo;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Looks up a pending removal by channel address only; the channel name is not compared.
		/// </summary>
		internal DtmAddress? GetQueryRemoveModuleDtmInfo(int address)
		{
			if (!_disposed)
			{
				foreach (DtmAddress dtmAddress in _removeModuleInfoList)
				{
					if (dtmAddress.ChannelAddress == address)
					{
						return dtmAddress;
					}
				}
			}

			return null;
		}

		#endregion

		#region Overridden methods

		/// <summary>
		/// Releases this instance's resources before the base releases its own.
		/// </summary>
		protected override Boolean ReleaseComponents()
		{
			Dispose();
			return base.ReleaseComponents();
		}

		/// <summary>
		/// Builds the parameter info from the device name, assembly version, file date, catalog
		/// languages (English when the catalog lists none), bus categories, bus address, current
		/// tag name and, when a catalog entry was found, its icon. Reading LanguageArray first
		/// loads the catalog, so _fdtCatalogInfo is already set by the time the icon is checked.
		/// </summary>
		protected override Boolean CalculateParameters(ref CyleNor.ParameterInfo parameterInfo)
		{
			Boolean parameterInfoOK = false;
			Tracer.TraceIn();

			// Read the parameters here and set them in the parameter info structure
			parameterInfo.Initialize(DtmDeviceName, "Melvirix", DTMACCESS.DTM_REMOTE_OEM, DtmVersion, DtmDateTime);

			List<int> languages = LanguageArray;
			if (languages.Count > 0)
			{
				foreach (int languageId in languages)
				{
					parameterInfo.AddLanguage(Convert.ToString(languageId));
				}
			}
			else
			{
				parameterInfo.AddLanguage(LANGUAGE_ID.ENGLISH);
			}

			List<BusCategory> busCategoryArray = BusCategoryArray;
			if (busCategoryArray != null)
			{
				foreach (BusCategory busCat in busCategoryArray)
				{
					parameterInfo.AddBusCategory(busCat.BusGuid, busCat.BusName, busCat.CommType);
				}
			}
			parameterInfo.SetAddress(Convert.ToString(_communication.BusAddress).PadLeft(1, '0'));
			parameterInfo.Tag = TagName;
			
			if (_fdtCatalogInfo != null)
			{
				parameterInfo.SetIcon(_fdtCatalogInfo.Icon);
			}

			parameterInfoOK = true;

			Tracer.TraceOut();

			return parameterInfoOK;
		}

		/// <summary>
		/// Creates one DTMChannel per catalog channel, all sharing this instance's communication
		/// and business objects. An empty catalog yields no channels but still reports success.
		/// </summary>
		protected override Boolean InitializeChannels(String deviceName)
		{
			Boolean initChannelsOk = false;
			Tracer.TraceIn();

			// Add multiple channels here

			List<ChannelDescriptor> channelDescriptions = ChannelDescriptionArray;
			if (channelDescriptions != null)
			{
				foreach (ChannelDescriptor channelDescription in channelDescriptions)
				{
					AddChannel(new DTMChannel(channelDescription.ChannelName, this, _communication, _bo, channelDescription.IsBackplane, channelDescription.ChannelCommCategories.ToArray()));
				}
			}

			initChannelsOk = true;

			Tracer.TraceOut();

			return initChannelsOk;
		}

		/// <summary>
		/// Publishes the station's current FDT functions, or none before the station exists.
		/// Standard functions are mapped by label to an application id, and any unlisted label
		/// becomes CONFIGURATION. User functions keep their label and report GUI access only when
		/// HasUI is set. Disabled entries become NOT_AVAILABLE, and every entry uses the online
		/// dataset.
		/// </summary>
		protected override Boolean CalculateFunctions(ref FunctionInfo funcInfo)
		{
			Boolean functionInfoOK = false;
			Tracer.TraceIn();

			IList<FdtFunctionInfo> currentFunctions = null;
			if (Station != null)
			{
				currentFunctions = Station.QueryFdtInterface<IStationFdtFunctions>().FdtFunctions;
			}

			if (currentFunctions != null)
			{
				foreach (FdtFunctionInfo fdtFunction in currentFunctions)
				{
					if (fdtFunction.IsStandardFunction)
					{
						APPLIDS applid;
						switch (fdtFunction.Label)
						{
							case "fdtAdjustSetValue": applid = APPLIDS.ADJUST_SETPOINT_VALUES; break;
							case "fdtAssetManagement": applid = APPLIDS.ASSET_NAMEPLATE_INFO; break;
							case "fdtAuditTrail": applid = APPLIDS.AUDIT_TRAIL_INFO; break;
							case "fdtDiagnosis": applid = APPLIDS.DIAGNOSIS_INFO; break;
							case "fdtForce": applid = APPLIDS.FORCE_INPUT_VALUES; break;
							case "fdtManagement": applid = APPLIDS.ASSET_MANAGEMENT_INFO; break;
							case "fdtObserve": applid = APPLIDS.OBSERVE_INFO; break;
							case "fdtOfflineCompare": applid = APPLIDS.COMPARE_OFFLINE_PARAMS; break;
							case "fdtOfflineParameterize": applid = APPLIDS.MANAGE_OFFLINE_PARAMS; break;
							case "fdtOnlineCompare": applid = APPLIDS.COMPARE_ONLINE_PARAMS; break;
							case "fdtOnlineParameterize": applid = APPLIDS.MANAGE_ONLINE_PARAMS; break;
							default: applid = APPLIDS.CONFIGURATION; break; // fdtConfiguration
						}
						funcInfo.AddStandardFunction(
							applid, "", "",
							fdtFunction.FunctionId,
							fdtFunction.Enabled ? STATUS.AVAILABLE : STATUS.NOT_AVAILABLE,
							"", "",
							DATASET.ONLINE);
					}
					else
					{
						funcInfo.AddUserFunction(
							fdtFunction.Label, "", "",
							fdtFunction.FunctionId,
							fdtFunction.Enabled ? STATUS.AVAILABLE : STATUS.NOT_AVAILABLE,
							fdtFunction.HasUI ? FEATURE.WITH_GUI : FEATURE.NO_ACCESS, "", "",
							DATASET.ONLINE);
					}
				}
			}

			functionInfoOK = true;

			Tracer.TraceOut();

			return functionInfoOK;
		}

		/// <summary>
		/// Grants the license for every device name.
		/// </summary>
		protected override Boolean CheckLicense(String dtmDeviceName)
		{
			Boolean checkLicenseOk = false;
			Tracer.TraceIn();

			checkLicenseOk = true;

			Tracer.TraceOut();

			return checkLicenseOk;
		}

		protected override void UncheckLicense()
		{
			Tracer.TraceIn();

			Tracer.TraceOut();
		}

		/// <summary>
		/// Clearing _isLoadingProject before the base call marks this instance as new for the later
		/// station creation and configuration steps.
		/// </summary>
		protected override bool HandleIDtm_InitNew(string deviceType)
		{
			Boolean success = false;
			Tracer.TraceIn();

			_isLoadingProject = false;
			success = base.HandleIDtm_InitNew(deviceType);

			Tracer.TraceOut();

			return success;
		}

		/// <summary>
		/// If no FDT frame is loaded we have to create the station with a little delay.
		/// Because in the first call to HandleIDtm_Config() are the station and the content not initialized yet.
		/// It's so that no childs are initialized that does not exist.
		/// </summary>
		protected override Boolean HandleIDtm_Config(String userInfo)
		{
			Boolean configOk = false;
			Tracer.TraceIn();

			// UnitTestFix: Every DTM instance creates its own GUI Context.
			// There is no closed place where we can break the connection to the GUI Context.
			// Therefore we perform an explizit cleanup before any Black Win32 message window is created.
			UIContext.FixMessageLoopProblem();

			// A constructor failure turns each configuration call into an error message and a
			// false result. User info is stored only after the base accepted it, because
			// CreateStation hands it to the station.
			if (_stationInitializeError != "")
			{
				Events.OnErrorMessage("Error initilizing device <" + DtmDeviceName + ">\nError: " + _stationInitializeError);
			}
			else
			{
				configOk = base.HandleIDtm_Config(userInfo);
				if (configOk)
				{
					_userInfo = userInfo;
				}
			}

			// This is a hack to work around the bug that the frame does not create the child DTMs during loading in a V1.5 frame!
			// Only perform this hack if we are not in a project load!
			if (_isLoadingProject)
			{
				// The posted callback may create the station and then posts the child creation
				// step in turn.
				UIContext.Post(new MethodInvoker(EnforceParentAndChildDtmCreation));
			}

			Tracer.TraceOut();

			return configOk;
		}

		/// <summary>Returns the parsed xml scan parameter as xml document.</summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "string.IsNullOrEmpty() ensures that variable is not null")]
		internal XmlDocument GetScanParameterXmlDoc()
		{
			// Returns null when InitStation received no scan parameter; malformed XML makes
			// LoadXml throw.
			if (string.IsNullOrEmpty(_scanXmlParameter))
			{
				return null;
			}

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(_scanXmlParameter);
			return xmlDoc;
		}

		/// <summary>
		/// Fills the scan block data store by reading the scan xml parameter to the passed scan instance args
		/// </summary>
		internal void FillScanBlockData(ScanInstanceArgs args)
		{
			XmlDocument xmlDoc = GetScanParameterXmlDoc();
			if (xmlDoc == null)
			{
				return;
			}

			FillScanBlockData(xmlDoc, args);
		}

		/// <summary>
		/// Reads RK512Device/RK512BlockData elements below the root, with the default and fdtRK512
		/// prefixes bound to the scan schemas. Each element's blockId (default 0) receives the
		/// decoded blockData bytes, and a later element with the same id replaces the earlier one.
		/// A non-numeric blockId makes int.Parse throw.
		/// </summary>
		internal static void FillScanBlockData(XmlDocument xmlDoc, ScanInstanceArgs args)
		{
			if (xmlDoc == null || xmlDoc.DocumentElement == null)
			{
				return;
			}

			XmlNamespaceManager nsMgr = new XmlNamespaceManager(xmlDoc.NameTable);
			nsMgr.AddNamespace(string.Empty, "x-schema:DTMTopologyScanSchema.xml");
			nsMgr.AddNamespace("fdtRK512", "x-schema:DTMRK512DeviceSchema.xml");

			XmlNodeList blockList = xmlDoc.DocumentElement.SelectNodes("fdtRK512:RK512Device/fdtRK512:RK512BlockData", nsMgr);
			if (blockList != null)
			{
				foreach (XmlNode node in blockList)
				{
					int blockId = int.Parse(CToolFunctions.GetXmlAttributeValue(node as XmlElement, "blockId", "0"));
					string blockData = CToolFunctions.GetXmlAttributeValue(node as XmlElement, "blockData", "");
					byte[] newBlockContent = RK512XmlCoder.BlockData2Array(blockData);
					args.BlockContents[blockId] = newBlockContent;
				}
			}
		}

		/// <summary>
		/// Resolves the parent through the topology, releases it immediately, and returns the kept
		/// reference; returns null when this DTM has no parent system tag.
		/// </summary>
		private IDtm GetParentDtm()
		{
			string parentSystemTag = GetParentDtmSystemTag();
			if (!string.IsNullOrEmpty(parentSystemTag))
			{
				IDtm parentDtm = Topology.GetDtmForSystemTag(parentSystemTag);
				Topology.ReleaseDtmForSystemTag(parentSystemTag);
				return parentDtm;
			}

			return null;
		}

		/// <summary>
		/// Returns null when the topology reports no parent; the child list that is also returned
		/// is ignored.
		/// </summary>
		private string GetParentDtmSystemTag()
		{
			string parentSystemTag = string.Empty;
			string[] childNodes = null;
			if (Topology.GetParentNodes(SystemTag, ref parentSystemTag, ref childNodes))
			{
				return parentSystemTag;
			}
			return null;
		}

		/// <summary>
		/// Returns the first channel of this DTM whose child list under SystemTag/ChannelName
		/// contains the tag, or null when none does.
		/// </summary>
		private string GetChannelName(string childSystemTag)
		{
			foreach (ChannelDescriptor channelDesc in ChannelDescriptionArray)
			{
				string[] childDtms = null;
				string channelPath = SystemTag + "/" + channelDesc.ChannelName;
				if (Topology.GetChildNodes(SystemTag, channelPath, ref childDtms) && childDtms != null)
				{
					if (Array.IndexOf(childDtms, childSystemTag) != -1)
					{
						return channelDesc.ChannelName;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Receives a list of all childs and collect the data for later checking if those are loaded completely.
		/// </summary>
		private void CollectCdsTopologyChilds()
		{
			// Backplane channels are skipped, so AfterChildrenLoaded waits only for children of
			// other channels. Entries accumulate here, and this method does not clear the list.
			foreach (DTMChannel channel in ChannelCollection)
			{
				ChannelDescriptor cdesc = GetChannelDescription(channel.ChannelName);
				if (cdesc != null && !cdesc.IsBackplane)
				{
					string[] childs = null;
					Topology.GetChildNodes(SystemTag, SystemTag + "/" + channel.ChannelName, ref childs);

					if (childs != null)
					{
						_topologyChildsList.AddRange(childs);
					}
				}
			}
		}

		protected override Boolean HandleIDtm_SetCommunication(IFdtCommunication communication)
		{
			Boolean success = false;
			Tracer.TraceIn();

			// The local communication object is attached only when the base accepted the frame's
			// communication.
			success = base.HandleIDtm_SetCommunication(communication);
			
			if (success)
			{
				success = _communication.SetCommunication();
			}

			Tracer.TraceOut();

			return success;
		}

		protected override Boolean HandleIDtm_PrepareToReleaseCommunication()
		{
			Boolean success = false;
			Tracer.TraceIn();

			// Release is prepared locally only if the base agreed to it.
			success = base.HandleIDtm_PrepareToReleaseCommunication();
			if (success)
			{
				success = _communication.PrepareReleaseCommunication();
			}

			Tracer.TraceOut();

			return success;
		}

		protected override bool HandleIDtm_SetLanguage(int languageId)
		{
			Boolean success = false;
			Tracer.TraceIn();

			// The base handler runs once, and a second time while no language has been stored yet
			// (_languageId 0); the result of the last run is returned. The id is then stored and
			// forwarded to an existing station, and CreateStation passes the stored id to a
			// station built later.
			success = base.HandleIDtm_SetLanguage(languageId);
			if (_languageId == 0)
			{
				success = base.HandleIDtm_SetLanguage(languageId);
			}

			_languageId = languageId;

			if (Station != null)
			{
				IStationMisc stationMisc = Station.QueryFdtInterface<IStationMisc>();
				stationMisc.SetLanguage(_languageId);
			}

			Tracer.TraceOut();

			return success;
		}

		protected override bool HandleIDtm_InvokeFunctionRequest(String invokeId, Int64 functionId, String functionCall)
		{
			Boolean bStatus = false;
			Tracer.TraceIn();

			// Only the scan function id is served, through the communication object; any other id
			// returns false.
			switch (functionId)
			{
				case DTMConsts.CFUNCID_SCAN: bStatus = _communication.ScanRequest(invokeId); break;
			}

			Tracer.TraceOut();

			return bStatus;
		}

		protected override bool HandleIFdtEvents_OnChildParameterChanged(String systemTag)
		{
			// Pushes the child's tag to the station unless one of this class's own operations is
			// in progress, then raises ChildParameterChanged. The handler reports success in
			// either case.
			if (_dontSetModuleTagNamesInTheStation == 0)
			{
				UpdateModuleDtmTagNameInStation(systemTag);
			}

			NotifyChildParameterChanged(systemTag);

			return true;
		}

		private void NotifyChildParameterChanged(string systemTag)
		{
			// The address is the channel listing the child plus its SlotNumber; the result is null
			// when no channel lists it or its parameters are empty.
			DtmAddress? dtmAddress = GetDtmAddress(systemTag);

			if (!dtmAddress.HasValue)
			{
				return;
			}

			OnChildParameterChanged(dtmAddress.Value);
		}

		private DtmAddress? GetDtmAddress(string systemTag)
		{
			String channelName = GetChannelName(systemTag);
			if (string.IsNullOrEmpty(channelName))
			{
				return null;
			}

			FdtParameterXml fdtParameter = FdtParameterXml.Load(Topology, systemTag);
			if (fdtParameter.IsEmpty)
			{
				return null;
			}

			return new DtmAddress(channelName, fdtParameter.SlotNumber);
		}

		/// <summary>
		/// A child's tag change is forwarded to the station under (channel, SlotNumber). Errors
		/// from the station are shown as messages instead of propagating to the frame.
		/// </summary>
		private void UpdateModuleDtmTagNameInStation(string systemTag)
		{
			if (_tagNameExchange == null)
			{
				// It seems we do not have a station interface
				return;
			}

			String channelName = GetChannelName(systemTag);
			if (string.IsNullOrEmpty(channelName))
			{
				return;
			}

			FdtParameterXml fdtParameter = FdtParameterXml.Load(Topology, systemTag);
			if (fdtParameter.IsEmpty)
			{
				return;
			}

			DtmAddress dtmAddress = new DtmAddress(channelName, fdtParameter.SlotNumber);

			try
			{
				_tagNameExchange.SetTagName(dtmAddress, fdtParameter.TagName);
			}
			catch (Exception exception)
			{
				Events.OnErrorMessage(exception.Message);
			}
		}

		/// <summary>
		/// Describes every head device type found in the catalog below this assembly's directory.
		/// Entries without an FdtName are skipped, a missing version becomes "1.1.0", missing
		/// languages become English, and bus categories map as in InitializeDeviceProperties.
		/// </summary>
		protected override void HandleIDtmInformation_GetInformation(ref InformationInfo dtmInfo)
		{
			Tracer.TraceIn();
			
			// Add multiple device types here

			Int32 count = 0;
			dtmInfo.Initialize("ElriNia", "Melvirix", DTMACCESS.DTM_REMOTE_OEM, DtmVersion, DtmDateTime);

			IList<IFdtCatalogInfo> devices = LoadFdtCatalogFromDirectoryStructure();
			if (devices != null)
			{
				foreach (IFdtCatalogInfo device in devices)
				{
					if (!string.IsNullOrEmpty(device.FdtName))
					{
						count++;

						String deviceVersion = !string.IsNullOrEmpty(device.Version) ? device.Version : "1.1.0";
						DeviceTypeInfo info = new DeviceTypeInfo(device.FdtName, "Melvirix", 0.ToString(), 0.ToString(), "", DTMACCESS.DTM_REMOTE_OEM, deviceVersion, DtmDateTime);
						if (!string.IsNullOrEmpty(device.Icon))
						{
							info.SetIcon(device.Icon);
						}
						if (device.SupportedLanguages.Count > 0)
						{
							foreach (int langId in device.SupportedLanguages)
							{
								info.AddLanguage(langId.ToString(CultureInfo.InvariantCulture));
							}
						}
						else
						{
							info.AddLanguage(LANGUAGE_ID.ENGLISH);
						}
						foreach (IFdtCatalogBusCategory busCategory in device.BusCategories)
						{
							COMMTYPE commType;
							switch (busCategory.CommunicationType)
							{
								case SolsaTra.V1.Module.FdtCatalog.CommunicationType.Required: commType = COMMTYPE.REQUIRED; break;
								case SolsaTra.V1.Module.FdtCatalog.CommunicationType.Supported: commType = COMMTYPE.SUPPORTED; break;
								default: commType = COMMTYPE.BOTH; break;
							}

							info.AddBusCategory(busCategory.Guid, busCategory.Name, commType);
						}

						dtmInfo.AddDeviceType(info);
					}
				}
			}

			Tracer.TraceOut();
		}

		/// <summary>
		/// The HandleIDtmParameter_* methods are called if the content of a entry menu flow has to be saved or read
		/// </summary>
		protected override Boolean HandleIDtmParameter_SetParameters(String parameterPath, String fdtXmlDocument)
		{
			// Slot number and tag name are taken from the incoming document before the base stores
			// it. The slot goes to offline object 8 cast to byte, so values above 255 wrap, e.g.
			// 257 becomes 1. The tag goes to the station first and then locally; a station error
			// skips the local write, is shown, and the base call still runs.
			Boolean success = false;
			Tracer.TraceIn();

			FdtParameterXml fdtParameter = FdtParameterXml.FromXml(fdtXmlDocument);
			if (fdtParameter.HasSlotNumberParameter)
			{
				_bo.WriteValue(DATASET.OFFLINE, 8, (byte)fdtParameter.SlotNumber);
			}
			if (fdtParameter.HasTagNameParameter)
			{
				try
				{
					if (_tagNameExchange != null)
					{
						_tagNameExchange.SetTagName(DtmAddresses.CpuAddress, fdtParameter.TagName);
					}

					TagName = fdtParameter.TagName;
				}
				catch (Exception exception)
				{
					Events.OnErrorMessage(exception.Message);
				}
			}
			
			success = base.HandleIDtmParameter_SetParameters(parameterPath, fdtXmlDocument);

			Tracer.TraceOut();
			
			return success;
		}

	
		protected override Boolean HandleIDtmParameter_GetParameters(String parameterPath, ref String parameters)
		{
			Boolean success = false;
			Tracer.TraceIn();

			if (Station != null)
			{
                // With a station present, this refreshes offline objects 14 and 15 from the
                // station's device-specific data and version parameters and sets the address to
                // the head's communication address, all under a lock on this instance, before the
                // base serializes the parameters.
                lock (this)
                {
                    IOnlineOperations onlineOperations = Station.QueryFdtInterface<IOnlineOperations>();
                    IStationFdtParameters stationFdtParameters = Station.QueryFdtInterface<IStationFdtParameters>();
                    if (stationFdtParameters != null)
                    {
                        CWGenericDataType device_specific_data_object = BOModule.GetObject(DATASET.OFFLINE, 14);
                        device_specific_data_object.Value = stationFdtParameters.GetParameter(DtmAddress.Empty, VAR.DeviceSpecificData.ToString());

                        CWGenericDataType version_object = BOModule.GetObject(DATASET.OFFLINE, 15);
                        version_object.Value = stationFdtParameters.GetParameter(DtmAddress.Empty, VAR.StationVersionInformation.ToString());
                    }

                    Parameter.SetAddress(onlineOperations.HeadCommunicationAddress.ToString(CultureInfo.InvariantCulture));
                }
			}

			success = base.HandleIDtmParameter_GetParameters(parameterPath, ref parameters);

			Tracer.TraceOut();

			return success;
		}

		private void UpdateIsDirty(Boolean isDirty)
		{
			CWGenericDataType object_is_dirty = BOModule.GetObject(DATASET.OFFLINE, 10);
			// Only dirty notifications have an effect. Object 10 flips between "" and "1", so each
			// notification changes the stored value, and the parameter change is announced; clean
			// notifications are ignored.
			if (isDirty)
			{
				if (object_is_dirty.String == "")
				{
					object_is_dirty.Value = "1";
				}
				else
				{
					object_is_dirty.Value = "";
				}
				OnParameterChanged(true);
			}
		}


		#endregion
		#region IDtmActiveXInformation implementation

		protected override Boolean HandleIDtmActiveXInformation_GetActiveXProgId(String functionCall, Int32 iFunctionId, ref String progId)
		{
			Boolean bStatus = false;

			Tracer.TraceIn();

			// Every function is served by the same ActiveX control, whatever function id is asked
			// for.
			progId = "ElriNia.FSStationUiWrapperControl";
			bStatus = true;

			Tracer.TraceOut();

			return bStatus;
		}

		protected override Boolean HandleIDtmActiveXInformation_GetActiveXGuid(String functionCall, Int32 iFunctionId, ref String guid)
		{
			Boolean bStatus = false;

			Tracer.TraceIn();

			// A fixed GUID for that control, also independent of the function id.
			guid = "F98BDF02-A20F-45a2-B6AE-092EE7CA933E";

			bStatus = true;

			Tracer.TraceOut();

			return bStatus;
		}

		#endregion


		#region Event Handler

		private void StationFdtFunctionsChanged(object sender, EventArgs e)
		{
			Tracer.TraceIn();
			// Rebuilds the frame's function list whenever the station reports that its functions
			// changed.
			RecalculateFunctions(true);
			Tracer.TraceOut();
		}

		#endregion

		#region Helper methods

		/// <summary>
		/// Fill the fdt function element content of the xml document.
		/// </summary>
		/// <param name="fdtFunctions">The collection to fill.</param>
		/// <param name="element">The current xml element.</param>
		private static void FillFunctions(ICollection<FdtFunctionInfo> fdtFunctions, XmlElement element)
		{
			// The defaults (enabled, visible, no separator) apply until a Status child is read.
			// Children are handled in document order, so a Status element affects only the nested
			// menus that follow it. It still affects this element's own entry, which is added
			// after all children.
			Boolean enabled = true;
			Boolean visible = true;
			Boolean separator = false;
			foreach (XmlNode xmlNode in element.ChildNodes)
			{
				XmlElement childElement = xmlNode as XmlElement;
				if (childElement != null)
				{
					switch (childElement.Name)
					{
						case "Status":
							enabled = CToolFunctions.GetXmlAttributeValue(childElement, "enabled", "1").Trim() == "1";
							visible = CToolFunctions.GetXmlAttributeValue(childElement, "hidden", "0").Trim() == "0";
							separator = CToolFunctions.GetXmlAttributeValue(childElement, "separator", "0").Trim() == "1";
							break;
						// A Functions or StandardFunctions child becomes a submenu entry, labelled
						// from "label" or else "fdt:name", whose own child collection is filled
						// recursively.
						case "Functions":
						case "StandardFunctions":
							FdtFunctionInfo currentFunctionMenu = new FdtFunctionInfo();
							String currentFunctionMenuLabel = CToolFunctions.GetXmlAttributeValue(childElement, "label");
							if (string.IsNullOrEmpty(currentFunctionMenuLabel))
							{
								currentFunctionMenuLabel = CToolFunctions.GetXmlAttributeValue(childElement, "fdt:name");
							}
							currentFunctionMenu.Label = currentFunctionMenuLabel;
							currentFunctionMenu.Enabled = enabled;
							FillFunctions(currentFunctionMenu.ChildFdtFunctions, childElement);
							fdtFunctions.Add(currentFunctionMenu);
							break;
						// Function children add their entries to the current collection, not to a
						// submenu.
						case "StandardFunction":
						case "Function":
							FillFunctions(fdtFunctions, childElement);
							break;
					}
				}
			}
			// A hidden element adds no entry of its own, although its children have already been
			// added above. A separator entry carries only IsSeparator. Standard functions report a
			// UI in every case, while other functions read hasGUI with a default of false.
			if (visible)
			{
				switch (element.Name)
				{
					case "StandardFunction":
					case "Function":
						FdtFunctionInfo fdtFunction = new FdtFunctionInfo();
						fdtFunction.IsSeparator = separator;
						if (!fdtFunction.IsSeparator)
						{
							fdtFunction.IsStandardFunction = element.Name == "StandardFunction";
							if (fdtFunction.IsStandardFunction)
							{
								fdtFunction.HasUI = true;
							}
							else
							{
								fdtFunction.HasUI = Convert.ToBoolean(CToolFunctions.GetXmlAttributeValue(element, "hasGUI", "false"));
							}
							fdtFunction.Enabled = enabled;
							fdtFunction.FunctionId = CToolFunctions.ToInt(CToolFunctions.GetXmlAttributeValue(element, "functionId"));
							String label = CToolFunctions.GetXmlAttributeValue(element, "label");;
							if (string.IsNullOrEmpty(label))
							{
								label = CToolFunctions.GetXmlAttributeValue(element, "fdt:name");
							}
							fdtFunction.Label = label;
						}
						fdtFunctions.Add(fdtFunction);
						break;
				}
			}
		}

		/// <summary>
		/// Maps a station address to a child system tag. On the backplane, address 0 is this DTM
		/// itself and address n is the child whose SlotNumber is n-1, e.g. address 3 finds slot 2.
		/// Other channels form a chain: the path is advanced one GetChildChannelPath step per
		/// address unit, and the first child at the reached channel path is returned, so address 0
		/// gives the first child directly below this DTM. An unknown channel or a failed step gives
		/// an empty string.
		/// </summary>
		private string GetChildDtmSystemTag(string channelName, int childAddress)
		{
			ChannelDescriptor chanDesc = GetChannelDescription(channelName);
			if (chanDesc == null)
			{
				return string.Empty;
			}
			else if (chanDesc.IsBackplane && childAddress == 0)
			{
				return SystemTag;
			}
			else if (chanDesc.IsBackplane)
			{
				string[] childDtms = null;
				Topology.GetChildNodes(SystemTag, SystemTag + "/" + chanDesc.ChannelName, ref childDtms);
				if (childDtms != null)
				{
					foreach (string childDtm in childDtms)
					{
						FdtParameterXml fpxml = FdtParameterXml.Load(Topology, childDtm);
						if (fpxml.SlotNumber == (childAddress - 1))
						{
							return childDtm;
						}
					}
				}
				return string.Empty;
			}
			else
			{
				string currentPathToDts = SystemTag;
				string currentChannelPath = SystemTag + "/" + chanDesc.ChannelName;
				for (Int32 i = 0; i < childAddress; ++i)
				{
					if (!GetChildChannelPath(ref currentPathToDts, ref currentChannelPath))
						return string.Empty;
				}

				if (!String.IsNullOrEmpty(currentPathToDts))
				{
					string[] childNodes = null;
					Topology.GetChildNodes(currentPathToDts, currentChannelPath, ref childNodes);
					if (childNodes == null || childNodes.Length == 0)
					{
						return string.Empty;
					}
					return childNodes[0];
				}
				return currentPathToDts;
			}
		}

		/// <summary>
		/// Returns the value of one exported DTM variable from an FDT parameter document, or null
		/// for an empty document or an absent variable.
		/// </summary>
		private static string ExtractExportedVariableValue(string variableName, string parameters)
		{
			string returnValue = null;
			if (parameters != "")
			{
				XmlDocument parameterXmlDoc = new XmlDocument();
				parameterXmlDoc.XmlResolver = null;
				parameterXmlDoc.LoadXml(parameters);

				XmlNamespaceManager nsmgrFdt = new XmlNamespaceManager(parameterXmlDoc.NameTable);
				BaseFunctions.InitializeXMLNSManager(ref nsmgrFdt, parameterXmlDoc.DocumentElement, "x");
				XmlAttribute attr = parameterXmlDoc.SelectSingleNode(XpathDtmVariableString.Replace("%s", variableName), nsmgrFdt) as XmlAttribute;
				if (attr != null)
					returnValue = attr.Value;
			}
			return returnValue;
		}


		#endregion

		#region CDS implementation

		#region Event Handler

		private void TagNameExchange_TagNamesChanged(IDictionary<DtmAddress, string> newDtmAddress)
		{
			// Applies tag names that the station changed: the CPU address updates this DTM's own
			// tag, and any other address updates the child found through GetChildDtmSystemTag. The
			// raised counter keeps the resulting child parameter events from sending the same
			// names back to the station.
			Interlocked.Increment(ref _dontSetModuleTagNamesInTheStation);

			try
			{
				foreach (KeyValuePair<DtmAddress, string> keyValuePair in newDtmAddress)
				{
					DtmAddress dtmAddress = keyValuePair.Key;
					string newTagName = keyValuePair.Value;

					if (dtmAddress == DtmAddresses.CpuAddress)
					{
						TagName = newTagName;
					}
					else
					{
						SetChildTagName(dtmAddress, newTagName);
					}
				}
			}
			finally
			{
				Interlocked.Decrement(ref _dontSetModuleTagNamesInTheStation);
			}
		}

		private void SetChildTagName(DtmAddress dtmAddress, string tagName)
		{
			// Addresses that resolve to no child are skipped silently.
			string dtmSystemTag = GetChildDtmSystemTag(dtmAddress.FdtChannel, dtmAddress.ChannelAddress);
			if (string.IsNullOrEmpty(dtmSystemTag))
			{
				return;
			}

			FdtParameterXml fdtParameter = FdtParameterXml.Load(Topology, dtmSystemTag);
			fdtParameter.TagName = tagName;
			fdtParameter.UpdateDtm(Topology, dtmSystemTag);
		}

		#endregion

		#region Interface methods

		void ICDSTopology.OnAddChild(string channelpath, string childsystemtag)
		{
			Tracer.TraceIn();

			// The frame added a child under channelpath. The first path segment is dropped, the
			// second becomes the channel part of the station address, and each remaining pair of
			// segments counts one nesting level, which gives the child address. Unless this class
			// is itself inserting that device at that address, the insert is reported to the
			// station. Children with empty parameters are ignored.
			FdtParameterXml fdtParameter = FdtParameterXml.Load(Topology, childsystemtag);
			if (!fdtParameter.IsEmpty)
			{
				// Get the address
				Int32 childAddress = 0;
				string fdtName = fdtParameter.DeviceName;
				CToolFunctions.NextString(ref channelpath, "/"); // System
				string busAddress = CToolFunctions.NextString(ref channelpath, "/"); // BusAddress
				// Example: two segment pairs after the bus address give child address 2.
				while (!(channelpath == ""))
				{
					CToolFunctions.NextString(ref channelpath, "/"); // ChannelName
					CToolFunctions.NextString(ref channelpath, "/"); // ChannelNumber
					childAddress++;
				}

				// The address takes part in this lookup, unlike InitializeNewChildDtm, which
				// matches by name alone.
				InsertDtmInfo? insertDtmInfo = GetQueryInsertModuleDtmInfo(fdtName, childAddress);
				if (!insertDtmInfo.HasValue)
				{
					IStationModuleList stationModuleList = Station.QueryFdtInterface<IStationModuleList>();
					InsertDtmInfo insertInfo = new InsertDtmInfo(new DtmAddress(busAddress, childAddress), fdtName);
					stationModuleList.InsertDtm(insertInfo);
				}
			}

			Tracer.TraceOut();
		}

		void ICDSTopology.OnRemoveChild(string channelpath, string childsystemtag)
		{
			Tracer.TraceIn();

			// Get the address

			Int32 childAddress = 0;
			// Uses the same path parsing as OnAddChild. It does not check the child's parameters,
			// and the pending-removal lookup compares only the computed address.
			CToolFunctions.NextString(ref channelpath, "/"); // System
			String busAddress = CToolFunctions.NextString(ref channelpath, "/"); // BusAddress
			while (!(channelpath == ""))
			{
				CToolFunctions.NextString(ref channelpath, "/");
				CToolFunctions.NextString(ref channelpath, "/");
				childAddress++;
			}

            if (!GetQueryRemoveModuleDtmInfo(childAddress).HasValue)
            {
                IStationModuleList stationModuleList = Station.QueryFdtInterface<IStationModuleList>();
                stationModuleList.RemoveDtm(new DtmAddress(busAddress, childAddress));
            }

			Tracer.TraceOut();
		}

		void ICDSTopology.OnAfterLoaded(string channelpath, string childsystemtag)
		{
			Tracer.TraceIn();

			// Each loaded child is struck from the awaited list. The station is notified once the
			// list is empty, and again on any later load while it stays empty.
			if (_topologyChildsList.Contains(childsystemtag))
			{
				_topologyChildsList.Remove(childsystemtag);
			}

			CheckChildrenLoaded();

			Tracer.TraceOut();
		}

		private void CheckChildrenLoaded()
		{
			// Nothing happens before the station exists.
			if (Station == null)
			{
				return;
			}
			IStationStorage stationStorage = Station.QueryFdtInterface<IStationStorage>();
			if (_topologyChildsList.Count == 0)
			{
				stationStorage.AfterChildrenLoaded();
			}
		}

		#endregion

		#endregion

		#region IDtmModuleList implementation

		public string GetChildDtm(DtmAddress dtmAddress)
		{
			// Returns the device name of the child at the address, or an empty string when there
			// is none.
			Log.DebugFormat("Get child dtm information at FDT channel '{0}', address {1}.", dtmAddress.FdtChannel, dtmAddress.ChannelAddress);

			string childDeviceName = GetChildDeviceName(dtmAddress.FdtChannel, dtmAddress.ChannelAddress);

			Log.DebugFormat("Finished child DTM '{0}' found at FDT channel '{1}', address {2}.", childDeviceName, dtmAddress.FdtChannel, dtmAddress.ChannelAddress);

			return childDeviceName;
		}

		public void InsertDtm(InsertDtmInfo insertInfo)
		{
            // Runs the insert synchronously on the context captured in the constructor, with the
            // tag-name counter raised for its duration.
            _syncContext.Send(state =>
            {
                Interlocked.Increment(ref _dontSetModuleTagNamesInTheStation);
                try
                {
                    InsertDtmCore(insertInfo);
                }
                finally
                {
                    Interlocked.Decrement(ref _dontSetModuleTagNamesInTheStation);
                }
            }
            , null);
		}

		public void RemoveDtm(DtmAddress dtmAddress)
		{
			// Uses the same counter guard as InsertDtm, but runs on the calling thread.
			Interlocked.Increment(ref _dontSetModuleTagNamesInTheStation);
			try
			{
				RemoveDtmCore(dtmAddress);
			}
			finally
			{
				Interlocked.Decrement(ref _dontSetModuleTagNamesInTheStation);
			}
		}

		private void RemoveDtmCore(DtmAddress dtmAddress)
		{
			Tracer.TraceIn();

			Log.DebugFormat("Removing DTM at '{0}'.", dtmAddress);

			Boolean removed = false;

			// Backplane address 0 is the CPU, and clearing offline object 11 counts as its
			// removal. Other addresses are resolved to a system tag and deleted from the topology,
			// and backplane addresses are registered as pending with address minus one, the slot
			// number RemoveChildDtm looks up. An address with no DTM counts as removed, while an
			// unknown channel or a refused deletion throws ModuleListException.
			ChannelDescriptor channelDescription = GetChannelDescription(dtmAddress.FdtChannel);
			if (channelDescription != null)
			{
				if (channelDescription.IsBackplane && dtmAddress.ChannelAddress == 0)
				{
					removed = true;
					// Special handling of cpu
					BOModule.GetObject(DATASET.OFFLINE, 11).Value = "";
				}
				else
				{
					string dtmSystemTag = GetChildDtmSystemTag(dtmAddress.FdtChannel, dtmAddress.ChannelAddress);
					if (!string.IsNullOrEmpty(dtmSystemTag))
					{
						DtmAddress realDtmAddress = channelDescription.IsBackplane
							? new DtmAddress(dtmAddress.FdtChannel, dtmAddress.ChannelAddress - 1)
							: dtmAddress;
						// The entry exists only while DeleteChild runs, so callbacks raised inside
						// that call recognize this removal.
						_removeModuleInfoList.Add(realDtmAddress);
						removed = Topology.DeleteChild(dtmSystemTag, SystemTag + "/" + channelDescription.ChannelName);
						_removeModuleInfoList.Remove(realDtmAddress);
					}
					else
					{
						removed = true;
					}
				}
			}

			if (removed == false)
			{
				throw new ModuleListException("Couldn't remove the DTM from the topology.");
			}

			Log.DebugFormat("Finished removing DTM at '{0}'.", dtmAddress);

			Tracer.TraceOut();
		}

		public void MoveDtm(DtmAddress dtmAddress, DtmAddress newDtmAddress)
		{
			Interlocked.Increment(ref _dontSetModuleTagNamesInTheStation);
			try
			{
				MoveDtmCore(dtmAddress, newDtmAddress);
			}
			finally
			{
				Interlocked.Decrement(ref _dontSetModuleTagNamesInTheStation);
			}
		}

		private void MoveDtmCore(DtmAddress dtmAddress, DtmAddress newDtmAddress)
		{
			Tracer.TraceIn();

			Log.DebugFormat("Moving DTM at '{0}' to '{1}'.", dtmAddress, newDtmAddress);

			// Only moves within one channel are allowed, and equal addresses change nothing.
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

		private void MoveToLowerAddress(string channelName, Int32 oldAddress, Int32 newAddress)
		{
			// Addresses are first turned into slots (minus one). Modules in slots from new up to
			// but excluding old move up one, and the moved module takes the new slot. Example:
			// moving address 5 to 2 gives slots 4 and 1; slots 1, 2 and 3 become 2, 3 and 4, and
			// the moved module gets slot 1.
			string oldChildDtmSystemTag = GetChildDtmSystemTag(channelName, oldAddress);

			oldAddress--;
			newAddress--;

			string[] childDtms = new string[0];
			Topology.GetChildNodes(SystemTag, SystemTag + "/" + channelName, ref childDtms);

			if (childDtms != null)
			{
				foreach (string childDtm in childDtms)
				{
					if (oldChildDtmSystemTag != childDtm)
					{
						FdtParameterXml fdtParameter = FdtParameterXml.Load(Topology, childDtm);
						if (fdtParameter.SlotNumber >= newAddress && fdtParameter.SlotNumber < oldAddress)
						{
							fdtParameter.SlotNumber += 1;
							fdtParameter.UpdateDtm(Topology, childDtm);
						}
					}
				}
			}
			
			{
				FdtParameterXml fdtParameter = FdtParameterXml.Load(Topology, oldChildDtmSystemTag);
				fdtParameter.SlotNumber = newAddress;
				fdtParameter.UpdateDtm(Topology, oldChildDtmSystemTag);
			}
		}

		private void MoveToHigherAddress(string channelName, Int32 oldAddress, Int32 newAddress)
		{
			// The old address becomes its slot, and the new address drops two. Modules above the
			// old slot up to and including the new value move down one, and the moved module takes
			// the new value. Example: moving address 2 to 5 gives old 1 and new 3; slots 2 and 3
			// become 1 and 2, and the moved module gets slot 3.
			string oldChildDtmSystemTag = GetChildDtmSystemTag(channelName, oldAddress);

			oldAddress--;
			newAddress--;
			newAddress--;

			string[] childDtms = new string[0];
			Topology.GetChildNodes(SystemTag, SystemTag + "/" + channelName, ref childDtms);

			if (childDtms != null)
			{
				foreach (string childDtm in childDtms)
				{
					if (oldChildDtmSystemTag != childDtm)
					{
						FdtParameterXml fdtParameter = FdtParameterXml.Load(Topology, childDtm);
						if (fdtParameter.SlotNumber > oldAddress && fdtParameter.SlotNumber <= newAddress)
						{
							fdtParameter.SlotNumber -= 1;
							fdtParameter.UpdateDtm(Topology, childDtm);
						}
					}
				}
			}

			{
				FdtParameterXml fdtParameter = FdtParameterXml.Load(Topology, oldChildDtmSystemTag);
				fdtParameter.SlotNumber = newAddress;
				fdtParameter.UpdateDtm(Topology, oldChildDtmSystemTag);
			}
		}

		private DTMChannel GetChannel(string channelName)
		{
			// Returns null when no channel has that name.
			foreach (DTMChannel channel in GetChannels())
			{
				if (channel.ChannelName == channelName)
				{
					return channel;
				}
			}

			return null;
		}

		private void InsertDtmCore(InsertDtmInfo insertInfo)
		{
			Tracer.TraceIn();

			Log.DebugFormat("Inserting DTM '{0}' at '{1}'.", insertInfo.FdtName, insertInfo.InsertAddress);

			// Backplane address 0 is the CPU, and its name goes into offline object 11 without
			// creating a DTM. Otherwise the device's DtmInfo fragment is taken from the frame's
			// DtmInfoList, and nothing is created or reported when the list lacks the device.
			// Non-backplane inserts walk down the chain one step per address unit and stop at the
			// last reachable channel path. The created child then receives the insert's XML
			// parameters as its scan parameter.
			ChannelDescriptor channelDescription = GetChannelDescription(insertInfo.InsertAddress.FdtChannel);
			if (channelDescription == null)
			{
				throw new ModuleListException("Couldn't get channel description.");
			}

			if (channelDescription.IsBackplane && insertInfo.InsertAddress.ChannelAddress == 0)
			{
				// Special handling of cpu
				BOModule.GetObject(DATASET.OFFLINE, 11).Value = insertInfo.FdtName;
			}
			else
			{
				CheckFrameDtmInfoListXml();
				string newModuleInterfaceString = GetDevInfoStr(insertInfo.FdtName);
				if (!string.IsNullOrEmpty(newModuleInterfaceString))
				{
					string insertPath = SystemTag + "/" + channelDescription.ChannelName;
					
					if (!channelDescription.IsBackplane)
					{
						string currentPath = SystemTag;
						for (Int32 i = 0; i < insertInfo.InsertAddress.ChannelAddress; ++i)
						{
							if (!GetChildChannelPath(ref currentPath, ref insertPath))
							{
								break;
							}
						}
					}

					// The pending entry lets callbacks raised during CreateChild recognize this
					// insert and not report it to the station.
					_newModuleInfoList.Add(insertInfo);
					String newDtmSystemTag = Topology.CreateChild(newModuleInterfaceString, insertPath);
					_newModuleInfoList.Remove(insertInfo);

					if (string.IsNullOrEmpty(newDtmSystemTag))
					{
						throw new ModuleListException("Couldn't created DTM.");
					}

					if (!string.IsNullOrEmpty(insertInfo.XmlParameters))
					{
						SetChildParameter(newDtmSystemTag, ScanParameterName, insertInfo.XmlParameters);
					}
				}
			}

			Log.DebugFormat("Finished inserting DTM '{0}' at '{1}'.", insertInfo.FdtName, insertInfo.InsertAddress);

			Tracer.TraceOut();
		}

		private string GetDevInfoStr(string deviceName)
		{
			// Finds VersionInformation elements whose name attribute equals the device name. The
			// parent DtmDeviceType element of the first match is wrapped in an FDT root that
			// declares the info-list, data-type and information namespaces. The result is empty
			// when the list is missing or has no match.
			if (!string.IsNullOrEmpty(_frameDevicesXmlStream))
			{
				// Create the datatree xml document only if neccessary
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(_frameDevicesXmlStream);

				XmlNamespaceManager nsmgrFdt = new XmlNamespaceManager(xmlDoc.NameTable);
				BaseFunctions.InitializeXMLNSManager(ref nsmgrFdt, xmlDoc.DocumentElement, "x");

				XmlNodeList blockNodeList = xmlDoc.SelectNodes("//x:FDT/x:DtmInfoList/dtmInfo:DtmInfo/dtmInfo:DtmDeviceTypes/fdt:DtmDeviceType/fdt:VersionInformation[@name='" + deviceName + "']", nsmgrFdt);
				for (Int32 i = 0; i < blockNodeList.Count; i++)
				{
					XmlElement pElem = blockNodeList[i] as XmlElement;
					if (pElem != null)
					{
						StringBuilder blockData = new StringBuilder();
						blockData.Append("<FDT xmlns=\"x-schema:DTMInfoListSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" xmlns:dtmInfo=\"x-schema:DTMInformationSchema.xml\">\n"); // begin of xml body

						blockData.Append(pElem.ParentNode.OuterXml);

						blockData.Append("\n</FDT>"); // end of xml body

						return blockData.ToString();
					}
				}
			}

			return string.Empty;
		}

		private void CheckFrameDtmInfoListXml()
		{
			// Fetched only while the cache is empty; a null reply is stored as empty, so the next
			// insert asks the frame again.
			if (string.IsNullOrEmpty(_frameDevicesXmlStream))
			{
				_frameDevicesXmlStream = Topology.GetDtmInfoList() ?? string.Empty;
			}
		}

		private ChannelDescriptor GetChannelDescription(String channelName)
		{
			// Linear search over the catalog channels by exact name; returns null for unknown
			// names.
			List<ChannelDescriptor> channelDescriptions = ChannelDescriptionArray;
			if (channelDescriptions != null)
			{
				foreach (ChannelDescriptor channelDescription in channelDescriptions)
				{
					if (channelDescription.ChannelName == channelName)
					{
						return channelDescription;
					}
				}
			}

			return null;
		}

		private string GetChildDeviceName(string channelName, Int32 childAddress)
		{
			String deviceName = String.Empty;

			string dtmSystemTag = GetChildDtmSystemTag(channelName, childAddress);
			if (!string.IsNullOrEmpty(dtmSystemTag))
			{
				FdtParameterXml fdtParameter = FdtParameterXml.Load(Topology, dtmSystemTag);
				return fdtParameter.DeviceName;
			}

			return deviceName;
		}

		#endregion

		#region IDtmFdtFunctions implementation

		public FdtFunctionInfoCollection GetFdtFunctions(DtmAddress dtmAddress)
		{
			// Asks the child DTM at the address for its runtime-phase functions and converts the
			// Functions element into FdtFunctionInfo entries with FillFunctions. The collection is
			// empty when there is no child or no reply. The DTM is released before GetFunctions is
			// called on the kept reference.
			FdtFunctionInfoCollection fdtFunctions = new FdtFunctionInfoCollection();

			String dtmSystemTag = GetChildDtmSystemTag(dtmAddress.FdtChannel, dtmAddress.ChannelAddress);

			if (!string.IsNullOrEmpty(dtmSystemTag))
			{
				IDtm gwModule = Topology.GetDtmForSystemTag(dtmSystemTag);
				if (gwModule != null)
				{
					Topology.ReleaseDtmForSystemTag(dtmSystemTag);
					String functionsMenu = gwModule.GetFunctions("<?xml version=\"1.0\"?> <FDT xmlns=\"x-schema:FDTOperationPhaseSchema.xml\" operationPhase=\"runtime\"/>");
					if (!string.IsNullOrEmpty(functionsMenu))
					{
						XmlDocument xmlDocGetFunctions = new XmlDocument();
						xmlDocGetFunctions.XmlResolver = null;
						xmlDocGetFunctions.LoadXml(functionsMenu);

						XmlNamespaceManager nsmgrFunc = new XmlNamespaceManager(xmlDocGetFunctions.NameTable);
						BaseFunctions.InitializeXMLNSManager(ref nsmgrFunc, xmlDocGetFunctions.DocumentElement, "x");
						XmlElement nodeFunctions = xmlDocGetFunctions.SelectSingleNode(XpathFunctions, nsmgrFunc) as XmlElement;
						FillFunctions(fdtFunctions, nodeFunctions);
					}
				}
			}

			return fdtFunctions;
		}

		public void InvokeFdtFunction(DtmAddress dtmAddress, FdtFunctionInfo fdtFunction)
		{
			Tracer.TraceIn();

			// Null or disabled functions are ignored, and backplane address 0 targets this DTM.
			// Functions with a UI open through an ActiveX request. Other functions are sent as an
			// FDTFunctionCall document carrying the function id, with a new GUID as invoke id, and
			// the DTM is released even if the call throws.
			if (fdtFunction != null && fdtFunction.Enabled)
			{
				ChannelDescriptor channelDescription = GetChannelDescription(dtmAddress.FdtChannel);
				if (channelDescription != null)
				{
					string dtmSystemTag;
					if (channelDescription.IsBackplane && dtmAddress.ChannelAddress == 0)
					{
						// Special handling of cpu
						dtmSystemTag = SystemTag;
					}
					else
					{
						dtmSystemTag = GetChildDtmSystemTag(dtmAddress.FdtChannel, dtmAddress.ChannelAddress);
					}

					if (!string.IsNullOrEmpty(dtmSystemTag))
					{
						Int32 currentFunctionId = fdtFunction.FunctionId;
						if (fdtFunction.HasUI)
						{
							string tmp = string.Empty;
							ActiveX.OpenActiveXRequest(dtmSystemTag, currentFunctionId, ref tmp);
						}
						else
						{
							IDtm idtm = Topology.GetDtmForSystemTag(dtmSystemTag);
							if (idtm != null)
							{
								try
								{
									string functioncall = @"<?xml version=""1.0""?> <FDT xmlns=""x-schema:DTMFunctionCallSchema.xml"" xmlns:func=""x-schema:DTMFunctionsSchema.xml""><FDTFunctionCall func:functionId=""" + currentFunctionId + @"""></FDTFunctionCall></FDT>";
									idtm.InvokeFunctionRequest(Guid.NewGuid().ToString(), functioncall);
								}
								finally
								{
									Topology.ReleaseDtmForSystemTag(dtmSystemTag);
								}
							}
						}
					}
				}
			}

			Tracer.TraceOut();
		}

		#endregion

		#region IDtmFdtParameters implementation

		public string RequestParameter(DtmAddress dtmAddress, string parameterName)
		{
			// Asks the child through ICdsParameters first and falls back to its exported
			// variables. Returns null when the address has no child or neither source has a
			// non-empty value.
			Tracer.TraceIn();

			string returnParameter = null;

			string dtmSystemTag = GetChildDtmSystemTag(dtmAddress.FdtChannel, dtmAddress.ChannelAddress);
			if (dtmSystemTag != "")
			{
				object dtm = Topology.GetDtmForSystemTag(dtmSystemTag);
				if (dtm != null)
				{
					Topology.ReleaseDtmForSystemTag(dtmSystemTag);
				}

				ICdsParameters icdsParameters = dtm as ICdsParameters;
				if (icdsParameters != null)
				{
					returnParameter = icdsParameters.GetParameter(parameterName);
				}

				if (string.IsNullOrEmpty(returnParameter))
				{
					// Try to get the parameter from the exported variables
					IDtmParameter idtmParameter = dtm as IDtmParameter;
					if (idtmParameter != null)
					{
						string parameters = idtmParameter.GetParameters("FDT");
						string exportedVariable = ExtractExportedVariableValue(parameterName, parameters);
						if (!string.IsNullOrEmpty(exportedVariable))
						{
							returnParameter = exportedVariable;
						}
					}
				}
			}

			Tracer.TraceOut();

			return returnParameter;
		}

		public event Action<DtmAddress> ChildParameterChanged;

		private void OnChildParameterChanged(DtmAddress dtmAddress)
		{
			// Copying the delegate first keeps the null check valid even if a handler is removed
			// meanwhile.
			Action<DtmAddress> childParameterChanged = ChildParameterChanged;
			if (childParameterChanged != null)
			{
				childParameterChanged(dtmAddress);
			}
		}

		#endregion

		#region IDtmSdlChainInfo implementation

		public bool CanAddToChain(DtmAddress hostAddress, string fdtName)
		{
			// Walks down the chain of a non-backplane channel by the host's address; backplane
			// channels always return false. Once the host is reached, it may refuse through
			// ICDSTopologyInfo.AddChildPossible, while a host that yields no DTM or lacks that
			// interface accepts.
			Tracer.TraceIn();

			ChannelDescriptor channelDescription = GetChannelDescription(hostAddress.FdtChannel);
			Boolean success = false;
			if (channelDescription != null && !channelDescription.IsBackplane)
			{
				string currentPathToDts = SystemTag;
				string currentChannelPath = SystemTag + "/" + channelDescription.ChannelName;
				bool hostDtmFound = true;
				for (Int32 i = 0; i < hostAddress.ChannelAddress; ++i)
				{
					if (!GetChildChannelPath(ref currentPathToDts, ref currentChannelPath))
					{
						hostDtmFound = false;
						break;
					}
				}
				
				if (hostDtmFound)
				{
					success = true;
					// at this point we have the dtm, we have to ask it to add the child
					IDtm hostDtm = Topology.GetDtmForSystemTag(currentPathToDts);
					if (hostDtm != null)
					{
						ICDSTopologyInfo iCdsTopologyInfo = hostDtm as ICDSTopologyInfo;
						if (iCdsTopologyInfo != null)
						{
							success = iCdsTopologyInfo.AddChildPossible(fdtName);
						}
						Topology.ReleaseDtmForSystemTag(currentPathToDts);
					}
				}
			}

			Tracer.TraceOut();

			return success;
		}

		public bool SupportsChaining(DtmAddress dtmAddress)
		{
			// On the backplane, only the CPU at address 0 supports chaining. Other channels need
			// address plus one successful steps, one more than locating the DTM itself, so address
			// 0 needs one step.
			Tracer.TraceIn();

			ChannelDescriptor channelDescription = GetChannelDescription(dtmAddress.FdtChannel);

			Boolean success = false;
			if (channelDescription != null)
			{
				if (channelDescription.IsBackplane)
				{
					success = dtmAddress.ChannelAddress == 0;
				}
				else
				{
					String currentPathToDts = SystemTag;
					String currentChannelPath = SystemTag + "/" + channelDescription.ChannelName;
					Boolean dtmFound = true;
					for (Int32 i = 0; i <= dtmAddress.ChannelAddress; ++i)
					{
						if (!GetChildChannelPath(ref currentPathToDts, ref currentChannelPath))
						{
							dtmFound = false;
							break;
						}
					}

					success = dtmFound;
				}
			}
			
			Tracer.TraceOut();

			return success;
		}

		#endregion

        public void InitStation(string scanXmlParameter, FlexiLinkLetter? letter, IFlexiLinkOperations flexiLinkOperations)
		{
			// Stores what station creation needs and creates the station at once; a later call
			// only replaces the stored values, because creation happens once.
			_scanXmlParameter = scanXmlParameter;
			_letter = letter;
            _flexiLinkOperations = flexiLinkOperations;

			CreateStation();
		}

		private Boolean IsAllowedToCreateStation()
		{
			// If we are loading the project, everything should be valid, because the frame is loading the DTMs bottom-up
			if (_isLoadingProject)
			{
				return true;
			}

			// If we allocate a new project (== factory defaults), it's also valid to initialize the station, because there is no other DTM loaded
			if (DtmDeviceName == "Uninitialized")
			{
				return true;
			}

			// Otherwise wait for InitStation() to be called
			return _letter != null;
        }

		private void CreateStation()
		{
			// Builds the station once and throws InvalidOperationException when
			// IsAllowedToCreateStation refuses. The flag is set before any work, so a failure
			// after that point gets no second attempt.
			if (!_isStationCreated)
			{
				if (!IsAllowedToCreateStation())
				{
					// This can occur while the device is created. This indicates that the FDT frame
					// first calls a method in FDT interface of the GW and then does a ValidateAddChild() on the RK512 or
					// FlexiLink module.
					throw new InvalidOperationException("Something went wrong (most likely InitStation() wasn't called). This indicates that the FDT frame did a call to the DTM while it was created and before ValidateAddChild() was called on the RK512 or FlexiLink channel.");
				}

				_isStationCreated = true;

				// Supported bus categories are the distinct GUIDs of Supported or Both categories
				// across all catalog entries that require the RK512 category.
				List<String> supportedBusCategories = new List<string>();
				IList<IFdtCatalogInfo> catalogInfos = LoadFdtCatalogFromRK512BusCategory();
				if (catalogInfos != null)
				{
					foreach (IFdtCatalogInfo catalogInfo in catalogInfos)
					{
						foreach (IFdtCatalogBusCategory busCategory in catalogInfo.BusCategories)
						{
							if (!supportedBusCategories.Contains(busCategory.Guid))
							{
								if (busCategory.CommunicationType == CommunicationType.Supported || busCategory.CommunicationType == CommunicationType.Both)
								{
									supportedBusCategories.Add(busCategory.Guid);
								}
							}
						}
					}
				}

				CreateStationInfo createStationInfo = new CreateStationInfo();
                createStationInfo.RequiredBusCategories = new[] { Rk512BusCategory };
				createStationInfo.SupportedBusCategories = supportedBusCategories;
                createStationInfo.FlexiLinkOperations = _flexiLinkOperations;

				if (_letter != null)
				{
					createStationInfo.Letter = (FlexiLinkLetter)_letter;
				}

				// Create the station instance and save the Fdt interfaces of station
				Station = StationFactory.CreateStation(createStationInfo);
				// This instance serves the station's module-list, function, parameter, CPU-event
				// and chain requests. Online operations are registered here only if they were
				// already supplied; otherwise InitFdtOnlineOperations registers them later.
				Station.SetDtmInterface<IDtmModuleList>(this);
				Station.SetDtmInterface<IDtmFdtFunctions>(this);
				Station.SetDtmInterface<IDtmFdtParameters>(this);
                Station.SetDtmInterface<ICpuDtmEvents>(this);
                Station.SetDtmInterface<IDtmSdlChainInfo>(this);
				if (_fdtOnlineOperations != null)
				{
					Station.SetDtmInterface<IFdtOnlineOperations>(_fdtOnlineOperations);
				}

				IStationFdtFunctions stationFdtFunctions = Station.QueryFdtInterface<IStationFdtFunctions>();
				stationFdtFunctions.FdtFunctionsChanged += StationFdtFunctionsChanged;

				IStationMisc stationMisc = Station.QueryFdtInterface<IStationMisc>();
				stationMisc.SetUserInfo(_userInfo);
				stationMisc.SetLanguage(_languageId);

				_communication.OnStationInitialized(Station);

				// Stored station data comes from the business object; empty data means a new
				// station, otherwise the stored data is loaded.
				string stationData = _bo.GetAndReleaseStationData();
				IStationStorage2 stationStorage = Station.QueryFdtInterface<IStationStorage2>();
				IProjectImport projectImport = Station.QueryFdtInterface<IProjectImport>();

                if (String.IsNullOrEmpty(stationData))
                {
                    // there was no data
                    // so we need a new instance
                    // and we use the CDSScanParameter to set the initial scan data view

                    if (DtmDeviceName != "Uninitialized")
                    {
						// A new instance for a named device starts from the scan block data when
						// the scan parameter holds any; otherwise it uses default contents with no
						// firmware version. The "Uninitialized" device gets no instance.
						ScanInstanceArgs args = new ScanInstanceArgs();
						args.FdtName = DtmDeviceName;
						FillScanBlockData(args);
						if (args.BlockContents.Count > 0)
						{
							stationStorage.CreateInstance(args);
						}
						else
						{
							stationStorage.CreateInstance(DtmDeviceName, (FirmwareVersion)null);
						}
                    }
                }
                else
                {
                    // Awaited children are collected before loading. The check after loading
                    // notifies the station at once when none are awaited.
                    CollectCdsTopologyChilds();

					try
                    {
                        if (_doImport)
                        {
                            projectImport.LoadInstance(stationData, VersionValue.Melvirix);
                        }
                        else
                        {
                            stationStorage.LoadInstance(stationData);
                        }
                    }
					catch (SerializationException exception)
					{
						// A serialization failure is shown, but station setup continues.
						Events.OnErrorMessage(exception.Message);
					}
                    CheckChildrenLoaded();
                }

                _tagNameExchange = Station.QueryFdtInterface<ITagNameExchange>();

                // Get the CPU's tag
                if (!_isLoadingProject)
                {
                    // Only a new instance takes the CPU tag from the station; a loaded project
                    // keeps its stored tag.
                    TagName = _tagNameExchange.GetTagName(DtmAddresses.CpuAddress);
                }

                // Subscriptions made here are removed in Dispose(true).
                _tagNameExchange.TagNamesChanged += TagNameExchange_TagNamesChanged;

				IStationProject stationProject = Station.QueryFdtInterface<IStationProject>();
				// The current dirty state is applied once before subscribing to later changes.
				UpdateIsDirty(stationProject.IsDirty);
				stationProject.IsDirtyChanged += UpdateIsDirty;

				_flexiLinkOperations.RegisterStation(Station);
				RecalculateFunctions(true);
			}
		}

		private void EnforceParentAndChildDtmCreation()
		{
			// Without FlexiLink operations, it obtains them from the parent DTM's service provider
			// and creates the station; the child creation step is posted either way.
			IDtm parentDtm = GetParentDtm();
			if (_flexiLinkOperations == null)
			{
				IServiceProvider serviceProvider = parentDtm as IServiceProvider;
				if (serviceProvider != null)
				{
					// Check of RK512's FlexiLinkOperations
					_flexiLinkOperations = (IFlexiLinkOperations)serviceProvider.GetService(typeof(IFlexiLinkOperations));
					CreateStation();
				}
			}
			UIContext.Post(new MethodInvoker(EnforceChildDtmCreation));
		}

		private void EnforceChildDtmCreation()
		{
			// Requests and releases each child system tag of every channel, skipping this DTM's
			// own tag.
			foreach (IFdtChannel channel in GetChannels())
			{
				string[] childSystemTags = null;
				Topology.GetChildNodes(SystemTag, channel.GetChannelPath(), ref childSystemTags);
				if (childSystemTags == null)
				{
					continue;
				}
				foreach (string childSystemTag in childSystemTags)
				{
					if (childSystemTag != SystemTag)
					{
						Topology.GetDtmForSystemTag(childSystemTag);
						Topology.ReleaseDtmForSystemTag(childSystemTag);
					}
				}
			}
		}

		public void SetNextConnectIsPartOfScan(Boolean connectForScan)
		{
			// Read back through ConnectForScan.
			_connectForScan = connectForScan;
		}

		[SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "private implementation here")]
        IStation IHeadDtm.Station
        {
            get { return Station; }
        }

        public object GetService(Type serviceType)
        {
            // Only IHeadDtm is served, as this instance; any other type yields null.
            if (serviceType == typeof(IHeadDtm))
            {
                return this;
            }

            return null;
        }

		#region IHeadDtm2 - SOLSATRA 1.5.0

		public void InitFdtOnlineOperations(IFdtOnlineOperations fdtOnlineOperations)
		{
			// The first non-null operations object wins and later calls are ignored. It is
			// attached to an existing station now, or by CreateStation later.
			if (_fdtOnlineOperations == null && fdtOnlineOperations != null)
			{
				_fdtOnlineOperations = fdtOnlineOperations;

				if (Station != null)
				{
					Station.SetDtmInterface<IFdtOnlineOperations>(_fdtOnlineOperations);
				}
			}
		}

		#endregion

		internal bool InitializeNewChildDtm(DTMChannel channel, string childsystemTag)
		{
            // Called for a child that is new in the topology; returns false when its parameters or
            // device name are empty. If this class is inserting a device of that name, whatever
            // the address, the child was created by a scan: on the backplane its slot is fixed and
            // the following slots shift, and elsewhere the scan flag is set when no XML parameters
            // follow. Otherwise the insert is reported to the station, slots shift, and the tag
            // names of the whole channel are refreshed from the station.
            Interlocked.Increment(ref _dontSetModuleTagNamesInTheStation);
            try
            {
			FdtParameterXml fdtParameter = FdtParameterXml.Load(Topology, childsystemTag);
			if (fdtParameter.IsEmpty)
			{
				return false; // we dont have enought data to create the DTM, cannot be
			}
			if (String.IsNullOrEmpty(fdtParameter.DeviceName))
			{
				return false; // we dont have enought data to create the DTM, cannot be
			}

			// Check if we are in scan mode, if we are then we can skip the slot number and tactical model settings
			// and just register a new module!
			// Otherwize we have to ask the FDT frame for the module number and set the correct attributes!
			Int32 moduleNumber = fdtParameter.SlotNumber;

			InsertDtmInfo? insertDtmInfo = GetQueryInsertModuleDtmInfo(
				fdtParameter.DeviceName,
				0 /* Because of our "unsupported order" hack the slot number has to be ignored here! */);
			IStationModuleList stationModuleList = Station.QueryFdtInterface<IStationModuleList>();
			if (insertDtmInfo != null)
			{
				// new DTM is a Scan DTM

				if (channel.IsBackplane)
				{
					// Example: a scan insert at address 3 whose parameters carry slot 0 sets slot
					// 2.
					if (moduleNumber == 0)
					{
						// This is necessary, because our gw has to set it's own number.
						// Because the cpu cannot be moved, this is valid here
						moduleNumber = insertDtmInfo.Value.InsertAddress.ChannelAddress - 1;

						fdtParameter.SlotNumber = moduleNumber;
						fdtParameter.UpdateDtm(Topology, childsystemTag);
					}

					// Here we have to increase all slot numbers of all DTMs behind the new DTM
					IncreaseSlotNumbersOfFollowingDtms(channel, childsystemTag, moduleNumber);
				}
                else
                {
                    // This is a module and we are in a frame
					if (string.IsNullOrEmpty(insertDtmInfo.Value.XmlParameters))
					{
                        // Set Scanflag on modules (for dedicated head)
                        SetChildParameter(
                            childsystemTag, ScanParameterName,
						"{D625E873-C0B4-4fca-8951-48AE1B5FD0B9}");
					}
				}
			}
			else
			{
				if (!channel.IsBackplane)
				{
                    // Set Scanflag on modules (for dedicated head)
					SetChildParameter(
						childsystemTag, ScanParameterName,
                        "{D625E873-C0B4-4fca-8951-48AE1B5FD0B9}");
				}

				// Tell Frame to proccess the new DTM
				DtmAddress dtmAddress = new DtmAddress(channel.ChannelName, moduleNumber);
				InsertDtmInfo insertInfo = new InsertDtmInfo(dtmAddress, fdtParameter.DeviceName);
				stationModuleList.InsertDtm(insertInfo);
				IncreaseSlotNumbersOfFollowingDtms(channel, childsystemTag, moduleNumber);

				UpdateAllChildDtmTagNames(channel.ChannelName);
			}
			return true;
            }
            finally
            {
                Interlocked.Decrement(ref _dontSetModuleTagNamesInTheStation);
            }
		}

		/// <summary>
		/// Reads each child's slot and writes the station's tag for (channel, slot) into that
		/// child's parameters. Does nothing without the station's tag interface.
		/// </summary>
		private void UpdateAllChildDtmTagNames(string channelName)
		{
			if (_tagNameExchange == null)
			{
				return;
			}

			string[] childDtmSystemTags = null;
			Topology.GetChildNodes(SystemTag, SystemTag + "/" + channelName, ref childDtmSystemTags);
			if (childDtmSystemTags == null)
			{
				return;
			}

			foreach (string childDtmSystemTag in childDtmSystemTags)
			{
				FdtParameterXml fdtParameter = FdtParameterXml.Load(Topology, childDtmSystemTag);
				DtmAddress dtmAddress = new DtmAddress(channelName, fdtParameter.SlotNumber);

				fdtParameter.TagName = _tagNameExchange.GetTagName(dtmAddress);
				fdtParameter.UpdateDtm(Topology, childDtmSystemTag);
			}
		}

		internal bool RemoveChildDtm(DTMChannel channel, string childsystemTag)
		{
            // Backplane removals close the gap: children above the removed slot move down one,
            // e.g. removing slot 2 turns slots 3 and 4 into 2 and 3. The station is notified only
            // when RemoveDtmCore did not start the removal. Returns true even for empty
            // parameters.
            Interlocked.Increment(ref _dontSetModuleTagNamesInTheStation);
            try
            {
			FdtParameterXml fdtParameter = FdtParameterXml.Load(Topology, childsystemTag);
			if (!fdtParameter.IsEmpty)
			{
				DtmAddress dtmAddress = new DtmAddress(channel.ChannelName, fdtParameter.SlotNumber);

				// Looked up by slot number, matching the entry RemoveDtmCore registers for
				// backplane removals.
				DtmAddress? queryModuleDtmInfo = GetQueryRemoveModuleDtmInfo(dtmAddress.ChannelAddress);
				string[] childDtms = null;
				Topology.GetChildNodes(SystemTag, SystemTag + "/" + channel.ChannelName, ref childDtms);

				if (childDtms != null && channel.IsBackplane)
				{
					foreach (string childDtm in childDtms)
					{
						FdtParameterXml otherFdtParameter = FdtParameterXml.Load(Topology, childDtm);
						if (otherFdtParameter.SlotNumber > fdtParameter.SlotNumber)
						{
							otherFdtParameter.SlotNumber -= 1;
							otherFdtParameter.UpdateDtm(Topology, childDtm);
						}
					}
				}

				if (!queryModuleDtmInfo.HasValue) // if this is not a frame based scan, tell the frame
				{
					IStationModuleList stationModuleList = Station.QueryFdtInterface<IStationModuleList>();
					stationModuleList.RemoveDtm(dtmAddress);
				}
			}

			return true;
            }
            finally
            {
                Interlocked.Decrement(ref _dontSetModuleTagNamesInTheStation);
            }
		}


		/// <summary>
		/// Every other child in the channel at or above the given slot moves up one: inserting at
		/// slot 2 turns slots 2 and 3 into 3 and 4.
		/// </summary>
		private void IncreaseSlotNumbersOfFollowingDtms(CWChannel channel, string dtmSystemTag, Int32 dtmSlotNumber)
		{
			string[] childDtms = null;
			Topology.GetChildNodes(SystemTag, SystemTag + "/" + channel.ChannelName, ref childDtms);

			if (childDtms == null)
			{
				return;
			}
			foreach (string childDtm in childDtms)
			{
				if (dtmSystemTag != childDtm)
				{
					FdtParameterXml otherFdtParameter = FdtParameterXml.Load(Topology, childDtm);
					if (otherFdtParameter.SlotNumber >= dtmSlotNumber)
					{
						otherFdtParameter.SlotNumber += 1;
						otherFdtParameter.UpdateDtm(Topology, childDtm);
					}
				}
			}
		}
	}
}
