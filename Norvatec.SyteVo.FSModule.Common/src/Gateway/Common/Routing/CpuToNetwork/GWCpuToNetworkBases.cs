/*
 * Gateway shells for the CPU to network field block providers, plus the update interval of the
 * data the gateway sends. That interval is read from the Tx register and, on change, written to
 * the register and then to the head.
 */
using Microsoft.Practices.CompositeUI;
using Norvatec.SyteVo.FSModule.Common.Routing;
using Norvatec.SyteVo.FSModule.Common.Routing.CpuToNetwork;
using SolsaTra.V1.Module.Gateway;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.Routing.CpuToNetwork
{
    /// <summary>
    /// Adds nothing to its base class.
    /// </summary>
    public abstract class GWCpuToNetworkFBProvider : CpuToNetworkFBProvider
    {
    }

    public class GWCpuToNetworkFBBitProvider : CpuToNetworkFBBitProvider
    {
    }

    public class GWCpuToNetworkFBByteProvider : CpuToNetworkFBByteProvider
    {
    }

    /// <summary>The interval of the data the gateway sends (Tx).</summary>
    public class GWCpuToNetworkUpdateIntervalInfo : UpdateIntervalInfo
    {
        [ServiceDependency]
        public ICpuToNetworkRI RI { get; set; }

        [ServiceDependency]
        public IGatewaySupportingHead Head { get; set; }

        [ServiceDependency]
        public IGatewayModule Gateway { get; set; }

        protected override int ReadUpdateInterval()
        {
            return RI.GetTxUpdateInterval();
        }

        protected override void OnUpdateIntervalChanged(int updateInterval)
        {
            // The register is set before the head is told. Only the Tx position carries the value
            // and the Rx position gets null, the reverse of the network to CPU class.
            RI.SetTxUpdateInterval(updateInterval);
            Head.WriteUpdateIntervals(Gateway, null, updateInterval);
        }
    }
}
