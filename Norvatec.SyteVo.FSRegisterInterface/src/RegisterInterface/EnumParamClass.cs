using System;
using System.Collections.Generic;

namespace Norvatec.SyteVo.FSRegisterInterface.RegisterInterface
{
    /// <summary>
    /// Enumerated field. <see cref="Value"/> is the raw value stored in the device; each choice also has
    /// an ordinal (its place in the list shown to the user), which may differ from the raw value.
    /// </summary>
    public class EnumParamClass : ParamClass
    {
        private readonly List<Choice> _choices = new List<Choice>();
        private long _value;

        public EnumParamClass(RegisterClass aRegister, string aName, int aBitSize, int aWordIndex, int aBitOffset, long aDefault)
            : base(aRegister, aName, aBitSize, aWordIndex, aBitOffset)
        {
            DefaultValue = aDefault;
            _value = aDefault;
        }

        public long DefaultValue { get; }

        /// <summary>Raw value; must fit into the field.</summary>
        public long Value
        {
            get { return _value; }
            set
            {
                if (value < 0 || value > FieldMask)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value,
                        string.Format("{0} takes {1} bits.", Name, BitSize));
                }
                _value = value;
            }
        }

        public void AddChoice(string aName, long aRawValue, short aOrdinal)
        {
            _choices.Add(new Choice(aName, aRawValue, aOrdinal));
        }

        /// <summary>Ordinal of the current value's choice, -1 if the value is no choice.</summary>
        public short Ordinal
        {
            get
            {
                var choice = _choices.Find(c => c.RawValue == _value);
                return choice == null ? (short)-1 : choice.Ordinal;
            }
        }

        /// <summary>Name of the current value's choice, null if the value is no choice.</summary>
        public string ChoiceName
        {
            get { return _choices.Find(c => c.RawValue == _value)?.Name; }
        }

        public override void SetToDefault()
        {
            _value = DefaultValue;
        }

        internal override void Encode(byte[] aData)
        {
            WriteBits(aData, BitPosition, BitSize, _value);
        }

        internal override void Decode(byte[] aData)
        {
            _value = ReadBits(aData, BitPosition, BitSize);
        }

        private sealed class Choice
        {
            public Choice(string aName, long aRawValue, short aOrdinal)
            {
                Name = aName;
                RawValue = aRawValue;
                Ordinal = aOrdinal;
            }

            public string Name { get; }
            public long RawValue { get; }
            public short Ordinal { get; }
        }
    }
}
