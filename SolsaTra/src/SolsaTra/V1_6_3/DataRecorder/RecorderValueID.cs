/*
 * Wraps a long as a distinct ID type, so it never converts to or from a plain number implicitly.
 * Equality, hashing and the == and != operators all compare the wrapped long.
 */
namespace SolsaTra.V1_6_3.DataRecorder
{
    /// <summary>
    /// default(RecorderValueID) wraps 0.
    /// </summary>
    public struct RecorderValueID
    {
        private readonly long _id;

        public RecorderValueID(long id)
        {
            _id = id;
        }

        /// <summary>
        /// Explicit only, e.g. (long)new RecorderValueID(7) gives 7; there is no conversion from
        /// long, so values come from the constructor.
        /// </summary>
        public static explicit operator long(RecorderValueID id)
        {
            return id._id;
        }

        #region Equals and GetHashCode

        public bool Equals(RecorderValueID other)
        {
            return _id == other._id;
        }

        public override bool Equals(object obj)
        {
            // A non-null boxed struct passes the null check; the is check then rejects any other
            // type.
            if (ReferenceEquals(null, obj)) return false;
            return obj is RecorderValueID && Equals((RecorderValueID) obj);
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

        public static bool operator ==(RecorderValueID left, RecorderValueID right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(RecorderValueID left, RecorderValueID right)
        {
            return !left.Equals(right);
        }

        #endregion

        public override string ToString()
        {
            // E.g. ID 42 prints as "#42".
            return "#" + _id;
        }
    }
}
