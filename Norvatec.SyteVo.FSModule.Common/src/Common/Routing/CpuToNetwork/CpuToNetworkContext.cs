/*
 * Holds the CpuToNetwork routing direction's parts: the work item, gateway, online monitor and
 * batch from the base, plus this direction's bit and byte providers, which are set after
 * construction.
 */
using Microsoft.Practices.CompositeUI;
using SolsaTra.V1.Module.Gateway;

namespace Norvatec.SyteVo.FSModule.Common.Routing.CpuToNetwork
{
    /// <summary>The parts of the routing direction CpuToNetwork of a gateway.</summary>
    public sealed class CpuToNetworkContext : RoutingContext
    {
        public CpuToNetworkContext(WorkItem workItem, IGatewayModule module, RoutingOnlineMonitor onlineMonitor)
            : base(workItem, module, onlineMonitor)
        {
        }

        public CpuToNetworkFBBitProvider BitProvider { get; set; }
        public CpuToNetworkFBByteProvider ByteProvider { get; set; }
    }
}
