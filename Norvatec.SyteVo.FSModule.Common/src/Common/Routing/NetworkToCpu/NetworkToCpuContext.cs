/*
 * Holds the NetworkToCpu routing direction's parts: the work item, gateway, online monitor and new
 * batch from the base, plus this direction's bit and byte providers, set after construction.
 */
using Microsoft.Practices.CompositeUI;
using SolsaTra.V1.Module.Gateway;

namespace Norvatec.SyteVo.FSModule.Common.Routing.NetworkToCpu
{
    /// <summary>The parts of the routing direction NetworkToCpu of a gateway.</summary>
    public sealed class NetworkToCpuContext : RoutingContext
    {
        public NetworkToCpuContext(WorkItem workItem, IGatewayModule module, RoutingOnlineMonitor onlineMonitor)
            : base(workItem, module, onlineMonitor)
        {
        }

        public NetworkToCpuFBBitProvider BitProvider { get; set; }
        public NetworkToCpuFBByteProvider ByteProvider { get; set; }
    }
}
