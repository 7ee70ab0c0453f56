/*
 * Allows direct editing only for bytes listed in AllFieldBlockBytes, returning null for any other
 * byte and otherwise deferring to the base lookup.
 */
using SolsaTra.V1.PI;
using Norvatec.SyteVo.FSModule.Gateway.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;

namespace Norvatec.SyteVo.FSModule.Gccl.Routing.CpuToNetwork
{
    internal sealed class GcclCpuToNetworkRouter : GWCpuToNetworkRouter
    {
        public override ByteLocation? GetPIByteForDirectEditing(FBByteLocation fbByte)
        {
            foreach (var b in AllFieldBlockBytes)
            {
                if (b == fbByte) return base.GetPIByteForDirectEditing(fbByte);
            }

            return null;
        }
    }
}
