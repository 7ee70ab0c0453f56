using System.Collections.Generic;
using System.Linq;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;

namespace Norvatec.SyteVo.FSModule.Common.Routing
{
    /// <summary>The rows of a routing direction: its visible field block bytes with their texts.</summary>
    public abstract class FBByteProvider
    {
        public abstract RoutingContext RoutingContext { get; }

        public IEnumerable<FBByteLocation> VisibleBytes
        {
            get { return RoutingContext.FieldBlockProvider.AllFieldBlockBytes.Where(RoutingContext.FieldBlockProvider.IsVisible); }
        }

        public abstract string GetOffset(FBByteLocation fbByte);

        /// <summary>The process-image byte routed with the field block byte, as text; null if none.</summary>
        public abstract string GetRoutingTitle(FBByteLocation fbByte);
    }

    /// <summary>The texts of the field block bits of a routing direction.</summary>
    public abstract class FBBitProvider
    {
        public abstract string GetOffset(FBBitLocation fbBit);

        public abstract string GetFixedName(FBBitLocation fbBit);
    }
}
