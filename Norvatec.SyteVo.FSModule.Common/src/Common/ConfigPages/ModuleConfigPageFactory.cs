using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Norvatec.SyteVo.FSModule.Gateway.Common.Routing;
using SolsaTra.V1.Element;
using SolsaTra.V1.Implementations.Station.Cab;
using SolsaTra.V1.Module.ConfigPages;
using SolsaTra.V1.Module.ConnectableModule;

namespace Norvatec.SyteVo.FSModule.Common.ConfigPages
{
    /// <summary>The configuration dialog of a gateway: its routing configuration with the gateway's page.</summary>
    public class ModuleConfigPageFactory : IModuleConfigPageFactory
    {
        [ServiceDependency]
        public WorkItem WI { get; set; }

        /// <summary>A gateway has no pages for element connections.</summary>
        public void CreateConfigPages(IList<object> list, ConnectionEndpoint endpoint, ISubElement originalSubElement, ISubElement clonedSubElement)
        {
        }

        public void ShowConfigDialog(ShowConfigDialogOptions options)
        {
            WI.GetService<GWRoutingConfigurationUIExtensionStrategy>().ShowConfigDialog(options.Owner);
        }
    }
}
