/*
 * Bases and providers for the NetworkToCpu direction of a gateway. The bit and byte providers take
 * offsets and fixed names from the context's OffsetProvider, and the byte provider asks the
 * context's router which process-image byte a field block byte is routed to and shows that byte's
 * tag name.
 */
using System;
using System.Linq;
using Microsoft.Practices.CompositeUI;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;
using SolsaTra.V1.Implementations.PI;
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
        /// <summary>
        /// Context is injected by the CompositeUI builder and must be set before any text is
        /// requested.
        /// </summary>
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

    /// <summary>The field block bytes received from the network; each goes to the gateway's input byte of its offset, shown by its tag name.</summary>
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
            ByteLocation? location = Context.Router.GetRouting(fbByte);
            if (location == null)
            {
                return null;
            }
            // Searches the process-image bytes of the routed location's source type for the
            // editable byte at exactly that location.
            EditablePIByte piByte = Context.WorkItem.Services.Get<IProcessImage>().GetBytes(location.Value.SourceType).OfType<EditablePIByte>().FirstOrDefault(b => b.Location == location.Value);
            // Falls back to the field block byte's fixed name when no editable byte is found or
            // its tag name is empty, so a routed byte never yields null.
            return piByte == null || string.IsNullOrEmpty(piByte.TagName) ? Context.OffsetProvider.GetNetworkToCpuFixedName(fbByte) : piByte.TagName;
        }
    }
}
