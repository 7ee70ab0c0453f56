/*
 * Base for a gateway's default routings and tag names. Each public IDefaultRoutingConfiguration
 * member forwards to an abstract Core method that the concrete gateway supplies.
 */
using System.Collections.Generic;
using Norvatec.SyteVo.FSModule.Common.Routing;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;
using SolsaTra.V1.Implementations.Station.Cab;
using SolsaTra.V1.PI;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.Routing
{
    /// <summary>The default routings and names of a gateway; the gateway gives them for its configuration.</summary>
    public abstract class GWDefaultRoutingConfiguration : StationComponent, IDefaultRoutingConfiguration
    {
        public IEnumerable<KeyValuePair<FBByteLocation, ByteLocation>> CpuToNetworkRoutings
        {
            // Calls the abstract method on every read. GWCpuToNetworkRouter.LoadDefaultRoutings
            // routes only the pairs whose field block byte is visible.
            get { return GetCpuToNetworkRoutings(); }
        }

        public string GetNetworkToCpuTagName(FBBitLocation fbBit)
        {
            // The bit and byte overloads reach separate abstract methods. The input bit and byte
            // providers use them for default tag names.
            return GetNetworkToCpuTagNameCore(fbBit);
        }

        public string GetNetworkToCpuTagName(FBByteLocation fbByte)
        {
            return GetNetworkToCpuTagNameCore(fbByte);
        }

        public string GetDirectOutByteTagName(FBByteLocation fbByte)
        {
            return GetDirectOutByteTagNameCore(fbByte);
        }

        /// <summary>
        /// Pairs of field block byte and CPU byte. Several pairs may name bytes the current field
        /// block does not show.
        /// </summary>
        protected abstract IEnumerable<KeyValuePair<FBByteLocation, ByteLocation>> GetCpuToNetworkRoutings();

        protected abstract string GetNetworkToCpuTagNameCore(FBBitLocation fbBit);

        protected abstract string GetNetworkToCpuTagNameCore(FBByteLocation fbByte);

        protected abstract string GetDirectOutByteTagNameCore(FBByteLocation fbByte);

        /// <summary>The field block bytes the logic writes directly by default.</summary>
        protected abstract IEnumerable<FBByteLocation> GetDefaultDirectOutBytes();
    }
}
