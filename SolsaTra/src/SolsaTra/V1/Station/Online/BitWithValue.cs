using System;

namespace SolsaTra.V1.Station.Online {
    /// <summary>
    /// Makes association between bit handle and a value
    /// </summary>
    public struct BitWithValue : IEquatable<BitWithValue> {
        private readonly int _bitId;
        /// <summary>
        /// Nullable: null is a third value, distinct from false in equality, though it hashes the
        /// same as false.
        /// </summary>
        private readonly bool? _value;

        /// <summary>
        /// Initializes a new instance of the <see cref="BitWithValue"/> structure.
        /// </summary>
        /// <param name="bitId">
        /// Id of a bit
        /// </param>
        /// <param name="value">
        /// Value of a bit
        /// </param>
        public BitWithValue(int bitId, bool? value) {
            _bitId = bitId;
            _value = value;
        }

        /// <summary>
        /// Id of a bit
        /// </summary>
        public int BitId {
            get { return _bitId; }
        }

        /// <summary>
        /// Value of a bit
        /// </summary>
        public bool? Value {
            get { return _value; }
        }

        /// <summary>
        /// Convert this instance to a readable string.
        /// </summary>
        /// <returns>New string.</returns>
        public override string ToString() {
            // A null value prints as nothing, e.g. "3: ".
            return string.Format("{0}: {1}", BitId, Value);
        }

        /// <summary>
        /// Determines whether the specified <see cref="BitWithValue"/> is equal to this instance.
        /// </summary>
        /// <param name="bitWithValue"> The <see cref="BitWithValue"/> to compare with this instance. </param>
        /// <returns> <strong>True</strong> if the specified <see cref="BitWithValue"/> is equal to this instance, <strong>false</strong> otherwise. </returns>
        public bool Equals(BitWithValue bitWithValue) {
            // Lifted == on bool?: null equals null, while null against true or false is unequal.
            return bitWithValue.BitId == BitId && bitWithValue.Value == Value;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj"> The <see cref="System.Object"/> to compare with this instance. </param>
        /// <returns> <strong>True</strong> if the specified <see cref="System.Object"/> is equal to this instance, <strong>false</strong> otherwise.. </returns>
        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) {
                return false;
            }
            // Exact type check; only a boxed BitWithValue can be equal.
            return obj.GetType() == typeof (BitWithValue) && Equals((BitWithValue) obj);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns> A 32-bit signed integer that is the hash code for this instance. </returns>
        public override int GetHashCode() {
            unchecked {
                // Null and false both contribute 0, true contributes 1. Example: BitId 3 and true
                // give 3 * 397 ^ 1 = 1191 ^ 1 = 1190.
                return (BitId*397) ^ (Value.HasValue ? Value.Value.GetHashCode() : 0);
            }
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>
        /// <strong>True</strong> if operands are equatable otherwise <strong>false</strong>.
        /// </returns>
        public static bool operator ==(BitWithValue left, BitWithValue right) {
            // Delegates to Equals(BitWithValue), so the operators follow the same null rules.
            return left.Equals(right);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>
        /// <strong>True</strong> if operands are not equatable otherwise <strong>false</strong>.
        /// </returns>
        public static bool operator !=(BitWithValue left, BitWithValue right) {
            return !left.Equals(right);
        }
    }
}
