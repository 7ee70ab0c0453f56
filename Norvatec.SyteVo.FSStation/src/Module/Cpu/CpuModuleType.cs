/*
 * Singleton module type for the head CPU with a single revision, 1, with firmware V1.0.0. The
 * constructor sets the classification and type code first. It then loads the embedded FDT
 * catalogue for the resource package's cultures and, if loading succeeds, takes the entry "CPU0",
 * marks it as head and uninitialised, and stores it. Finally it builds UI info from localised
 * resource texts, with the catalogue name as type code.
 */
using System.Reflection;
using FSResourceManagement;
using Norvatec.SyteVo.FSStation.Station.Resources;
using SolsaTra.V1.Implementations.Module.FdtCatalog;
using SolsaTra.V1.Implementations.Module.ModuleType;
using SolsaTra.V1.Module.Atab;
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1.Module.Versions;

namespace Norvatec.SyteVo.FSStation.Module.Cpu
{
    /// <summary>The head (CPU) module type; its catalogue entry "CPU0" is the embedded FdtCatalog.xml;
    /// what the catalogue does not hold (head, uninitialised, the type key) the type sets.</summary>
    public sealed class CpuModuleType : ModuleType
    {
        /// <summary>
        /// Created once, when the class is initialised; the private constructor allows no other
        /// instance.
        /// </summary>
        public static readonly CpuModuleType Instance = new CpuModuleType();

        private CpuModuleType()
            : base(new[] { new ModuleRevision(1, new FirmwareVersion('V', 1, 0, 0)) })
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            Classification = ModuleClassification.Head;
            TypeCode.ModuleType = ModuleTypeValue.Cpu0;
            TypeCode.Version = VersionValue.Melvirix;
            // The tool version is taken from the executing assembly, the same one searched for the
            // catalogue.
            ToolVersion = new ToolVersion(assembly);

            var loader = new FdtCatalogLoader();
            // When loading fails, FdtCatalogInfo is not assigned here.
            if (loader.TryLoadConfig(assembly, ResourceHelper.ResourcePackage.Cultures))
            {
                var info = (FdtCatalogInfo)loader.FindCatalogInfo("CPU0");
                // Head and uninitialised are not taken from the catalogue; they are set on the
                // loaded entry here.
                info.IsHead = true;
                info.AsUninitialized = true;
                FdtCatalogInfo = info;
            }

            // Title and description are resolved through the station's resource package by key.
            UIInfo = new ModuleUIInfo
            {
                Title = new ResourceLocalizable(ResourceHelper.ResourcePackage, "cl0CpuUIInfoTitle"),
                Description = new ResourceLocalizable(ResourceHelper.ResourcePackage, "cl0CpuUIInfoDescription"),
                TypeCode = FdtCatalogInfo.FdtName
            };
        }
    }
}
