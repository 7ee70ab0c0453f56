/*
 * Describes a register as four 8-bit fields, built once in the constructor and returned unchanged
 * by the properties. Two fields share word 30 at bit offsets 0 and 8, and two share word 31 in the
 * same way, so together they cover 32 bits across two 16-bit words.
 */
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
    public class B31ModStatFutureClass : RegisterClass
    {
        private IntParamClass _Bits_Part1;
        private IntParamClass _Bits_Part2;
        private IntParamClass _Bits_Part3;
        private IntParamClass _Bits_Part4;

        public B31ModStatFutureClass(BlockClass aBlock, string aName, int aBitSize, int aRegisterIndex)
            : base(aBlock, aName, aBitSize, aRegisterIndex)
        {
            // Each field defaults to 1 within the range 0 to 0xFF, which is the full 8-bit span,
            // so the default is not the minimum.
            _Bits_Part1 = new IntParamClass(this, "Bits_Part1",  8, 30,  0, 0x00000001, 0x00000000, 0x000000FF, "none", "1", "0");
            _Bits_Part2 = new IntParamClass(this, "Bits_Part2",  8, 30,  8, 0x00000001, 0x00000000, 0x000000FF, "none", "1", "0");
            _Bits_Part3 = new IntParamClass(this, "Bits_Part3",  8, 31,  0, 0x00000001, 0x00000000, 0x000000FF, "none", "1", "0");
            _Bits_Part4 = new IntParamClass(this, "Bits_Part4",  8, 31,  8, 0x00000001, 0x00000000, 0x000000FF, "none", "1", "0");
        }

        public IntParamClass Bits_Part1 { get { return _Bits_Part1; } }
        public IntParamClass Bits_Part2 { get { return _Bits_Part2; } }
        public IntParamClass Bits_Part3 { get { return _Bits_Part3; } }
        public IntParamClass Bits_Part4 { get { return _Bits_Part4; } }
    }
}
