/*
 * An unsigned integer bit field of a register, with a default, an inclusive range, and unit, scale
 * and offset kept as plain strings. The value starts at the default, and only the Value setter
 * checks the range. Encode and Decode move the value between _value and the block bytes through
 * the base class bit helpers. BlockClass runs them over all its params when CurrentBinaryData is
 * read or set.
 */
using System;

namespace Norvatec.SyteVo.FSRegisterInterface.RegisterInterface
{
    /// <summary>
    /// Unsigned integer field (up to 32 bits) with default and range.
    /// </summary>
    public class IntParamClass : ParamClass
    {
        private long _value;

        public IntParamClass(RegisterClass aRegister, string aName, int aBitSize, int aWordIndex, int aBitOffset,
            long aDefault, long aMin, long aMax, string aUnit, string aScale, string aOffset)
            : base(aRegister, aName, aBitSize, aWordIndex, aBitOffset)
        {
            DefaultValue = aDefault;
            MinValue = aMin;
            MaxValue = aMax;
            Unit = aUnit;
            Scale = aScale;
            Offset = aOffset;
            // Set without the range check, so a default outside [MinValue, MaxValue] is kept as it
            // is.
            _value = aDefault;
        }

        public long DefaultValue { get; }
        public long MinValue { get; }
        public long MaxValue { get; }
        public string Unit { get; }
        public string Scale { get; }
        public string Offset { get; }

        /// <summary>Current value; must lie in [MinValue, MaxValue].</summary>
        public long Value
        {
            get { return _value; }
            set
            {
                // Both bounds are inclusive: with MinValue 0 and MaxValue 100, 100 is accepted and
                // 101 throws, leaving _value unchanged.
                if (value < MinValue || value > MaxValue)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value,
                        string.Format("{0} must lie in [{1}, {2}].", Name, MinValue, MaxValue));
                }
                _value = value;
            }
        }

        public override void SetToDefault()
        {
            _value = DefaultValue;
        }

        internal override void Encode(byte[] aData)
        {
            // Only the low BitSize bits reach the block; 300 in an 8-bit field is stored as 44
            // (300 - 256).
            WriteBits(aData, BitPosition, BitSize, _value);
        }

        internal override void Decode(byte[] aData)
        {
            // device data is taken as it is, also outside the range
            _value = ReadBits(aData, BitPosition, BitSize);
        }
    }
}
