using System;
using Microsoft.Practices.CompositeUI;
using Norvatec.SyteVo.FSModule.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSModule.Common.Routing.NetworkToCpu;
using Norvatec.SyteVo.FSReporting.Infrastructure;
using SolsaTra.V1.Module.Configuration;
using SolsaTra.V1.Module.Gateway;
using SolsaTra.V1.Module.Online;
using SolsaTra.V1.Module.Report;
using SolsaTra.V1.Report;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.Report
{
    // The gateway's report comes with a later work item: it offers no documentation yet.

    public abstract class GWDocumentation : IOnlineSummaryDocumentation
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

        public DocumentationType Type
        {
            get { return DocumentationType.Gateway; }
        }

        public bool SupportsOption(DocumentationOption option)
        {
            return false;
        }

        public string GetDocumentation(DocumentationOption option)
        {
            throw new NotSupportedException();
        }

        public OnlineSummaryDocumentationData GetOnlineSummaryDocumentation(OnlineSummaryDocumentationFormats formats)
        {
            throw new NotSupportedException();
        }

        protected abstract string GetConfigurationDocumentation();

        protected abstract string GetGeneralInformationDocumentation();

        protected abstract Chapter CreateRoutingChapter();

        protected abstract string GetGeneratorHeader();

        protected abstract string GetGeneratorOperationalStatus();
    }

    public class GWModuleReporting : IModuleReporting<ModuleReportInfo>
    {
        public ModuleReportInfo ReportInfo
        {
            get { throw new NotSupportedException(); }
        }
    }
}
