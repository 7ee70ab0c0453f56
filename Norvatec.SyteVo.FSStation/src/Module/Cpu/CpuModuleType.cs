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
    /// <summary>The head (CPU) module type; its catalogue entry "Cpu" is the embedded FdtCatalog.xml.</summary>
    public sealed class CpuModuleType : ModuleType
    {
        public static readonly CpuModuleType Instance = new CpuModuleType();

        private CpuModuleType()
            : base(new[] { new ModuleRevision(1, new FirmwareVersion('V', 1, 0, 0)) })
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            Classification = ModuleClassification.Head;
            TypeCode.ModuleType = ModuleTypeValue.Cpu0;
            TypeCode.Version = ModuleTypeXmlLoader.GetTypeKeyVersion(assembly, ModuleTypeValue.Cpu0);
            ToolVersion = new ToolVersion(assembly);

            var loader = new FdtCatalogLoader();
            if (loader.TryLoadConfig(assembly, ResourceHelper.ResourcePackage.Cultures))
            {
                FdtCatalogInfo = loader.FindCatalogInfo("Cpu");
            }

            UIInfo = new ModuleUIInfo
            {
                Title = new ResourceLocalizable(ResourceHelper.ResourcePackage, "cl0CpuUIInfoTitle"),
                Description = new ResourceLocalizable(ResourceHelper.ResourcePackage, "cl0CpuUIInfoDescription"),
                TypeCode = FdtCatalogInfo.FdtName
            };
        }
    }
}
