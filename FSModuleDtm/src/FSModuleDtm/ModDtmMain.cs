using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CWBaseDefinitions;
using CyleNor;
using DTMCommon;
using SolsaTra.V1.Dtm;
using FSModuleManager;
using Jigfdt.Fdt100;
using Microsoft.Win32;
using Norvatec.SyteVo.Misc.UIControls;
using IFdtCatalogInfo = SolsaTra.V1.Module.FdtCatalog.IFdtCatalogInfo;
using IFdtCatalogBusCategory = SolsaTra.V1.Module.FdtCatalog.IFdtCatalogBusCategory;
using CommunicationType = SolsaTra.V1.Module.FdtCatalog.CommunicationType;
using IStationFdtFunctions = SolsaTra.V1.Station.Fdt.FdtFunctions.IStationFdtFunctions;
using DirectoryModuleTypeFilter = SolsaTra.V1.Implementations.ModuleManager.DirectoryModuleTypeFilter;
using DirectoryRegistrationStrategy = SolsaTra.V1.Implementations.ModuleManager.DirectoryRegistrationStrategy;

namespace FSModuleDtm
{
	#region DTM factory class

	/// <summary> This class contains the complete implementation of a DTM. </summary>
	[ComVisible(true)]
	[ProgId("QuaviTia.ModDtmMain")]
	[Guid("DB9DB1E4-5A2B-45c7-9CB7-EFF903F11BDF")]
	public sealed class ModDtmMain : CWDeviceDTM, IDisposable, IServiceProvider
	{
		private DTMComm m_Communication;
		private DTMBO m_BO;
		private int m_LanguageId;

		private bool m_Disposed;
		private ArrayList m_BusCategoryArray;
		private IStationFdtFunctions _parentFdtFunctions;
		private IFdtCatalogInfo _fdtCatalogInfo;

		internal ArrayList BusCategoryArray
		{
			get
			{
				if (m_BusCategoryArray == null)
				{
					InitializeFdtCatalogInfo();

					m_BusCategoryArray = new ArrayList();

					if (_fdtCatalogInfo != null)
					{
						foreach (IFdtCatalogBusCategory busCategory in _fdtCatalogInfo.BusCategories)
						{
							COMMTYPE commTyp;

							switch (busCategory.CommunicationType)
							{
								case CommunicationType.Required:
									commTyp = COMMTYPE.REQUIRED;
									break;
								case CommunicationType.Supported:
									commTyp = COMMTYPE.SUPPORTED;
									break;
								default: // CommunicationType.ComTyp_Undefined:
									commTyp = COMMTYPE.BOTH;
									break;
							}

							var bus = new BusCategory(busCategory.Guid, busCategory.Name, commTyp);
							m_BusCategoryArray.Add(bus);
						}
					}
				}

				return m_BusCategoryArray;
			}
		}

		void InitializeFdtCatalogInfo()
		{
			if (_fdtCatalogInfo == null)
			{
				var catalogInfos = LoadFdtCatalog();
				if (catalogInfos != null)
				{
					foreach (var catalogInfo in catalogInfos)
					{
						if (catalogInfo.FdtName == this.DtmDeviceName)
						{
							_fdtCatalogInfo = catalogInfo;
							break;
						}
					}
				}
			}
		}

		#region Properties

		private string DtmVersion
		{
			get
			{
				Assembly asm = Assembly.GetExecutingAssembly();
				return asm.GetName().Version.ToString();
			}
		}

		private DateTime DtmDateTime
		{
			get
			{
				Assembly asm = Assembly.GetExecutingAssembly();
				try
				{
					FileInfo fi = new FileInfo(asm.Location);
					return fi.LastWriteTime;
				}
				catch (Exception)
				{
					return DTMConsts.CDEV_DATE;
				}
			}
		}

		private string TagName
		{
			get
			{
				if (this.BOModule != null)
				{
					return this.BOModule.GetObject(DATASET.DATASET_DEVICE, (int)VAR.Tagname).String;
				}
				return String.Empty;
			}
			set
			{
				this.BOModule.WriteValue(DATASET.DATASET_DEVICE, (int)VAR.Tagname, value);
			}
		}

		#endregion


		#region Construction/Destruction

		public ModDtmMain()
		{
			Tracer.TraceIn();

			this.Configuration.ExportMode = EXPORT.EXP_DEFAULT;
			m_Communication = new DTMComm();
			m_BO = new DTMBO();

			if (!this.InitializeComponents(m_Communication, m_BO))
			{
				MessageBox.Show("Environment could not be initialized!");
			}
			Tracer.TraceOut();
		}

		~ModDtmMain()
		{
			try
			{
				Dispose(false);
			}
			catch
			{
				// Don't throw exceptions in destructor
			}
		}

		public void Dispose()
		{
			if (!m_Disposed)
			{
				if (Dispose(true))
				{
					GC.SuppressFinalize(this);
				}

				m_Disposed = true;
			}
		}

		/// <summary>
		/// Releases the underlying unmanaged resources if any.
		/// </summary>
		/// <returns>
		/// True if the resource release succeded, false if not.
		/// Always true if we are not disposing.
		/// </returns>
		/// <param name="disposing">
		/// Are we actively disposing the object or are we destructing it?
		/// </param>
		private bool Dispose(bool disposing)
		{
			bool result = false;

			if (disposing)
			{
				try
				{
					m_Communication.Dispose();
					m_BO.Dispose();

					result = true;
				}
				catch (Exception e)
				{
					ExceptionHandler.Handle(Tracer, TRACE_MODULE.CW_EXTENDED, e);
				}
			}
			else
			{
				// We're in the finalizer. We cannot access other managed objects
				// Just let GC do it's work
				result = true;
			}

			if (result)
			{
				// Nullify the references to indicate that we are dead for sure
				m_Communication = null;
				m_BO = null;
				_fdtCatalogInfo = null;
			}

			return result;
		}

		private static void UpdateFdtCatalogUpdatesFlags()
		{
			using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\FDT\DTMCatalogUpdates"))
			{
				key.SetValue("ModificationComment", DateTime.Now.ToString(CultureInfo.InvariantCulture));
				key.SetValue("ModificationFlag", "DB9DB1E4-5A2B-45c7-9CB7-EFF903F11BDF");
			}
		}
		#endregion

		#region Component Factory Methods

		#region Register

		/// <summary>
		/// ActiveX / COM registration function.
		/// Registers the ActiveX class for administrative access.
		/// </summary>
		/// <param name="key">The registration key.</param>
		[ComRegisterFunction]
		public static void RegisterClass(string key)
		{
			try
			{
				RegisterClassCore();
			}
			catch (Exception genericError)
			{
				ExceptionHandler.Handle(null, TRACE_MODULE.CW_EXTENDED, genericError, "Error registering the Module DTM.");
				throw;
			}
		}

		private static void RegisterClassCore()
		{
			RegistryKey key = Registry.ClassesRoot.OpenSubKey(
				"CLSID\\{DB9DB1E4-5A2B-45c7-9CB7-EFF903F11BDF}\\Implemented Categories", true);
			try
			{
				if (key != null)
				{
					// DTMCategory
					key.CreateSubKey("{036D1490-387B-11D4-86E1-00E0987270B9}");
					// DTMIntegratedCategory
					key.CreateSubKey("{15E5ED7E-7D14-4E1C-9F83-C5C07730153F}");
				}
			}
			finally
			{
				if (key != null)
				{
					key.Close();
				}
			}

			UpdateFdtCatalogUpdatesFlags();

			// register module types
			try
			{
				ModuleManager.WriteTraceMessage += ExceptionHandler.Log;

				var strategy = new DirectoryRegistrationStrategy();
				strategy.Directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				strategy.SearchRecursive = true;
				ModuleManager.RegisterModuleTypes(strategy);
			}
			finally
			{
				ModuleManager.WriteTraceMessage -= ExceptionHandler.Log;
			}
		}

		/// <summary>
		/// ActiveX / COM registration function.
		/// Unregisters the ActiveX class for administrative access.
		/// </summary>
		/// <param name="key">The registartion key.</param>
		[ComUnregisterFunction]
		private static void UnregisterClass(string key)
		{
			try
			{
				UnregisterClassCore();
			}
			catch (Exception genericError)
			{
				ExceptionHandler.Handle(null, TRACE_MODULE.CW_EXTENDED, genericError, "Error unregistering the Module DTM.");
				throw;
			}
		}

		private static void UnregisterClassCore()
		{
			RegistryKey key = Registry.ClassesRoot.OpenSubKey(
				"CLSID\\{DB9DB1E4-5A2B-45c7-9CB7-EFF903F11BDF}\\Implemented Categories", true);
			try
			{
				if (key != null)
				{
					// DTMCategory
					key.DeleteSubKey("{036D1490-387B-11D4-86E1-00E0987270B9}", false);
					// DTMIntegratedCategory
					key.DeleteSubKey("{15E5ED7E-7D14-4E1C-9F83-C5C07730153F}", false);
				}
			}
			finally
			{
				if (key != null)
				{
					key.Close();
				}
			}

			UpdateFdtCatalogUpdatesFlags();

			try
			{
				ModuleManager.WriteTraceMessage += ExceptionHandler.Log;

				var strategy = new DirectoryRegistrationStrategy();
				strategy.Directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				strategy.SearchRecursive = true;
				ModuleManager.UnregisterModuleTypes(strategy);
			}
			finally
			{
				ModuleManager.WriteTraceMessage -= ExceptionHandler.Log;
			}
		}

		static IList<IFdtCatalogInfo> LoadFdtCatalog()
		{
			try
			{
				var filter = new DirectoryModuleTypeFilter();
				filter.Directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				filter.SearchRecursive = true;
				var moduleTypes = ModuleManager.GetModuleTypes(filter);

				var list = new List<IFdtCatalogInfo>();

				foreach (var moduleType in moduleTypes)
				{
					var catalogInfo = moduleType.FdtCatalogInfo as IFdtCatalogInfo;
					if (catalogInfo != null && !catalogInfo.IsHead)
					{
						list.Add(catalogInfo);
					}
				}

				return list;
			}
			catch (Exception genericError)
			{
				SolsaTra.V1.Implementations.Misc.Log.ModuleDtm.Error("Error loading the FDT catalog of the Module DTM.", genericError);
				return null;
			}
		}

		#endregion

		/// <summary> Here the component should release all allocated 
		/// resources and shut itself down.
		/// This method is called after a user has finished the work and wants closing this DTM.</summary>
		/// <returns> the result as successful or failed </returns>
		protected override bool ReleaseComponents()
		{
			Dispose();
			return base.ReleaseComponents();
		}

		/// <summary> Here the component should generate a list of all 
		/// parameter it works with, for condition checks or signal generation.</summary>
		/// <param name="ParameterInfo"> information about the DTM to which Field Device DTM is connected to </param>
		/// <returns> the result as successful or failed </returns>
		protected override bool CalculateParameters(ref CyleNor.ParameterInfo ParameterInfo)
		{
			bool result = false;

			Tracer.TraceIn();

			ParameterInfo.Initialize(this.DtmDeviceName, "Melvirix", DTMACCESS.DT_TBD, DtmVersion, DtmDateTime);

			ParameterInfo.AddLanguage(LANGUAGE_ID.LANGID_ENGLISH_US);
			ParameterInfo.AddLanguage(LANGUAGE_ID.LANGID_GERMAN);

			BusCategory buscat;
			ArrayList busArray = BusCategoryArray;
			if (busArray != null)
			{
				for (int ix = 0; ix < busArray.Count; ix++)
				{
					buscat = busArray[ix] as BusCategory;
					if (buscat != null)
					{
						ParameterInfo.AddBusCategory(buscat.BusGuid, buscat.BusName, buscat.CommType);
					}
				}
			}

			//device specific settings

			//Slave address
			ParameterInfo.SetAddress(Convert.ToString(m_Communication.BusAddress).PadLeft(1, '0'));
			//Initialize and add Tagname
			ParameterInfo.Tag = TagName;

			if (_fdtCatalogInfo != null)
			{
				ParameterInfo.SetIcon(_fdtCatalogInfo.Icon);
			}

			result = true;
			Tracer.TraceOut();

			return (result);
		}

		/// <summary> Here the component should generate a list of all 
		/// PC methods to perform an action on the business object.</summary>
		/// <param name="funcInfo"> list of all functions </param>
		/// <returns> the result as successful or failed </returns>
		protected override bool CalculateFunctions(ref FunctionInfo funcInfo)
		{
			bool result = true;

			// Before a parent station is reachable there are no functions; they are recalculated when its functions change.
			if (_parentFdtFunctions == null)
			{
				_parentFdtFunctions = GetStationService<IStationFdtFunctions>();
				if (_parentFdtFunctions != null)
				{
					_parentFdtFunctions.FdtFunctionsChanged += ParentFdtFunctions_FdtFunctionsChanged;
				}
			}

			if (_parentFdtFunctions != null)
			{
				foreach (var fdtFunction in _parentFdtFunctions.FdtFunctions)
				{
					if (fdtFunction.Label == "fdtConfiguration")
					{
						funcInfo.AddStandardFunction(APPLIDS.CONFIGURATION, string.Empty, string.Empty, fdtFunction.FunctionId, fdtFunction.Enabled ? STATUS.ENABLED : STATUS.NOT_AVAILABLE, string.Empty, string.Empty, DATASET.DATASET_DEVICE);
						break;
					}
				}
			}
			return result;
		}

		void ParentFdtFunctions_FdtFunctionsChanged(object sender, EventArgs e)
		{
			RecalculateFunctions(true);
		}

		/// <summary> Here the component mus check its license. This license check will be called the
		/// first time after the DTM is created. </summary>
		/// <param name="DtmDeviceName"> the profile used for signal generation </param>
		/// <returns> the result as successful or failed </returns>
		protected override bool CheckLicense(string DtmDeviceName)
		{
			bool result = false;
			Tracer.TraceIn();

			//special FDT license handling not supported in this basic version
			//not used here

			//This version of the engine is this component always licensed.
			result = true;

			Tracer.TraceOut();
			return (result);
		}

		/// <summary> Here the licensed component flag will be reinitialized. This license check will be called 
		/// when the DTM is deleted. </summary>
		protected override void UncheckLicense()
		{
			Tracer.TraceIn();

			//special FDT license handling not supported in this basic version
			//not used here

			Tracer.TraceOut();
		}

		Jigfdt.Fdt100.IDtm GetParentDtm()
		{
			string tag = GetParentDtmSystemTag();
			if (!string.IsNullOrEmpty(tag))
			{
				var dtm = this.Topology.GetDtmForSystemTag(tag);

				this.Topology.ReleaseDtmForSystemTag(tag);

				return dtm;
			}
			return null;
		}

		string GetParentDtmSystemTag()
		{
			string parentTag = string.Empty;
			string[] partnerNodeTags = null;
			if (this.Topology.GetParentNodes(this.SystemTag, ref parentTag, ref partnerNodeTags))
			{
				return parentTag;
			}
			return null;
		}

		T GetStationService<T>()
		{
			var serviceProvider = GetParentDtm() as System.IServiceProvider;
			if (serviceProvider != null)
			{
				var dtm = (serviceProvider).GetService(typeof(IHeadDtm)) as IHeadDtm;
				if (dtm != null && dtm.Station != null)
				{
					return dtm.Station.QueryFdtInterface<T>();
				}
			}
			return default(T);
		}

		#endregion

		#region IDtm abstract method implementation

		/// <summary> The Frame application call this method every time a display 
		/// language has to be changed. If Dtm support multiple languages 
		/// there is no need to reload the Dtm. Simply use new display 
		/// labels in the Dtm Ui.</summary>
		/// <returns> the result as successful or failed </returns>
		protected override bool HandleIDtm_SetLanguage(int languageId)
		{
			bool result = false;
			Tracer.TraceIn();

			result = base.HandleIDtm_SetLanguage(languageId);

			if (m_LanguageId == 0)
			{
				result = base.HandleIDtm_SetLanguage(languageId);
			}

			m_LanguageId = languageId;

			Tracer.TraceOut();

			return (result);
		}

		protected override bool HandleIDtm_PrepareToRelease()
		{
			if (_parentFdtFunctions != null)
			{
				_parentFdtFunctions.FdtFunctionsChanged -= ParentFdtFunctions_FdtFunctionsChanged;
				_parentFdtFunctions = null;
			}

			return base.HandleIDtm_PrepareToRelease();
		}

		/// <summary> This method is called by the Framework to show device specific configuration dialog to the user.
		/// Depending on the DTM this could be a modal or modeless dialog.
		/// Normally the dialog will be called by the DTMs implemenation by an Inherited CDTMBase_INOUT interface. 
		/// This interface is application specific and will not called here. </summary>
		/// <param name="userInfo"> empty string will be given by the framework </param>
		/// <returns> the result as successful or failed </returns>
		protected override bool HandleIDtm_Config(string userInfo)
		{
			UIContext.FixMessageLoopProblem();	
			return base.HandleIDtm_Config(userInfo);
		}

		#endregion

		#region IDtmInformation abstract method


		/// <summary> This method is called by the Framework after the component is loaded to provide 
		/// some basic GUI information needed to display the device. </summary>
		/// <param name="DtmInfo"> Structure containing the information needed </param>
		protected override void HandleIDtmInformation_GetInformation(ref InformationInfo DtmInfo)
		{
			Tracer.TraceIn();

			int cnt = 0;

			DtmInfo.Initialize("QuaviTia", "Melvirix", DTMACCESS.DT_TBD, DtmVersion, DtmDateTime);

			var catalogInfos = LoadFdtCatalog();
			if (catalogInfos != null)
			{
				foreach (var catalogInfo in catalogInfos)
				{
					if (!string.IsNullOrEmpty(catalogInfo.FdtName))
					{
						++cnt;

						var version = !string.IsNullOrEmpty(catalogInfo.Version) ? catalogInfo.Version : DtmVersion;
						DeviceTypeInfo deviceInfo = new DeviceTypeInfo(catalogInfo.FdtName, "Melvirix", "0", "0", "", DTMACCESS.DT_TBD, version, DtmDateTime);

						if (!string.IsNullOrEmpty(catalogInfo.Icon))
						{
							deviceInfo.SetIcon(catalogInfo.Icon);
						}

						if (catalogInfo.SupportedLanguages.Count > 0)
						{
							foreach (var language in catalogInfo.SupportedLanguages)
							{
								deviceInfo.AddLanguage(language.ToString());
							}
						}
						else
						{
							deviceInfo.AddLanguage(LANGUAGE_ID.LANGID_ENGLISH_US);
						}

						foreach (var busCategory in catalogInfo.BusCategories)
						{
							COMMTYPE commTyp;

							switch (busCategory.CommunicationType)
							{
								case CommunicationType.Required:
									commTyp = COMMTYPE.REQUIRED;
									break;
								case CommunicationType.Supported:
									commTyp = COMMTYPE.SUPPORTED;
									break;
								default: // CommunicationType.ComTyp_Undefined:
									commTyp = COMMTYPE.BOTH;
									break;
							}

							deviceInfo.AddBusCategory(busCategory.Guid, busCategory.Name, commTyp);
						}

						DtmInfo.AddDeviceType(deviceInfo);
					}
				}
			}

			if (cnt == 0)
			{
				//In this version only one DeviceType is supported.
				DeviceTypeInfo deviceInfo = new DeviceTypeInfo("", "Melvirix", "0", "0", "", DTMACCESS.DT_TBD, DtmVersion, DtmDateTime);

				//Specify the languages first .. this is very important
				deviceInfo.AddLanguage(LANGUAGE_ID.LANGID_ENGLISH_US);
				deviceInfo.AddLanguage(LANGUAGE_ID.LANGID_GERMAN);

				DtmInfo.AddDeviceType(deviceInfo);
			}

			Tracer.TraceOut();
		}

		#endregion

		#region IDtmParameter abstract method implementation


		/// <summary> The internal parameters of the DTM are updated with values from outside the DTM 
		/// (eg.  DTM database because of project change). </summary>
		/// <param name="parameterPath"> 
		/// Comma separated list of top level node names of the device FDT-XML datastructure. 
		/// A empty string is used to select all settings.
		/// e.g.: "TAGNAME,Device.Comparam"</param>
		/// <param name="FdtXmlDocument"> 
		/// <para>Complete FDT-XML (includes header and root node)</para>
		/// <para>UTF-16 Encoding</para>
		/// <para>external filereferences have to be resolved</para>
		/// </param>
		/// <returns> In case of an error, false must be returned. </returns>
		protected override bool HandleIDtmParameter_SetParameters(string parameterPath, string FdtXmlDocument)
		{
			bool result = false;

			Tracer.TraceIn();

			XmlSeeker xmlSeeker = new XmlSeeker(FdtXmlDocument);
			System.Xml.XmlNode xmlNode1;

			// store settings from project
			xmlNode1 = xmlSeeker.SelectSingleNode("//x:FDT/x:DtmDevice/x:BusInformation/x:SlaveAddress/@slaveAddress");
			if (xmlNode1 != null)
			{
				byte busAddress = (byte)Convert.ToInt16(xmlNode1.InnerXml.Trim(),10);
				m_BO.WriteValue(DATASET.DATASET_DEVICE, (int)VAR.Address, busAddress);
			}

			//Tagname
			xmlNode1 = xmlSeeker.SelectSingleNode("//x:FDT/x:DtmDevice/@fdt:tag");
			if (xmlNode1 != null)
			{
				TagName = xmlNode1.InnerText;
			}
			result = base.HandleIDtmParameter_SetParameters(parameterPath, FdtXmlDocument);

			Tracer.TraceOut();

			return (result);
		}

		#endregion

		protected override bool HandleIDtmActiveXInformation_GetActiveXProgId(string functionCall, int iFunctionId, ref string progId)
		{
			bool res = true;

			var parent = GetParentDtm() as IDtmActiveXInformation;
			if (parent != null)
			{
				progId = parent.GetActiveXProgId(functionCall);
			}
			else
			{
				res = false;
			}

			return res;
		}

		protected override bool HandleIDtmActiveXInformation_GetActiveXGuid(string functionCall, int iFunctionId, ref string guid)
		{
			bool res = true;

			var parent = GetParentDtm() as IDtmActiveXInformation;
			if (parent != null)
			{
				guid = parent.GetActiveXGuid(functionCall);
			}
			else
			{
				res = false;
			}
			return res;
		}

		public object GetService(Type serviceType)
		{
			var serviceProvider = GetParentDtm() as System.IServiceProvider;
			if (serviceProvider != null)
			{
				return serviceProvider.GetService(serviceType);
			}
			return null;
		}
	}
	#endregion
}
