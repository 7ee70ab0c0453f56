/*
 * Builds and restores the gateway's device and UI configuration. Saving prepares the register
 * interface with the gateway type code and firmware version, runs the GcclRI preparation step, and
 * serializes the resulting part-1 blocks; no part-2 configuration is produced. The UI stream holds
 * only the executing assembly's tool version, written on save and compared on load, and only an
 * incompatible version stops the load. After a load, the station count from the default routing
 * configuration is pushed into both function-block providers before the base post-load step runs.
 */
using System.IO;
using System.Reflection;
using SolsaTra.V1.Module.Online;
using SolsaTra.V1.Module.Versions;
using Microsoft.Practices.CompositeUI;
using Norvatec.SyteVo.FSModule.Common.Module;
using Norvatec.SyteVo.FSModule.Common.PlausibilityChecks;
using Norvatec.SyteVo.FSModule.Gateway.Common.Configuration;
using Norvatec.SyteVo.FSModule.Gccl.RI;
using Norvatec.SyteVo.FSModule.Gccl.Configuration;
using Norvatec.SyteVo.Misc.Utils;
using Norvatec.SyteVo.FSModule.Gccl.Properties;
using Norvatec.SyteVo.FSModule.Gccl.Routing;
using Norvatec.SyteVo.FSModule.Gccl.Routing.NetworkToCpu;
using Norvatec.SyteVo.FSModule.Gccl.Routing.CpuToNetwork;

namespace Norvatec.SyteVo.FSModule.Gccl.Configuration
{
    internal sealed class GcclModuleConfiguration : GWModuleConfiguration
    {
        #region Service dependencies

        [ServiceDependency]
        public IGcclModuleRIRevision1 GcclRI { get; set; }

        [ServiceDependency]
        public GcclDefaultDefaultRoutingConfiguration DefaultRoutingConfiguration { get; set; }

        [ServiceDependency]
        public GcclNetworkToCpuFBProvider NetworkToCpuFBProvider { get; set; }

        [ServiceDependency]
        public GcclCpuToNetworkFBProvider CpuToNetworkFBProvider { get; set; }

        #endregion
        
        protected override DeviceConfiguration SaveGWPart1Configuration()
        {
            // Both preparation calls must finish before the return statement reads
            // RI.GWPart1ConfigurationBlocks, because the saved configuration is built from
            // whatever those blocks hold at that moment.
            RI.PrepareDeviceConfiguration(Gateway.Type.TypeCode, (int)Gateway.FirmwareVersion.Version);

            GcclRI.PrepareDeviceConfigurationCCLink();
            return ModuleConfigurationHelper.SaveDeviceConfiguration(RI.GWPart1ConfigurationBlocks);
        }

        protected override DeviceConfiguration SaveGWPart2Configuration()
        {
            // No second configuration part exists for this gateway, so null is returned in its
            // place.
            return null;
        }


        protected override NewerVersionLoadedPlausibility LoadGWSpecificUIConfiguration(Stream stream)
        {
            // The stream holds what SaveGWSpecificUIConfiguration wrote: just the tool version.
            var version = ModuleConfigurationHelper.LoadVersion(stream);

            var toolVersionCheckResult = VersionCheck.IsCompatibleToolVersion(Assembly.GetExecutingAssembly(), version);

            // Load configuration is only canceled if tool version is not compatible.
            if(!toolVersionCheckResult)
                return new NewerVersionLoadedPlausibility(version);

            // Null means no newer-version finding, so the load goes on.
            return null;
        }

        protected override void SaveGWSpecificUIConfiguration(Stream stream)
        {
            // The stored version is what LoadGWSpecificUIConfiguration later checks for
            // compatibility.
            var version = new ToolVersion(Assembly.GetExecutingAssembly()).ToVersion();
            ModuleConfigurationHelper.SaveVersion(stream, version);
        }

        protected override string GetPlausibilityReportChapterTitle()
        {
            // The chapter title combines the localized title text with the gateway's formatted tag
            // name and its module address.
            return StringHelper.Format(
                ResourceHelper.cl2G485PlausibilityReportTitle,
                Gateway.TagName.FormattedTagName,
                Gateway.ModuleAddress);
            
        }

        protected override void AfterLoadingConfiguration()
        {
            // the number of occupied modules configured in the interface dialog
            // must be set in the fb provider
            CpuToNetworkFBProvider.SetNumberOfOccupiedStations(DefaultRoutingConfiguration.NumberOfOccupiedStations);
            NetworkToCpuFBProvider.SetNumberOfOccupiedStations(DefaultRoutingConfiguration.NumberOfOccupiedStations);
            // The base post-load step runs only after both providers hold the same station count.
            base.AfterLoadingConfiguration();
        }
    }
}
