/*
 * Implements a COM-visible device DTM that describes itself from FDT catalog info files found
 * under its own install directory and otherwise relies on its parent in the topology. Catalog
 * files are loaded through the module manager and filtered to non-head entries. The entry whose
 * name equals this DTM's device name supplies bus categories and an icon, which are cached for
 * parameter reports. Functions, ActiveX ids and services all come from the upstream DTM or its
 * head station, so they are empty or fail until a parent is connected. COM registration writes
 * category keys and a catalog-update flag, and registers the module types in the install
 * directory.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;
using System.Xml;
using CWBaseDefinitions;
using CyleNor;
using DTMCommon;
using SolsaTra.V1.Module.FdtCatalog;
using SolsaTra.V1.Station.Fdt.FdtFunctions;
using SolsaTra.V1.Dtm;
using SolsaTra.V1.Module;
using SolsaTra.V1.Implementations.ModuleManager;
using FSModuleManager;
using Jigfdt.Fdt100;

namespace FSModuleDtm
{
    /// <summary>
    /// Class ModDtmMain: handles the calls from the client.
    /// </summary>
	[ComVisible(true)]
	[ProgId("SPModuleDtm.ModDtmMain")]
	[Guid("1008A7FE-EAE0-4575-85F3-4B91CB712CDF")]
    public sealed class ModDtmMain : CWDeviceDTM, System.IDisposable, System.IServiceProvider
    {
        /// <summary>
        /// Communication subcomponent handed to the base through InitializeComponents; its
        /// BusAddress feeds the address in CalculateParameters. It is disposed and set to null by
        /// Dispose(true).
        /// </summary>
        private DTMComm m_Communication = null;
        /// <summary>
        /// Business-object subcomponent that receives the slave address and tag written by
        /// HandleIDtmParameter_SetParameters; disposed together with m_Communication.
        /// </summary>
        private DTMBO m_BO = null;
        /// <summary>
        /// Last language id passed to HandleIDtm_SetLanguage; 0 means no language has been set yet,
        /// which changes how that method behaves.
        /// </summary>
        private int m_LanguageId = 0;
        /// <summary>
        /// Lazy cache built once by BusCategoryArray. It becomes an empty list, not null, when no
        /// catalog info matched, so later reads neither reload the catalog nor pick up a later
        /// match.
        /// </summary>
        private ArrayList m_BusCategoryArray = null;
        /// <summary>
        /// Parent station's function service. It is kept so the FdtFunctionsChanged handler can be
        /// removed again in HandleIDtm_PrepareToRelease.
        /// </summary>
        private IStationFdtFunctions _parentFdtFunctions = null;
        /// <summary>
        /// Catalog entry whose FdtName equals DtmDeviceName. It stays null until found, and the
        /// lookup is repeated on each call while it is null.
        /// </summary>
        private IFdtCatalogInfo _fdtCatalogInfo = null;

        /// <summary>
        /// The bus categories of the DTM device type, taken from its FDT catalog info.
        /// </summary>
        internal ArrayList BusCategoryArray
        {
            get
            {
                // Built only on the first read; m_BusCategoryArray is assigned even when the
                // catalog lookup finds nothing.
                if (m_BusCategoryArray == null)
                {
                    InitializeFdtCatalogInfo();
                    m_BusCategoryArray = new ArrayList();

                    if (_fdtCatalogInfo != null)
                    {
                        foreach (IFdtCatalogBusCategory busCategory in _fdtCatalogInfo.BusCategories)
                        {
                            COMMTYPE commType;
                            // Maps the catalog communication type to the base library's COMMTYPE.
                            // Serial and Ethernet map directly, and any other type becomes OTHER.
                            switch (busCategory.CommunicationType)
                            {
                                case CommunicationType.Serial:
                                    commType = COMMTYPE.SERIAL;
                                    break;
                                case CommunicationType.Ethernet:
                                    commType = COMMTYPE.ETHERNET;
                                    break;
                                default:
                                    commType = COMMTYPE.OTHER;
                                    break;
                            }

                            BusCategory busCat = new BusCategory(busCategory.Guid, busCategory.Name, commType);
                            m_BusCategoryArray.Add(busCat);
                        }
                    }
                }
                return m_BusCategoryArray;
            }
        }

        /// <summary>
        /// Looks up the FDT catalog info that belongs to the device name of this DTM.
        /// </summary>
        private void InitializeFdtCatalogInfo()
        {
            // The lookup runs only while nothing has been found. A failed load (null list) or a
            // missing name match is therefore retried on the next call.
            if (_fdtCatalogInfo == null)
            {
                IList<IFdtCatalogInfo> catalogInfos = LoadFdtCatalog();
                if (catalogInfos != null)
                {
                    foreach (IFdtCatalogInfo catalogInfo in catalogInfos)
                    {
                        // Exact, case-sensitive comparison with the device name; when several
                        // entries share the name, the first one wins.
                        if (catalogInfo.FdtName == DtmDeviceName)
                        {
                            _fdtCatalogInfo = catalogInfo;
                            break;
                        }
                    }
                }
            }
        }

        public ModDtmMain()
        {
            Tracer.TraceIn();

            Configuration.ExportMode = EXPORT.NONE;

            // create the subcomponents
            m_Communication = new DTMComm();
            m_BO = new DTMBO();

            // Registers both subcomponents with the base DTM. On failure a message box is shown,
            // but construction still completes with the components assigned.
            if (InitializeComponents(m_Communication, m_BO) == false)
            {
                System.Windows.Forms.MessageBox.Show("Environment could not be initialized!");
            }

            Tracer.TraceOut();
        }

        ~ModDtmMain()
        {
            // The finalizer path only drops references without disposing subcomponents. Any
            // exception is swallowed, because an exception escaping a finalizer ends the process.
            try { Dispose(false); } catch { }
        }

        private bool m_Disposed = false;
        /// <summary>
        /// Hides the base Dispose. Finalization is suppressed only when subcomponent disposal
        /// succeeded, but the flag is set in both cases, so a second call does nothing.
        /// </summary>
        public new void Dispose()
        {
            if (m_Disposed == false)
            {
                if (Dispose(true))
                {
                    System.GC.SuppressFinalize(this);
                }

                m_Disposed = true;
            }
        }

        /// <summary>
        /// Returns whether the references may be cleared. With disposing, both subcomponents must
        /// dispose without throwing. Without it, they are only dropped, because other managed
        /// objects must not be touched during finalization.
        /// </summary>
        private bool Dispose(bool disposing)
        {
            bool returnValue = false;

            if (disposing)
            {
                try
                {
                    // If this call throws, m_BO is not disposed and returnValue stays false, so
                    // all three references are kept.
                    m_Communication.Dispose();
                    m_BO.Dispose();

                    returnValue = true;
                }
                catch (System.Exception ex)
                {
                    ExceptionHandler.Handle(Tracer, TRACE_MODULE.CWDEVICEDTM_CLASSLIB, ex);
                }
            }
            else
            {
                returnValue = true;
            }

            if (returnValue == true)
            {
                m_Communication = null;
                m_BO = null;
                _fdtCatalogInfo = null;
            }
            
            return returnValue;
        }

        private static void UpdateFdtCatalogUpdatesFlags()
        {
            // Creates the LocalMachine key if it is missing, which needs write access to HKLM. It
            // stores a culture-invariant timestamp and the same GUID as this class's Guid
            // attribute.
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SOFTWARE\\FDT\\DTMCatalogUpdates"))
            {
                key.SetValue("ModificationComment", DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
                key.SetValue("ModificationFlag", "1008A7FE-EAE0-4575-85F3-4B91CB712CDF");
            }
        }

        [System.Runtime.InteropServices.ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            // Runs during COM registration. Two implemented-category subkeys are added only if the
            // CLSID key already exists. Then the catalog change is flagged and module types are
            // registered recursively from the assembly's directory.
            using (Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("CLSID\\{1008A7FE-EAE0-4575-85F3-4B91CB712CDF}\\Implemented Categories", true))
            {
                if (k != null)
                {
                    k.CreateSubKey("{036D1490-387B-11D4-86E1-00E0987270B9}");
                    k.CreateSubKey("{15E5ED7E-7D14-4E1C-9F83-C5C07730153F}");
                }
            }

            UpdateFdtCatalogUpdatesFlags();

            // Registers all DTM catalog info files in the DTM install directory.
            DirectoryRegistrationStrategy strategy = new DirectoryRegistrationStrategy();
            strategy.Directory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            strategy.SearchRecursive = true;
            ModuleManager.RegisterModuleTypes(strategy);
        }

        [System.Runtime.InteropServices.ComUnregisterFunction]
        private static void UnregisterClass(string key)
        {
            // Mirrors RegisterClass. DeleteSubKey with false ignores subkeys that are already
            // missing, so unregistering twice does not throw at this step.
            using (Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("CLSID\\{1008A7FE-EAE0-4575-85F3-4B91CB712CDF}\\Implemented Categories", true))
            {
                if (k != null)
                {
                    k.DeleteSubKey("{036D1490-387B-11D4-86E1-00E0987270B9}", false);
                    k.DeleteSubKey("{15E5ED7E-7D14-4E1C-9F83-C5C07730153F}", false);
                }
            }

            UpdateFdtCatalogUpdatesFlags();

            // Unregisters all DTM catalog info files in the DTM install directory.
            DirectoryRegistrationStrategy strategy = new DirectoryRegistrationStrategy();
            strategy.Directory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            strategy.SearchRecursive = true;
            ModuleManager.UnregisterModuleTypes(strategy);
        }

        /// <summary>
        /// Loads FDT catalog information for the DTM from catalog info files in the DTM install directory.
        /// </summary>
        /// <returns>The FDT catalog info objects of the DTM.</returns>
        private static IList<IFdtCatalogInfo> LoadFdtCatalog()
        {
            // Any exception is logged and turned into null, so callers must read null as "catalog
            // could not be loaded" rather than as an empty list.
            try
            {
                DirectoryModuleTypeFilter filter = new DirectoryModuleTypeFilter();
                filter.Directory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                filter.SearchRecursive = true;

                // Load the FDT catalog data from the catalog info file.
                IList<IFdtModuleType> moduleTypes = ModuleManager.GetModuleTypes(filter);
                List<IFdtCatalogInfo> catalogInfo = new List<IFdtCatalogInfo>();
                foreach (IFdtModuleType moduleType in moduleTypes)
                {
                    IFdtCatalogInfo info = moduleType.FdtCatalogInfo as IFdtCatalogInfo;

                    // Skips module types whose catalog info is not an IFdtCatalogInfo, as well as
                    // head entries, leaving only device-level catalog infos.
                    if (info != null && !info.IsHead)
                    {
                        catalogInfo.Add(info);
                    }
                }
                // Returns a new list on every call; nothing is cached here, so each caller reloads
                // the files.
                return catalogInfo;
            }
            catch (Exception genericError)
            {
                SolsaTra.V1.Implementations.Misc.Log.ModuleDtm.Error("Error loading the FDT catalog of the Module DTM.", genericError);
                return null;
            }
        }

        protected override bool ReleaseComponents()
        {
            // Disposes this object first, so the subcomponents are already released and set to
            // null when base.ReleaseComponents runs.
            Dispose();
            return base.ReleaseComponents();
        }

        protected override bool CalculateParameters(ref ParameterInfo ParameterInfo)
        {
            bool returnValue = false;
            Tracer.TraceIn();

            // Uses the device name, fixed vendor and version strings, and catalog-info access,
            // then adds US English and German as languages.
            ParameterInfo.Initialize(DtmDeviceName, "Bribelia Electric GmbH", DTMACCESS.CATALOG_INFO, "1.1.0.12", DTMConsts.CDEV_DATE);
            ParameterInfo.AddLanguage(LANGUAGE_ID.ENGLISH_US);
            ParameterInfo.AddLanguage(LANGUAGE_ID.GERMAN);

            BusCategory busCat;
            // Reading the property triggers the lazy catalog lookup, which also sets
            // _fdtCatalogInfo for the icon below.
            ArrayList busCategoryArray = BusCategoryArray;

            if (busCategoryArray != null)
            {
                for (int i = 0; i < busCategoryArray.Count; i++)
                {
                    busCat = busCategoryArray[i] as BusCategory;
                    if (busCat != null)
                    {
                        ParameterInfo.AddBusCategory(busCat.BusGuid, busCat.BusName, busCat.CommType);
                    }
                }
            }
            // The address comes from the communication component, so this throws if the object was
            // already disposed and m_Communication is null.
            ParameterInfo.SetAddress( System.Convert.ToString(m_Communication.BusAddress).PadLeft(1, '0'));
            // Reads the tag from the COMMUNICATION dataset under VAR.Tagname, the same dataset and
            // key that SetParameters writes to.
            ParameterInfo.Tag =  BOModule.GetObject(DATASET.COMMUNICATION, (int)VAR.Tagname).String;

            // An icon is set only when a matching catalog entry was found.
            if (_fdtCatalogInfo != null)
            {
                ParameterInfo.SetIcon(_fdtCatalogInfo.Icon);
            }

            returnValue = true;
            Tracer.TraceOut();
            return returnValue;
        }

        protected override bool CalculateFunctions(ref FunctionInfo funcInfo)
        {
            // Always returns true. With no parent, funcInfo is simply left without functions.
            bool returnValue = true;

            // This method can be invoked before a parent DTM is connected. In this case we cannot get any functions; they are
            // recalculated when the functions of the parent station change.
            if (_parentFdtFunctions == null)
            {
                // Subscribes only once, and the handler is removed in PrepareToRelease. While no
                // parent is connected, the lookup is repeated on every call.
                _parentFdtFunctions = GetStationService<IStationFdtFunctions>();
                if (_parentFdtFunctions != null)
                {
                    _parentFdtFunctions.FdtFunctionsChanged += ParentFdtFunctions_FdtFunctionsChanged;
                }
            }
            
            if (_parentFdtFunctions != null)
            {
                foreach (FdtFunctionInfo fdtFunction in _parentFdtFunctions.FdtFunctions)
                {
                    // Only the parent's function labelled exactly fdtConfiguration is exposed, as
                    // the topology application with the parent's function id. Its status is
                    // RECOMMENDED when enabled and NOT_AVAILABLE otherwise.
                    if (fdtFunction.Label == "fdtConfiguration")
                    {
                        funcInfo.AddStandardFunction(APPLIDS.TOPOLOGY_APP, string.Empty, string.Empty, fdtFunction.FunctionId, fdtFunction.Enabled ? STATUS.RECOMMENDED : STATUS.NOT_AVAILABLE, string.Empty, string.Empty, DATASET.COMMUNICATION);
                        break;
                    }
                }
            }
            return returnValue;
        }

        void ParentFdtFunctions_FdtFunctionsChanged(object sender, EventArgs e)
        {
            // Forces a recalculation, so the exposed function follows the enabled state of the
            // parent's fdtConfiguration function.
            RecalculateFunctions(true);
        }

        protected override bool CheckLicense(string DtmDeviceName)
        {
            bool returnValue = false;
            Tracer.TraceIn();

            // Every device name is accepted; no licence check takes place.
            returnValue = true;

            Tracer.TraceOut();
            return returnValue;
        }

        protected override void UncheckLicense()
        {
            // Only traces entry and exit; there is nothing to release.
            Tracer.TraceIn();

            Tracer.TraceOut();
        }

        /// <summary>
        /// This method returns the parent DTM. This is the DTM that is the upstream node in the topology.
        /// </summary>
        private IDtm GetParentDtm()
        {
            string parentSystemTag = GetParentDtmSystemTag();
            // Returns null when the parent tag is null or empty, which includes the case where
            // GetParentNodes reports failure.
            if (!string.IsNullOrEmpty(parentSystemTag))
            {
                IDtm parentDtm = Topology.GetDtmForSystemTag(parentSystemTag);
                // The reference is released in the topology right after the lookup, and the object
                // is still returned to the caller.
                Topology.ReleaseDtmForSystemTag(parentSystemTag);

                return parentDtm;
            }
            return null;
        }

        /// <summary>
        /// This method returns the system tag of the parent DTM.
        /// </summary>
        private string GetParentDtmSystemTag()
        {
            string parentSystemTag = string.Empty;
            string[] ch = null;
            // GetParentNodes also fills a child list, which is discarded. A false result yields
            // null, while success returns whatever tag was filled in.
            if (Topology.GetParentNodes(SystemTag, ref parentSystemTag, ref ch))
            {
                return parentSystemTag;
            }
            return null;
        }

        /// <summary>
        /// Gets a service that is provided by a FDT station.
        /// </summary>
        /// <typeparam name="T">The type of the service interface.</typeparam>
        /// <returns>A reference to the service interface if available otherwise null.</returns>
        private T GetStationService<T>()
        {
            // Walks from the parent DTM to its IHeadDtm service, then to the station, and asks the
            // station for T. If any link is missing, the result is default(T), which is null for
            // interfaces.
            IServiceProvider parentDtmServiceProvider = GetParentDtm() as IServiceProvider;
            if (parentDtmServiceProvider != null)
            {
                IHeadDtm headDtm = parentDtmServiceProvider.GetService(typeof(IHeadDtm)) as IHeadDtm;
                if (headDtm != null && headDtm.Station != null)
                {
                    return headDtm.Station.QueryFdtInterface<T>();
                }
            }

            return default(T);
        }

        protected override bool HandleIDtm_SetLanguage(int languageId)
        {
            bool returnValue = false;
            Tracer.TraceIn();

            // Every call runs the base handler once; its result is returned unless the block below
            // runs it again.
            returnValue = base.HandleIDtm_SetLanguage(languageId);

            // This if all is important! We are starting the Dtm in german and logon in SetLanguage
            if (m_LanguageId == 0)
            {
                // Only on the very first call (m_LanguageId still 0) does the base handler run a
                // second time, and this second result is the one returned.
                returnValue = base.HandleIDtm_SetLanguage(languageId);
            }

            m_LanguageId = languageId;
            
            Tracer.TraceOut();
            return returnValue;
        }

        protected override bool HandleIDtm_PrepareToRelease()
        {
            // Unsubscribes from the parent station before the base prepares the release, so no
            // change event can reach a DTM that is being released.
            if (_parentFdtFunctions != null)
            {
                _parentFdtFunctions.FdtFunctionsChanged -= ParentFdtFunctions_FdtFunctionsChanged;
                _parentFdtFunctions = null;
            }
            return base.HandleIDtm_PrepareToRelease();
        }

        protected override void HandleIDtmInformation_GetInformation(ref InformationInfo DtmInfo)
        {
            Tracer.TraceIn();

            // Counts only catalog entries with a non-empty FdtName; the fallback below depends on
            // this count.
            int deviceTypeSupportedCount = 0;

            // DTM version information, i.e. the DTM catalog itself.
            DtmInfo.Initialize("SPModuleDtm", "Bribelia Electric GmbH", DTMACCESS.CATALOG_INFO, "1.1.0.12", DTMConsts.CDEV_DATE);

            DeviceTypeInfo busInfo;

            // Returns a device type information for each FDT catalog info loaded from the catalog info files.
            IList<IFdtCatalogInfo> catalogInfos = LoadFdtCatalog();
            if (catalogInfos != null)
            {
                foreach (IFdtCatalogInfo catalogInfo in catalogInfos)
                {
                    // Entries without a name are skipped and not counted, so a catalog holding
                    // only unnamed entries also ends in the fallback.
                    if (!string.IsNullOrEmpty(catalogInfo.FdtName))
                    {
                        deviceTypeSupportedCount++;
                        // Create a FDT device type information from the FDT catalog info.
                        string version = !string.IsNullOrEmpty(catalogInfo.Version)
                                            ? catalogInfo.Version
                                            : "1.1.0";
                        busInfo = new DeviceTypeInfo(catalogInfo.FdtName,
                                                     "Bribelia Electric GmbH", 
                                                     ((byte)0).ToString(),
                                                     ((byte)0).ToString(),
                                                     "",
                                                     DTMACCESS.CATALOG_INFO,
                                                     version ,DTMConsts.CDEV_DATE);

                        if (!string.IsNullOrEmpty(catalogInfo.Icon))
                        {
                            busInfo.SetIcon(catalogInfo.Icon);
                        }

                        // Each catalog language is added as its integer id in text form; for
                        // example, 1031 is added as "1031". With no languages listed, US English
                        // is the only language.
                        if (catalogInfo.SupportedLanguages.Count > 0)
                        {
                            foreach (int culture in catalogInfo.SupportedLanguages)
                            {
                                busInfo.AddLanguage(culture.ToString());
                            }
                        }
                        else
                        {
                            busInfo.AddLanguage(LANGUAGE_ID.ENGLISH_US);
                        }


                        foreach (IFdtCatalogBusCategory busCategory in catalogInfo.BusCategories)
                        {
                            COMMTYPE commType;
                            switch (busCategory.CommunicationType)
                            {
                                case CommunicationType.Serial:
                                    commType = COMMTYPE.SERIAL;
                                    break;
                                case CommunicationType.Ethernet:
                                    commType = COMMTYPE.ETHERNET;
                                    break;
                                default:
                                    commType = COMMTYPE.OTHER;
                                    break;
                            }

                            busInfo.AddBusCategory(busCategory.Guid, busCategory.Name, commType);
                        }

                        DtmInfo.AddDeviceType(busInfo);
                    }
                }
            }

            // Also reached when LoadFdtCatalog returned null after a load error, so DtmInfo always
            // contains at least one device type.
            if (deviceTypeSupportedCount == 0)
            {
                // If there is no device type present, return at least one based on expected values:
                busInfo = new DeviceTypeInfo(string.Empty, 
                                             "Bribelia Electric GmbH", 
                                             ((byte)0).ToString(), 
                                             ((byte)0).ToString(), 
                                             "", 
                                             DTMACCESS.CATALOG_INFO, 
                                             "1.1.0", 
                                             DTMConsts.CDEV_DATE);

                busInfo.AddLanguage(LANGUAGE_ID.ENGLISH_US);
                busInfo.AddLanguage(LANGUAGE_ID.GERMAN);

                DtmInfo.AddDeviceType(busInfo);
            }
            
            Tracer.TraceOut();
        }
        
        protected override bool HandleIDtmParameter_SetParameters(string parameterPath, string FdtXmlDocument)
        {
            bool returnValue = false;
            Tracer.TraceIn();

            // Missing nodes leave the stored values unchanged; whatever is found is written before
            // the base handler processes the same document.
            XmlSeeker seeker = new XmlSeeker(FdtXmlDocument);

            XmlNode adrNode = seeker.SelectSingleNode("//x:FDT/x:DtmDevice/x:BusInformation/x:SlaveAddress/@slaveAddress");

            if (adrNode != null)
            {
                // Parsed as a decimal Int16 and then cast to byte: " 12 " becomes 12. Non-numeric
                // text or text outside the Int16 range throws, and in an unchecked context 300
                // becomes 44.
                byte adr = (byte)System.Convert.ToInt16(adrNode.InnerXml.Trim(), 10);
                m_BO.WriteValue(DATASET.COMMUNICATION, (int)VAR.Address, adr);
            }

            adrNode = seeker.SelectSingleNode("//x:FDT/x:DtmDevice/@fdt:tag");
            if (adrNode != null)
            {
                // The tag is stored under VAR.Tagname, which CalculateParameters reads back as
                // ParameterInfo.Tag.
                m_BO.WriteValue(DATASET.COMMUNICATION, (int)VAR.Tagname, adrNode.InnerText);
            }

            returnValue = base.HandleIDtmParameter_SetParameters(parameterPath, FdtXmlDocument);
            
            Tracer.TraceOut();
            return returnValue;
        }

        protected override bool HandleIDtmActiveXInformation_GetActiveXProgId(string functionCall, int iFunctionId, ref string progId)
        {
            bool returnValue = true;

            // Get the progId from the upstream DTM since we cannot give the parent station a progId of this DTM:
            IDtmActiveXInformation parentDtmActiveXInformation = GetParentDtm() as IDtmActiveXInformation;
            if (parentDtmActiveXInformation != null)
            {
                progId = parentDtmActiveXInformation.GetActiveXProgId(functionCall);
            }
            else
            {
                // Returns false when there is no parent or it lacks IDtmActiveXInformation; progId
                // then keeps the value the caller passed in.
                returnValue = false;
            }
            return returnValue;
        }

        protected override bool HandleIDtmActiveXInformation_GetActiveXGuid(string functionCall, int iFunctionId, ref string guid)
        {
            bool returnValue = true;

            // Get the guid from the upstream DTM since we cannot give the parent station a guid of this DTM:
            IDtmActiveXInformation parentDtmActiveXInformation = GetParentDtm() as IDtmActiveXInformation;
            if (parentDtmActiveXInformation != null)
            {
                guid = parentDtmActiveXInformation.GetActiveXGuid(functionCall);
            }
            else
            {
                // Returns false when there is no parent or it lacks IDtmActiveXInformation; guid
                // keeps the value the caller passed in.
                returnValue = false;
            }
            return returnValue;
        }

        #region IServiceProvider Members

        /// <summary>
        /// Gets the service object of the specified type.
        /// </summary>
        /// <param name="serviceType">An object that specifies the type of service object to get.</param>
        /// <returns>A service object of type serviceType.-or- null if there is no service object of type serviceType.</returns>
        public object GetService(Type serviceType)
        {
            // Delegate the GetService() request to the upstream DTM:
            IServiceProvider parentDtmServiceProvider = GetParentDtm() as IServiceProvider;
            // Returns null when there is no parent or the parent is not an IServiceProvider.
            // Otherwise the parent's answer is returned as is, including null.
            if (parentDtmServiceProvider != null)
            {
                return parentDtmServiceProvider.GetService(serviceType);
            }
            return null;
        }

        #endregion
    }
}
