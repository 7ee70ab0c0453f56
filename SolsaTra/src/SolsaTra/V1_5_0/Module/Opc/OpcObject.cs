/*
 * Describes an OPC object: a tag name, a data type, a bit offset and size, linear scaling values,
 * and a device address, block number and channel. Equality and hashing use every one of the nine
 * properties. The == and != operators route through the same Equals, so two separate instances
 * with equal values compare equal.
 */
using SolsaTra.V1.PI;
using SolsaTra.V1.RK512;

namespace SolsaTra.V1_5_0.Module.Opc
{
    public class OpcObject
    {
        public string TagName { get; set; }
        public OpcDataType DataType { get; set; }
        public Bit Offset { get; set; }
        public int BitSize { get; set; }
        public double ScaleFactor { get; set; }
        public double ScaleOffset { get; set; }
        public int DeviceAddress { get; set; }
        public int BlockNumber { get; set; }
        public DeviceChannel Channel { get; set; }

        /// <summary>
        /// Compares all nine properties. The static Equals used for TagName, DataType and Channel
        /// treats two nulls as equal. Double.Equals treats NaN as equal to NaN, so two objects with
        /// NaN scale values still match.
        /// </summary>
        public bool Equals(OpcObject other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(other.TagName, TagName) && Equals(other.DataType, DataType) && other.Offset.Equals(Offset) && other.BitSize == BitSize && other.ScaleFactor.Equals(ScaleFactor) && other.ScaleOffset.Equals(ScaleOffset) && other.DeviceAddress == DeviceAddress && other.BlockNumber == BlockNumber && Equals(other.Channel, Channel);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type must match, so an instance of a derived type never equals an
            // OpcObject.
            if (obj.GetType() != typeof (OpcObject)) return false;
            return Equals((OpcObject) obj);
        }

        /// <summary>
        /// The hash is built from mutable properties. Changing any of them while the object is a
        /// key in a dictionary or set makes it unreachable there.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // A null TagName adds 0, which matches Equals treating two null names as equal.
                int result = (TagName != null ? TagName.GetHashCode() : 0);
                result = (result*397) ^ DataType.GetHashCode();
                result = (result*397) ^ Offset.GetHashCode();
                result = (result*397) ^ BitSize;
                result = (result*397) ^ ScaleFactor.GetHashCode();
                result = (result*397) ^ ScaleOffset.GetHashCode();
                result = (result*397) ^ DeviceAddress;
                result = (result*397) ^ BlockNumber;
                result = (result*397) ^ Channel.GetHashCode();
                return result;
            }
        }

        /// <summary>
        /// The static object.Equals returns true when both sides are null and false when only one
        /// is. Otherwise it calls the virtual Equals.
        /// </summary>
        public static bool operator ==(OpcObject left, OpcObject right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(OpcObject left, OpcObject right)
        {
            return !Equals(left, right);
        }

        public override string ToString()
        {
            return string.Format("{0} ('{1}')", Offset, TagName);
        }
    }
}
