using System;
using Microsoft.Practices.CompositeUI;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;
using SolsaTra.V1.PI;

namespace Norvatec.SyteVo.FSModule.Common.Routing.NetworkToCpu
{
    public abstract class NetworkToCpuFBProvider : FBProvider
    {
    }

    public abstract class NetworkToCpuRouter : IRouter
    {
        public abstract event EventHandler RoutingsChanged;

        public abstract ByteLocation? GetRouting(FBByteLocation fbByte);

        public abstract void LoadDefaultRoutings();

        public abstract void RemoveRouting(FBByteLocation fbByte);
    }

    /// <summary>The texts of the field block bits received from the network.</summary>
    public class NetworkToCpuFBBitProvider : FBBitProvider
    {
        [ServiceDependency]
        public NetworkToCpuContext Context { get; set; }

        public override string GetOffset(FBBitLocation fbBit)
        {
            return Context.OffsetProvider.GetNetworkToCpuOffset(fbBit);
        }

        public override string GetFixedName(FBBitLocation fbBit)
        {
            return Context.OffsetProvider.GetNetworkToCpuFixedName(fbBit);
        }
    }

    /// <summary>The field block bytes received from the network; each goes to the gateway's input byte of its name.</summary>
    public class NetworkToCpuFBByteProvider : FBByteProvider
    {
        [ServiceDependency]
        public NetworkToCpuContext Context { get; set; }

        public override RoutingContext RoutingContext
        {
            get { return Context; }
        }

        public override string GetOffset(FBByteLocation fbByte)
        {
            return Context.OffsetProvider.GetNetworkToCpuOffset(fbByte);
        }

        public override string GetRoutingTitle(FBByteLocation fbByte)
        {
            return Context.Router.GetRouting(fbByte) == null ? null : Context.OffsetProvider.GetNetworkToCpuFixedName(fbByte);
        }
    }
}
