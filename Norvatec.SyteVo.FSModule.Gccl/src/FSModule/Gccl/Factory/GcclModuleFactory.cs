/*
 * Exposes the gateway module type and creates its module instances. The constructor loads FDT
 * catalog info and backplane module variants into the GcclModuleType singleton; any failure is
 * logged and rethrown, so construction fails. ModuleTypes yields that singleton only when its
 * catalog info is present and supported. The FDT view wraps each yielded type with a fixed list of
 * SolsaTra versions. Both CreateModule overloads match the singleton by reference, resolve the
 * revision and build a GcclBackplaneModule; any other type gets null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SolsaTra.V1.Implementations.Module.FdtCatalog;
using SolsaTra.V1.Implementations.Module.ModuleType;
using SolsaTra.V1.Implementations.Module.ModuleVariant;
using SolsaTra.V1.Implementations.ModuleManager;
using SolsaTra.V1.Module.Atab;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1.Module.Versions;
using SolsaTra.V1_9_0.Module.Factory;
using SolsaTra.V1_9_0.Module.ModuleVariant;
using FSModuleManager;
using Norvatec.SyteVo.FSModule.Gccl.ModuleType;
using Norvatec.SyteVo.FSModule.Gccl.Properties;

namespace Norvatec.SyteVo.FSModule.Gccl.Factory
{
    /// <summary>
    /// Factory class to create gccl modules.
    /// </summary>
    public sealed class GcclModuleFactory : IModuleFactory2, IFdtModuleTypeProvider
    {
        #region const

        /// <summary>
        /// Catalog id looked up in the loaded FDT configuration.
        /// </summary>
        private const string IdGccl = "Gccl";

        #endregion

        /// <summary>
        /// A single static logger is shared by all factory instances.
        /// </summary>
        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(GcclModuleFactory));

        /// <summary>
        /// Initializes a new instance of the <see cref="GcclModuleFactory"/> class.
        /// </summary>
        public GcclModuleFactory()
        {
            _log.Info("GcclModuleFactory created.");
            // Each new factory runs the loading again and overwrites the singleton's catalog info
            // and variants.
            InitModuleTypes();
        }

        private static void InitModuleTypes()
        {
            try
            {
                var loader = new FdtCatalogLoader();

                // If the configuration cannot be loaded, FdtCatalogInfo keeps its previous value;
                // when that is null, ModuleTypes yields nothing.
                if (loader.TryLoadConfig(Assembly.GetExecutingAssembly(), ResourceHelper.ResourcePackage.Cultures))
                {
                    GcclModuleType.Instance.FdtCatalogInfo = loader.FindCatalogInfo(IdGccl);
                }

                var variantsProvider = new ModuleVariantsProvider();
                

                // The variants are loaded as backplane variants whether or not the catalog loaded.
                GcclModuleType.Instance.ModuleVariants = variantsProvider.GetModuleVariantsInfo(ModuleTypeValue.Backplane, GcclModuleType.Instance);
            }
            catch (Exception ex)
            {
                _log.Error("Can't load module type configuration", ex);
                // A bare throw keeps the original stack trace, and the exception makes the
                // constructor fail.
                throw;
            }
        }

        #region IModuleFactory Members

        /// <summary>
        /// Gets the module types.
        /// </summary>
        /// <value>The module types.</value>
        public IEnumerable<IModuleType> ModuleTypes
        {
            get
            {
                // The null check must come before IsSupported; without the catalog info the type
                // is not offered.
                if(GcclModuleType.Instance.FdtCatalogInfo != null && 
                                GcclModuleType.Instance.FdtCatalogInfo.IsSupported)
                {
                    yield return GcclModuleType.Instance;
                }
            }
        }

        /// <summary>
        /// Returns the title of this factory.
        /// </summary>
        public string Title
        {
            get { return ResourceHelper.cl0GcclModulesSoftwareModuleTitle; }
        }

        /// <summary>
        /// Returns the version of this factory.
        /// </summary>
        public string Version
        {
            // The file version of the executing assembly, as a string.
            get { return (new AssemblyFileVersion(Assembly.GetExecutingAssembly())).ToString(); }
        }

        /// <summary>
        /// Creates a gccl module.
        /// </summary>
        /// <param name="moduleType"></param>
        /// <param name="revision"></param>
        /// <returns></returns>
        [Obsolete("Use CreateModule(IModuleType type, ModuleRevision revision, string moduleVariant) instead")]
        public IModule CreateModule(IModuleType moduleType, ModuleRevision revision)
        {
            // This is a reference comparison with the singleton, so any other type instance
            // returns null.
            if(moduleType == GcclModuleType.Instance)
            {
                ModuleRevision rev = GcclModuleType.Instance.GetRevision(revision);
                // No variant info is passed, so the module is created as the standard variant.
                return new Module.GcclBackplaneModule(rev, null);   // only "standard" variant is supported
            }
            return null;
        }

        public IModule CreateModule(IModuleType moduleType, ModuleRevision revision, string moduleVariant)
        {
            if (moduleType == GcclModuleType.Instance)
            {
                ModuleRevision rev = GcclModuleType.Instance.GetRevision(revision);
                // The variant is looked up with the revision as passed in, not the resolved rev.
                IModuleVariantInfo variant = GcclModuleType.Instance.GetModuleVariantInfo(moduleVariant, revision);

                // An unknown "Standard" variant is allowed and creates a module with null variant
                // info; for example, an unknown variant "X" throws instead.
                if (moduleVariant != ModuleVariantName.Standard && variant == null)
                {
                    throw new ApplicationException(String.Format("Creating a backplane module of type '{0}' with revision '{1}' and variant '{2}' is not supported!",
                                                                        moduleType.TypeCode.ModuleType, rev, moduleVariant));
                }

                return new Module.GcclBackplaneModule(rev, variant);
            }
            return null;
        }
        #endregion


        #region IInterfaceFactoryMethodProvider<string> Members

        IEnumerable<IFdtModuleType> IFdtModuleTypeProvider.ModuleTypes
        {
            get 
            { 
                // ModuleTypes yields at most one type, so this yields zero or one entry, each
                // listing nine SolsaTra versions.
                foreach(IModuleType mt in ModuleTypes)
                    yield return new FdtModuleType(mt, 
                                                   new string[]{SolsaTra.SolsaTraVersions.V1,
                                                                SolsaTra.SolsaTraVersions.V1_3_2,
                                                                SolsaTra.SolsaTraVersions.V1_4_0,
                                                                SolsaTra.SolsaTraVersions.V1_4_1,
                                                                SolsaTra.SolsaTraVersions.V1_5_0,
                                                                SolsaTra.SolsaTraVersions.V1_6_0,
                                                                SolsaTra.SolsaTraVersions.V1_6_1,
                                                                SolsaTra.SolsaTraVersions.V1_6_2,
                                                                SolsaTra.SolsaTraVersions.V1_6_3
                                                                });
            }
        }
        #endregion
    }
}
