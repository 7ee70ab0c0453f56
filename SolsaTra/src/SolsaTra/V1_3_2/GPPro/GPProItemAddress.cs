/*
 * Describes a GPPro address as a prefix, a byte number, an optional bit and a pad width for the
 * byte digits. Instances come only from the BitAddress and WordAddress factories or from
 * ChangePrefix, and are immutable afterwards. Whether the bit is null decides between word and bit
 * addressing, and ToString and FormatAsIndex both build on that choice.
 */
using System;

namespace SolsaTra.V1_3_2.GPPro
{
    public struct GPProItemAddress
    {
        /// <summary>
        /// Only the prefix is checked; the byte and bit numbers are stored as given, without any
        /// range check.
        /// </summary>
        public static GPProItemAddress BitAddress(string prefix, int @byte, int bit, int byteAddressLength)
        {
            if (prefix == null)
                throw new ArgumentNullException("prefix");
            return new GPProItemAddress(prefix, @byte, bit, byteAddressLength);
        }

        public static GPProItemAddress WordAddress(string prefix, int @byte, int byteAddressLength)
        {
            if (prefix == null)
                throw new ArgumentNullException("prefix");
            // Word addresses must be even. For example, 5 % 2 is 1 and -3 % 2 is -1, so both
            // throw, while 0 and 12 pass.
            if (@byte%2 != 0)
                throw new ArgumentException("Odd addresses are not allowed for word addressing.");
            return new GPProItemAddress(prefix, @byte, null, byteAddressLength);
        }

        private readonly string _prefix;
        private readonly int _byte;
        /// <summary>
        /// Null marks a word address; any value, including 0, marks a bit address.
        /// </summary>
        private readonly int? _bit;
        private readonly int _byteAddressLength;

        private GPProItemAddress(string prefix, int @byte, int? bit, int byteAddressLength)
        {
            _prefix = prefix;
            _byte = @byte;
            _bit = bit;
            _byteAddressLength = byteAddressLength;
        }

        public string Prefix
        {
            get { return _prefix; }
        }

        public bool IsWordAddress
        {
            get { return _bit == null; }
        }

        public bool IsBitAddress
        {
            get { return !IsWordAddress; }
        }

        public int? Bit
        {
            get { return _bit; }
        }

        public int Byte
        {
            get { return _byte; }
        }

        public int ByteAddressLength
        {
            get { return _byteAddressLength; }
        }

        public string FormatAsIndex()
        {
            return ToString().Replace(".", string.Empty);
        }

        /// <summary>
        /// Keeps the byte, bit and pad width and swaps only the prefix. The new prefix is not
        /// checked for null here.
        /// </summary>
        public GPProItemAddress ChangePrefix(string newPrefix)
        {
            return new GPProItemAddress(newPrefix, _byte, _bit, _byteAddressLength);
        }

        public override string ToString()
        {
            // PadLeft only widens the text and never cuts it. For example, byte 12 with length 4
            // becomes "0012", and byte 12345 with length 4 stays "12345".
            string parsedByteString = Byte.ToString().PadLeft(_byteAddressLength, '0');
            string returnString = string.Format("{0}{1}", Prefix, parsedByteString);
            // Example: prefix "M", byte 12, length 4 and bit 3 give "M0012.3", and FormatAsIndex
            // turns that into "M00123".
            if (IsBitAddress)
                returnString += "." + Bit;
            return returnString;
        }
    }
}
