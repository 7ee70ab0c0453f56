/*
 * Keeps pairs of a field block byte and a CPU byte in the order they were added. AddRouting builds
 * the CPU-side ByteLocation from a source type and an offset, and Routings hands the pairs out for
 * reading.
 */
using System.Collections.Generic;
using Norvatec.SyteVo.FSRouting.BusinessLogic.Common;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;
using SolsaTra.V1.PI;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.Routing
{
    /// <summary>A table of default CPU to network routings: field block byte ← CPU byte.</summary>
    public sealed class RoutingConfigCpuToNetworkRoutings
    {
        private readonly List<KeyValuePair<FBByteLocation, ByteLocation>> _routings = new List<KeyValuePair<FBByteLocation, ByteLocation>>();

        public IEnumerable<KeyValuePair<FBByteLocation, ByteLocation>> Routings
        {
            get { return _routings; }
        }

        public void AddRouting(FBByteLocation fbByte, SourceType sourceType, int offset)
        {
            // The third argument comes from SourceTypeHelper.IsInputSourceType, so callers give
            // only the type and the offset.
            var cpuByte = new ByteLocation(sourceType, offset, SourceTypeHelper.IsInputSourceType((int)sourceType));
            _routings.Add(new KeyValuePair<FBByteLocation, ByteLocation>(fbByte, cpuByte));
        }
    }
}
