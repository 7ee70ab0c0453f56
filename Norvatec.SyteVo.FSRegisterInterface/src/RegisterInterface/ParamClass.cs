using System;

namespace Norvatec.SyteVo.FSRegisterInterface.RegisterInterface
{
    /// <summary>
    /// A bit field of a register.
    /// </summary>
    /// <remarks>
    /// Layout: the field starts at bit <see cref="AddrBit"/> (0 = least significant bit) of the 16-bit word
    /// <see cref="AddrWord"/> = word index + register index * register bits / 16, counted from the block start.
    /// Longer fields continue into the following words (a 32-bit field takes its low 16 bits from the first
    /// word). Each word is stored in the block bytes as RK512 sends it, high byte first: block bit n
    /// (n = AddrWord * 16 + AddrBit) is bit n % 8 of byte 2 * (n / 16) + (n % 16 &lt; 8 ? 1 : 0).
    /// </remarks>
    public abstract class ParamClass
    {
        protected ParamClass(RegisterClass aRegister, string aName, int aBitSize, int aWordIndex, int aBitOffset)
        {
            Register = aRegister;
            Name = aName;
            BitSize = aBitSize;
            WordIndex = aWordIndex;
            BitOffset = aBitOffset;
            aRegister.AddParam(this);
        }

        public RegisterClass Register { get; }
        public string Name { get; }
        public int BitSize { get; }
        public int WordIndex { get; }
        public int BitOffset { get; }

        /// <summary>Word of the block holding the field's first bit.</summary>
        public int AddrWord
        {
            get { return WordIndex + Register.WordOffset; }
        }

        /// <summary>Bit inside <see cref="AddrWord"/> of the field's first bit.</summary>
        public int AddrBit
        {
            get { return BitOffset; }
        }

        public abstract void SetToDefault();

        internal abstract void Encode(byte[] aData);

        internal abstract void Decode(byte[] aData);

        /// <summary>Reads an unsigned field of up to 64 bits at the given block bit position.</summary>
        protected static long ReadBits(byte[] aData, int aBitPos, int aBitSize)
        {
            long value = 0;
            for (var i = 0; i < aBitSize; i++)
            {
                var pos = aBitPos + i;
                var index = ByteIndex(pos);
                if (index < aData.Length && (aData[index] & (1 << (pos % 8))) != 0)
                {
                    value |= 1L << i;
                }
            }
            return value;
        }

        /// <summary>Writes the low aBitSize bits of the value at the given block bit position.</summary>
        protected static void WriteBits(byte[] aData, int aBitPos, int aBitSize, long aValue)
        {
            for (var i = 0; i < aBitSize; i++)
            {
                var pos = aBitPos + i;
                var index = ByteIndex(pos);
                if (index >= aData.Length)
                {
                    throw new InvalidOperationException("Parameter lies outside its block.");
                }
                var mask = (byte)(1 << (pos % 8));
                if (((aValue >> i) & 1) != 0)
                {
                    aData[index] |= mask;
                }
                else
                {
                    aData[index] &= (byte)~mask;
                }
            }
        }

        /// <summary>Byte of the block holding block bit aBitPos (words high byte first).</summary>
        protected static int ByteIndex(int aBitPos)
        {
            return 2 * (aBitPos / 16) + (aBitPos % 16 < 8 ? 1 : 0);
        }

        protected int BitPosition
        {
            get { return AddrWord * 16 + AddrBit; }
        }

        protected long FieldMask
        {
            get { return BitSize >= 64 ? -1L : (1L << BitSize) - 1; }
        }
    }
}
