using System;
using System.Diagnostics.CodeAnalysis;

namespace SolsaTra.V1.Module.Versions {
    /// <summary>
    /// Provides rich information about an assembly, also known as application, written using the .NET Platform.
    /// This structure cannot be inherited.
    /// </summary>
    /// <remarks>
    /// This class is immutable.
    /// </remarks>
    [Serializable]
    public struct AssemblyFileVersion : IEquatable<AssemblyFileVersion> {
        /// <summary>
        /// Fields are readonly and set only in constructors; the struct never changes after
        /// construction.
        /// </summary>
        [
            SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields"),
            SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance"),
            SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity"),
            SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields"),
            SuppressMessage("Microsoft.Usage", "CS0169:FieldIsNeverUsed"),
            SuppressMessage("Microsoft.Usage", "CS0414:FieldIsAssignedButItsValueIsNeverUsed"),
            SuppressMessage("Microsoft.Usage", "CS0649:FieldIsNeverAssignedTo")
        ]
        private readonly int _build;

        [
            SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields"),
            SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance"),
            SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity"),
            SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields"),
            SuppressMessage("Microsoft.Usage", "CS0169:FieldIsNeverUsed"),
            SuppressMessage("Microsoft.Usage", "CS0414:FieldIsAssignedButItsValueIsNeverUsed"),
            SuppressMessage("Microsoft.Usage", "CS0649:FieldIsNeverAssignedTo")
        ]
        private readonly int _major;

        [
            SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields"),
            SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance"),
            SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity"),
            SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields"),
            SuppressMessage("Microsoft.Usage", "CS0169:FieldIsNeverUsed"),
            SuppressMessage("Microsoft.Usage", "CS0414:FieldIsAssignedButItsValueIsNeverUsed"),
            SuppressMessage("Microsoft.Usage", "CS0649:FieldIsNeverAssignedTo")
        ]
        private readonly int _minor;

        [
            SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields"),
            SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance"),
            SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity"),
            SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields"),
            SuppressMessage("Microsoft.Usage", "CS0169:FieldIsNeverUsed"),
            SuppressMessage("Microsoft.Usage", "CS0414:FieldIsAssignedButItsValueIsNeverUsed"),
            SuppressMessage("Microsoft.Usage", "CS0649:FieldIsNeverAssignedTo")
        ]
        private readonly int _revision;

        /// <summary>
        /// Gets the build number of the file version for this <see cref="AssemblyFileVersion"/>.
        /// </summary>
        /// <value> Returns the file build number. </value>
        public int Build {
            get {
                return _build;
            }
        }

        /// <summary>
        /// Gets the major number of the file version for this <see cref="AssemblyFileVersion"/>.
        /// </summary>
        /// <value> Returns the major version number. </value>
        public int Major {
            get {
                return _major;
            }
        }

        /// <summary>
        /// Gets the minor number of the file version for this <see cref="AssemblyFileVersion"/>.
        /// </summary>
        /// <value> Returns the minor version number. </value>
        public int Minor {
            get {
                return _minor;
            }
        }

        /// <summary>
        /// Gets the revision number of the file version for this <see cref="AssemblyFileVersion"/>.
        /// </summary>
        /// <value> Returns the file revision number. </value>
        public int Revision {
            get {
                return _revision;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyFileVersion"/> to the version number read from the assembly.
        /// </summary>
        /// <param name="assembly"> The assembly to get version from.</param>
        public AssemblyFileVersion(System.Reflection.Assembly assembly) {

            // Read the version number from the assembly
            var attribs = assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyFileVersionAttribute), false);
            // The assembly must not be null; the call above dereferences it without a check.
            System.Reflection.AssemblyFileVersionAttribute info = null;
            // Only the first AssemblyFileVersionAttribute is used; an empty array leaves info
            // null.
            if (attribs != null && attribs.Length > 0) {
                info = attribs[0] as System.Reflection.AssemblyFileVersionAttribute;
            }
            // Convert it from a string to a Version
            // If no attribute/version found fake one.
            Version ver;
            if (info != null) {
                // Parsing throws on a malformed string. A two-part value such as "1.2" leaves
                // Build and Revision at -1.
                ver = new Version(info.Version);
            }
            else {
                // The parameterless Version is 0.0 with Build and Revision -1, so this differs
                // from the all-zero value the Version constructor uses for null.
                ver = new Version();
            }

            _build = ver.Build;
            _major = ver.Major;
            _minor = ver.Minor;
            _revision = ver.Revision;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyFileVersion"/> to the version number read version.
        /// </summary>
        /// <param name="version"> The version to initialize to. </param>
        public AssemblyFileVersion(Version version) {
            if ((version != null)) {
                _build = version.Build;
                _major = version.Major;
                _minor = version.Minor;
                _revision = version.Revision;
            }
            else {
                _build = 0;
                _major = 0;
                _minor = 0;
                _revision = 0;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyFileVersion"/> structure.
        /// </summary>
        /// <param name="fileVersion">
        /// A <see cref="AssemblyFileVersion"/> containing the values to initialize build, major, minor and revision numbers.
        /// </param>
        public AssemblyFileVersion(AssemblyFileVersion fileVersion) {
            // Copies field by field; plain struct assignment gives the same result.
            _build = fileVersion.Build;
            _major = fileVersion.Major;
            _minor = fileVersion.Minor;
            _revision = fileVersion.Revision;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyFileVersion"/> structure.
        /// </summary>
        /// <param name="fileVersion">
        /// A string containing the major, minor, build, and revision numbers, where each number is delimited with a period character.
        /// </param>
        public AssemblyFileVersion(string fileVersion) {
            // Throws ArgumentNullException for null, and FormatException, ArgumentException or
            // OverflowException for malformed text; parts left out become -1.
            Version version = new Version(fileVersion);
            _build = version.Build;
            _major = version.Major;
            _minor = version.Minor;
            _revision = version.Revision;
        }

        /// <summary>
        /// Converts this AssemblyFileVersion to a System.Version.
        /// </summary>
        /// <returns>
        /// A Version with the same values as this AssemblyFileVersion.
        /// </returns>
        public Version ToVersion() {
            // Argument order is major, minor, build, revision, unlike the field order. The
            // Version constructors reject negative parts, so parts left out (-1) are omitted.
            if (_build < 0) return new Version(_major, _minor);
            if (_revision < 0) return new Version(_major, _minor, _build);
            return new Version(_major, _minor, _build, _revision);
        }

        /// <summary>
        /// Converts the event argument pair to a string representation.
        /// </summary>
        /// <returns> <see cref="string"/> that represents this instance. </returns>
        public override string ToString() {
            return ToVersion().ToString();
        }

        /// <summary>
        /// Determines whether the specified <see cref="Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">
        /// The <see cref="Object"/> to compare with this instance.
        /// </param>
        /// <returns>
        /// <strong>True</strong> if the specified <see cref="Object"/> is equal to this instance, <strong>false</strong> otherwise.
        /// </returns>
        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            // Exact type check: a ToolVersion with the same numbers is never equal.
            if (obj.GetType() != typeof(AssemblyFileVersion)) return false;
            return Equals((AssemblyFileVersion)obj);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer that is the hash code for this instance.
        /// </returns>
        public override int GetHashCode() {
            unchecked {
                // Hashes the same four fields Equals compares; unchecked lets the multiplications
                // wrap on overflow. An all-zero version hashes to 0.
                int result = _build;
                result = (result * 397) ^ _major;
                result = (result * 397) ^ _minor;
                result = (result * 397) ^ _revision;
                return result;
            }
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static bool operator ==(AssemblyFileVersion left, AssemblyFileVersion right) {
            // Operators delegate to Equals, so they compare all four parts exactly.
            return left.Equals(right);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static bool operator !=(AssemblyFileVersion left, AssemblyFileVersion right) {
            return !left.Equals(right);
        }

        /// <summary>
        /// Determines whether the specified <see cref="AssemblyFileVersion"/> is equal to this instance.
        /// </summary>
        /// <param name="other">
        /// The <see cref="AssemblyFileVersion"/> to compare with this instance.
        /// </param>
        /// <returns>
        /// <strong>True</strong> if the specified <see cref="AssemblyFileVersion"/> is equal to this instance, <strong>false</strong> otherwise.
        /// </returns>
        public bool Equals(AssemblyFileVersion other) {
            // All four parts must match; there is no ordering comparison, only equality.
            return other._build == _build && other._major == _major && other._minor == _minor && other._revision == _revision;
        }
    }
}
