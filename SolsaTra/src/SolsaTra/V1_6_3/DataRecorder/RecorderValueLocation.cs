/*
 * Identifies a recorder value by source type and bit offset. It is an immutable value type whose
 * equality, == and != operators, and hash all use both fields.
 */
using SolsaTra.V1.PI;

namespace SolsaTra.V1_6_3.DataRecorder
{
    public struct RecorderValueLocation
    {
        /// <summary>
        /// Chaining to this() fully assigns the struct before the auto-property setters run, which
        /// the compiler requires for a struct constructor that uses them.
        /// </summary>
        public RecorderValueLocation(SourceType sourceType, int bitOffset) : this()
        {
            SourceType = sourceType;
            BitOffset = bitOffset;
        }

        public int BitOffset { get; private set; }

        public SourceType SourceType { get; private set; }

        #region Equals and GetHashCode

        public bool Equals(RecorderValueLocation other)
        {
            return BitOffset == other.BitOffset && SourceType == other.SourceType;
        }

        public override bool Equals(object obj)
        {
            // A non-null boxed struct passes the null check; the is check then rejects any other
            // type.
            if (ReferenceEquals(null, obj)) return false;
            return obj is RecorderValueLocation && Equals((RecorderValueLocation) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The offset is multiplied by 397 before the XOR with the source type's integer
                // value, and unchecked lets large offsets wrap instead of throwing. E.g. offset 2
                // with a source type value of 1 gives 2*397 = 794, and 794 ^ 1 = 795.
                return (BitOffset*397) ^ (int) SourceType;
            }
        }

        public static bool operator ==(RecorderValueLocation left, RecorderValueLocation right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(RecorderValueLocation left, RecorderValueLocation right)
        {
            return !left.Equals(right);
        }

        #endregion

        public override string ToString()
        {
            // E.g. offset 12 with source type X prints "12 (SourceType: X)", using the enum name.
            return string.Format("{0} (SourceType: {1})", BitOffset, SourceType);
        }
    }
}
