/*
 * Stores a two-part revision, major and minor, as an immutable value. It can be built from
 * numbers, a System.Version or a string, and turned back into a Version. Equality, hashing and
 * ordering use only these two numbers, and the major part decides first. Empty is the default
 * value, 0.0.
 */
using System;

namespace SolsaTra.V1.Module.Versions
{
    /// <summary>Revision number from a Register Interface</summary>
    [Serializable]
    public struct RIRevision : IEquatable<RIRevision>, IComparable<RIRevision>
    {
        private readonly int _major;
        private readonly int _minor;

        public static RIRevision Empty
        {
            get { return new RIRevision(); }
        }

        public int Major
        {
            get { return _major; }
        }

        public int Minor
        {
            get { return _minor; }
        }

        public RIRevision(int major, int minor)
        {
            _major = major;
            _minor = minor;
        }

        public RIRevision(Version version)
        {
            _major = version.Major;
            _minor = version.Minor;
        }

        public RIRevision(RIRevision riRevision)
        {
            _major = riRevision.Major;
            _minor = riRevision.Minor;
        }

        public RIRevision(string riRevision)
        {
            // Parsing goes through System.Version, which needs at least two parts. "2.3.1" yields
            // 2.3, while "2" makes the Version constructor throw.
            var parsedVersion = new Version(riRevision);
            _major = parsedVersion.Major;
            _minor = parsedVersion.Minor;
        }

        public Version ToVersion()
        {
            // Round-trips through the major.minor text, so the result has only two parts. For
            // example, 2.3 gives a Version whose Build and Revision are both -1.
            return new Version(ToString());
        }

        public override string ToString()
        {
            return string.Format("{0}.{1}", Major, Minor);
        }

        public override bool Equals(Object obj)
        {
            if (Object.ReferenceEquals(null, obj))
            {
                return false;
            }
            if (obj.GetType() != typeof (RIRevision))
            {
                return false;
            }
            return Equals((RIRevision) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The factor 397 spreads the major part before the minor is mixed in; for 1.2 the
                // hash is 397 ^ 2 = 399. The unchecked block keeps large majors wrapping even
                // under checked arithmetic.
                return (_major*397) ^ _minor;
            }
        }

        public static bool operator ==(RIRevision left, RIRevision right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(RIRevision left, RIRevision right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Compares the major parts first and uses the minor parts only on a tie. So 1.9 &lt; 2.0
        /// and 2.1 &lt; 2.3 are true, and 2.3 &lt; 2.3 is false.
        /// </summary>
        public static bool operator <(RIRevision left, RIRevision right)
        {
            if (left.Major < right.Major)
            {
                return true;
            }
            if (left.Major > right.Major)
            {
                return false;
            }

            if (left.Minor < right.Minor)
            {
                return true;
            }
            return false;
        }

        public static bool operator >(RIRevision left, RIRevision right)
        {
            if (left.Major > right.Major)
            {
                return true;
            }
            if (left.Major < right.Major)
            {
                return false;
            }
            if (left.Minor > right.Minor)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Built on the two operators, so it orders the same way. For example, 1.9 compared with
        /// 2.0 gives -1.
        /// </summary>
        public int CompareTo(RIRevision other)
        {
            if (this < other)
            {
                return -1;
            }
            if (this > other)
            {
                return 1;
            }
            return 0;
        }

        public bool Equals(RIRevision other)
        {
            return other._major == _major && other._minor == _minor;
        }
    }
}
