using Norvatec.SyteVo.FSRouting.Interfaces.Common;

namespace Norvatec.SyteVo.FSModule.Common.Routing.NetworkToCpu
{
    public abstract class NetworkToCpuFBProvider : FBProvider
    {
    }

    public abstract class NetworkToCpuRouter : IRouter
    {
        public abstract void LoadDefaultRoutings();

        public abstract void RemoveRouting(FBByteLocation fbByte);
    }

    /// <summary>The field block bits shown in the routing view (a later work item).</summary>
    public class NetworkToCpuFBBitProvider
    {
    }

    /// <summary>The field block bytes shown in the routing view (a later work item).</summary>
    public class NetworkToCpuFBByteProvider
    {
    }
}
