/*
 * Describes a register as six fields over words 0 to 5. Three 16-bit fields sit in words 0 to 2,
 * two 8-bit revision parts share word 3 at offsets 0 and 8, and a 32-bit CipSerialNumber spans
 * words 4 and 5. Unlike most registers here, several fields carry nonzero preset defaults.
 */
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
    public class B99IdentityObjectRegisterClass : RegisterClass
    {
        private IntParamClass _VendorId;
        private IntParamClass _DeviceType;
        private IntParamClass _ProductCode;
        private IntParamClass _Revision_LowMaj;
        private IntParamClass _Revision_HighMin;
        private IntParamClass _CipSerialNumber;

        public B99IdentityObjectRegisterClass(BlockClass aBlock, string aName, int aBitSize, int aRegisterIndex)
            : base(aBlock, aName, aBitSize, aRegisterIndex)
        {
            _VendorId = new IntParamClass(this, "VendorId", 16,  0,  0, 0x00000328, 0x00000000, 0x0000FFFF, "none", "1", "0");
            _DeviceType = new IntParamClass(this, "DeviceType", 16,  1,  0, 0x00000023, 0x00000000, 0x0000FFFF, "none", "1", "0");
            _ProductCode = new IntParamClass(this, "ProductCode", 16,  2,  0, 0x0000245B, 0x00000000, 0x0000FFFF, "none", "1", "0");
            // Revision_LowMaj is the only field here with a minimum of 1 rather than 0, and its
            // default equals that minimum, while Revision_HighMin beside it may be 0.
            _Revision_LowMaj = new IntParamClass(this, "Revision_LowMaj",  8,  3,  0, 0x00000001, 0x00000001, 0x000000FF, "none", "1", "0");
            _Revision_HighMin = new IntParamClass(this, "Revision_HighMin",  8,  3,  8, 0x00000000, 0x00000000, 0x000000FF, "none", "1", "0");
            // Its default lies within 0 to 0xFFFFFFFF, the full 32-bit range of the two words it
            // spans.
            _CipSerialNumber = new IntParamClass(this, "CipSerialNumber", 32,  4,  0, 0x075BCD15, 0x00000000, 0xFFFFFFFF, "none", "1", "0");
        }

        public IntParamClass VendorId { get { return _VendorId; } }
        public IntParamClass DeviceType { get { return _DeviceType; } }
        public IntParamClass ProductCode { get { return _ProductCode; } }
        public IntParamClass Revision_LowMaj { get { return _Revision_LowMaj; } }
        public IntParamClass Revision_HighMin { get { return _Revision_HighMin; } }
        public IntParamClass CipSerialNumber { get { return _CipSerialNumber; } }
    }
}
