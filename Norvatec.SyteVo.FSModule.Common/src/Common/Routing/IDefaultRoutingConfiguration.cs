using System.Collections.Generic;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;
using SolsaTra.V1.PI;

namespace Norvatec.SyteVo.FSModule.Common.Routing
{
    /// <summary>The default routings and names of a gateway for its current configuration.</summary>
    public interface IDefaultRoutingConfiguration
    {
        /// <summary>Field block byte and the CPU byte routed to it.</summary>
        IEnumerable<KeyValuePair<FBByteLocation, ByteLocation>> CpuToNetworkRoutings { get; }

        string GetNetworkToCpuTagName(FBBitLocation fbBit);

        string GetNetworkToCpuTagName(FBByteLocation fbByte);

        string GetDirectOutByteTagName(FBByteLocation fbByte);
    }
}
