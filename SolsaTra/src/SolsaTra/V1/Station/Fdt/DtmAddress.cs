using System;

namespace SolsaTra.V1.Station.Fdt {
    /// <summary>
    /// Holds information about a specific address within a specific data source. This address is used
    /// to 'add' a module to the module list by identifying it's physical address.
    /// </summary>
    public struct DtmAddress : IEquatable<DtmAddress> {
        /// <summary>
        /// Readonly fields; equality and hashing use both.
        /// </summary>
        private readonly int _channelAddress;
        private readonly string _fdtChannel;

        /// <summary>
        /// Reserved sentinel values with address 0. Equality is by value, so any DtmAddress built
        /// with the same channel name and 0 equals Parent or Self.
        /// </summary>
        private static readonly DtmAddress _parent = new DtmAddress("__PARENT__", 0);
        private static readonly DtmAddress _self = new DtmAddress("__SELF__", 0);

        /// <summary>
        /// Gets the channel address.
        /// </summary>
        /// <value>The channel address.</value>
        public int ChannelAddress {
            get {
                return _channelAddress;
            }
        }

        /// <summary>
        /// Gets an empty <see cref="DtmAddress"/>.
        /// </summary>
        /// <value>The empty.</value>
        public static DtmAddress Empty {
            get {
                // Null channel and address 0: the same as default(DtmAddress), so a default value
                // compares equal to Empty.
                return new DtmAddress(null, 0);
            }
        }

        /// <summary>
        /// Gets the FDT channel.
        /// </summary>
        /// <value>The FDT channel.</value>
        public string FdtChannel {
            get {
                return _fdtChannel;
            }
        }

        /// <summary>
        /// Gets a value that represents the parent.
        /// </summary>
        /// <value>The parent.</value>
        public static DtmAddress Parent {
            get {
                return _parent;
            }
        }

        /// <summary>
        /// Gets a value that represents the self.
        /// </summary>
        /// <value>The self.</value>
        public static DtmAddress Self {
            get {
                return _self;
            }
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmAddress"/> structure.
        /// </summary>
        /// <param name="fdtChannel">The fdt channel.</param>
        /// <param name="channelAddress">The channel address.</param>
        public DtmAddress(string fdtChannel, int channelAddress) {
            // No validation; null or empty channel names and any address are accepted.
            _fdtChannel = fdtChannel;
            _channelAddress = channelAddress;
        }

        #endregion

        /// <summary>
        /// Converts this instance to its string representation, consisting of the FDT channel and the channel address.
        /// </summary>
        /// <returns> The string representation of the value of this instance. </returns>
        public override string ToString() {
            // A null channel prints as nothing, so Empty gives ".0".
            return string.Format("{0}.{1}", FdtChannel, ChannelAddress);
        }

        #region Object equality

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        /// <strong>True</strong> if the specified <see cref="System.Object"/> is equal to this instance, <strong>false</strong> otherwise.
        /// </returns>
        public override bool Equals(object obj) {
            // The is test is false for null and for other types, boxed or not.
            return obj is DtmAddress && Equals((DtmAddress) obj);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        public override int GetHashCode() {
            // XOR of the address and the channel hash; with a null channel the hash is just the
            // address, so Empty hashes to 0. String hashes are not guaranteed across runtimes, so
            // do not persist this value.
            int channelHashCode = (ChannelAddress);
            int fdtChannelHashCode = (FdtChannel == null ? 0 : FdtChannel.GetHashCode());
            return channelHashCode ^ fdtChannelHashCode;
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="obj1">The obj1.</param>
        /// <param name="obj2">The obj2.</param>
        /// <returns>
        /// <strong>True</strong> if objects are equal otherwise <strong>false</strong>.
        /// </returns>
        public static bool operator ==(DtmAddress obj1, DtmAddress obj2) {
            return obj1.Equals(obj2);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="obj1">The obj1.</param>
        /// <param name="obj2">The obj2.</param>
        /// <returns>
        /// <strong>True</strong> if objects are not equal otherwise <strong>false</strong>.
        /// </returns>
        public static bool operator !=(DtmAddress obj1, DtmAddress obj2) {
            // Defined through ==, so both operators stay consistent.
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// <strong>True</strong> if the specified <see cref="DtmAddress"/> is equal to this instance, <strong>false</strong> otherwise;
        /// </returns>
        public bool Equals(DtmAddress other) {
            // String == is ordinal and case sensitive, and two null channels are equal.
            return (ChannelAddress == other.ChannelAddress) && (FdtChannel == other.FdtChannel);
        }

        #endregion
    }
}
