using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.CompositeUI;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;
using SolsaTra.V1.Module.Gateway;
using SolsaTra.V1.PI;

namespace Norvatec.SyteVo.FSModule.Common.Routing.CpuToNetwork
{
    public abstract class CpuToNetworkFBProvider : FBProvider
    {
    }

    public abstract class CpuToNetworkRouter : IRouter
    {
        public abstract event EventHandler RoutingsChanged;

        public abstract ByteLocation? GetRouting(FBByteLocation fbByte);

        /// <summary>Routes the CPU byte to the field block byte (in place of the one routed there).</summary>
        public abstract void AddRouting(FBByteLocation fbByte, ByteLocation piByte);

        public abstract void LoadDefaultRoutings();

        public abstract void RemoveRouting(FBByteLocation fbByte);
    }

    /// <summary>The texts of the field block bits sent to the network.</summary>
    public class CpuToNetworkFBBitProvider : FBBitProvider
    {
        [ServiceDependency]
        public CpuToNetworkContext Context { get; set; }

        public override string GetOffset(FBBitLocation fbBit)
        {
            return Context.OffsetProvider.GetCpuToNetworkOffset(fbBit);
        }

        public override string GetFixedName(FBBitLocation fbBit)
        {
            return Context.OffsetProvider.GetCpuToNetworkFixedName(fbBit);
        }
    }

    /// <summary>The field block bytes sent to the network and the CPU bytes that can be routed to them.</summary>
    public class CpuToNetworkFBByteProvider : FBByteProvider
    {
        [ServiceDependency]
        public CpuToNetworkContext Context { get; set; }

        [ServiceDependency]
        public IGatewaySupportingHead Head { get; set; }

        public override RoutingContext RoutingContext
        {
            get { return Context; }
        }

        public override string GetOffset(FBByteLocation fbByte)
        {
            return Context.OffsetProvider.GetCpuToNetworkOffset(fbByte);
        }

        public override string GetRoutingTitle(FBByteLocation fbByte)
        {
            ByteLocation? piByte = Context.Router.GetRouting(fbByte);
            return piByte == null ? null : GetRoutableBytes().Where(b => b.Value == piByte.Value).Select(b => b.Key).DefaultIfEmpty(piByte.ToString()).First();
        }

        /// <summary>The head's routable CPU bytes by their titles (as the gateway's <see cref="IRoutableByteOverride"/> gives them).</summary>
        public IDictionary<string, ByteLocation> GetRoutableBytes()
        {
            var titles = Context.WorkItem.Services.Get<IRoutableByteOverride>();
            return Head.GetAllRoutableBytes().Where(b => b.IsAvailable).ToDictionary(b => titles.GetTitle(b.PIBasedLocation, b.Title), b => b.PIBasedLocation);
        }
    }
}
