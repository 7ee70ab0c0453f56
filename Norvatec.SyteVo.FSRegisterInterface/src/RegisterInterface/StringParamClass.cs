/*
 * Holds a fixed-size text parameter as a byte array of BitSize / 8 bytes. It converts between that
 * array and a string using either UTF-16 or a single-byte encoding, chosen once in the
 * constructor. The constructor parses the hex default, pads or cuts it to the field length, and
 * starts the current value as a copy of it; SetToDefault restores that copy. Encode writes the
 * bytes into a register image at BitPosition / 8 and Decode reads them back from there, so any bit
 * remainder of BitPosition is dropped by the integer division.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Norvatec.SyteVo.FSRegisterInterface.RegisterInterface
{
    /// <summary>
    /// Fixed-length text field of BitSize / 8 bytes starting on a byte boundary; unused bytes are 0.
    /// The default is given as hexadecimal bytes separated by blanks ("00 41 …").
    /// </summary>
    public class StringParamClass : ParamClass
    {
        private readonly Encoding _encoding;
        private byte[] _bytes;

        /// <param name="aIsUnicode">true: UTF-16 (little-endian), false: one byte per character (Latin-1).</param>
        public StringParamClass(RegisterClass aRegister, string aName, int aBitSize, int aWordIndex, int aBitOffset,
            string aDefaultHexBytes, bool aIsUnicode)
            : base(aRegister, aName, aBitSize, aWordIndex, aBitOffset)
        {
            // Code page 28591 is ISO-8859-1, which maps each character from U+0000 to U+00FF to
            // exactly one byte.
            _encoding = aIsUnicode ? Encoding.Unicode : Encoding.GetEncoding(28591);
            // Each blank-separated token is parsed as one hex byte and then fitted to the field,
            // e.g. "00 41" for a 32-bit field becomes {0x00, 0x41, 0x00, 0x00}; a token that is
            // not hex makes byte.Parse throw.
            DefaultBytes = Fit(aDefaultHexBytes.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(h => byte.Parse(h, NumberStyles.HexNumber)).ToArray());
            // A separate copy, so the current value and the default never share one array.
            _bytes = (byte[])DefaultBytes.Clone();
        }

        public byte[] DefaultBytes { get; }

        public string Value
        {
            // Strips the zero padding added by Fit, so a 4-byte field holding "AB" reads back as
            // "AB"; NULs in the middle of the text are kept.
            get { return _encoding.GetString(_bytes).TrimEnd('\0'); }
            set
            {
                // A null value is treated as empty, which leaves an all-zero field after Fit.
                var bytes = _encoding.GetBytes(value ?? string.Empty);
                // The limit applies to encoded bytes, not characters: a 16-byte field takes 16
                // Latin-1 characters but only 8 UTF-16 ones.
                if (bytes.Length > BitSize / 8)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value,
                        string.Format("{0} takes {1} bytes.", Name, BitSize / 8));
                }
                _bytes = Fit(bytes);
            }
        }

        public override void SetToDefault()
        {
            _bytes = (byte[])DefaultBytes.Clone();
        }

        internal override void Encode(byte[] aData)
        {
            // Copies the whole field, so aData must reach at least BitPosition / 8 + BitSize / 8
            // bytes or Array.Copy throws.
            Array.Copy(_bytes, 0, aData, BitPosition / 8, _bytes.Length);
        }

        internal override void Decode(byte[] aData)
        {
            var bytes = new byte[BitSize / 8];
            // The copy length is limited to what aData still holds after the field start, leaving
            // the rest zero; e.g. an 8-byte field at byte 10 of a 14-byte buffer copies 4 bytes.
            Array.Copy(aData, BitPosition / 8, bytes, 0, Math.Max(0, Math.Min(bytes.Length, aData.Length - BitPosition / 8)));
            _bytes = bytes;
        }

        /// <summary>
        /// Returns a new array of exactly the field length, zero-padded or cut; 6 bytes into a
        /// 4-byte field keep only the first 4. The Value setter rejects overlong text first, but
        /// the constructor's default is cut without an error.
        /// </summary>
        private byte[] Fit(byte[] aBytes)
        {
            var bytes = new byte[BitSize / 8];
            Array.Copy(aBytes, bytes, Math.Min(aBytes.Length, bytes.Length));
            return bytes;
        }
    }
}
