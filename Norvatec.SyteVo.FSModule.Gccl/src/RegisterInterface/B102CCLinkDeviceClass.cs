/*
 * Describes a register holding a single 16-bit field whose default is 1 and whose range, read from
 * the next two numbers, is 1 to 4 rather than the full 0 to 0xFFFF its width allows.
 */
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
    public class B102CCLinkDeviceClass : RegisterClass
    {
        private IntParamClass _NumberOfOccupiedStations;

        public B102CCLinkDeviceClass(BlockClass aBlock, string aName, int aBitSize, int aRegisterIndex)
            : base(aBlock, aName, aBitSize, aRegisterIndex)
        {
            _NumberOfOccupiedStations = new IntParamClass(this, "NumberOfOccupiedStations", 16,  0,  0, 0x00000001, 0x00000001, 0x00000004, "none", "1", "0");
        }

        public IntParamClass NumberOfOccupiedStations { get { return _NumberOfOccupiedStations; } }
    }
}
