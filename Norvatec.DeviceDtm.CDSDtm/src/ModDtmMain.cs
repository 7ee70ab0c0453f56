/*
 * Hosts a COM-visible gateway DTM that hands most device work to a CDS business object, which it
 * gets from a CDS factory object. The constructor wires the communication and business objects
 * into the base DTM and creates the factory. HandleIDtm_Config then creates or loads the business
 * object from persisted XML. The factory's device catalogue XML is read lazily into bus
 * categories, channels and languages; these feed channel setup, parameter info and device type
 * information. Frame calls are forwarded to the business object, and pending upload, download,
 * function and release requests are tracked in AsyncStatus fields that OnAsyncEvent completes.
 * Through ICDSBOWrapper the business object reaches topology, other DTMs' parameters and
 * communication, with several calls marshalled through the SynchronizationContext captured at
 * construction.
 */
using System;
using System.Collections;
using Microsoft.Win32;
using System.Reflection;
using System.Globalization;
using System.Threading;
using System.Security.Permissions;
using System.Collections.Generic;

using System.Xml;
using System.Xml.XPath;
using System.Windows.Forms;
using FDTCDSModuleWrapperInterface;
using CyleNor;
using Jigfdt.Fdt100;
using CWBaseDefinitions;
using System.Runtime.InteropServices;
using CDSDtmInterfaces;

namespace Norvatec.DeviceDtm.CDSDtm
{
	/// <summary>
	/// The CLSID here also appears as literal registry paths in RegisterClass, UnregisterClass and
	/// UpdateFdtCatalogUpdatesFlags, so a change to the Guid attribute must be repeated in all of
	/// them.
	/// </summary>
	[ComVisible(true)]
	[Guid("C20BBEFC-AA0D-4bb9-B747-4DB17062384B")]
	[ProgId("RenleNix363.ModDtmMain")]
	public class ModDtmMain : CWGatewayDTM, IDisposable, ICDSBOWrapper, IAsyncStatusCallback, ICDSDtmDataProvider, ICDSTopologyInfo, ICDSTopology, ICdsParameters
	{
		#region for Xml converting
		/// <summary>
		/// Queries against the catalogue XML returned by the factory's
		/// GetDeviceCatalogueInformation. The "x" prefix is set up by InitializeXMLNSManager from
		/// the document element, and the paths without a leading "//" are run relative to a single
		/// Device element.
		/// </summary>
		private const string CXPATH_DEVICE			= "//x:FdtModuleCatalog//x:Devices//x:Device";
		private const string CXPATH_BUSCATEGORY		= "x:BusCategories//x:BusCategory";
		private const string CXPATH_CHANNEL			= "x:FdtChannels//x:FdtChannel";
		private const string CATTR_CHANNELBUS		= "BusCategory";
		private const string CATTR_BUSGUID			= "Guid";
		private const string CATTR_BUSNAME			= "Name";
		private const string CXPATH_LANGUAGE		= "x:SupportedLanguages//x:SupportedLanguage";
		private const string CATTR_LCID				= "Lcid";
		private const string CATTR_INFOCHANNELNAME	= "Name";
		private const string CATTR_BUSCOMTYPE		= "CommunicationType";
		private const string CATTR_DEVICENAME		= "Name";
		private const string CATTR_DEVICEICON		= "Icon";
		private const string CATTR_DEVICEVERSION	= "Version";

		// XPathExpression
		private const string CATTR_SLAVEADDRESS		= "slaveAddress";
		private const string CATTR_CHANNELNAME		= "idref";
		private const string CATTR_DEVICETAG		= "fdt:tag";
		private const string CATTR_BUSCATEGORY		= "busCategory";
		private const string CXPATH_BUS_CATEGORIE	= "//x:FDT/fdt:BusCategories/fdt:BusCategory";
		private const string CXPATH_DTM_DEVICE		= "//x:FDT/x:DtmDevice";
		private const string CXPATH_DTM_CHANNELS	= "//x:FDT/x:DtmDevice/fdt:ChannelReferences/fdt:ChannelReference";
		private const string CXPATH_DTM_SLAVEADDRESS= "//x:FDT/x:DtmDevice/x:BusInformation/x:SlaveAddress";
		private const string CXPATH_DTM_VARIABLE_STRING= "//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariable[@name='%s']/fdt:Value/fdt:Variant/fdt:StringData/@string";
		private const string CXPATH_DTM_VARIABLE_NUMBER= "//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariable[@name='%s']/fdt:Value/fdt:Variant/fdt:NumberData/@number";
		private const string CXPATH_FUNCTIONS		= "//x:FDT/x:Functions";

		/// <summary>
		/// SetIsRunningUnderFlag reads this userName attribute from the user information XML and
		/// compares it with GuidFSDUserName to set _isRunningUnderStandardFrame.
		/// </summary>
		private const string XpathUserNameUserInfo  = "x:FDT/x:FDTUserInformation/@userName";
		private const string GuidFSDUserName        = "{4BE88694-5BAD-41fd-A0EC-5499AE8545A2}";

		#endregion

		#region members

		/// <summary>
		/// Created in the constructor, handed to InitializeComponents and to every DTMChannel, and
		/// set to null by Dispose once released.
		/// </summary>
		private DTMComm	m_Communication = null;
		private DTMBO	m_BO = null;
		/// <summary>
		/// Last language passed to HandleIDtm_SetLanguage; 0 means none has been set yet.
		/// HandleIDtm_Config passes it to the business object, which may not exist yet when
		/// SetLanguage is called.
		/// </summary>
		private int		m_LanguageId = 0;
		private bool	m_Disposed = false;
		/// <summary>
		/// Created once in the constructor and released and set to null in ReleaseComponents; every
		/// user checks it for null first.
		/// </summary>
		private ICDSFactory							_cdsFactory;
		/// <summary>
		/// Set only by HandleIDtm_Config; most forwarding methods do nothing, or fall back to the
		/// base class, while it is null.
		/// </summary>
		private ICDSBusinessObject					m_CDSBo = null;
		/// <summary>
		/// Each AsyncStatus field is non-null only while its request is pending. OnAsyncEvent
		/// matches a finished state to a field by reference, and a non-null upload, download or
		/// function state makes a second request of that kind fail.
		/// </summary>
		private AsyncStatus							m_ReleaseAsyncState = null;
		private AsyncStatus							m_ReleaseCommunicationAsyncState = null;
		/// <summary>
		/// Hold the transaction between ConnectRequest/DisconnectRequest and the matching
		/// OnConnectResponse/OnDisconnectResponse; only one of each kind is kept, so a new request
		/// replaces the old one.
		/// </summary>
		private ICommTransaction					m_ConnectRequestTransaction = null;
		private ICommTransaction					m_DisconnectRequestTransaction = null;
		private AsyncStatus							m_DownloadAsyncState = null;
		private AsyncStatus							m_UploadAsyncState = null;
		private AsyncStatus							m_FunctionAsyncState = null;
		/// <summary>
		/// Lazy caches, null until first read; InitializeDeviceProperties fills all three together
		/// from the catalogue.
		/// </summary>
		private ArrayList							m_ChannelDescriptionArray = null;
		private List<BusCategory>					m_BusCategoryArray = null;
		private List<string>						m_LanguageArray = null;
		/// <summary>
		/// Invoke ids remembered on request and reported with the Events notifications when
		/// OnAsyncEvent sees the matching state finish.
		/// </summary>
		private string								m_DownloadInvokeId = "";
		private string								m_UploadInvokeId = "";
		private string								m_FunctionInvokeId = "";
        /// <summary>
        /// DTM info list read from the frame; the empty string means not read yet, so
        /// UpdateFrameDtmInfoListXml fetches it again.
        /// </summary>
        private string								m_FrameDevicesXmlStream = "";
		/// <summary>
		/// Icon attribute of this device's catalogue entry, used by CalculateParameters when it is
		/// not empty.
		/// </summary>
		string										_deviceIcon;
        /// <summary>
        /// Stays true unless SetIsRunningUnderFlag finds the special user name; CreateFunctionInfo
        /// forces standard functions to enabled when it is false.
        /// </summary>
        private bool								_isRunningUnderStandardFrame = true;
		#endregion members

		/// <summary>
		/// Captured from the constructing thread. Send runs the delegate on that context and blocks
		/// until it ends, which is how GetDtmForSystemTag, OnProgress and CreateChild reach the
		/// frame.
		/// </summary>
		readonly System.Threading.SynchronizationContext _syncContext;
		
		public ModDtmMain()
		{
		   Tracer.TraceIn();
		   
		   // Captured before anything else so every later Send goes back to the thread that built
		   // the object.
		   _syncContext = System.Threading.SynchronizationContext.Current;
		   // Set configuration first

			Configuration.ExportMode = CWBaseDefinitions.EXPORT.NOEXPORT;
		   	// Don't validate send and receive buffer on serial line by default
			Configuration.OnlineValidationState = false;
		   // Create communication objects
		   m_Communication = new DTMComm();
		   
		   // Create  business objects
		   m_BO = new DTMBO();
		   
		   // Connect comm- and BO-objects with dtm
		   // if this function returns false, something went really wrong
		   if (!this.InitializeComponents(m_Communication, m_BO))
		   {
				MessageBox.Show("Environment could not be initialized!");
		   }
		   Thread.CurrentThread.GetApartmentState();

           // Creating the factory last means an activation failure throws out of the constructor
           // after the communication and business objects are already wired.
           CreateCDSFactory();
		   
		   Tracer.TraceOut();
		}
		
		/// <summary>
		/// Runs only when Dispose did not suppress finalization; Dispose(false) just drops the two
		/// references. Any exception is swallowed, since an exception escaping a finalizer ends the
		/// process.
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

		#region IDisposable Members

		/// <summary>
		/// m_Disposed is set even when Dispose(true) fails, so a second call does nothing; in that
		/// case GC.SuppressFinalize is skipped and the finalizer still runs later.
		/// </summary>
		public void Dispose()
		{
			if (!m_Disposed)
			{
				//Send event to all connector objects
				if (Dispose(true))
				{
					// Take yourself off of the Finalization queue to prevent finalization code for this
					// object from executing a second time.
					
					GC.SuppressFinalize(this);
				}
				
				m_Disposed = true;
			}
		}
		
		/// <summary>
		/// Returns true when the references were let go. With disposing true that needs both
		/// Dispose calls to succeed; an exception is traced and leaves both fields in place. With
		/// false nothing is disposed, only the fields are cleared.
		/// </summary>
		private bool Dispose(bool disposing)
		{
			bool			returnValue = false;
			
			// If disposing equals true, dispose all managed and unmanaged resources.
			if(disposing)
			{
				try
				{
					// Free unmanaged resources
					if (m_Communication != null)
					{
						m_Communication.Dispose();
					}
					
					if (m_BO != null)
					{
						m_BO.Dispose();
					}
					
					returnValue = true;
				}
				catch (Exception ex)
				{
					Tracer.Exception(TRACE_MODULE.UI_MODULE, ex);
				}
			}
			else
			{
				returnValue = true;
			}
			
			if (returnValue)
			{
				m_Communication = null;
				m_BO = null;
			}
			
			return(returnValue);
		}

		#endregion IDisposable Members
		
		#region registrationfunctions
		/// <summary>
		/// Rewrites two values under HKLM on every registration and unregistration: the current
		/// time in invariant culture and this class's CLSID. Writing to HKLM needs administrative
		/// rights; without them CreateSubKey throws and registration fails.
		/// </summary>
		private static void UpdateFdtCatalogUpdatesFlags()
		{
			using (RegistryKey subKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\FDT\\DTMCatalogUpdates"))
			{
		        subKey.SetValue("ModificationComment", DateTime.Now.ToString(CultureInfo.InvariantCulture));
		        subKey.SetValue("ModificationFlag", "C20BBEFC-AA0D-4bb9-B747-4DB17062384B");
		    }
	    }

        /// <summary>
        /// Called during COM registration after the standard CLSID keys exist. It adds one category
        /// key under Implemented Categories only if that key is already present; the key argument
        /// is not used.
        /// </summary>
        [ComRegisterFunction]
		public static void RegisterClass(string key)
		{
			using (RegistryKey subKey = Registry.ClassesRoot.OpenSubKey("CLSID\\{C20BBEFC-AA0D-4bb9-B747-4DB17062384B}\\Implemented Categories", true))
			{
		        if (subKey != null)
		        {
                    subKey.CreateSubKey("{036D1490-387B-11D4-86E1-00E0987270B9}" ).Close(); 
                }
            }
            UpdateFdtCatalogUpdatesFlags();		    
		}
		
		/// <summary>
		/// Mirrors RegisterClass; DeleteSubKey(string) throws when the category key does not exist,
		/// so unregistering only works after a matching registration.
		/// </summary>
		[ComUnregisterFunction]
		static void UnregisterClass(string key)
		{
			using (RegistryKey subKey = Registry.ClassesRoot.OpenSubKey("CLSID\\{C20BBEFC-AA0D-4bb9-B747-4DB17062384B}\\Implemented Categories", true))
			{
                if (subKey != null)
		        {
                    subKey.DeleteSubKey("{036D1490-387B-11D4-86E1-00E0987270B9}");
                }
            }
            UpdateFdtCatalogUpdatesFlags();		    
		}
		#endregion registrationfunctions

		/// <summary>
		/// Build channels from device XML-catalog
		/// </summary>
		/// <param name="deviceName"></param>
		/// <returns></returns>
		protected override bool InitializeChannels(string deviceName)
		{
			// Creates one DTMChannel per ChannelDescriptor, sharing this DTM's communication and
			// business objects. Reading ChannelDescriptionArray loads the catalogue on first use;
			// deviceName is not used, and the result is true even when no channel was found.
			bool	ReturnValue = false;
	
			Tracer.TraceIn();
			string[]		commCategory = null;
			ChannelDescriptor channelDesc = null;
			ArrayList channelDescriptionArray = null;
			//parse the device def xml to find channels
			channelDescriptionArray = ChannelDescriptionArray;
			if (channelDescriptionArray != null)
			{
				for (int i=0; i < channelDescriptionArray.Count;i++)
				{
					channelDesc = (ChannelDescriptor)channelDescriptionArray[i];
					// Each descriptor built by InitializeDeviceProperties carries exactly one bus
					// category, so this array normally has length 1.
					commCategory = new string[channelDesc.ChannelCommCategoryArray.Count];
					for (int k=0;k < channelDesc.ChannelCommCategoryArray.Count;k++)
					{
						commCategory[k] = (string)channelDesc.ChannelCommCategoryArray[k];
					}
					AddChannel(new DTMChannel(channelDesc.ChannelName, this, m_Communication, m_BO, commCategory));
				}
			}
			ReturnValue = true;
			Tracer.TraceOut();
			return(ReturnValue);
		}

		/// <summary>
		/// release all ressources
		/// </summary>
		/// <returns></returns>
		protected override bool ReleaseComponents()
		{
			// Releases the factory first, then asks the CDS business object to release its own
			// parts before its COM reference is dropped; the base release runs last, whether or
			// not there was a business object.
			DebugOutput("CDSDTM Enter ReleaseComponents");

            if (_cdsFactory != null)
            {
                Marshal.ReleaseComObject(_cdsFactory);
                _cdsFactory = null;
            }

			if (m_CDSBo != null)
			{
				DebugOutput("CDSDTM call CDS Business Object ReleaseComponents");
				m_CDSBo.ReleaseComponents();
				if (m_CDSBo != null)
				{
					Marshal.ReleaseComObject(m_CDSBo);
					m_CDSBo = null;
				}
			}
			DebugOutput("CDSDTM Exit ReleaseComponents");
			return base.ReleaseComponents ();
		}

		/// <summary>
		/// Read all device parameters from BOs
		/// </summary>
		/// <param name="ParameterInfo"></param>
		/// <returns></returns>
		protected override bool CalculateParameters(ref CyleNor.ParameterInfo ParameterInfo)
		{
			// Fills ParameterInfo with the device name, vendor, executing-assembly version, the US
			// language, the catalogue's bus categories, the tag, the bus address and the icon;
			// always returns true.
			bool ReturnValue = false;
			Tracer.TraceIn();
		
			ParameterInfo.Initialize(DtmDeviceName, "NORVATEC AG", DTMACCESS.ONLINE_OFFLINE, Assembly.GetExecutingAssembly().GetName().Version.ToString(), DTMConsts.CDEV_DATE);
			ParameterInfo.AddLanguage(LANGUAGE_ID.LANG_ID_US);
		
			//supported buscategories for dtm
			var categories = BusCategoryArray;
			// Reading BusCategoryArray may trigger InitializeDeviceProperties; null entries are
			// skipped.
			if (categories != null)
			{
				for (int i=0;i < categories.Count;i++)
				{
					var busCategory = categories[i];
					if (busCategory != null)
					{
						ParameterInfo.AddBusCategory(busCategory.BusGuid, busCategory.BusName, busCategory.CommType);
					}
				}
			}

			// PARNAME holds the fdt:tag that HandleIDtmParameter_SetParameters stores from the
			// frame's parameter document.
			ParameterInfo.Tag = BOModule.GetObject(DATASET.DS_PERSISTENCE_INTERN, PERS_INTERN.PARNAME).String;
			// PARADRESS holds the busAddress string that HandleIDtmParameter_SetParameters takes
			// from the MasterSlaveBus element.
			ParameterInfo.SetPBInfo(((CWBaseBusinessObject)m_BO).GetObject(DATASET.DS_PERSISTENCE_INTERN, PERS_INTERN.PARADRESS).String, "");

			if (!string.IsNullOrEmpty(_deviceIcon))
			{
				ParameterInfo.SetIcon(_deviceIcon);
			}

			ReturnValue = true;

			Tracer.TraceOut();
			return(ReturnValue);
		}
		
		/// <summary>
		/// Read functions
		/// </summary>
		/// <param name="FuncInfo"></param>
		/// <returns></returns>
		protected override bool CalculateFunctions(ref FunctionInfo FuncInfo)
		{
			// Asks the business object for its function XML and builds the function tree from the
			// x:Functions element. When there is no business object, or it returns null or empty,
			// a single enabled NoGUI standard function with id CFUNCID_CDSWRAPPER is added
			// instead; null is turned into empty so both checks agree.
			bool returnValue = false;
			Tracer.TraceIn();
		
			string functionXMLDocument = string.Empty;
			if (m_CDSBo != null)
			{
				m_CDSBo.GetFunctions(out functionXMLDocument);
				if (functionXMLDocument == null)
				{
					functionXMLDocument = string.Empty;
				}
			}
		
			if (!String.IsNullOrEmpty(functionXMLDocument))
			{
				XmlDocument xmlDocument = null;
				XmlElement xmlElement = null;
				XmlNamespaceManager nsmgr = null;
		
				xmlDocument = new XmlDocument();
				xmlDocument.LoadXml(functionXMLDocument);
		
				nsmgr = new XmlNamespaceManager(xmlDocument.NameTable);
				BaseFunctions.InitializeXMLNSManager(ref nsmgr, xmlDocument.DocumentElement, "x");
				
				xmlElement = xmlDocument.SelectSingleNode(CXPATH_FUNCTIONS, nsmgr) as XmlElement;
				CreateFunctionInfo(FuncInfo, xmlElement, nsmgr);
			}
		
			if (String.IsNullOrEmpty(functionXMLDocument))
			{
				FuncInfo.AddStandardFunction(APPLIDS.NoGUI, "", "", DTMConsts.CFUNCID_CDSWRAPPER, STATUS.STATE_NONE 
                    | STATUS.STATE_ENABLE
                    , "RenleNix363.CDSUiWrapper", "", DATASET.DS_PERSISTENCE_INTERN);
            }

			returnValue = true;
			Tracer.TraceOut();
			return(returnValue);
		}
		
		/// <summary>
		/// Check for evaluation licence
		/// </summary>
		/// <param name="DtmDeviceName"></param>
		/// <returns></returns>
		protected override bool CheckLicense(string DtmDeviceName)
		{
			// No licence check is done: CheckLicense always returns true and UncheckLicense only
			// traces.
			bool ret = false;
			Tracer.TraceIn();
			ret = true;
			Tracer.TraceOut();
			return(ret);
		}

		protected override void UncheckLicense()
		{
			Tracer.TraceIn();
			Tracer.TraceOut();
		}
		
		#region IDtm

		/// <summary>
		/// Call ReleaseRequest on FDT CDS DTM Business Object
		/// </summary>
		/// <returns></returns>
		protected override bool HandleIDtm_PrepareToRelease()
		{
			// With a business object, release is asynchronous: ReleaseRequest returning 0 keeps
			// m_ReleaseAsyncState, and OnAsyncEvent later calls OnPreparedToRelease. Any other
			// code disposes the state and returns false. Without a business object the base class
			// decides.
			bool		bErrorStatus = false;
			Tracer.TraceIn();
		
			if (m_CDSBo != null)
			{
				m_ReleaseAsyncState = new AsyncStatus(this);
			
				DebugOutput("CDSDTM enter ReleaseRequest");
				if (m_CDSBo.ReleaseRequest(m_ReleaseAsyncState) != 0)
				{
					m_ReleaseAsyncState.Dispose();
					m_ReleaseAsyncState = null;
				}
				else
				{
					bErrorStatus = true;
				}
				DebugOutput("CDSDTM exit ReleaseRequest");
			}
			else
			{
				bErrorStatus = base.HandleIDtm_PrepareToRelease();
			}
			Tracer.TraceOut();
			return(bErrorStatus);
		}
		
		protected override bool HandleIDtm_PrivateDialogEnabled(Boolean enabled)
		{
			// The base class decides first; the business object is only told about the change when
			// the base accepted it.
			bool bStatus = false;
			Tracer.TraceIn();
			
			bStatus = base.HandleIDtm_PrivateDialogEnabled(enabled);
			
			if (bStatus && m_CDSBo != null)
			{
				if (enabled)
				{
					m_CDSBo.EnablePrivateDialogs();
				}
				else
				{
					m_CDSBo.DisablePrivateDialogs();
				}
			}
			
			Tracer.TraceOut();
			return(bStatus);
		}

		protected override bool HandleIDtm_PrepareToReleaseCommunication()
		{
			// Asks the business object to stop communication asynchronously; 0 means accepted. The
			// base HandleIDtm_PrepareToReleaseCommunication is not called here but from
			// OnAsyncEvent when the state finishes.
			bool	bStatus = false;
			Tracer.TraceIn();
			
			m_ReleaseCommunicationAsyncState = new AsyncStatus(this);

			bStatus = (m_CDSBo.StopCommunicationRequest(m_ReleaseCommunicationAsyncState) == 0);
			if (!bStatus)
			{
				m_ReleaseCommunicationAsyncState.Dispose();
				m_ReleaseCommunicationAsyncState = null;
			}
			
			Tracer.TraceOut();
			return (bStatus);
		}
		
		protected override bool HandleIDtm_ReleaseCommunication()
		{
			// Order matters: the communication object releases first, and only on success are the
			// business object and the base class released.
			bool	bReturnValue = false;
			Tracer.TraceIn();
			
			bReturnValue = m_Communication.ReleaseCommunication();
			if (bReturnValue)
			{
				m_BO.ReleaseCommunication();
				bReturnValue = base.HandleIDtm_ReleaseCommunication();
			}
			
			Tracer.TraceOut();
			return(bReturnValue);
		}

		protected override bool HandleIDtm_SetCommunication(IFdtCommunication communication)
		{
			// Communication is accepted only when a business object exists and reports
			// CheckInitialized; otherwise false is returned and the base class is never called.
			bool bReturnValue = false;
			Tracer.TraceIn();
			
			if (m_CDSBo != null)
			{
				bReturnValue = m_CDSBo.CheckInitialized();
			}
			
			if (bReturnValue)
			{
				bReturnValue = base.HandleIDtm_SetCommunication(communication);
			}
			
			if (bReturnValue)
			{
				if (m_CDSBo != null)
				{
					// Builds a "; "-separated list of the busCategory attributes in the frame's
					// supported-protocol XML; categories "A" and "B" give "A; B". Elements without
					// the attribute are skipped, and none gives an empty list.
					string CommProtocolList = "";
					string EFISupportedProtocolsXmlStream = "";
					XmlDocument xmlDocument = null;
					XmlNamespaceManager nsMgr = null;

					EFISupportedProtocolsXmlStream = communication.GetSupportedProtocols();
					xmlDocument = new XmlDocument();
					xmlDocument.LoadXml(EFISupportedProtocolsXmlStream);

					nsMgr = new XmlNamespaceManager(xmlDocument.NameTable);
					BaseFunctions.InitializeXMLNSManager(ref nsMgr, xmlDocument.DocumentElement, "x");

					XmlNodeList selectedNodes = xmlDocument.SelectNodes(CXPATH_BUS_CATEGORIE, nsMgr);
					if (selectedNodes != null)
					{
						foreach (XmlElement elem in selectedNodes)
						{
							if (elem.HasAttribute(CATTR_BUSCATEGORY))
							{
								if (CommProtocolList != "")
								{
									CommProtocolList += "; ";
								}
								CommProtocolList += elem.Attributes[CATTR_BUSCATEGORY].Value;
							}
						}
					}
				
					// The bus address comes from PARADRESS as an integer; the business object
					// starts communication before m_BO.SetCommunication runs below.
					m_CDSBo.StartCommunication(CommProtocolList, ((CWBaseBusinessObject)m_BO).GetObject(DATASET.DS_PERSISTENCE_INTERN, PERS_INTERN.PARADRESS).Int);
				}
                
                // Set Communication to Business Object
                m_BO.SetCommunication();
			}

            
			Tracer.TraceOut();
			return(bReturnValue);
		}

		protected override bool HandleIDtm_SetLanguage(int languageId)
		{
			// The language is stored even without a business object, so HandleIDtm_Config can hand
			// it over once the object exists.
			bool	bReturnValue = false;
			Tracer.TraceIn();
			
			bReturnValue = base.HandleIDtm_SetLanguage(languageId);
			
			if (m_LanguageId == 0)
			{
				bReturnValue = base.HandleIDtm_SetLanguage(languageId);
			}
			
			m_LanguageId = languageId;
			if (m_CDSBo != null)
			{
				m_CDSBo.SetLanguage(languageId);
			}
			
			Tracer.TraceOut();
			return(bReturnValue);
		}

        /// <summary>
        /// evaulate the parameter UserInfo.
        /// If UserInfo contains the not public guid FSD Guid then we assume we are running as DtmInfo
        /// _isRunningUnderStandardFrame stays true in all other cases
        /// </summary>
        /// <param name="userInfo"></param>
        private void SetIsRunningUnderFlag(string userInfo)
        {
            // userInfo must be well-formed XML; LoadXml throws XmlException otherwise, and
            // HandleIDtm_Config does not catch it. The namespace is bound explicitly, so the root
            // must be in that namespace or the query finds nothing and the flag becomes true.
            XmlDocument XmlDocument = new XmlDocument();
            XmlDocument.LoadXml(userInfo);
            XmlNamespaceManager xmlNSManager = new XmlNamespaceManager(XmlDocument.NameTable);
            xmlNSManager.AddNamespace("x", "x-schema:FDTUserInformationSchema.xml");
            XmlNode n = XmlDocument.SelectSingleNode(XpathUserNameUserInfo, xmlNSManager);

            if (n != null)
            {
                // Only an exact match of the userName with GuidFSDUserName makes the flag false;
                // any other name, or a missing attribute, leaves it true.
                _isRunningUnderStandardFrame = n.Value != GuidFSDUserName;
            }
            else
            {
                _isRunningUnderStandardFrame = true;
            }
        }

		protected override bool HandleIDtm_Config(string userInfo)
		{
            DebugOutput("HandleIDtm_Config Enter SystemTag=" + SystemTag);

			bool	bReturnValue = false;
			// The base class configures first; on failure the business object is not touched and
			// false is returned.
			bReturnValue = base.HandleIDtm_Config(userInfo);
			if (bReturnValue)
			{
                SetIsRunningUnderFlag(userInfo);
                

				object	o = null;
				
				ICDSFactory cdsfactory = _cdsFactory;
				if (cdsfactory != null)
				{
					// An empty PERSISTDATA means a new device, so the factory creates a fresh
					// business object for this device name and system tag; otherwise the saved XML
					// is loaded. A thrown exception leaves o null, and the debug message goes
					// nowhere.
					string devicexml = BOModule.GetObject(DATASET.DS_PERSISTENCE_INTERN, PERS_INTERN.PERSISTDATA).String;
					if (devicexml == "")
					{
						// create new DeviceBO
						try
						{
							cdsfactory.CreateInstance(DtmDeviceName, SystemTag, out o);
						}
						catch (Exception exc)
						{
							DebugOutput("HandleIDtm_Config CreateInstance failed" + exc.Message);
							o = null;
						}
					}
					else
					{
						try
						{
							cdsfactory.Load(devicexml, SystemTag, out o);
						}
						catch (Exception exc)
						{
							DebugOutput("HandleIDtm_Config Load failed" + exc.Message);
							o = null;
						}
					}
				}

				// The result is true only when a business object is now present. It gets the
				// stored language before Init receives this DTM, so the language is in place when
				// Init runs.
				if (o != null)
				{
					m_CDSBo = o as ICDSBusinessObject;
				}
				bReturnValue = m_CDSBo != null;

				if (bReturnValue)
				{
					m_CDSBo.SetLanguage(m_LanguageId);
					m_CDSBo.Init(this);
				}
			}
			
			DebugOutput("HandleIDtm_Config Exit SystemTag=" + SystemTag);

			return(bReturnValue);
		}
		
		protected override bool HandleIDtm_InvokeFunctionRequest(string invokeId, long functionId, string functionCall)
		{
			// The base class gets the first chance. Only if it declines, no function is pending
			// and a business object exists, the function id is passed as a decimal string. True
			// means accepted; OnAsyncEvent later reports the finish with m_FunctionInvokeId.
			bool returnValue = false;
			
			Tracer.TraceIn();
			
			returnValue = base.HandleIDtm_InvokeFunctionRequest (invokeId, functionId, functionCall);
			if (!returnValue && m_FunctionAsyncState == null && m_CDSBo != null)
			{
				m_FunctionAsyncState = new AsyncStatus(this);
				m_FunctionInvokeId = invokeId;
				if (m_CDSBo.InvokeFunction(functionId.ToString(), m_FunctionAsyncState) == 0)
				{
					returnValue = true;
				}
				else
				{
					m_FunctionAsyncState.Dispose();
					m_FunctionAsyncState = null;
				}
			}
			Tracer.TraceOut();
			return (returnValue);
		}
		
		protected override void HandleIDtmInformation_GetInformation(ref InformationInfo DtmInfo)
		{
			// Builds one DeviceTypeInfo for each catalogue Device that has a Name. US and German
			// are always added, whatever the catalogue's SupportedLanguages says. The locals are
			// reused: sVendorName holds the device name and later the communication type,
			// sChannelRefId the icon, sChannelRefBus the bus GUID, and sChannelId the bus name.
			Tracer.TraceIn();
			
			DeviceTypeInfo		devTypeInfo = null;
			ICDSFactory cdsfactory = null;
			string devDescription = "";
			int Count = 0;
			
			DtmInfo.Initialize("RenleNix363", "NORVATEC AG", DTMACCESS.ONLINE_OFFLINE, Assembly.GetExecutingAssembly().GetName().Version.ToString(), DTMConsts.CDEV_DATE);

			cdsfactory = _cdsFactory;
			if (cdsfactory != null)
			{
				try
				{
					// A factory exception is treated like an empty catalogue, so DtmInfo then
					// holds only the base initialization.
					cdsfactory.GetDeviceCatalogueInformation(ref devDescription);
				}
				catch
				{
					devDescription = "";
				}
			}
			if (devDescription != "")
			{
				XmlDocument		xmldoc = null;
				XmlNodeList		deviceNodeList = null;
				XmlNodeList		busCategoryNodeList = null;
				XmlNamespaceManager nsmgr = null;
				string sVendorName = "";
				string sDeviceType = "";
				string sDeviceVersion = "";
				string sChannelRefId = "";
				string sChannelRefBus = "";
				string sChannelId = "";
				COMMTYPE busCommType = COMMTYPE.BOTH;
				
				xmldoc = new XmlDocument();
				xmldoc.LoadXml(devDescription);
				
				nsmgr = new XmlNamespaceManager(xmldoc.NameTable);
				BaseFunctions.InitializeXMLNSManager(ref nsmgr, xmldoc.DocumentElement, "x");

				deviceNodeList = xmldoc.SelectNodes(CXPATH_DEVICE, nsmgr);
				foreach (XmlElement deviceXMLElement in deviceNodeList)
				{
					if (deviceXMLElement.HasAttribute(CATTR_DEVICENAME))
					{
						Count++;
						sVendorName = deviceXMLElement.Attributes[CATTR_DEVICENAME].Value;
                        if (deviceXMLElement.HasAttribute(CATTR_DEVICEICON))
						{
							sChannelRefId = deviceXMLElement.Attributes[CATTR_DEVICEICON].Value;
						}
						else
						{
							sChannelRefId = "";
						}
						if (deviceXMLElement.HasAttribute(CATTR_DEVICEVERSION))
						{
							sDeviceVersion = deviceXMLElement.Attributes[CATTR_DEVICEVERSION].Value;
						}
						else
						{
							sDeviceVersion = string.Empty;
						}
		
						devTypeInfo = new DeviceTypeInfo(sVendorName, 
							"NORVATEC AG", 
							"0", //deviceId 
							"0", //deviceType 
							string.Empty,
							DTMACCESS.ONLINE_OFFLINE, 
							sDeviceVersion, DTMConsts.CDEV_DATE);
						devTypeInfo.AddLanguage(LANGUAGE_ID.LANG_ID_US);
						devTypeInfo.AddLanguage(LANGUAGE_ID.LANG_ID_DE);
                        if (sChannelRefId != "")
                        {
                            devTypeInfo.SetIcon(sChannelRefId);
                        }
		
						busCategoryNodeList = deviceXMLElement.SelectNodes(CXPATH_BUSCATEGORY, nsmgr);
						foreach (XmlElement busCategoryXMLElement in busCategoryNodeList)
						{
							// Guid and CommunicationType are read without a HasAttribute check: a
							// missing one makes Attributes[...] null, and reading Value then
							// throws.
							sChannelRefBus = busCategoryXMLElement.Attributes[CATTR_BUSGUID].Value;
							if (busCategoryXMLElement.HasAttribute(CATTR_BUSNAME))
							{
								sChannelId = busCategoryXMLElement.Attributes[CATTR_BUSNAME].Value;
							}
							else
							{
								sChannelId = "";
							}
							sVendorName = busCategoryXMLElement.Attributes[CATTR_BUSCOMTYPE].Value;
							// The match is case-sensitive: "Required" and "Supported" map to their
							// values, while "Both", "required" or any other text becomes BOTH.
							switch (sVendorName)
							{
								case "Required":
									busCommType = COMMTYPE.REQUIRED;
									break;
								case "Supported":
									busCommType = COMMTYPE.SUPPORTED;
									break;
								case "Both":
	
								default:
									busCommType = COMMTYPE.BOTH;
									break;
							}
							devTypeInfo.AddBusCategory(sChannelRefBus, sChannelId, busCommType);
						}
						DtmInfo.AddDeviceType(devTypeInfo);
					}
				}
			}
			Tracer.TraceOut();
		}

		protected override bool HandleIDtmParameter_SetParameters(string parameterPath, string FdtXmlDocument)
		{
			// Copies three parts of the frame's document into local state before the base class
			// handles the whole document: fdt:tag into PARNAME, the CDSScanParameter string
			// variable into the factory, and MasterSlaveBus busAddress into the PB info and
			// PARADRESS.
			bool ReturnValue = false;
			Tracer.TraceIn();
		
			XmlDocument XMLDocument = null;
			XmlNamespaceManager XMLNSManager = null;
			XmlAttribute         XmlDataAttribute = null;
		
			XMLDocument = new XmlDocument();
			XMLDocument.LoadXml(FdtXmlDocument);
			
			XMLNSManager = new XmlNamespaceManager(XMLDocument.NameTable);
			BaseFunctions.InitializeXMLNSManager(ref XMLNSManager, XMLDocument.DocumentElement, "x");

			XmlDataAttribute = XMLDocument.SelectSingleNode(CXPATH_DTM_DEVICE + "/@" + CATTR_DEVICETAG, XMLNSManager) as XmlAttribute;
			if (XmlDataAttribute != null)
			{
				((CWBaseBusinessObject)m_BO).WriteValue(DATASET.DS_PERSISTENCE_INTERN, PERS_INTERN.PARNAME, XmlDataAttribute.Value);
			}

			XmlDataAttribute = XMLDocument.SelectSingleNode(CXPATH_DTM_VARIABLE_STRING.Replace("%s", VAR.CDSScanParameter.ToString()), XMLNSManager) as XmlAttribute;
			if (XmlDataAttribute != null)
			{
				string data = XmlDataAttribute.Value;
				// The factory gets the scan data only when it is not empty; m_CDSBo is passed as
				// it is and may be null before HandleIDtm_Config has run.
				if (data != null && data != "" && _cdsFactory != null)
				{
					ICDSFactory factory = null;
					factory = _cdsFactory;
					// data is passed by ref, but any change the factory makes to it is not used
					// afterwards.
					factory.SetInitialDeviceConfig(ref data, m_CDSBo);
				}
			}

			XmlNode busInformationNode = XMLDocument.SelectSingleNode(CXPATH_DTM_DEVICE + "/x:BusInformation", XMLNSManager);
			if (busInformationNode != null)
			{
				// BusInformation is reloaded as a document of its own, and the namespace manager
				// is rebuilt from that new root before the x:MasterSlaveBus query runs.
				XMLDocument = new XmlDocument();
				XMLDocument.LoadXml(busInformationNode.OuterXml);

				XMLNSManager = new XmlNamespaceManager(XMLDocument.NameTable);
				BaseFunctions.InitializeXMLNSManager(ref XMLNSManager, XMLDocument.DocumentElement, "x");

				XmlDataAttribute = XMLDocument.SelectSingleNode("//x:BusInformation/x:MasterSlaveBus/@busAddress", XMLNSManager) as XmlAttribute;
				if (XmlDataAttribute != null)
				{
					// DevicePath changed
					Parameter.SetPBInfo (XmlDataAttribute.Value, "");
					// PC-Stack parameter for configuration tree analysis
					((CWBaseBusinessObject)m_BO).WriteValue(DATASET.DS_PERSISTENCE_INTERN, PERS_INTERN.PARADRESS, XmlDataAttribute.Value);					
				}
			}

			ReturnValue = base.HandleIDtmParameter_SetParameters(parameterPath, FdtXmlDocument);
		
			Tracer.TraceOut();
			return(ReturnValue);
		}

		protected override bool HandleIDtmParameter_GetParameters(string parameterPath, ref string Parameters)
		{
			// Refreshes the persistence fields from the business object before the base class
			// builds the answer from them, so these writes must stay ahead of the base call. A
			// non-zero code from GetParameters or GetDocumentation stores an empty string.
			bool ReturnValue = false;
			Tracer.TraceIn();
			if (m_CDSBo != null)
			{
				string parameters = "";
				CWGenericDataType valObj = null;
				valObj = BOModule.GetObject(DATASET.DS_PERSISTENCE_INTERN, PERS_INTERN.PARDATA);
				if (m_CDSBo.GetParameters(ref parameters) == 0)
				{
					valObj.Value = parameters;
				}
				else
				{
					valObj.Value = "";
				}
				
				// get documentation
				parameters = "";
				valObj = BOModule.GetObject(DATASET.DS_PERSISTENCE_INTERN, PERS_INTERN.DEVDOC);
				if (m_CDSBo.GetDocumentation(ref parameters) == 0)
				{
					valObj.Value = parameters;
				}
				else
				{
					valObj.Value = "";
				}

				// set 'dirty' flag
				if (m_CDSBo.IsDirty())
				{
					valObj = BOModule.GetObject(DATASET.DS_PERSISTENCE_INTERN, PERS_INTERN.DEVICEPATH);
					if (valObj.String == "")
					{
						valObj.Value = "1";
					}
					else
					{
						valObj.Value = "";
					}
				}

				var bo2 = m_CDSBo as ICDSBusinessObject2;
				if (bo2 != null)
				{
					CWGenericDataType vDownloadSupported = BOModule.GetObject(DATASET.DS_PERSISTENCE_INTERN, PERS_INTERN.DOWNLOADSUPPORTED);
					CWGenericDataType vDownloadInfo = BOModule.GetObject(DATASET.DS_PERSISTENCE_INTERN, PERS_INTERN.DOWNLOADINFO);
				
					// Only business objects that also implement ICDSBusinessObject2 report
					// download support; an exception is traced and leaves both fields at their
					// previous values.
					try 
					{
						string information;
						vDownloadSupported.Value = Convert.ToString(bo2.DownloadSupported(out information), CultureInfo.InvariantCulture);
						vDownloadInfo.Value = information;
					}
					catch (Exception exc) 
					{
						Tracer.Exception(TRACE_MODULE.UI_MODULE, exc);
					}
				}
			}
		
			ReturnValue = base.HandleIDtmParameter_GetParameters(parameterPath, ref Parameters);
			Tracer.TraceOut();
			return(ReturnValue);
		}
		
	
		/// <summary>
		/// Every function uses the same ActiveX UI wrapper, so the ProgId ignores the call and the
		/// id and the result is always true.
		/// </summary>
		protected override bool HandleIDtmActiveXInformation_GetActiveXProgId(string functionCall, int iFunctionId, ref string ProgId)
		{
			bool	returnValue = false;
			
			Tracer.TraceIn();
			
			ProgId = "RenleNix363.CDSUiWrapper";
			returnValue = true;
			Tracer.TraceOut();
			return(returnValue);
		}

		/// <summary>
		/// Like GetActiveXProgId, the GUID is fixed for every function and the call always
		/// succeeds.
		/// </summary>
		protected override bool HandleIDtmActiveXInformation_GetActiveXGuid(string functionCall, int iFunctionId, ref string Guid)
		{
			bool	returnValue = false;
			
			Tracer.TraceIn();
			
			Guid = "0EEB91A4-02E4-4bdc-BECC-5CB20FC4151F";
			returnValue = true;
			Tracer.TraceOut();
			return(returnValue);
		}
		#endregion IDtm
		
		#region helper functions
		
		/// <summary>
		/// Creates a standard or user function info based on parsed xml element
		/// </summary>
		/// <param name="FuncInfo"></param>
		/// <param name="element"></param>
		/// <param name="nsmgr"></param>
		private void CreateFunctionInfo(FunctionInfo FuncInfo, XmlElement element, XmlNamespaceManager nsmgr)
		{
			// Walks the children of element recursively. A Status child sets the status used for
			// any later group and for the element itself; Functions or StandardFunctions create a
			// group and recurse into it; Function or StandardFunction recurse with the same
			// FuncInfo; an ApplicationId child sets appID. Status and appID are per call, so they
			// only affect the element that holds them, and a Status after a group has no effect on
			// it.
			string	attr_label = "";
			string	attr_name = "";
			string	attr_help = "";
			string	attr_functionid = "";
			string	attr_activexprogid = "";
			FEATURE	iFeature = FEATURE.SINGLETASK;
			STATUS	status = STATUS.STATE_ENABLE;
			XmlElement	childXMLElement = null;
			APPLIDS appID = APPLIDS.Unknown;
			
			// Check and read out attributes
			foreach (XmlNode childNode in element.ChildNodes)
			{
				childXMLElement = childNode as XmlElement;
				if (childXMLElement != null)
				{
					switch (childXMLElement.Name)
					{
						case "Status":
							// Flags start from NONE, with defaults checked 0, enabled 1, hidden 0
							// and separator 0; <Status hidden="1"/> gives ENABLE|HIDDEN. Without a
							// Status child the status stays ENABLE.
							status = STATUS.STATE_NONE;
							if (CToolFunctions.GetXmlAttributeValue(childXMLElement, "checked", "0").Trim() == "1")
							{
								status |= STATUS.STATE_CHECK;
							}
							if (CToolFunctions.GetXmlAttributeValue(childXMLElement, "enabled", "1").Trim() == "1")
							{
								status |= STATUS.STATE_ENABLE;
							}
							if (CToolFunctions.GetXmlAttributeValue(childXMLElement, "hidden", "0").Trim() == "1")
							{
								status |= STATUS.STATE_HIDDEN;
							}
							if (CToolFunctions.GetXmlAttributeValue(childXMLElement, "separator", "0").Trim() == "1")
							{
								status |= STATUS.STATE_SEPARATOR;
							}
							break;
		
						case "Functions":
						case "StandardFunctions":
							attr_label    = CToolFunctions.GetXmlAttributeValue(childXMLElement, "label");
							attr_name     = CToolFunctions.GetXmlAttributeValue(childXMLElement, "fdt:name");
							attr_help     = CToolFunctions.GetXmlAttributeValue(childXMLElement, "help");
							// The group is created with the status from whatever Status child came
							// before it in this element.
							CreateFunctionInfo(FuncInfo.CreateFunctionGroup(attr_label , attr_help, attr_name, status), childXMLElement, nsmgr);
							break;
		
						case "Function":
						case "StandardFunction":
							CreateFunctionInfo(FuncInfo, childXMLElement, nsmgr);
							break;
		
						// The element name is matched with its literal "appId:" prefix, so another
						// prefix for the same namespace does not match. fdtConfiguration and
						// unknown ids map to NoGUI; without this child appID stays Unknown.
						case "appId:ApplicationId":
							switch (CToolFunctions.GetXmlAttributeValue(childXMLElement, "applicationId"))
							{
								case "fdtAdjustSetValue":
									appID = APPLIDS.AdjustSetValue;
									break;
		
								case "fdtAssetManagement":
									appID = APPLIDS.AssetManagement;
									break;
		
								case "fdtAuditTrail":
									appID = APPLIDS.AuditTrail;
									break;
		
								case "fdtDiagnosis":
									appID = APPLIDS.Diagnosis;
									break;
		
								case "fdtForce":
									appID = APPLIDS.Force;
									break;
		
								case "fdtManagement":
									appID = APPLIDS.Management;
									break;
		
								case "fdtObserve":
									appID = APPLIDS.Observe;
									break;
		
								case "fdtOfflineCompare":
									appID = APPLIDS.OfflineCompare;
									break;
								
								case "fdtOfflineParameterize":
									appID = APPLIDS.OfflineParameterize;
									break;
								
								case "fdtOnlineCompare":
									appID = APPLIDS.OnlineCompare;
									break;
								
								case "fdtOnlineParameterize":
									appID = APPLIDS.OnlineParameterize;
									break;
								
								case "fdtConfiguration":
								default:
									appID = APPLIDS.NoGUI;
									break;
							}
							break;
					}
				}
			}
			// The element itself is only registered once all its children have been read, so its
			// own Status and ApplicationId apply no matter where they appear among them.
			if (element.Name == "StandardFunction")
			{
				attr_label    = CToolFunctions.GetXmlAttributeValue(element, "label");
				attr_name     = CToolFunctions.GetXmlAttributeValue(element, "fdt:name");
				attr_help     = CToolFunctions.GetXmlAttributeValue(element, "help");
				attr_functionid = CToolFunctions.GetXmlAttributeValue(element, "functionId");
				
				// Outside the standard frame a standard function is always enabled, even when its
				// Status said enabled="0".
				if (!IsRunningUnderStandardFrame)
                {
					status |= STATUS.STATE_ENABLE;
                }

				// Standard functions always get COMMUNICATION and the UI wrapper ProgId;
				// functionId goes through CToolFunctions.ToInt.
				FuncInfo.AddStandardFunction(appID, attr_name, attr_help, CToolFunctions.ToInt(attr_functionid), status, FEATURE.COMMUNICATION, "RenleNix363.CDSUiWrapper", "", DATASET.DS_PERSISTENCE_INTERN);
			}
			else if (element.Name == "Function")
			{
				attr_label    = CToolFunctions.GetXmlAttributeValue(element, "label");
				attr_name     = CToolFunctions.GetXmlAttributeValue(element, "fdt:name");
				attr_help     = CToolFunctions.GetXmlAttributeValue(element, "help");
				attr_functionid = CToolFunctions.GetXmlAttributeValue(element, "functionId");
				// Only the exact text "true" gives the function a GUI; otherwise it stays
				// SINGLETASK with an empty ProgId.
				if (CToolFunctions.GetXmlAttributeValue(element, "hasGUI", "false") == "true")
				{
					iFeature = FEATURE.COMMUNICATION;
					attr_activexprogid = "RenleNix363.CDSUiWrapper";
				}
				FuncInfo.AddUserFunction(attr_label, attr_name, attr_help, CToolFunctions.ToInt(attr_functionid), status, iFeature, attr_activexprogid, "", DATASET.DS_PERSISTENCE_INTERN);
			}
		}

		/// <summary>
		/// initiate device capabilities. Writes information to buscategories and channels
		/// </summary>
		private void InitializeDeviceProperties()
		{
			// All three lists are created before the catalogue is read, so even when the factory
			// is missing or fails they are non-null and empty, and the lazy getters never try
			// again.
			m_BusCategoryArray = new List<BusCategory>();
			m_ChannelDescriptionArray = new ArrayList();
			m_LanguageArray = new List<string>();

			ArrayList		channelDescriptions = null;
			ICDSFactory		cdsfactory = null;
			string	strDevXML = "";
			XmlDocument		XMLDoc = null;
			XmlElement		XMLElement = null;
			XmlNamespaceManager nsmgr = null;
			XmlNodeList		selNodes = null;
			XmlNodeList		langNodes = null;
			string			sBusGuid = "";
			string			strBusname="";
			string			strBusCommType = "";
			COMMTYPE		busCommType = COMMTYPE.BOTH;
			string			sChannelId = "";
			string			sChannelRefBus = "";
			string			sLanguage = "";

			cdsfactory = _cdsFactory;
			if (cdsfactory != null)
			{
				// A factory exception is treated like an empty catalogue; the lists then stay
				// empty.
				try
				{
					cdsfactory.GetDeviceCatalogueInformation(ref strDevXML);
				}
				catch
				{
					strDevXML = "";
				}
			}

			if (strDevXML != "")
			{
				XMLDoc = new XmlDocument();
				XMLDoc.LoadXml(strDevXML);
				
				nsmgr = new XmlNamespaceManager(XMLDoc.NameTable);
				BaseFunctions.InitializeXMLNSManager(ref nsmgr, XMLDoc.DocumentElement, "x");
			
				// The device is chosen by its Name attribute: DtmDeviceName "X" gives
				// //x:FdtModuleCatalog//x:Devices//x:Device[@Name='X'], and only the first match
				// is used.
				XMLElement = XMLDoc.SelectSingleNode(CXPATH_DEVICE + "[@" + CATTR_DEVICENAME + "='" + DtmDeviceName + "']", nsmgr) as XmlElement;
				if (XMLElement != null)
				{
					// Get BusCategories; Search busGuids
					selNodes = XMLElement.SelectNodes(CXPATH_BUSCATEGORY, nsmgr);
					foreach (XmlElement busXMLElement in selNodes)
					{
						// Guid and CommunicationType are required on every BusCategory here; a
						// missing one makes Value throw. The type mapping matches GetInformation:
						// exact "Required" or "Supported", anything else BOTH.
						sBusGuid = busXMLElement.Attributes[CATTR_BUSGUID].Value;
                        if (busXMLElement.HasAttribute(CATTR_BUSNAME))
						{
							strBusname = busXMLElement.Attributes[CATTR_BUSNAME].Value;
						}
						else
						{
							strBusname = "";
						}
						strBusCommType = busXMLElement.Attributes[CATTR_BUSCOMTYPE].Value;
						switch (strBusCommType)
						{
							case "Required":
								busCommType = COMMTYPE.REQUIRED;
								break;
							case "Supported":
								busCommType = COMMTYPE.SUPPORTED;
								break;
							case "Both":

							default:
								busCommType = COMMTYPE.BOTH;
								break;
						}
						m_BusCategoryArray.Add(new BusCategory(sBusGuid, strBusname, busCommType));
					}
					
					// supported languages from device description
					langNodes = XMLElement.SelectNodes(CXPATH_LANGUAGE, nsmgr);
					// Lcid values are stored as raw strings, and entries without the attribute are
					// skipped.
					if (langNodes.Count > 0)
					{
						foreach (XmlElement langXMLElement in langNodes)
						{
							if (langXMLElement.HasAttribute(CATTR_LCID))
							{
								sLanguage = langXMLElement.Attributes[CATTR_LCID].Value;
								m_LanguageArray.Add(sLanguage);
							}
						}
					}

					// Find channels and their associated communication categories
					selNodes = XMLElement.SelectNodes(CXPATH_CHANNEL, nsmgr);
					foreach (XmlElement channelXMLElement in selNodes)
					{
						// Name and BusCategory must both be present; each channel gets a
						// one-element category list.
						sChannelId = channelXMLElement.Attributes[CATTR_INFOCHANNELNAME].Value;
						// CDS DTM - Support only one bus category
						
						sChannelRefBus = channelXMLElement.Attributes[CATTR_CHANNELBUS].Value;
						channelDescriptions = new ArrayList();
						channelDescriptions.Add(sChannelRefBus);
						m_ChannelDescriptionArray.Add(new ChannelDescriptor(sChannelId, channelDescriptions));
					}

					// Icon
					if (XMLElement.HasAttribute(CATTR_DEVICEICON))
					{
						_deviceIcon = XMLElement.Attributes[CATTR_DEVICEICON].Value;
					}
				}
			}
		}


		/// <summary>
		/// Create CDSFactory COM object
		/// </summary>
		private void CreateCDSFactory()
		{
			// The factory type comes from the first loaded class whose GUID equals the CLSID and
			// that declares a GuidAttribute, and only otherwise from COM. If the new object is not
			// an ICDSFactory, _cdsFactory stays null and every factory-based path skips its work.
			Tracer.TraceIn();
			Guid factoryClsid = new Guid("6C8087C4-5991-419F-8633-4D39F1412BED");
			// A managed server among the loaded classes first: COM activation aborts Mono.
			Type factoryType = FindLoadedType(t => t.GUID == factoryClsid && t.IsDefined(typeof(GuidAttribute), false)) ?? Type.GetTypeFromCLSID(factoryClsid);
			_cdsFactory = Activator.CreateInstance(factoryType) as ICDSFactory;
			Tracer.TraceOut();
		}

		/// <summary>The first class of the loaded assemblies that matches.</summary>
		internal static Type FindLoadedType(Predicate<Type> match)
		{
			// Looks at assemblies in GetAssemblies order and returns the first class that matches,
			// or null. When some types fail to load, ReflectionTypeLoadException.Types still lists
			// the good ones with null in place of the failed ones, and those nulls are skipped.
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type type in types)
					if (type != null && type.IsClass && match(type)) return type;
			}
			return null;
		}

		private ChannelDescriptor GetChannelDescription(string channelName)
		{
			// Linear, case-sensitive search by ChannelName; returns null when no descriptor
			// matches.
			ChannelDescriptor desc = null;
			
			ArrayList channelArray = ChannelDescriptionArray;
			if (channelArray != null)
			{
				for (int i=0;i<channelArray.Count;i++)
				{
					desc = channelArray[i] as ChannelDescriptor;
					if (desc != null)
					{
						if (desc.ChannelName == channelName)
							break;
						
						desc = null;
					}
				}
			}
			
			return(desc);
		}

		/// <summary>
		/// returns a devicexml for the provided deviceName. (Device of parent bus catalogue)
		/// </summary>
		/// <param name="deviceName"></param>
		/// <returns></returns>
		private string GetDevInfoStr(string deviceName)
		{
			// Builds a small FDT document holding the DtmDeviceType whose VersionInformation has
			// name deviceName and vendor "NORVATEC AG"; only the first such match is used. An
			// empty frame list or no match returns empty, and CoreCreateChild then creates
			// nothing.
			string Result = string.Empty;
            UpdateFrameDtmInfoListXml();
			if (!string.IsNullOrEmpty(m_FrameDevicesXmlStream))
			{
				XmlDocument	XMLDoc = null;
				XmlElement devInfoElement = null;
				XmlNamespaceManager nsmgr = null;
				XmlNodeList devInfoNodes = null;
				
				XMLDoc = new XmlDocument();
				XMLDoc.LoadXml(m_FrameDevicesXmlStream);
				
				nsmgr = new XmlNamespaceManager(XMLDoc.NameTable);
				BaseFunctions.InitializeXMLNSManager(ref nsmgr, XMLDoc.DocumentElement, "x");
				
				devInfoNodes = XMLDoc.SelectNodes("//x:FDT/x:DtmInfoList/dtmInfo:DtmInfo/dtmInfo:DtmDeviceTypes/fdt:DtmDeviceType/fdt:VersionInformation[@name='" + deviceName + "']"
					, nsmgr);

				for (int i=0; i < devInfoNodes.Count; i++)
				{
					devInfoElement = devInfoNodes[i] as XmlElement;
					if (devInfoElement != null)
					{
                        // get DeviceVendor part of infoList - search for it.
                        if (devInfoElement.HasAttribute("vendor") 
                            &&  (devInfoElement.Attributes["vendor"].Value == "NORVATEC AG"))
                        {
                            // The wrapper declares the default, fdt and dtmInfo namespaces that
                            // the copied DtmDeviceType markup refers to.
                            Result = "<FDT xmlns=\"x-schema:DTMInfoListSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" xmlns:dtmInfo=\"x-schema:DTMInformationSchema.xml\">\n";
                            Result += devInfoElement.ParentNode.OuterXml;
						    Result += "\n</FDT>";
						    break;
                        }
					}
				}
			}
			return Result;
		}
		
		/// <summary>
		/// Reads the DTM info list from the frame, if not yet done
		/// </summary>
        private void UpdateFrameDtmInfoListXml()
		{
			// The list is fetched from the frame only while the cache is empty; a null answer is
			// stored as empty, so the next call asks the frame again.
			if ((m_FrameDevicesXmlStream == null)||(m_FrameDevicesXmlStream == string.Empty))
			{
                m_FrameDevicesXmlStream = Topology.GetDtmInfoList();
                if (m_FrameDevicesXmlStream == null)
                {
                    m_FrameDevicesXmlStream = string.Empty;
                }
			}
		}
            
		/// <summary>
		/// finds a parent bus channel from topology for an efi child device
		/// </summary>
		/// <returns></returns>
        internal string GetParentChannel()
        {
			// Finds the channel of the parent DTM under which this DTM sits. It reads the parent's
			// FDT parameters, releases the parent, then for each ChannelReference idref checks the
			// topology children of "parent/idref" for this SystemTag. Parent "P" with channels
			// "C1" and "C2", this DTM listed under "P/C2", gives "C2"; no match gives "".
			string		Result = "";
			string		ParentSystemTag = "";
			string[]	ChildSystemTags = null;
			string		ParameterData = "";
			IDtm		ParentDtm = null;
			IDtmParameter ParentDtmParameter = null;

			Topology.GetParentNodes(SystemTag, ref ParentSystemTag, ref ChildSystemTags);

			ParentDtm = GetDtmForSystemTag(ParentSystemTag);
			ParentDtmParameter = ParentDtm as IDtmParameter;
			if (ParentDtmParameter != null)
			{
				ParameterData = ParentDtmParameter.GetParameters("FDT");
			}
			// Release only what GetDtmForSystemTag handed out; the parent's parameters are already
			// copied into a string.
			if (ParentDtm != null)
			{
				Topology.ReleaseDtmForSystemTag(ParentSystemTag);
			}

			if (ParameterData != "")
			{
				XmlDocument		XMLDoc = null;
				XmlNamespaceManager nsmgr = null;
				XmlNodeList		XMLElementList = null;

				XMLDoc = new XmlDocument();
				XMLDoc.LoadXml(ParameterData);
				
				nsmgr = new XmlNamespaceManager(XMLDoc.NameTable);
				BaseFunctions.InitializeXMLNSManager(ref nsmgr, XMLDoc.DocumentElement, "x");
				XMLElementList = XMLDoc.SelectNodes(CXPATH_DTM_CHANNELS, nsmgr);

                foreach (XmlElement XMLElement in XMLElementList)
                {
                    if (XMLElement.HasAttribute(CATTR_CHANNELNAME))
                    {
                        string		ChannelName = "";
                        string[]	ChildSystemTags2 = null;

                        ChannelName = XMLElement.Attributes[CATTR_CHANNELNAME].Value;

                        // Look for Dtm corresponding to ChannelName
                        Topology.GetChildNodes(ParentSystemTag, ParentSystemTag + "/" + ChannelName, ref ChildSystemTags2);

						if (ChildSystemTags2 != null)
						{
							for (int i = 0; i < ChildSystemTags2.Length; i++)
							{
								if (ChildSystemTags2[i] == SystemTag)
								{
									Result = ChannelName;
									break;
								}
							}
							if (Result != "")
							{
								break;
							}
						}
					}
                }
            }

            return Result;
        }
        
        internal void SetChildParameter (string childsystemtag, string parname, string pardata)
        {
            // Read, change, write back: the child's string variable is updated only if it already
            // exists in the child's FDT parameter document, and the whole changed document is then
            // passed back through SetParameters.
            IDtmParameter ChildDtmParameter = GetDtmForSystemTag(childsystemtag) as IDtmParameter;
            if (ChildDtmParameter != null)
            {
                string ParameterData = ChildDtmParameter.GetParameters("FDT");
                if (ParameterData != "")
                {
                    XmlDocument xmlDocument = null;
                    XmlNamespaceManager xmlNamespaceManager = null;
                    XmlAttribute XMLAttr = null;

                    xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(ParameterData);

                    xmlNamespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
                    BaseFunctions.InitializeXMLNSManager(ref xmlNamespaceManager, xmlDocument.DocumentElement, "x");

                    XMLAttr = xmlDocument.SelectSingleNode(CXPATH_DTM_VARIABLE_STRING.Replace("%s", parname), xmlNamespaceManager) as XmlAttribute;
                    
                    if (XMLAttr != null)
                    {
                        XMLAttr.Value = pardata;
                        ChildDtmParameter.SetParameters("FDT", xmlDocument.OuterXml);
                    }
                }
            }
            
            Topology.ReleaseDtmForSystemTag(childsystemtag);
        }

		#endregion helper functions


		/// <summary>
		/// The first read of any of these three properties loads all of them; they are only filled
		/// if _cdsFactory already exists at that moment.
		/// </summary>
		internal ArrayList ChannelDescriptionArray
		{
			get
			{
				if (m_ChannelDescriptionArray == null)
				{
					InitializeDeviceProperties();
				}
				return (m_ChannelDescriptionArray);
			}
		}
	
		internal IList<BusCategory> BusCategoryArray
		{
			get
			{
				if (m_BusCategoryArray == null)
				{
					InitializeDeviceProperties();
				}
				return (m_BusCategoryArray);
			}
		}

		internal IList<string> LanguageArray
		{
			get
			{
				if (m_LanguageArray == null)
				{
					InitializeDeviceProperties();
				}
				return (m_LanguageArray);
			}
		}

		/// <summary>
		/// Same object as ICDSDtmDataProvider.CDSBusinessObject; null until HandleIDtm_Config
		/// succeeds.
		/// </summary>
		internal ICDSBusinessObject CDSBo
		{
			get
			{
				return m_CDSBo;
			}
		}
		/// <summary>
		/// Marks the CDS transaction as answered: response data, OK result and accept status are
		/// all set before the business object is told, so it sees a completed transaction.
		/// </summary>
		internal void OnTransactionResponse(CDSTransactionInfo info)
		{
			if (info.CDSCommTransaction != null)
			{
				string response = info.FieldbusFrameResponse;
				info.CDSCommTransaction.SetResponseData(ref response);
				info.CDSCommTransaction.SetResult(enumAsyncResult.RESULT_DTM_OK);
				info.CDSCommTransaction.SetStatus(enumAsyncStatus.StatusDtmAccept);
				if (m_CDSBo != null)
				{
					m_CDSBo.OnTransactionResponse(info.CDSCommTransaction);
				}
			}
		}
		
		internal void OnDisconnectResponse(string xmlstream)
		{
			// A response with no stored transaction is ignored; otherwise the transaction is
			// completed, passed to the business object and forgotten.
			if (m_DisconnectRequestTransaction != null)
			{
				m_DisconnectRequestTransaction.SetResponseData(ref xmlstream);
				m_DisconnectRequestTransaction.SetResult(enumAsyncResult.RESULT_DTM_OK);
				m_DisconnectRequestTransaction.SetStatus(enumAsyncStatus.StatusDtmAccept);
				if (m_CDSBo != null)
				{
					m_CDSBo.OnDisconnectResponse(m_DisconnectRequestTransaction);
				}
				m_DisconnectRequestTransaction = null;
			}
		}
		
		internal void OnConnectResponse(string xmlstream)
		{
			if (m_ConnectRequestTransaction != null)
			{
				m_ConnectRequestTransaction.SetResponseData(ref xmlstream);
				m_ConnectRequestTransaction.SetResult(enumAsyncResult.RESULT_DTM_OK);
				m_ConnectRequestTransaction.SetStatus(enumAsyncStatus.StatusDtmAccept);
				if (m_CDSBo != null)
				{
					m_CDSBo.OnConnectResponse(m_ConnectRequestTransaction);
				}
				m_ConnectRequestTransaction = null;
			}
		}
		
		/// <summary>
		/// One upload at a time; true means the business object accepted it, and OnAsyncEvent later
		/// raises OnUploadFinished with the stored invoke id.
		/// </summary>
		internal bool UploadRequest(string invokeid)
		{
			bool ReturnValue = false;
			if (m_UploadAsyncState == null && m_CDSBo != null)
			{
				m_UploadAsyncState = new AsyncStatus(this);
				m_UploadInvokeId = invokeid;
				if (m_CDSBo.UploadRequest(m_UploadAsyncState) == 0)
				{
					ReturnValue = true;
				}
				else
				{
					m_UploadAsyncState.Dispose();
					m_UploadAsyncState = null;
				}
			}
			return ReturnValue;
		}
		
		
		/// <summary>
		/// Works like UploadRequest, but finishes with OnDownloadFinished.
		/// </summary>
		internal bool DownloadRequest(string invokeid)
		{
			bool ReturnValue = false;
			if (m_DownloadAsyncState == null && m_CDSBo != null)
			{
				m_DownloadAsyncState = new AsyncStatus(this);
				m_DownloadInvokeId = invokeid;
				if (m_CDSBo.DownloadRequest(m_DownloadAsyncState) == 0)
				{
					ReturnValue = true;
				}
				else
				{
					m_DownloadAsyncState.Dispose();
					m_DownloadAsyncState = null;
				}
			}
			return ReturnValue;
		}

		#region ICDSBOWrapper Members
		/// <summary>
		/// The transaction is stored before CommModule.ConnectRequest so that OnConnectResponse can
		/// find it, and is cleared again if sending fails. Returns 0 on success and -1 otherwise;
		/// CommModule.XMLConverter must be an RK512XmlConverter or the casts throw.
		/// </summary>
		int ICDSBOWrapper.ConnectRequest(ICommTransaction aCommTransaction, ref string aProtocollID)
		{
			int ReturnValue = -1;
			Tracer.TraceIn();
			bool success = false;
			string xmlstream;
			
			m_ConnectRequestTransaction = aCommTransaction;

			aCommTransaction.GetRequestData(out xmlstream);
			((RK512XmlConverter)CommModule.XMLConverter).ConnectRequestXml = xmlstream;
			((RK512XmlConverter)CommModule.XMLConverter).SetProtocolId(aProtocollID);
			success = CommModule.ConnectRequest();
			if (!success)
			{
				m_ConnectRequestTransaction = null;
			}
			else
			{
				ReturnValue = 0;
			}
			Tracer.TraceOut();
			return ReturnValue;
		}

		/// <summary>
		/// Works like ConnectRequest for disconnection, without a protocol id; 0 on success and -1
		/// otherwise.
		/// </summary>
		int ICDSBOWrapper.DisconnectRequest(ICommTransaction aCommTransaction)
		{
			int ReturnValue = -1;
			Tracer.TraceIn();
			bool success = false;
			string xmlstream;
			
			m_DisconnectRequestTransaction = aCommTransaction;

			aCommTransaction.GetRequestData(out xmlstream);
			((RK512XmlConverter)CommModule.XMLConverter).DisconnectRequestXml = xmlstream;
			success = CommModule.DisconnectRequest();
			if (!success)
			{
				m_DisconnectRequestTransaction = null;
			}
			else
			{
				ReturnValue = 0;
			}
			Tracer.TraceOut();
			return ReturnValue;
		}

		/// <summary>
		/// The new AsyncStatus is not stored in any field, so OnAsyncEvent matches none of its
		/// pending requests to it and takes no action on its completion.
		/// </summary>
		void ICDSBOWrapper.GetAsyncEvent(out object vAsyncStatus)
		{
			vAsyncStatus = new AsyncStatus(this);
		}

		void ICDSBOWrapper.GetBusinessObject(out object CDSBusinessObject)
		{
			DebugOutput("ICDSBOWrapper.GetBusinessObject Enter");
			CDSBusinessObject = m_CDSBo;
			DebugOutput("ICDSBOWrapper.GetBusinessObject Exit");
		}

        /// <summary>
        /// Re-entry guard: a call made while RecalculateFunctions is running is dropped, and the
        /// finally block resets the flag even after an exception.
        /// </summary>
        void ICDSBOWrapper.OnFunctionsChanged()
		{
			Tracer.TraceIn();
			if (!_inOnFunctionsChanged)
			{
				_inOnFunctionsChanged = true;
				try
				{
					RecalculateFunctions(true);
				}
				finally
				{
					_inOnFunctionsChanged = false;
				}
			}
			Tracer.TraceOut();
        }

		/// <summary>
		/// The answer returns through OnTransactionResponse with the same CDSTransactionInfo; 0
		/// means CommModule accepted the request and -1 means it did not.
		/// </summary>
		int ICDSBOWrapper.TransactionRequest(ICommTransaction aCommTransaction)
		{
			int ReturnValue = -1;
			Tracer.TraceIn();
			bool success = false;
			
			CDSTransactionInfo info = new CDSTransactionInfo(aCommTransaction);
			
			success = CommModule.TransactionRequest(info);
			if (success)
			{
				ReturnValue = 0;
			}
			Tracer.TraceOut();
			return ReturnValue;
		}

		void ICDSBOWrapper.CloseActiveX(ref string aInvokeID)
		{
			Tracer.TraceIn();
			ActiveX.CloseActiveXRequest(aInvokeID);
			Tracer.TraceOut();
		}

		void ICDSBOWrapper.ErrorMessage(ref string aMessage)
		{
			Tracer.TraceIn();
			Events.OnErrorMessage(aMessage);
			Tracer.TraceOut();
		}

		void ICDSBOWrapper.OpenActiveX(ref string aFunctionID)
		{
			Tracer.TraceIn();
			string sErrorMessage = "";
			// aFunctionID must be decimal text; Convert.ToInt32 throws FormatException otherwise,
			// and the error message from OpenActiveXRequest is not used.
			ActiveX.OpenActiveXRequest(Convert.ToInt32(aFunctionID), ref sErrorMessage);
			Tracer.TraceOut();
		}

		void ICDSBOWrapper.GetDeviceBO(ref string systemtag, out object DeviceBO)
		{
			// On success the DTM for systemtag stays held and the caller must pair it with
			// ReleaseDeviceBO. Each failure after the DTM was obtained releases it before
			// returning, and DeviceBO is null.
			DeviceBO = null;
			DebugOutput("ICDSBOWrapper.GetDeviceBO Enter Systemtag:" + systemtag);
			Tracer.TraceIn();
			
			object DeviceDTM = GetDtmForSystemTag(systemtag);
			if (DeviceDTM == null)
			{
				// FDT does not release, so no ReleaseDtmForChannel has to be called
				DebugOutput("ICDSBOWrapper.GetDeviceBO Exit (dtm == null) Systemtag:" + systemtag);
				return;
			}

			ICDSDtmDataProvider dataProvider = DeviceDTM as ICDSDtmDataProvider;
			if (dataProvider == null)
			{
				Topology.ReleaseDtmForSystemTag(systemtag);
				DebugOutput("ICDSBOWrapper.GetDeviceBO Exit (dataprovider == null) Systemtag:" + systemtag);
				return;
			}

			DeviceBO = dataProvider.CDSBusinessObject;
			if (DeviceBO == null)
			{
				Topology.ReleaseDtmForSystemTag(systemtag);
				DebugOutput("ICDSBOWrapper.GetDeviceBO Exit (DeviceBO == null) Systemtag:" + systemtag);
				return;
			}
			
			Tracer.TraceOut();
			DebugOutput("ICDSBOWrapper.GetDeviceBO Exit Systemtag:" + systemtag);
		}

		void ICDSBOWrapper.ReleaseDeviceBO(ref string systemtag)
		{
			Tracer.TraceIn();
			Topology.ReleaseDtmForSystemTag(systemtag);
			Tracer.TraceOut();
		}

		void ICDSBOWrapper.GetParentDeviceSystemTag(out string ParentDeviceSystemTag)
		{
			// Returns "" when this DTM has no parent; the child list the topology returns is not
			// used.
			ParentDeviceSystemTag = "";
			DebugOutput("ICDSBOWrapper.GetParentDeviceSystemTag Enter");
			Tracer.TraceIn();
			
			string		ParentSystemTag = "";
			string[]	ChildSystemTags = null;
			
			Topology.GetParentNodes(SystemTag, ref ParentSystemTag, ref ChildSystemTags);

			ParentDeviceSystemTag = ParentSystemTag;
			Tracer.TraceOut();
			DebugOutput("ICDSBOWrapper.GetParentDeviceSystemTag Exit: " + ParentDeviceSystemTag);
		}
		
		void ICDSBOWrapper.GetSDLDeviceType(ref string systemtag, ref string devicetype)
		{
			// Reads the CDSCommunicationParentType string variable from the FDT parameters of the
			// DTM at systemtag; a missing DTM or variable leaves "".
			devicetype = "";
			Tracer.TraceIn();
			
			string		ParameterData = "";
			IDtm		ParentDtm = null;
			IDtmParameter ParentDtmParameter = null;

			ParentDtm = GetDtmForSystemTag(systemtag);
			ParentDtmParameter = ParentDtm as IDtmParameter;
			if (ParentDtmParameter != null)
			{
				ParameterData = ParentDtmParameter.GetParameters("FDT");
			}
			if (ParentDtm != null)
			{
				Topology.ReleaseDtmForSystemTag(systemtag);
			}

			if (ParameterData != "")
			{
				XmlDocument		XMLDoc = null;
				XmlNamespaceManager nsmgr = null;
				XmlAttribute     XMLAttr = null;
                        
				XMLDoc = new XmlDocument();
				XMLDoc.LoadXml(ParameterData);
				
				nsmgr = new XmlNamespaceManager(XMLDoc.NameTable);
				BaseFunctions.InitializeXMLNSManager(ref nsmgr, XMLDoc.DocumentElement, "x");
				XMLAttr = XMLDoc.SelectSingleNode(CXPATH_DTM_VARIABLE_STRING.Replace("%s", "CDSCommunicationParentType"), nsmgr) as XmlAttribute;
				if (XMLAttr != null)
				{
					devicetype = XMLAttr.Value;
				}
			}

			Tracer.TraceOut();
		}
		
		int ICDSBOWrapper.GetBusAddress(ref string systemtag, ref int busAddress)
		{
			// Returns 0 only when slaveAddress parses as an Int32: "12" gives busAddress 12 and 0,
			// while "", "abc" or a missing element gives -1 with busAddress 0.
			int ReturnValue = -1;
			busAddress = 0;
			Tracer.TraceIn();
			
			string		ParameterData = "";
			IDtm		ParentDtm = null;
			IDtmParameter ParentDtmParameter = null;

			ParentDtm = GetDtmForSystemTag(systemtag);
			ParentDtmParameter = ParentDtm as IDtmParameter;
			if (ParentDtmParameter != null)
			{
				ParameterData = ParentDtmParameter.GetParameters("FDT");
			}
			if (ParentDtm != null)
			{
				Topology.ReleaseDtmForSystemTag(systemtag);
			}
		
			if (ParameterData != "")
			{
				XmlDocument		XMLDoc = null;
				XmlNamespaceManager nsmgr = null;
				XmlElement		ChildElement = null;
			
				XMLDoc = new XmlDocument();
				XMLDoc.LoadXml(ParameterData);
			
				nsmgr = new XmlNamespaceManager(XMLDoc.NameTable);
				BaseFunctions.InitializeXMLNSManager(ref nsmgr, XMLDoc.DocumentElement, "x");
				ChildElement = XMLDoc.SelectSingleNode(CXPATH_DTM_SLAVEADDRESS, nsmgr) as XmlElement;
                if (ChildElement != null)
                {
				    if (ChildElement.HasAttribute(CATTR_SLAVEADDRESS))
				    {
					    string sBusAddress = ChildElement.Attributes[CATTR_SLAVEADDRESS].Value;
					    if (sBusAddress != "")
					    {
						    try
						    {
							    busAddress = Convert.ToInt32(sBusAddress);
							    ReturnValue = 0;
						    }
						    catch
						    {
						    }
					    }
				    }
                }
			}

			Tracer.TraceOut();
			return ReturnValue;
		}
		
		void ICDSBOWrapper.GetParentEFIChannelName(ref string parentEFIChannelName)
		{
			parentEFIChannelName = "";
			DebugOutput("ICDSBOWrapper.GetParentEFIChannelName Enter");
			Tracer.TraceIn();
			
			parentEFIChannelName = GetParentChannel();

			Tracer.TraceOut();
			DebugOutput("ICDSBOWrapper.GetParentEFIChannelName Exit parentEFIChannelName=" + parentEFIChannelName);
		}
		
		void ICDSBOWrapper.OnParameterChanged()
		{
			Tracer.TraceIn();
			OnParameterChanged(true);
			Tracer.TraceOut();
		}

		/// <summary>
		/// The ref arguments are copied to locals because a lambda cannot capture ref parameters.
		/// Send blocks until CoreCreateChild has finished, and the return value is always 0.
		/// </summary>
		int ICDSBOWrapper.CreateChild(ref string ChannelName, ref string devicetype, ref string InitialParams)
		{
            int Result = 0;

		    string channelName = ChannelName;
            string deviceType = devicetype;
            string initialParams = InitialParams;
			
			// switch thread context
			_syncContext.Send(_ => CoreCreateChild(channelName, deviceType, initialParams), null);
			
			return Result;
		}

        /// <summary>
        /// Creates a child only when the channel is known and GetDevInfoStr finds the device type.
        /// The channel's scan data is set to InitialParams, or null when empty, only for the
        /// duration of Topology.CreateChild; the child path is "SystemTag/ChannelName", e.g.
        /// "Dev1/Ch".
        /// </summary>
        private void CoreCreateChild(string ChannelName, string devicetype, string InitialParams)
        {
            Tracer.TraceIn();
            ChannelDescriptor channelDescriptor = GetChannelDescription(ChannelName);
			if (channelDescriptor != null)
			{
				string devinfo = GetDevInfoStr(devicetype);
				if (!string.IsNullOrEmpty(devinfo))
				{
                    DTMChannel channel = Channel(ChannelName) as DTMChannel;
                    if( channel != null)
                    {
                        if (!string.IsNullOrEmpty(InitialParams))
                        {
                            channel.SetScanData(InitialParams);
                        }
                        else
                        {
                            channel.SetScanData(null);
                        }
                    }
					Topology.CreateChild(devinfo, SystemTag + "/" + channelDescriptor.ChannelName);
                    if( channel != null)
                        channel.SetScanData(null);
				}
			}
			Tracer.TraceOut();
		}
		
		/// <summary>
		/// Returns the number of children and joins their tags with ';': children "A" and "B" give
		/// "A;B" and 2, and none gives "" and 0.
		/// </summary>
		int ICDSBOWrapper.GetChildSystemtags(ref string aChannel, out string vChilds)
		{
			DebugOutput("ICDSBOWrapper.GetChildSystemtags Enter Channel:" + aChannel);
			int DeviceCount = 0;
			vChilds = "";
			Tracer.TraceIn();
		
			string[]		ChildSystemTags = null;
			Topology.GetChildNodes(SystemTag, SystemTag + "/" + aChannel, ref ChildSystemTags);

			if (ChildSystemTags != null)
			{
				DeviceCount = ChildSystemTags.Length;
				for (int i = 0; i < ChildSystemTags.Length; i++)
				{
					if (vChilds != "")
					{
						vChilds = vChilds + ";";
					}
					vChilds = vChilds + ChildSystemTags[i];
				}
			}
			Tracer.TraceOut();
			DebugOutput("ICDSBOWrapper.GetChildSystemtags Exit Channel:" + aChannel + " Children:" + vChilds);
			return DeviceCount;
		}
		
		/// <summary>
		/// Returns the fdt:tag of the child's DtmDevice, the same attribute
		/// HandleIDtmParameter_SetParameters stores into PARNAME; "" when it is missing.
		/// </summary>
		void ICDSBOWrapper.GetDeviceTag(ref string aSystemTag, out string vDeviceTag)
		{
			DebugOutput("ICDSBOWrapper.GetDeviceTag Enter Systemtag:" + aSystemTag);
			vDeviceTag = "";
			Tracer.TraceIn();
		
			string		ParameterData = "";
			IDtm		ChildDtm = null;
			IDtmParameter ChildDtmParameter = null;

			ChildDtm = GetDtmForSystemTag(aSystemTag);
			ChildDtmParameter = ChildDtm as IDtmParameter;
			if (ChildDtmParameter != null)
			{
				ParameterData = ChildDtmParameter.GetParameters("FDT");
			}
			if (ChildDtm != null)
			{
				Topology.ReleaseDtmForSystemTag(aSystemTag);
			}

			if (ParameterData != "")
			{
				XmlDocument		XMLDoc = null;
				XmlNamespaceManager nsmgr = null;
				XmlElement		ChildElement = null;
			
				XMLDoc = new XmlDocument();
				XMLDoc.LoadXml(ParameterData);
			
				nsmgr = new XmlNamespaceManager(XMLDoc.NameTable);
				BaseFunctions.InitializeXMLNSManager(ref nsmgr, XMLDoc.DocumentElement, "x");
				ChildElement = XMLDoc.SelectSingleNode(CXPATH_DTM_DEVICE, nsmgr) as XmlElement;
                if (ChildElement != null)
                {
				    if (ChildElement.HasAttribute(CATTR_DEVICETAG))
				    {
					    vDeviceTag = ChildElement.Attributes[CATTR_DEVICETAG].Value;
				    }
                }
			}
			Tracer.TraceOut();
			DebugOutput("ICDSBOWrapper.GetDeviceTag Exit Systemtag:" + aSystemTag + " vDeviceTag:" + vDeviceTag);
		}

		/// <summary>
		/// Always returns 0; a missing DTM or variable is only visible as an empty vValue.
		/// </summary>
		int ICDSBOWrapper.GetParameter(string aSystemTag, string aParameterName, out string vValue)
		{
			int ReturnValue = 0;
			vValue = "";
			Tracer.TraceIn();
		
			string		ParameterData = "";
			IDtm		ChildDtm = null;
			IDtmParameter ChildDtmParameter = null;

			ChildDtm = GetDtmForSystemTag(aSystemTag);
			ChildDtmParameter = ChildDtm as IDtmParameter;
			if (ChildDtmParameter != null)
			{
				ParameterData = ChildDtmParameter.GetParameters("FDT");
			}
			if (ChildDtm != null)
			{
				Topology.ReleaseDtmForSystemTag(aSystemTag);
			}

			if (ParameterData != "")
			{
				XmlDocument		XMLDoc = null;
				XmlNamespaceManager nsmgr = null;
                XmlAttribute     XMLAttr = null;
			
				XMLDoc = new XmlDocument();
				XMLDoc.LoadXml(ParameterData);
			
				nsmgr = new XmlNamespaceManager(XMLDoc.NameTable);
				BaseFunctions.InitializeXMLNSManager(ref nsmgr, XMLDoc.DocumentElement, "x");
                XMLAttr = XMLDoc.SelectSingleNode(CXPATH_DTM_VARIABLE_STRING.Replace("%s", aParameterName), nsmgr) as XmlAttribute;
				if (XMLAttr != null)
				{
					vValue = XMLAttr.Value;
				}
			}
			Tracer.TraceOut();
			return ReturnValue;
		}

		/// <summary>
		/// Tells an ICDSTopology parent that this DTM finished loading, giving the path
		/// "parentTag/channel" with the channel from GetParentChannel; without a parent nothing
		/// happens.
		/// </summary>
		void ICDSBOWrapper.AfterLoad()
		{
			string parentsystemtag = "";
			string[] childsystemtags = null;

			DebugOutput("ICDSBOWrapper.AfterLoad Enter");

			Topology.GetParentNodes(this.SystemTag, ref parentsystemtag, ref childsystemtags);
			if (!string.IsNullOrEmpty(parentsystemtag))
			{
				IDtm parent = GetDtmForSystemTag(parentsystemtag);
				if (parent != null)
				{
					Topology.ReleaseDtmForSystemTag(parentsystemtag);
					ICDSTopology parenttopology = parent as ICDSTopology;
					if (parenttopology != null)
					{
						parenttopology.OnAfterLoaded(parentsystemtag + "/" + GetParentChannel(), SystemTag);
					}
				}
			}
			DebugOutput("ICDSBOWrapper.AfterLoad Exit");
		}
		#endregion

		#region IAsyncStatusCallback Members
		/// <summary>
		/// Only the accept, deny and not-supported statuses finish a request; any other status is
		/// ignored. The state is matched by reference against the pending fields, and the field is
		/// cleared before the event is raised, so a handler can start a new request. Only deny
		/// counts as failure; not-supported reports success.
		/// </summary>
		void IAsyncStatusCallback.OnAsyncEvent(FDTCDSModuleWrapperInterface.IAsyncStatus state)
		{
			Tracer.TraceIn();
			bool success = false;
			switch (state.GetStatus())
			{
				case enumAsyncStatus.StatusDtmAccept:
				case enumAsyncStatus.StatusDtmDeny:
				case enumAsyncStatus.StatusDtmNotSupported:
					if (state == m_ReleaseAsyncState)
					{
						m_ReleaseAsyncState.Dispose();
						m_ReleaseAsyncState = null;
                        
                        OnPreparedToRelease();
					}
					else if (state == m_UploadAsyncState)
					{
						success = state.GetStatus() != enumAsyncStatus.StatusDtmDeny;	
						
						m_UploadAsyncState.Dispose();
						m_UploadAsyncState = null;
						
						Events.OnUploadFinished(m_UploadInvokeId, success);
					}
					else if (state == m_DownloadAsyncState)
					{
						success = state.GetStatus() != enumAsyncStatus.StatusDtmDeny;	
						
						m_DownloadAsyncState.Dispose();
						m_DownloadAsyncState = null;
						
						Events.OnDownloadFinished(m_DownloadInvokeId, success);
					}
					else if (state == m_FunctionAsyncState)
					{
						success = state.GetStatus() != enumAsyncStatus.StatusDtmDeny;	
						
						m_FunctionAsyncState.Dispose();
						m_FunctionAsyncState = null;
						
						Events.OnInvokedFunctionFinished(m_FunctionInvokeId, success);
					}
					else if (state == m_ReleaseCommunicationAsyncState)
					{
						m_ReleaseCommunicationAsyncState.Dispose();
						m_ReleaseCommunicationAsyncState = null;
						base.HandleIDtm_PrepareToReleaseCommunication();
					}
					break;
			}
			Tracer.TraceOut();
		}

		/// <summary>
		/// Marshalled to the captured context; progress is cast to short, so values above 32767
		/// wrap in the default unchecked context.
		/// </summary>
		void IAsyncStatusCallback.OnProgress(int progress, string text, bool visible)
		{
			Tracer.TraceIn();
            _syncContext.Send(_ => Events.OnProgress(text, (short)progress, visible), null);
			Tracer.TraceOut();
		}
		#endregion

        #region ICDSDtmDataProvider Members

        /// <summary>
        /// Lets another DTM in the same process reach this DTM's business object, as GetDeviceBO
        /// does.
        /// </summary>
        ICDSBusinessObject ICDSDtmDataProvider.CDSBusinessObject
        {
            get
            {
                DebugOutput("ICDSDtmDataProvider.CDSBusinessObject " + m_CDSBo);
                return m_CDSBo;
            }
        }
        #endregion 

        private bool IsRunningUnderStandardFrame
        {
            get { return _isRunningUnderStandardFrame; }
        }


        #region ICDSTopology Members
        /// <summary>
        /// A child is allowed only if both the business object and the factory agree; &amp; does
        /// not short-circuit, so the factory is asked even after a refusal and sees any change the
        /// first call made to fdtname.
        /// </summary>
        bool ICDSTopologyInfo.AddChildPossible(string fdtname)
		{
			bool res = false;
			Tracer.TraceIn();

			if (m_CDSBo != null)
			{
				res = m_CDSBo.AddChildPossible(ref fdtname) & _cdsFactory.AddChildPossible(ref fdtname, m_CDSBo);
			}
			
			Tracer.TraceOut();

			return res;
        }
		
		/// <summary>
		/// Passes the notice up one level with the path widened by this DTM's place: parent "P",
		/// this DTM on channel "C" and channelpath "D/E" give the parent "P/C/D/E". Repeated by
		/// each ICDSTopology ancestor, the full path reaches the top.
		/// </summary>
		void ICDSTopology.OnAddChild(string channelpath, string childsystemtag)
		{
			Tracer.TraceIn();

			string mysystemtag = "";
			string[] children = null;

			Topology.GetParentNodes(SystemTag, ref mysystemtag, ref children);
			if (mysystemtag != "")
			{
				IDtm parent = GetDtmForSystemTag(mysystemtag);
				if (parent != null)
				{
					ICDSTopology parenttopology = parent as ICDSTopology;
					if (parenttopology != null)
					{
						parenttopology.OnAddChild(mysystemtag + "/" + GetParentChannel() + "/" + channelpath, childsystemtag);
					}
					Topology.ReleaseDtmForSystemTag(mysystemtag);
				}
			}

			Tracer.TraceOut();
		}
      
        /// <summary>
        /// Same upward forwarding as OnAddChild, for a removed child.
        /// </summary>
        void ICDSTopology.OnRemoveChild(string channelpath, string childsystemtag)
		{
			Tracer.TraceIn();
			
			string mysystemtag = "";
			string[] children = null;
			
			Topology.GetParentNodes(SystemTag, ref mysystemtag, ref children);
			if (mysystemtag != "")
			{
				IDtm parent = GetDtmForSystemTag(mysystemtag);
				if (parent != null)
				{
					ICDSTopology parenttopology = parent as ICDSTopology;
					if (parenttopology != null)
					{
						parenttopology.OnRemoveChild(mysystemtag + "/" + GetParentChannel() + "/" + channelpath, childsystemtag);
					}
					Topology.ReleaseDtmForSystemTag(mysystemtag);
				}
			}
			
			Tracer.TraceOut();
        }
      
        void ICDSTopology.OnAfterLoaded(string channelpath, string childsystemtag)
        {
            // emty - child devices are informed through BOWrapper::AfterLoad
        }
      
        #endregion

        #region ICdsParameters

        /// <summary>
        /// runs a request on the business objects
        /// </summary>
        /// <param name="parameterName">
        /// <c>OnlineSummaryXml</c><c>OnlineSummaryHtml</c> - Retrieves the online summary of the bus devices<para/>
        /// <c>OnlineSummaryContainsErrors</c> - Retrieves if the Summary contains Errors or not<para/>
        /// <c>CDSDocumentation</c> - Returns a documentation list for all CDS business objects in xml format<para/>
        /// The parameter is passed on to the business object, but may be modified!
        /// </param>
        /// <returns>Xml-String with content according to request</returns>
        string ICdsParameters.GetParameter(string parameterName)
        {
            // Returns "" without a business object. The three summary names go to
            // GetOnlineSummary, and for OnlineSummaryContainsErrors the bool is returned as "True"
            // or "False". Any unknown name is placed in result and replaced by what GetParameters
            // writes; every non-empty answer is trimmed.
            string result = string.Empty;

            if (m_CDSBo != null)
            {
                switch (parameterName)
                {
                    case "OnlineSummaryContainsErrors":
                    case "OnlineSummaryXml":
                    case "OnlineSummaryHtml":
                        {
                        bool msgContainsErrors;
                        m_CDSBo.GetOnlineSummary(ref parameterName, out result, out msgContainsErrors);
                        // parameterName is passed by ref, so this check sees the name as the
                        // business object left it.
                        if (parameterName == "OnlineSummaryContainsErrors")
                            result = msgContainsErrors.ToString(CultureInfo.InvariantCulture);
                        }
                        break;
                    case "GetMonitoringData":
                        m_CDSBo.GetMonitoringData(ref parameterName, out result);
                        break;
                    case "CDSDocumentation":
                        m_CDSBo.GetDocumentation(ref result);
                        break;
                    default:
                        result = parameterName;
                        m_CDSBo.GetParameters(ref result);
                        break;
                }
                if (!string.IsNullOrEmpty(result))
                {
                    result = result.Trim();
                }
            }

            return result;
        }

        #endregion

        #region helper support functions
        /// <summary>
        /// Runs the topology lookup on the captured context; Send blocks, so result is set by the
        /// time it is returned. Each non-null result must be paired with
        /// Topology.ReleaseDtmForSystemTag, as the callers do.
        /// </summary>
        private IDtm GetDtmForSystemTag(String systemTag)
        {
            IDtm result = null;
            _syncContext.Send(_ => result = Topology.GetDtmForSystemTag(systemTag), null);
            return result;
        }
 
        /// <summary>
        /// Static, so the guard in OnFunctionsChanged is shared by all instances in the process,
        /// not kept per DTM.
        /// </summary>
        private static bool _inOnFunctionsChanged;

        /// <summary>
        /// Has an empty body, so every DebugOutput call in this class has no effect.
        /// </summary>
        private void DebugOutput(string message)
        {
        }
        #endregion

    }	// End of class ModDtmMain
}	// End of namespace
