/*
 * Extends the bit value provider with getting and setting device bits as BitWithValue2.
 * BitWithValue2 pairs a bit location with a nullable bool, so a bit can hold true, false or no
 * value. The struct cannot change after construction and compares both fields for equality,
 * including through the == and != operators.
 */
using System;
using System.Collections.Generic;
using SolsaTra.V1.PI;
using SolsaTra.V1.Station.Online;

namespace SolsaTra.PrivateInterfaces.Station.Online
{
    public interface IBitValueProvider2 : IBitValueProvider
    {
        void SetDeviceBits2(IEnumerable<BitWithValue2> bits);

        IList<BitWithValue2> GetDeviceBits2();
    }

    public struct BitWithValue2 : IEquatable<BitWithValue2>
    {
        private readonly BitLocation _bit;
        private readonly bool? _value;

        //
        // Ctor
        //

        public BitWithValue2(BitLocation bit, bool? value)
        {
            _bit = bit;
            _value = value;
        }

        //
        // Properties
        //

        public BitLocation Bit
        {
            get { return _bit; }
        }

        public bool? Value
        {
            get { return _value; }
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", Bit, Value);
        }

        #region equality members

        public bool Equals(BitWithValue2 other)
        {
            // Nullable Equals treats two missing values as equal and a missing value as unequal to
            // true or false.
            return other._bit == _bit && other._value.Equals(_value);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            // A null obj has already been rejected, and for a struct this exact type check accepts
            // the same objects as an is test would.
            if (obj.GetType() != typeof (BitWithValue2)) return false;
            return Equals((BitWithValue2) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A missing value hashes to 0, the same as false, so null and false collide in the
                // hash while Equals still tells them apart.
                return (_bit.GetHashCode()*397) ^ (_value.HasValue ? _value.Value.GetHashCode() : 0);
            }
        }

        public static bool operator ==(BitWithValue2 left, BitWithValue2 right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(BitWithValue2 left, BitWithValue2 right)
        {
            return !left.Equals(right);
        }

        #endregion
    }

}
