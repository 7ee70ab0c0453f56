using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace SolsaTra.V1.Module.Versions {
    /// <summary>
    /// Provides version information for a tool or library.
    /// </summary>
    [Serializable]
    public struct ToolVersion : IEquatable<ToolVersion> {
        /// <summary>
        /// Fields are readonly and set only in constructors; equality and hashing use all four.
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
        /// Gets the build number of the tool version for this <see cref="ToolVersion"/>.
        /// </summary>
        /// <value> The tool version build number. </value>
        public int Build {
            get {
                return _build;
            }
        }

        /// <summary>
        /// Gets the major number of the tool version for this <see cref="ToolVersion"/>.
        /// </summary>
        /// <value> The major version number. </value>
        public int Major {
            get {
                return _major;
            }
        }

        /// <summary>
        /// Gets the minor number of the tool version for this <see cref="ToolVersion"/>.
        /// </summary>
        /// <value> The minor version number. </value>
        public int Minor {
            get {
                return _minor;
            }
        }

        /// <summary>
        /// Gets the revision number of the tool version for this <see cref="ToolVersion"/>.
        /// </summary>
        /// <value> The tool revision number. </value>
        public int Revision {
            get {
                return _revision;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolVersion"/> structure.
        /// </summary>
        /// <param name="major">The major part of the version number.</param>
        /// <param name="minor">The minor part of the version number.</param>
        /// <param name="build">The build part of the version number.</param>
        /// <param name="revision">The revision part of the version number.</param>
        public ToolVersion(int major, int minor, int build, int revision) {
            // No range check: negative parts are stored as given.
            _build = build;
            _major = major;
            _minor = minor;
            _revision = revision;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolVersion"/> class to the version number
        /// read from the assembly or to <see cref="Version()"/> if the assembly is null.
        /// </summary>
        /// <param name="assembly"> The assembly to get version from. </param>
        public ToolVersion(Assembly assembly) {
            // If no assembly given fake a version.
            Version version;
            if (assembly != null) {
                // Reads the assembly version from the assembly name, not the file version
                // attribute that AssemblyFileVersion uses, so the two can differ for one assembly.
                version = assembly.GetName().Version;
            }
            else {
                // A null assembly gives the parameterless Version: 0.0 with Build and Revision -1,
                // not the all-zero value used for a null Version.
                version = new Version();
            }

            _build = version.Build;
            _major = version.Major;
            _minor = version.Minor;
            _revision = version.Revision;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolVersion"/> structure.
        /// </summary>
        /// <param name="version">The version parts of the version number.</param>
        public ToolVersion(Version version) {
            if (version != null) {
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
        /// Initializes a new instance of the <see cref="ToolVersion"/> structure.
        /// </summary>
        /// <param name="toolVersion">A <see cref="ToolVersion"/> containing the values to initialize build, major, minor and revision numbers.</param>
        public ToolVersion(ToolVersion toolVersion) {
            // Field-by-field copy; plain struct assignment gives the same result.
            _build = toolVersion.Build;
            _major = toolVersion.Major;
            _minor = toolVersion.Minor;
            _revision = toolVersion.Revision;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolVersion"/> structure.
        /// </summary>
        /// <param name="toolVersion">
        /// A string containing the major, minor, build, and revision numbers, where each number is delimited with a period character (".").
        /// </param>
        public ToolVersion(string toolVersion) {
            // Throws for null or malformed text; parts left out, as in "1.2", become -1.
            Version version = new Version(toolVersion);
            _build = version.Build;
            _major = version.Major;
            _minor = version.Minor;
            _revision = version.Revision;
        }

        /// <summary>
        /// Converts this ToolVersion to a System.Version.
        /// </summary>
        /// <returns>
        /// A Version with the same values as this ToolVersion.
        /// </returns>
        public Version ToVersion() {
            // A Build or Revision of -1 means the part was left out, as in Version itself, so
            // the shorter Version constructors are used for those cases.
            if (Build < 0) return new Version(Major, Minor);
            if (Revision < 0) return new Version(Major, Minor, Build);
            return new Version(Major, Minor, Build, Revision);
        }

        /// <summary>
        /// Converts the event argument pair to a string representation.
        /// </summary>
        /// <returns> An ToolVersion string representation. </returns>
        public override string ToString() {
            return ToVersion().ToString();
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">
        /// The <see cref="System.Object"/> to compare with this instance.
        /// </param>
        /// <returns>
        /// <strong>True</strong> if the specified <see cref="System.Object"/> is equal to this instance, <strong>false</strong> otherwise.
        /// </returns>
        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            // Exact type check: an AssemblyFileVersion with the same numbers is never equal.
            if (obj.GetType() != typeof(ToolVersion)) return false;
            return Equals((ToolVersion)obj);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer that is the hash code for this instance.
        /// </returns>
        public override int GetHashCode() {
            unchecked {
                // Same four fields as Equals, build first; unchecked so the multiplications wrap
                // on overflow.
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
        public static bool operator ==(ToolVersion left, ToolVersion right) {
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
        public static bool operator !=(ToolVersion left, ToolVersion right) {
            return !left.Equals(right);
        }

        /// <summary>
        /// Determines whether the specified <see cref="ToolVersion"/> is equal to this instance.
        /// </summary>
        /// <param name="other">
        /// The <see cref="ToolVersion"/> to compare with this instance.
        /// </param>
        /// <returns>
        /// <strong>True</strong> if the specified <see cref="ToolVersion"/> is equal to this instance, <strong>false</strong> otherwise.
        /// </returns>
        public bool Equals(ToolVersion other) {
            // Equality only; no ordering between versions is defined here.
            return other._build == _build && other._major == _major && other._minor == _minor && other._revision == _revision;
        }
    }
}
