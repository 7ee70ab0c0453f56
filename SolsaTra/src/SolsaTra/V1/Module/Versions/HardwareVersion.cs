/*
 * An immutable major.minor hardware version compared by value. Equality, the == and != operators
 * and the hash all use both numbers.
 */
using System;

namespace SolsaTra.V1.Module.Versions
{
    /// <summary>Hardware version of a module, "major.minor".</summary>
    [Serializable]
    public struct HardwareVersion : IEquatable<HardwareVersion>
    {
        private readonly int _major;
        private readonly int _minor;

        public int Major
        {
            get { return _major; }
        }

        public int Minor
        {
            get { return _minor; }
        }

        public HardwareVersion(long major, long minor)
        {
            _major = (int)major;
            _minor = (int)minor;
        }

        public bool Equals(HardwareVersion other)
        {
            return _major == other._major && _minor == other._minor;
        }

        public override bool Equals(object obj)
        {
            return obj is HardwareVersion && Equals((HardwareVersion)obj);
        }

        public override int GetHashCode()
        {
            // Major is shifted into the upper bits and minor is XORed in: version 2.3 gives (2 <<
            // 16) ^ 3 = 131075.
            return (_major << 16) ^ _minor;
        }

        /// <summary>
        /// Both operators go through Equals(HardwareVersion), so they compare fields and never box.
        /// </summary>
        public static bool operator ==(HardwareVersion left, HardwareVersion right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(HardwareVersion left, HardwareVersion right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Neither part is padded, so version 2.3 prints as "2.3" and 10.0 as "10.0".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}.{1}", _major, _minor);
        }
    }
}
