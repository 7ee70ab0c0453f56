using System;

namespace SolsaTra.V1_4_0.Module.Logic
{
    /// <summary>
    /// Represents a unique descriptor for a firmware block revision.
    /// </summary>
    public struct FBIdentifier
    {
        private readonly Byte _moduleAddress;
        private readonly int _id;
        private readonly int _subId;
        private readonly int _revision;

        public FBIdentifier(byte moduleAddress, int id, int subId, int revision)
        {
            _moduleAddress = moduleAddress;
            _id = id;
            _subId = subId;
            _revision = revision;
            _revision = revision;
        }

        /// <summary>
        /// Firmware Block ID
        /// </summary>
        public int Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Firmware Block SubID
        /// </summary>
        public int SubId
        {
            get { return _subId; }
        }

        /// <summary>
        /// Firmware Block Revision Number.
        /// </summary>
        public int Revision
        {
            get { return _revision; }
        }

        /// <summary>
        /// Address of the module, the FB was loaded for.
        /// Informational use only. There are system-level block types that use a generic module address(i.e. fsoSystem), but map to modules internally.
        /// To identify a specific FB installation, use <see cref="IFirmwareBlockInstallation.UniqueID"/>
        /// </summary>
        public byte ModuleAddress
        {
            get { return _moduleAddress; }
        }

        public bool Equals(FBIdentifier other)
        {
            return other._moduleAddress == _moduleAddress && other._id == _id && other._subId == _subId && other._revision == _revision;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (obj.GetType() != typeof (FBIdentifier)) return false;
            return Equals((FBIdentifier) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = _moduleAddress.GetHashCode();
                hashCode = (hashCode*397) ^ _id;
                hashCode = (hashCode*397) ^ _subId;
                hashCode = (hashCode*397) ^ _revision;
                return hashCode;
            }
        }

        public override string ToString()
        {
            return string.Format("#{0} for module addr {1}", _id, _moduleAddress);
        }
    }
}
