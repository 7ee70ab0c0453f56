using System;
using Norvatec.SyteVo.FSModule.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSModule.Common.Routing.NetworkToCpu;
using Norvatec.SyteVo.FSReporting.Infrastructure;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.Module.Report;
using SolsaTra.V1.Module.Versions;
using SolsaTra.V1.Station.Cml;

namespace Norvatec.SyteVo.FSModule.Common.Report
{
    // The module report comes with a later work item.

    public class ModuleGeneralInformationTable : IContentGenerator
    {
        public string HardwareVersion { get; set; }
        public string SoftwareVersion { get; set; }
        public string SerialNumber { get; set; }

        public string Generate()
        {
            throw new NotSupportedException();
        }
    }

    public static class ModuleGeneralInformationFactory
    {
        public static ModuleGeneralInformationTable CreateTable(IStationCml stationCml, IModule module, ModuleReportInfo reportInfo, AssemblyFileVersion version)
        {
            throw new NotSupportedException();
        }
    }

    public static class ModuleRoutingChapterFactory
    {
        public static Chapter CreateCpuToNetworkChapter(CpuToNetworkContext context, string title)
        {
            throw new NotSupportedException();
        }

        public static Chapter CreateNetworkToCpuChapter(NetworkToCpuContext context, string title)
        {
            throw new NotSupportedException();
        }
    }
}
