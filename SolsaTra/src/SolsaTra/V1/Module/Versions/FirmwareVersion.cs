/*
 * Represents a firmware version as four bytes: an ASCII component letter, defaulting to 'V', plus
 * version, revision and build numbers. Equality, hashing and the ordering operators use only
 * version, revision and build, so versions that differ only in component letter compare equal.
 * Ordering is lexicographic in that order, and every relational operator yields false when either
 * operand is null. The string methods render the component letter followed by the numbers at three
 * levels of detail.
 */
using System;
using System.Text;

namespace SolsaTra.V1.Module.Versions
{
    /// <summary>
    /// This class encapsulates a firmware version.
    /// </summary>
    [Serializable]
    public sealed class FirmwareVersion : ICloneable
    {
        private const byte DefaultComponent = (byte)'V';
        
        private byte _build;
        private byte _component = DefaultComponent;
        private byte _revision;
        private byte _version;

        public byte Build
        {
            get { return _build; }
            set { _build = value; }
        }

        public byte Component
        {
            get { return _component; }
            set { _component = value; }
        }

        public byte Revision
        {
            get { return _revision; }
            set { _revision = value; }
        }

        public byte Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public FirmwareVersion()
        {
        }

        public FirmwareVersion(byte component, byte version, byte revision, byte build)
        {
            Component = component;
            Version = version;
            Revision = revision;
            Build = build;
        }

        public FirmwareVersion(char component, byte version, byte revision, byte build)
        {
            // Encoding.ASCII replaces a character outside ASCII with '?', so such a component is
            // stored as that byte.
            Component = Encoding.ASCII.GetBytes(new[] { component })[0];
            Version = version;
            Revision = revision;
            Build = build;
        }

        public string ToShortString()
        {
            string c = Encoding.ASCII.GetString(new[] { Component });
            // Example: component 'V', version 2, revision 5 gives "V 2.05"; the revision is padded
            // to two digits.
            return String.Format("{0} {1}.{2:00}", c, Version, Revision);
        }

        public string ToRevisionString()
        {
            string c = Encoding.ASCII.GetString(new[] { Component });
            // Example: version 2 gives "V 2.xx", standing for any revision of that version.
            return String.Format("{0} {1}.xx", c, Version);
        }

        public static string ToString(byte component, byte version, byte revision, byte build)
        {
            string c = Encoding.ASCII.GetString(new[] { component });
            // Example: 'V', 2, 5, 3 gives "V 2.05.3".
            return String.Format("{0} {1}.{2:00}.{3}", c, version, revision, build);
        }

        /// <summary>
        /// Creates a string representation of this firmware version.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        /// </returns>
        public override string ToString()
        {
            return ToString(Component, Version, Revision, Build);
        }

        public override bool Equals(object obj)
        {
            //reference null
            if (object.ReferenceEquals(obj, null))
                return false;

            //reference the same
            if (object.ReferenceEquals(obj, this))
                return true;

            //wrong type class
            FirmwareVersion firmwareObj = obj as FirmwareVersion;
            // This uses the overloaded ==, which checks references before calling Equals with a
            // non-null left side, so it cannot recurse.
            if (firmwareObj == null)
                return false;

            return Version == firmwareObj.Version && Revision == firmwareObj.Revision &&
                   Build == firmwareObj.Build;
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR: version 1, revision 2, build 0 gives 13 ^ 26
            // ^ 0 = 23. Component is left out, matching Equals.
            return 13 * Version ^ 13 * Revision ^ 13 * Build;
        }

        public static bool operator ==(FirmwareVersion obj1, FirmwareVersion obj2)
        {
            //both reference the same
            if (Object.ReferenceEquals(obj1, obj2) == true)
                return true;

            //one reference null
            if (Object.ReferenceEquals(obj1, null) == true)
                return false;

            //determine equality
            return obj1.Equals(obj2);
        }

        public static bool operator !=(FirmwareVersion obj1, FirmwareVersion obj2)
        {
            return !(obj1 == obj2);
        }

        public static bool operator <(FirmwareVersion obj1, FirmwareVersion obj2)
        {
            if (obj1 == null || obj2 == null)
                return false;

            // Example: 2.05.9 < 2.06.0, because the revisions differ before build is looked at.
            if (obj1.Version != obj2.Version)
                return obj1.Version < obj2.Version;
            if (obj1.Revision != obj2.Revision)
                return obj1.Revision < obj2.Revision;

            return obj1.Build < obj2.Build;
        }

        public static bool operator >(FirmwareVersion obj1, FirmwareVersion obj2)
        {
            // Greater means neither less nor equal, so it inherits both the null rule and the
            // equality that ignores Component.
            return obj1 != null && obj2 != null && (!(obj1 < obj2) && !(obj1 == obj2));
        }

        public static bool operator <=(FirmwareVersion obj1, FirmwareVersion obj2)
        {
            return obj1 != null && obj2 != null && (obj1 < obj2 || obj1 == obj2);
        }

        public static bool operator >=(FirmwareVersion obj1, FirmwareVersion obj2)
        {
            return obj1 != null && obj2 != null && (obj1 > obj2 || obj1 == obj2);
        }

        #region Members inherit from ICloneable

        /// <summary>
        /// A full copy, since all four fields are bytes.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        #endregion
    }
}
