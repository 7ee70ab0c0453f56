/*
 * Describes a register as eleven type-key fields packed into words 0 to 3, with each word filled
 * by exactly 16 bits. Word 0 holds 4+4+8 bits, words 1 and 2 each hold 8+4+4, and word 3 holds
 * 8+8. Every field defaults to 0, and its maximum is the largest value its width can hold, 0xF for
 * 4 bits and 0xFF for 8, so the ranges add no limit beyond the width. The fields are built once in
 * the constructor and handed out unchanged by the properties.
 */
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
    public class B33ListClass : RegisterClass
    {
        private IntParamClass _TypeKey_DeviceName;
        private IntParamClass _TypeKey_SafetyCategory;
        private IntParamClass _TypeKey_ModuleType;
        private IntParamClass _TypeKey_NumberInputs;
        private IntParamClass _TypeKey_NumberOutputs;
        private IntParamClass _TypeKey_Version;
        private IntParamClass _TypeKey_connectivity;
        private IntParamClass _TypeKey_DeviceKind;
        private IntParamClass _TypeKey_Reserved1;
        private IntParamClass _TypeKey_NumberSample;
        private IntParamClass _TypeKey_ModuleID;

        public B33ListClass(BlockClass aBlock, string aName, int aBitSize, int aRegisterIndex)
            : base(aBlock, aName, aBitSize, aRegisterIndex)
        {
            // Within each word, a field's bit offset is the sum of the widths before it, e.g. 0,
            // then 4, then 8 in word 0. If a width changes, the offsets that follow must be moved
            // to match.
            _TypeKey_DeviceName = new IntParamClass(this, "TypeKey_DeviceName",  4, 0,  0, 0x00000000, 0x00000000, 0x0000000F, "none", "1", "0");
            _TypeKey_SafetyCategory = new IntParamClass(this, "TypeKey_SafetyCategory",  4, 0,  4, 0x00000000, 0x00000000, 0x0000000F, "none", "1", "0");
            _TypeKey_ModuleType = new IntParamClass(this, "TypeKey_ModuleType",  8, 0,  8, 0x00000000, 0x00000000, 0x000000FF, "none", "1", "0");
            // TypeKey_NumberInputs takes 8 bits but TypeKey_NumberOutputs only 4, so the outputs
            // field tops out at 15 while the inputs field reaches 255.
            _TypeKey_NumberInputs = new IntParamClass(this, "TypeKey_NumberInputs",  8, 1,  0, 0x00000000, 0x00000000, 0x000000FF, "none", "1", "0");
            _TypeKey_NumberOutputs = new IntParamClass(this, "TypeKey_NumberOutputs",  4, 1,  8, 0x00000000, 0x00000000, 0x0000000F, "none", "1", "0");
            _TypeKey_Version = new IntParamClass(this, "TypeKey_Version",  4, 1, 12, 0x00000000, 0x00000000, 0x0000000F, "none", "1", "0");
            _TypeKey_connectivity = new IntParamClass(this, "TypeKey_connectivity",  8, 2,  0, 0x00000000, 0x00000000, 0x000000FF, "none", "1", "0");
            _TypeKey_DeviceKind = new IntParamClass(this, "TypeKey_DeviceKind",  4, 2,  8, 0x00000000, 0x00000000, 0x0000000F, "none", "1", "0");
            // TypeKey_Reserved1 is declared and exposed like the other fields, so it keeps the top
            // 4 bits of word 2.
            _TypeKey_Reserved1 = new IntParamClass(this, "TypeKey_Reserved1",  4, 2, 12, 0x00000000, 0x00000000, 0x0000000F, "none", "1", "0");
            _TypeKey_NumberSample = new IntParamClass(this, "TypeKey_NumberSample",  8, 3,  0, 0x00000000, 0x00000000, 0x000000FF, "none", "1", "0");
            _TypeKey_ModuleID = new IntParamClass(this, "TypeKey_ModuleID",  8, 3,  8, 0x00000000, 0x00000000, 0x000000FF, "none", "1", "0");
        }

        public IntParamClass TypeKey_DeviceName { get { return _TypeKey_DeviceName; } }
        public IntParamClass TypeKey_SafetyCategory { get { return _TypeKey_SafetyCategory; } }
        public IntParamClass TypeKey_ModuleType { get { return _TypeKey_ModuleType; } }
        public IntParamClass TypeKey_NumberInputs { get { return _TypeKey_NumberInputs; } }
        public IntParamClass TypeKey_NumberOutputs { get { return _TypeKey_NumberOutputs; } }
        public IntParamClass TypeKey_Version { get { return _TypeKey_Version; } }
        public IntParamClass TypeKey_connectivity { get { return _TypeKey_connectivity; } }
        public IntParamClass TypeKey_DeviceKind { get { return _TypeKey_DeviceKind; } }
        public IntParamClass TypeKey_Reserved1 { get { return _TypeKey_Reserved1; } }
        public IntParamClass TypeKey_NumberSample { get { return _TypeKey_NumberSample; } }
        public IntParamClass TypeKey_ModuleID { get { return _TypeKey_ModuleID; } }
    }
}
