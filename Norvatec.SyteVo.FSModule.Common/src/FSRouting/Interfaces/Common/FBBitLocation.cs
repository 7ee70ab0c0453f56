/*
 * Names one bit by the field block byte that holds it and its offset in that byte, which the
 * routing page takes as 0 to 7.
 */
namespace Norvatec.SyteVo.FSRouting.Interfaces.Common
{
    /// <summary>A bit of a field block byte.</summary>
    public struct FBBitLocation
    {
        public FBBitLocation(FBByteLocation fbByte, int offsetWithinByte)
        {
            Byte = fbByte;
            OffsetWithinByte = offsetWithinByte;
        }

        public FBByteLocation Byte { get; }
        public int OffsetWithinByte { get; }
    }
}
