/*
 * Builds report content for a module: a general information table of label and value rows and, for
 * gateways, one chapter per routing direction. The factory gathers the table's values from the
 * module, the station's bus address, the report info and the tool version, and the table turns
 * them into rows only when generated. A routing chapter lists each visible field block byte that
 * has a routing, and is null when no byte has one.
 */
using System.Linq;
using Norvatec.SyteVo.FSModule.Common.Routing;
using Norvatec.SyteVo.FSModule.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSModule.Common.Routing.NetworkToCpu;
using Norvatec.SyteVo.FSReporting.Infrastructure;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.Module.Report;
using SolsaTra.V1.Module.Versions;
using SolsaTra.V1.Station.Cml;
using R = Norvatec.SyteVo.FSModule.Common.Properties.ResourceHelper;

namespace Norvatec.SyteVo.FSModule.Common.Report
{
    /// <summary>The general information of a module: which module it is, its versions and its serial number.</summary>
    public class ModuleGeneralInformationTable : ReportTable
    {
        public string Module { get; set; }
        public string ModuleAddress { get; set; }
        public string HardwareVersion { get; set; }
        public string SoftwareVersion { get; set; }
        public string SerialNumber { get; set; }
        public string ToolVersion { get; set; }

        public override string Generate()
        {
            // Rows are cleared first so repeated Generate calls do not pile up duplicate rows;
            // labels come from the FSModuleCommon resources, and values are the properties as set.
            Rows.Clear();
            Rows.Add(new[] { R.GetString("cl0ReportingModule"), Module });
            Rows.Add(new[] { R.GetString("cl0ReportingModuleAddress"), ModuleAddress });
            Rows.Add(new[] { R.GetString("cl0ReportingHardwareVersion"), HardwareVersion });
            Rows.Add(new[] { R.GetString("cl0ReportingSoftwareVersion"), SoftwareVersion });
            Rows.Add(new[] { R.GetString("cl0ReportingSerialNumber"), SerialNumber });
            Rows.Add(new[] { R.GetString("cl0ReportingToolVersion"), ToolVersion });
            return base.Generate();
        }
    }

    public static class ModuleGeneralInformationFactory
    {
        public static ModuleGeneralInformationTable CreateTable(IStationCml stationCml, IModule module, ModuleReportInfo reportInfo, AssemblyFileVersion version)
        {
            // Module reads as the UI title followed by the formatted tag name in parentheses, e.g.
            // title X with tag Y gives X (Y).
            return new ModuleGeneralInformationTable
            {
                Module = (string)module.UIInfo.Title + " (" + module.TagName.FormattedTagName + ")",
                ModuleAddress = stationCml.GetModuleBusAddress(module).ToString(),
                HardwareVersion = reportInfo.HardwareVersion,
                SoftwareVersion = reportInfo.SoftwareVersion,
                SerialNumber = reportInfo.SerialNumber,
                ToolVersion = version.ToString()
            };
        }
    }

    /// <summary>The routing chapters of a gateway: a row per routed field block byte (offset, process-image byte); none without routings.</summary>
    public static class ModuleRoutingChapterFactory
    {
        /// <summary>
        /// Both directions share CreateChapter; only the byte provider taken from the context
        /// differs.
        /// </summary>
        public static Chapter CreateCpuToNetworkChapter(CpuToNetworkContext context, string title)
        {
            return CreateChapter(context.ByteProvider, title);
        }

        public static Chapter CreateNetworkToCpuChapter(NetworkToCpuContext context, string title)
        {
            return CreateChapter(context.ByteProvider, title);
        }

        private static Chapter CreateChapter(FBByteProvider bytes, string title)
        {
            var table = new ReportTable();
            // Each row is the offset followed by the routing title; GetRoutingTitle returns null
            // for an unrouted byte, so such bytes are dropped, and rows keep the order of
            // VisibleBytes.
            foreach (var routing in bytes.VisibleBytes.Select(b => new[] { bytes.GetOffset(b), bytes.GetRoutingTitle(b) }).Where(r => r[1] != null))
            {
                table.Rows.Add(routing);
            }
            // A direction without routed bytes yields null instead of an empty chapter, so callers
            // must handle null.
            if (table.Rows.Count == 0)
            {
                return null;
            }
            var chapter = new Chapter { ChapterTitle = title };
            chapter.ContentGenerators.Add(table);
            return chapter;
        }
    }
}
