using Norvatec.SyteVo.FSModule.Common.Routing;
using SolsaTra.V1.Module.Gateway;
using SolsaTra.V1.PI;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.Routing
{
    /// <summary>Titles of routable CPU bytes: a gateway keeps the default ones.</summary>
    public class GWRoutableByteOverride : IRoutableByteOverride
    {
        public string GetTitle(ByteLocation piBasedLocation, string defaultTitle)
        {
            return defaultTitle;
        }
    }

    public class GWRoutingOnlineMonitor : RoutingOnlineMonitor
    {
    }
}
