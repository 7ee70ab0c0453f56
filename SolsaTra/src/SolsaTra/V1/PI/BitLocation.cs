using System;
using System.Diagnostics.CodeAnalysis;

namespace SolsaTra.V1.PI {
    /// <summary>
    /// Locates a bit within a <see cref="SourceType"/>; e.g. 'Bit 5.2 of PII'.
    /// </summary>
    public struct BitLocation : IEquatable<BitLocation> {
        #region Private Fields

        /// <summary>
        /// Readonly, so a BitLocation never changes once built; equality and the hash code are
        /// derived from this field and the bit offset below.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        [SuppressMessage("Microsoft.Usage", "CS0169:FieldIsNeverUsed")]
        [SuppressMessage("Microsoft.Usage", "CS0414:FieldIsAssignedButItsValueIsNeverUsed")]
        [SuppressMessage("Microsoft.Usage", "CS0649:FieldIsNeverAssignedTo")]
        private readonly ByteLocation _byteLocation;

        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        [SuppressMessage("Microsoft.Usage", "CS0169:FieldIsNeverUsed")]
        [SuppressMessage("Microsoft.Usage", "CS0414:FieldIsAssignedButItsValueIsNeverUsed")]
        [SuppressMessage("Microsoft.Usage", "CS0649:FieldIsNeverAssignedTo")]
        private readonly int _offsetWithinByte;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initialize a new instance of the <see cref="BitLocation"/> struct.
        /// </summary>
        /// <param name="byteLocation"> Location of the byte containing the bit. </param>
        /// <param name="offsetWithinByte"> Zero-based offset within the byte. </param>
        /// <exception cref="ArgumentException">
        /// <paramref name="offsetWithinByte"/> is less than 0 or greater than 7.
        /// </exception>
        public BitLocation(ByteLocation byteLocation, int offsetWithinByte) {
            // Only the bit within the byte is range checked; the byte location, including its
            // offset, is taken as given.
            if (offsetWithinByte < 0 || offsetWithinByte > 7) throw new ArgumentException("Invalid offset. Must be between 0 and 7.", "offsetWithinByte");
            _byteLocation = byteLocation;
            _offsetWithinByte = offsetWithinByte;
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="BitLocation"/> struct.
        /// </summary>
        /// <param name="sourceType"> The source type the bit is located in. </param>
        /// <param name="bitOffset"> Zero-based bit offset within the source type. </param>
        /// <param name="isInput"> True if the bit is located in the input part of the source type. </param>
        public BitLocation(SourceType sourceType, int bitOffset, bool isInput) {
            // Splits a flat bit offset into byte and bit, e.g. 21 gives byte 2, bit 5. Expects a
            // bitOffset of zero or more: C# division truncates toward zero, so -3 would give byte
            // 0 and bit -3, and this constructor does not check the range.
            this._byteLocation = new ByteLocation(sourceType, bitOffset / 8, isInput);
            this._offsetWithinByte = bitOffset % 8;
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="BitLocation"/> struct.
        /// </summary>
        /// <param name="sourceType"> The source type the bit is located in. </param>
        /// <param name="byteOffset"> Zero-based byte offset within the source type. </param>
        /// <param name="offsetWithinByte"> Zero-based bit offset within the byte. </param>
        /// <param name="isInput"> True if the bit is located in the input part of the source type. </param>
        /// <exception cref="ArgumentException">
        /// <paramref name="offsetWithinByte"/> is less than 0 or greater than 7.
        /// </exception>
        public BitLocation(SourceType sourceType, int byteOffset, int offsetWithinByte, bool isInput) {
            // Same 0 to 7 rule as the first constructor; byteOffset is passed on unchecked.
            if (offsetWithinByte < 0 || offsetWithinByte > 7) throw new ArgumentException("Invalid offset. Must be between 0 and 7.", "offsetWithinByte");
            this._byteLocation = new ByteLocation(sourceType, byteOffset, isInput);
            this._offsetWithinByte = offsetWithinByte;
        }

        #endregion Public Constructors

        #region Public Overloaded Operators

        /// <summary>
        /// Check two instance of the <see cref="BitLocation"/> struct for equality.
        /// </summary>
        /// <param name="left"> Left instance to compare. </param>
        /// <param name="right"> Right instance to compare. </param>
        /// <returns> <strong>True</strong> if instances are equal; otherwise <strong>false</strong>. </returns>
        public static bool operator ==(BitLocation left, BitLocation right) {
            // Both operators delegate to Equals(BitLocation), so == and != always agree with
            // Equals and with hashing.
            return left.Equals(right);
        }

        /// <summary>
        /// Check two instance of the <see cref="BitLocation"/> struct for inequality.
        /// </summary>
        /// <param name="left"> Left instance to compare. </param>
        /// <param name="right"> Right instance to compare. </param>
        /// <returns> <strong>True</strong> if instances are not equal; otherwise <strong>false</strong>. </returns>
        public static bool operator !=(BitLocation left, BitLocation right) {
            return !left.Equals(right);
        }

        #endregion Public Overloaded Operators

        #region Public Properties

        /// <summary>
        /// Gets the zero-based bit offset within the <see cref="SourceType"/>.
        /// </summary>
        /// <value> The bit offset. </value>
        public int Offset {
            get {
                // Inverse of the flat-offset constructor: byte 5, bit 2 gives 5 * 8 + 2 = 42.
                return _byteLocation.Offset * 8 + _offsetWithinByte;
            }
        }

        /// <summary>
        /// Gets the <see cref="ByteLocation" /> for the byte containing the location.
        /// </summary>
        public ByteLocation Byte {
            get {
                return _byteLocation;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is located in the input part of the <see cref="SourceType"/>.
        /// </summary>
        /// <value> <strong>True</strong> if this instance is input; otherwise <strong>false</strong>. </value>
        public bool IsInput {
            get {
                // Direction belongs to the byte location, so every bit of one byte has the same
                // direction.
                return _byteLocation.IsInput;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is located in the output part of the <see cref="SourceType"/>.
        /// </summary>
        /// <value> <strong>True</strong> if this instance is output; otherwise <strong>false</strong>. </value>
        public bool IsOutput {
            get {
                return !IsInput;
            }
        }

        /// <summary>
        /// Gets the offset this <see cref="BitLocation"/> within the containing <see cref="ByteLocation"/>.
        /// </summary>
        /// <value> The offset within the byte. </value>
        public int OffsetWithinByte {
            get {
                return _offsetWithinByte;
            }
        }

        /// <summary>
        /// Gets the type of the source.
        /// </summary>
        /// <value> <see cref="SourceType"/>. </value>
        public SourceType SourceType {
            get {
                return _byteLocation.SourceType;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Check this instance of the <see cref="BitLocation"/> struct for equality to another instance.
        /// </summary>
        /// <param name="other"> Instance to compare to. </param>
        /// <returns> <strong>True</strong> if instances are equal; otherwise <strong>false</strong>. </returns>
        public bool Equals(BitLocation other) {
            // Two locations are equal only when source type, byte offset, direction and bit all
            // match.
            return other._byteLocation.Equals(_byteLocation) && other._offsetWithinByte == _offsetWithinByte;
        }

        /// <summary>
        /// Check this instance of the <see cref="BitLocation"/> struct for equality to another object.
        /// </summary>
        /// <param name="obj"> The object to compare to. </param>
        /// <returns> <strong>True</strong> if instances are equal; otherwise <strong>false</strong>. </returns>
        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            // Exact type check: only a boxed BitLocation can be equal; a ByteLocation never is.
            if (obj.GetType() != typeof(BitLocation)) return false;
            return Equals((BitLocation)obj);
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <returns> A hash code for the current <see cref="BitLocation"/>. </returns>
        public override int GetHashCode() {
            unchecked {
                // Unchecked so the multiply wraps instead of throwing in a checked build. Uses the
                // same fields as Equals, which equal values need in order to hash alike.
                return (_byteLocation.GetHashCode() * 397) ^ _offsetWithinByte;
            }
        }

        /// <summary>
        /// Creates a <see cref="System.String"/> that represents this <see cref="BitLocation"/>.
        /// </summary>
        /// <returns> The string representation. </returns>
        public override string ToString() {
            // Byte 5, bit 2 of an input is written as "5.2", then the source type, then "(input)".
            return string.Format(
                "{0}.{1} {2} ({3})",
                _byteLocation.Offset,
                _offsetWithinByte,
                SourceType,
                IsInput ? "input" : "output"
                );
        }

        #endregion Public Methods
    }
}
