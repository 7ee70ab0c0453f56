/*
 * Base for a gateway's texts for field block bytes and bits in both routing directions: offsets,
 * fixed names and, for bits only, clamps. Both direction contexts are injected, so derived classes
 * can reach the parts of either direction.
 */
using Microsoft.Practices.CompositeUI;
using Norvatec.SyteVo.FSModule.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSModule.Common.Routing.NetworkToCpu;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;

namespace Norvatec.SyteVo.FSModule.Common.Routing
{
    /// <summary>The gateway's texts for field block bytes and bits: offsets, fixed names and clamps.</summary>
    public abstract class OffsetProvider
    {
        [ServiceDependency]
        public CpuToNetworkContext CpuToNetworkContext { get; set; }

        [ServiceDependency]
        public NetworkToCpuContext NetworkToCpuContext { get; set; }

        /// <summary>
        /// Offsets and fixed names come in a byte and a bit overload for each direction, and clamps
        /// take only bits; a derived class must implement all ten methods.
        /// </summary>
        public abstract string GetCpuToNetworkOffset(FBByteLocation fbByte);
        public abstract string GetCpuToNetworkOffset(FBBitLocation fbBit);
        public abstract string GetCpuToNetworkFixedName(FBByteLocation fbByte);
        public abstract string GetCpuToNetworkFixedName(FBBitLocation fbBit);
        public abstract string GetCpuToNetworkClamp(FBBitLocation fbBit);
        public abstract string GetNetworkToCpuOffset(FBByteLocation fbByte);
        public abstract string GetNetworkToCpuOffset(FBBitLocation fbBit);
        public abstract string GetNetworkToCpuFixedName(FBByteLocation fbByte);
        public abstract string GetNetworkToCpuFixedName(FBBitLocation fbBit);
        public abstract string GetNetworkToCpuClamp(FBBitLocation fbBit);
    }
}
