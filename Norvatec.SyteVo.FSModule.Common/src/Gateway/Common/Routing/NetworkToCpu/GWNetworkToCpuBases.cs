/*
 * Gateway shells for the network to CPU field block providers, plus the update interval of the
 * data the gateway receives. That interval is read from the Rx register and, on change, written to
 * the register and then to the head.
 */
using Microsoft.Practices.CompositeUI;
using Norvatec.SyteVo.FSModule.Common.Routing;
using Norvatec.SyteVo.FSModule.Common.Routing.NetworkToCpu;
using SolsaTra.V1.Module.Gateway;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.Routing.NetworkToCpu
{
    /// <summary>
    /// Adds nothing to its base class.
    /// </summary>
    public abstract class GWNetworkToCpuFBProvider : NetworkToCpuFBProvider
    {
    }

    public class GWNetworkToCpuFBBitProvider : NetworkToCpuFBBitProvider
    {
    }

    public class GWNetworkToCpuFBByteProvider : NetworkToCpuFBByteProvider
    {
    }

    /// <summary>The interval of the data the gateway receives (Rx).</summary>
    public class GWNetworkToCpuUpdateIntervalInfo : UpdateIntervalInfo
    {
        [ServiceDependency]
        public INetworkToCpuRI RI { get; set; }

        [ServiceDependency]
        public IGatewaySupportingHead Head { get; set; }

        [ServiceDependency]
        public IGatewayModule Gateway { get; set; }

        protected override int ReadUpdateInterval()
        {
            // Read from the register, not from the head.
            return RI.GetRxUpdateInterval();
        }

        protected override void OnUpdateIntervalChanged(int updateInterval)
        {
            // The register is set before the head is told. The value goes in the Rx position and
            // the Tx position gets null, the reverse of the CPU to network class.
            RI.SetRxUpdateInterval(updateInterval);
            Head.WriteUpdateIntervals(Gateway, updateInterval, null);
        }
    }
}
