using Norvatec.SyteVo.FSRouting.Interfaces.Common;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.Routing
{
    /// <summary>The first bytes of a gateway's first field block (offsets 0..3).</summary>
    public static class GWBytes
    {
        public static readonly FBByteLocation Byte0 = (FBByteLocation)0;
        public static readonly FBByteLocation Byte1 = (FBByteLocation)1;
        public static readonly FBByteLocation Byte2 = (FBByteLocation)2;
        public static readonly FBByteLocation Byte3 = (FBByteLocation)3;
    }
}
