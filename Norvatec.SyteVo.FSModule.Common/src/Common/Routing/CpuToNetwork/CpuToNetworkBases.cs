using Norvatec.SyteVo.FSRouting.Interfaces.Common;

namespace Norvatec.SyteVo.FSModule.Common.Routing.CpuToNetwork
{
    public abstract class CpuToNetworkFBProvider : FBProvider
    {
    }

    public abstract class CpuToNetworkRouter : IRouter
    {
        public abstract void LoadDefaultRoutings();

        public abstract void RemoveRouting(FBByteLocation fbByte);
    }

    /// <summary>The field block bits shown in the routing view (a later work item).</summary>
    public class CpuToNetworkFBBitProvider
    {
    }

    /// <summary>The field block bytes shown in the routing view (a later work item).</summary>
    public class CpuToNetworkFBByteProvider
    {
    }
}
