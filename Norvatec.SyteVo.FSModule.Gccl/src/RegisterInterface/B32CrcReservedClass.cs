/*
 * Describes a register with the same four 32-bit fields and names as the CRC register class,
 * placed eight words further on. Their word indices are 8, 10, 12 and 14, so the fields cover
 * words 8 to 15.
 */
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
    public class B32CrcReservedClass : RegisterClass
    {
        private IntParamClass _Overall_CRC;
        private IntParamClass _System_CRC;
        private IntParamClass _EFI_ACR_CRC;
        private IntParamClass _Reserved;

        public B32CrcReservedClass(BlockClass aBlock, string aName, int aBitSize, int aRegisterIndex)
            : base(aBlock, aName, aBitSize, aRegisterIndex)
        {
            // Each field starts two words after the previous one because a 32-bit value fills two
            // 16-bit words, and changing a width without moving the next index would make the
            // fields overlap.
            _Overall_CRC = new IntParamClass(this, "Overall_CRC", 32,  8,  0, 0x00000000, 0x00000000, 0xFFFFFFFF, "none", "1", "0");
            _System_CRC = new IntParamClass(this, "System_CRC", 32, 10,  0, 0x00000000, 0x00000000, 0xFFFFFFFF, "none", "1", "0");
            _EFI_ACR_CRC = new IntParamClass(this, "EFI_ACR_CRC", 32, 12,  0, 0x00000000, 0x00000000, 0xFFFFFFFF, "none", "1", "0");
            _Reserved = new IntParamClass(this, "Reserved", 32, 14,  0, 0x00000000, 0x00000000, 0xFFFFFFFF, "none", "1", "0");
        }

        public IntParamClass Overall_CRC { get { return _Overall_CRC; } }
        public IntParamClass System_CRC { get { return _System_CRC; } }
        public IntParamClass EFI_ACR_CRC { get { return _EFI_ACR_CRC; } }
        public IntParamClass Reserved { get { return _Reserved; } }
    }
}
