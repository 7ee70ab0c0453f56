using Norvatec.SyteVo.FSModule.Common.Routing;
using Norvatec.SyteVo.FSModule.Common.Routing.NetworkToCpu;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.Routing.NetworkToCpu
{
    public abstract class GWNetworkToCpuFBProvider : NetworkToCpuFBProvider
    {
    }

    public class GWNetworkToCpuFBBitProvider : NetworkToCpuFBBitProvider
    {
    }

    public class GWNetworkToCpuFBByteProvider : NetworkToCpuFBByteProvider
    {
    }

    public class GWNetworkToCpuUpdateIntervalInfo : UpdateIntervalInfo
    {
    }
}
