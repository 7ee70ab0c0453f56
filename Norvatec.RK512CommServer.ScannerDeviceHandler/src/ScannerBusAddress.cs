/*
 * Value type wrapping a scanner bus address, with implicit conversions to and from int so that the
 * byte constants and plain integers work wherever an address is expected. Only HostBusAddress 7
 * and GuestBusAddress 8 count as valid, and OtherAddress swaps between them. Equality and hashing
 * go by the wrapped number alone.
 */
using System;

namespace Norvatec.RK512CommServer.ScannerDeviceHandler
{
    /// <summary>
    /// Utilization of scanner bus addresses and constants for valid addresses.
    /// </summary>
    public struct ScannerBusAddress : IEquatable<ScannerBusAddress>
    {
        public const Byte HostBusAddress = 7;
        public const Byte GuestBusAddress = 8;

        readonly int _address;

        ScannerBusAddress(int address)
        {
            _address = address;
        }

        public static implicit operator ScannerBusAddress(int address)
        {
            return new ScannerBusAddress(address);
        }

        public static implicit operator int(ScannerBusAddress address)
        {
            return address._address;
        }

        public bool IsValid
        {
            get { return _address == HostBusAddress || _address == GuestBusAddress; }
        }

        /// <summary>
        /// Throws for any address other than host or guest, including 0, the value of a
        /// default-initialized struct.
        /// </summary>
        public ScannerBusAddress OtherAddress
        {
            get
            {
                if (_address == HostBusAddress) return GuestBusAddress;
                if (_address == GuestBusAddress) return HostBusAddress;
                throw new ArgumentException("Invalid own bus address.");
            }
        }

        public bool IsHostAddress
        {
            get { return _address == HostBusAddress; }
        }

        public bool IsGuestAddress
        {
            get { return _address == GuestBusAddress; }
        }

        public bool Equals(ScannerBusAddress other)
        {
            return other._address == _address;
        }

        /// <summary>
        /// The type must be exactly ScannerBusAddress, so a boxed int with the same number compares
        /// unequal: address 7 against (object)7 gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            if (obj.GetType() != typeof(ScannerBusAddress))
                return false;

            return Equals((ScannerBusAddress)obj);
        }

        public static bool operator ==(ScannerBusAddress left, ScannerBusAddress right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(ScannerBusAddress left, ScannerBusAddress right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// The hash is the wrapped number itself, which keeps it consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return _address;
        }

        public override string ToString()
        {
            return string.Format("Address: {0}", _address);
        }
    }
}
