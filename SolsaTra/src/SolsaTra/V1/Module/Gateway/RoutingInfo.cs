using System;
using SolsaTra.V1.PI;

namespace SolsaTra.V1.Module.Gateway
{
    /// <summary>
    /// Provides routing information between a process image byte and a bus system byte.
    /// </summary>
    public class RoutingInfo
    {
        /// <summary>
        /// Both locations are fixed at construction, which keeps the hash code stable while the
        /// object sits in a set or dictionary.
        /// </summary>
        private readonly ByteLocation _piByte;
        private readonly ByteLocation _networkByte;

        /// <summary>
        /// Initializes a new instance of the <see cref="RoutingInfo"/> class.
        /// </summary>
        /// <param name="piByte">The process image byte.</param>
        /// <param name="networkByte">The bus system byte.</param>
        public RoutingInfo(ByteLocation piByte, ByteLocation networkByte)
        {
            _piByte = piByte;
            _networkByte = networkByte;
        }

        /// <summary>
        /// Gets the process image byte.
        /// </summary>
        public ByteLocation PIByte
        {
            get { return _piByte; }
        }

        /// <summary>
        /// Gets the bus system byte.
        /// </summary>
        public ByteLocation NetworkByte
        {
            get { return _networkByte; }
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        /// </returns>
        public override string ToString()
        {
            return string.Format("{0} => {1}", PIByte, NetworkByte);
        }

        #region Equality 

        /// <summary>
        /// Two routes are equal when both byte locations are equal, whether or not they are the
        /// same object.
        /// </summary>
        public bool Equals(RoutingInfo other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Equality and the hash code use only ByteLocation.Equals and GetHashCode, so they
            // must agree with each other.
            ByteLocation x = other._piByte;
            return x.Equals(_piByte) && other._networkByte.Equals(_networkByte);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type is compared, so an instance of a derived class never equals a plain
            // RoutingInfo.
            if (obj.GetType() != typeof(RoutingInfo)) return false;
            return Equals((RoutingInfo)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                ByteLocation x = _piByte;
                // Multiplying by 397 before the XOR keeps swapped pairs (A => B and B => A) from
                // always hashing alike; unchecked lets the product wrap around.
                return (x.GetHashCode() * 397) ^ _networkByte.GetHashCode();
            }
        }

        public static bool operator ==(RoutingInfo left, RoutingInfo right)
        {
            // Uses the static object.Equals, which handles null on either side before calling the
            // override.
            return Equals(left, right);
        }

        public static bool operator !=(RoutingInfo left, RoutingInfo right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}
