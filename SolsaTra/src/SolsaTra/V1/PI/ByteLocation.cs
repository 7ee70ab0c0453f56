using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace SolsaTra.V1.PI {
    /// <summary>
    /// Locates a byte within a <see cref="SourceType"/>; e.g. 'Byte 5 of PII'.
    /// </summary>
    public struct ByteLocation : IEquatable<ByteLocation> {
        #region Private Fields

        /// <summary>
        /// Readonly; equality and the hash code use the offset, direction and source type together.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        [SuppressMessage("Microsoft.Usage", "CS0169:FieldIsNeverUsed")]
        [SuppressMessage("Microsoft.Usage", "CS0414:FieldIsAssignedButItsValueIsNeverUsed")]
        [SuppressMessage("Microsoft.Usage", "CS0649:FieldIsNeverAssignedTo")]
        private readonly int _offset;

        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        [SuppressMessage("Microsoft.Usage", "CS0169:FieldIsNeverUsed")]
        [SuppressMessage("Microsoft.Usage", "CS0414:FieldIsAssignedButItsValueIsNeverUsed")]
        [SuppressMessage("Microsoft.Usage", "CS0649:FieldIsNeverAssignedTo")]
        private readonly bool _isInput;

        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        [SuppressMessage("Microsoft.Usage", "CS0169:FieldIsNeverUsed")]
        [SuppressMessage("Microsoft.Usage", "CS0414:FieldIsAssignedButItsValueIsNeverUsed")]
        [SuppressMessage("Microsoft.Usage", "CS0649:FieldIsNeverAssignedTo")]
        private readonly SourceType _sourceType;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initialize a new instance of the <see cref="ByteLocation"/> struct.
        /// </summary>
        /// <param name="sourceType"> The source type the byte is located in. </param>
        /// <param name="offset"> Zero-based byte offset within the source type. </param>
        /// <param name="isInput"> True if the byte is located in the input part of the source type. </param>
        public ByteLocation(SourceType sourceType, int offset, bool isInput) {
            // No validation: any offset, including a negative one, is stored as given.
            _sourceType = sourceType;
            _offset = offset;
            _isInput = isInput;
        }

        #endregion Public Constructors

        #region Public Overloaded Operators

        /// <summary>
        /// Check two instance of the <see cref="ByteLocation"/> struct for equality.
        /// </summary>
        /// <param name="left"> Left instance to compare. </param>
        /// <param name="right"> Right instance to compare. </param>
        /// <returns> <strong>True</strong> if instances are equal; otherwise <strong>false</strong>. </returns>
        public static bool operator ==(ByteLocation left, ByteLocation right) {
            // Delegates to Equals(ByteLocation), keeping == in line with Equals and GetHashCode.
            return left.Equals(right);
        }

        /// <summary>
        /// Check two instance of the <see cref="ByteLocation"/> struct for inequality.
        /// </summary>
        /// <param name="left"> Left instance to compare. </param>
        /// <param name="right"> Right instance to compare. </param>
        /// <returns> <strong>True</strong> if instances are not equal; otherwise <strong>false</strong>. </returns>
        public static bool operator !=(ByteLocation left, ByteLocation right) {
            return !left.Equals(right);
        }

        #endregion Public Overloaded Operators

        #region Public Properties

        /// <summary>
        /// Gets the <see cref="BitLocation" /> collection for the bits of this byte.
        /// </summary>
        public IEnumerable<BitLocation> Bits {
            get {
                // Lazily yields bits 0 to 7 in rising order, the least significant bit first. The
                // iterator works on a copy of this struct, which makes no difference since every
                // field is readonly.
                for (int i = 0; i < 8; ++i) {
                    yield return new BitLocation(this, i);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is located in the input part of the <see cref="SourceType"/>.
        /// </summary>
        /// <value> <strong>True</strong> if this instance is input; otherwise <strong>false</strong>. </value>
        public bool IsInput {
            get {
                return _isInput;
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
        /// Gets the type of the source.
        /// </summary>
        /// <value> <see cref="SourceType"/>. </value>
        public SourceType SourceType {
            get {
                return _sourceType;
            }
        }

        /// <summary>
        /// Gets the offset of this <see cref="ByteLocation"/>.
        /// </summary>
        /// <value> The offset. </value>
        public int Offset {
            get {
                // Byte index within the source type; a BitLocation's flat offset is this value
                // times 8 plus its bit.
                return _offset;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Check this instance of the <see cref="ByteLocation"/> struct for equality to another instance.
        /// </summary>
        /// <param name="other"> Instance to compare to. </param>
        /// <returns> <strong>True</strong> if instances are equal; otherwise <strong>false</strong>. </returns>
        public bool Equals(ByteLocation other) {
            // The source type is compared through object.Equals, so its own Equals decides; offset
            // and direction must match exactly.
            return other._offset == _offset && other._isInput.Equals(_isInput) && Equals(other._sourceType, _sourceType);
        }

        /// <summary>
        /// Check this instance of the <see cref="ByteLocation"/> struct for equality to another object.
        /// </summary>
        /// <param name="obj"> The object to compare to. </param>
        /// <returns> <strong>True</strong> if instances are equal; otherwise <strong>false</strong>. </returns>
        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            // Exact type check: a boxed BitLocation never equals a ByteLocation.
            if (obj.GetType() != typeof(ByteLocation)) return false;
            return Equals((ByteLocation)obj);
        }

        /// <summary>
        /// Get a <see cref="BitLocation"/> for a bit within this ByteLocation.
        /// </summary>
        /// <param name="offsetWithinByte"> The offset of the requested bit above LSB of the current byte i.e. from 0x01 to 0x80. </param>
        /// <returns> The requested <see cref="BitLocation"/>. </returns>
        public BitLocation GetBit(int offsetWithinByte) {
            // Offset 0 is mask 0x01 and 7 is mask 0x80; any other value makes the BitLocation
            // constructor throw ArgumentException.
            return new BitLocation(this, offsetWithinByte);
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <returns> A hash code for the current <see cref="ByteLocation"/>. </returns>
        public override int GetHashCode() {
            unchecked {
                // Combines the same three fields Equals compares, in a fixed order; unchecked lets
                // the multiplications wrap on overflow.
                int result = _offset;
                result = (result * 397) ^ _isInput.GetHashCode();
                result = (result * 397) ^ _sourceType.GetHashCode();
                return result;
            }
        }

        /// <summary>
        /// Creates a <see cref="System.String"/> that represents this <see cref="ByteLocation"/>.
        /// </summary>
        /// <returns> The string representation. </returns>
        public override string ToString() {
            // Byte 5 of an output is written as "5", the source type, then "(output)".
            return string.Format("{0} {1} ({2})", Offset, SourceType, IsInput ? "input" : "output");
        }

        #endregion Public Methods
    }
}
