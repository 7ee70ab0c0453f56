/*
 * Wraps a byte's offset in the gateway's byte area as its own type. Equality, the hash code and
 * both explicit casts go by Offset alone, so two values with the same offset are the same key in
 * dictionaries and in comparisons.
 */
using System;

namespace Norvatec.SyteVo.FSRouting.Interfaces.Common
{
    /// <summary>A byte of a gateway's field blocks, by its offset in the gateway's byte area.</summary>
    public struct FBByteLocation : IEquatable<FBByteLocation>
    {
        public FBByteLocation(int offset)
        {
            Offset = offset;
        }

        public int Offset { get; }

        public int GetOffsetRelativeToFieldBlock(FBLocation fb)
        {
            // For a block that starts at 16, byte 18 gives 2. A byte outside the block gives a
            // negative value or one past Size - 1.
            return Offset - fb.StartOffset;
        }

        public static explicit operator int(FBByteLocation fbByte)
        {
            return fbByte.Offset;
        }

        public static explicit operator FBByteLocation(int offset)
        {
            return new FBByteLocation(offset);
        }

        public static bool operator ==(FBByteLocation left, FBByteLocation right)
        {
            return left.Offset == right.Offset;
        }

        public static bool operator !=(FBByteLocation left, FBByteLocation right)
        {
            return left.Offset != right.Offset;
        }

        public bool Equals(FBByteLocation other)
        {
            return Offset == other.Offset;
        }

        public override bool Equals(object obj)
        {
            return obj is FBByteLocation && Equals((FBByteLocation)obj);
        }

        public override int GetHashCode()
        {
            // The offset itself is the hash, which matches Equals.
            return Offset;
        }
    }
}
