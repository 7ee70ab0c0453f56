/*
 * Builds the gateway's report text and its online summary. GetDocumentation renders one chapter
 * per option through ReportText. The default option joins general information, configuration and
 * routing, in that order. Subclasses supply each chapter's content, the summary header and the
 * operational status line. The online summary puts the status line and every status bit text into
 * a one-column table under the header. It generates the XML once and returns it, an escaped
 * preformatted HTML form, both or neither, as the format flags ask. GWModuleReporting fills the
 * report info from the versions and serial number held by the register interface.
 */
using System.Linq;
using Microsoft.Practices.CompositeUI;
using Norvatec.SyteVo.FSModule.Common.Diagnostics;
using Norvatec.SyteVo.FSModule.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSModule.Common.Routing.NetworkToCpu;
using Norvatec.SyteVo.FSModule.Gateway.Common.RI;
using Norvatec.SyteVo.FSReporting.Infrastructure;
using SolsaTra.V1.Module.Configuration;
using SolsaTra.V1.Module.Gateway;
using SolsaTra.V1.Module.Online;
using SolsaTra.V1.Module.Report;
using SolsaTra.V1.Module.Versions;
using SolsaTra.V1.Report;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.Report
{
    /// <summary>
    /// The report of a gateway as text: its general information, configuration and routing chapters (all of
    /// them by default); the online summary tells its operational status and status bits.
    /// </summary>
    public abstract class GWDocumentation : IDocumentation, IOnlineSummaryDocumentation
    {
        [ServiceDependency]
        public IGatewayModule Gateway { get; set; }

        [ServiceDependency]
        public IModuleReporting<ModuleReportInfo> ModuleReporting { get; set; }

        [ServiceDependency]
        public IModuleConfiguration<IModuleData> ModuleConfiguration { get; set; }

        [ServiceDependency]
        public CpuToNetworkContext CpuToNetworkContext { get; set; }

        [ServiceDependency]
        public NetworkToCpuContext NetworkToCpuContext { get; set; }

        /// <summary>
        /// Supplies both the summary's status bit texts and its error flag.
        /// </summary>
        [ServiceDependency]
        public IStatusBitReader StatusBitReader { get; set; }

        public DocumentationType Type
        {
            get { return DocumentationType.Gateway; }
        }

        public bool SupportsOption(DocumentationOption option)
        {
            // Only these four options are supported. GetDocumentation treats every other value
            // like Default.
            return option == DocumentationOption.Default || option == DocumentationOption.GeneralInformation
                || option == DocumentationOption.Configuration || option == DocumentationOption.Routing;
        }

        public string GetDocumentation(DocumentationOption option)
        {
            switch (option)
            {
                case DocumentationOption.GeneralInformation:
                    return ReportText.Render(GetGeneralInformationDocumentation());
                case DocumentationOption.Configuration:
                    return ReportText.Render(GetConfigurationDocumentation());
                case DocumentationOption.Routing:
                    return ReportText.Render(CreateRoutingChapter().Generate());
                default:
                    // Recurses once for each concrete option. Any option not matched above also
                    // lands here, so it yields the full three-part report.
                    return GetDocumentation(DocumentationOption.GeneralInformation) + GetDocumentation(DocumentationOption.Configuration)
                        + GetDocumentation(DocumentationOption.Routing);
            }
        }

        public OnlineSummaryDocumentationData GetOnlineSummaryDocumentation(OnlineSummaryDocumentationFormats formats)
        {
            var status = new ReportTable();
            // The operational status is always the first row. With no status texts, the table
            // holds just this row.
            status.Rows.Add(new[] { GetGeneratorOperationalStatus() });
            foreach (string text in StatusBitReader.GetStatusTexts())
            {
                status.Rows.Add(new[] { text });
            }
            var chapter = new Chapter { ChapterTitle = GetGeneratorHeader() };
            chapter.ContentGenerators.Add(status);
            // Generated once and shared by both output forms.
            string xml = chapter.Generate();
            // Each form is filled only when its flag is set in formats, otherwise null. The HTML
            // is the rendered text with XML special characters escaped and wrapped in pre, so its
            // line layout survives.
            return new OnlineSummaryDocumentationData
            {
                ContainsErrors = StatusBitReader.HasErrors,
                XmlDocumentation = (formats & OnlineSummaryDocumentationFormats.Xml) != 0 ? xml : null,
                HtmlDocumentation = (formats & OnlineSummaryDocumentationFormats.Html) != 0 ? "<pre>" + System.Security.SecurityElement.Escape(ReportText.Render(xml)) + "</pre>" : null
            };
        }

        protected abstract string GetConfigurationDocumentation();

        protected abstract string GetGeneralInformationDocumentation();

        protected abstract Chapter CreateRoutingChapter();

        /// <summary>
        /// Becomes the online summary chapter's title.
        /// </summary>
        protected abstract string GetGeneratorHeader();

        /// <summary>
        /// Becomes the first row of the online summary table.
        /// </summary>
        protected abstract string GetGeneratorOperationalStatus();
    }

    /// <summary>The versions and serial number of the gateway as its register interface holds them (read when connected).</summary>
    public class GWModuleReporting : IModuleReporting<ModuleReportInfo>
    {
        [ServiceDependency]
        public IGatewayModule Gateway { get; set; }

        [ServiceDependency]
        public IGatewayRIRevision1 RI { get; set; }

        public ModuleReportInfo ReportInfo
        {
            get
            {
                // Each of the four firmware parts is cast to byte for FirmwareVersion.ToString.
                FSRegisterInterface.RegisterInterface.FirmwareVersionClass firmware = RI.GetFirmwareVersion();
                // Every read builds a new info object from the register interface's current
                // values, so it follows the latest reads.
                return new ModuleReportInfo(Gateway)
                {
                    HardwareVersion = RI.HardwareVersion.ToString(),
                    SoftwareVersion = FirmwareVersion.ToString((byte)firmware.Component, (byte)firmware.Version, (byte)firmware.Revision, (byte)firmware.Build),
                    SerialNumber = RI.SerialNumberValue.ToString()
                };
            }
        }
    }
}
