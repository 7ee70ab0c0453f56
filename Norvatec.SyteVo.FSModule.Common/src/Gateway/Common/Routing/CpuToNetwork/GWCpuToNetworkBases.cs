using Norvatec.SyteVo.FSModule.Common.Routing;
using Norvatec.SyteVo.FSModule.Common.Routing.CpuToNetwork;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.Routing.CpuToNetwork
{
    public abstract class GWCpuToNetworkFBProvider : CpuToNetworkFBProvider
    {
    }

    public class GWCpuToNetworkFBBitProvider : CpuToNetworkFBBitProvider
    {
    }

    public class GWCpuToNetworkFBByteProvider : CpuToNetworkFBByteProvider
    {
    }

    public class GWCpuToNetworkUpdateIntervalInfo : UpdateIntervalInfo
    {
    }
}
