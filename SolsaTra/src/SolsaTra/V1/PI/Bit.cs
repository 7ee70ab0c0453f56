/*
 * Identifies one bit in a byte area by a single non-negative absolute offset. The byte position
 * and the position within the byte are computed from it on read. Equality and hashing use only
 * that offset.
 */
using System;

namespace SolsaTra.V1.PI
{
    public struct Bit : IEquatable<Bit>
    {
        private readonly int _absoluteBitOffset;

        public Bit(int absoluteBitOffset)
        {
            if (absoluteBitOffset < 0)
            {
                throw new ArgumentOutOfRangeException("absoluteBitOffset", absoluteBitOffset, "The absolute bit offset must be at least 0.");
            }
            _absoluteBitOffset = absoluteBitOffset;
        }

        /// <summary>
        /// Byte 3, bit 5 gives 3 * 8 + 5 = 29. Limiting bitOffset to 0..7 makes every valid pair
        /// map to a different offset.
        /// </summary>
        public Bit(int byteOffset, int bitOffset)
        {
            if (byteOffset < 0)
            {
                throw new ArgumentOutOfRangeException("byteOffset", byteOffset, "The byte offset must be at least 0.");
            }
            if (bitOffset < 0 || bitOffset >= 8)
            {
                throw new ArgumentOutOfRangeException("bitOffset", bitOffset, "The bit offset must be between 0 and 7.");
            }
            _absoluteBitOffset = byteOffset * 8 + bitOffset;
        }

        public int AbsoluteBitOffset
        {
            get { return _absoluteBitOffset; }
        }

        /// <summary>
        /// For 29 this gives 29 % 8 = 5 here and 29 / 8 = 3 in ByteOffset, which recovers the
        /// constructor's pair. The default value prints as "Bit 0.0".
        /// </summary>
        public int BitOffset
        {
            get { return _absoluteBitOffset % 8; }
        }

        public int ByteOffset
        {
            get { return _absoluteBitOffset / 8; }
        }

        public override string ToString()
        {
            return string.Format("Bit {0}.{1}", ByteOffset, BitOffset);
        }

        public bool Equals(Bit other)
        {
            return other._absoluteBitOffset == _absoluteBitOffset;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (obj.GetType() != typeof(Bit))
            {
                return false;
            }
            return Equals((Bit)obj);
        }

        public override int GetHashCode()
        {
            // Because the offset itself is the hash, equal bits always hash alike and unequal bits
            // never collide.
            return _absoluteBitOffset;
        }

        public static bool operator ==(Bit left, Bit right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Bit left, Bit right)
        {
            return !left.Equals(right);
        }
    }
}
