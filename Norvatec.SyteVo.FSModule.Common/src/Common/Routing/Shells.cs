using Norvatec.SyteVo.FSModule.Gateway.Common.Routing;
using SolsaTra.V1.Module.Module;

namespace Norvatec.SyteVo.FSModule.Common.Routing
{
    // Parts of the routing view (a later work item): built with the module, no behaviour yet.

    /// <summary>Watches the routed bytes while the station is online.</summary>
    public class RoutingOnlineMonitor
    {
    }

    /// <summary>The update interval of a routing direction.</summary>
    public class UpdateIntervalInfo
    {
    }

    /// <summary>Adds a gateway's routing item to the station's routing toolbar.</summary>
    public class RoutingToolbarUIExtension
    {
        public void AddUIExtension(GWRoutingConfigurationUIExtensionStrategy strategy, IModule module)
        {
        }
    }
}
