/*
 * Describes a register as a 16-bit Length in word 6, followed by a 256-bit text field that starts
 * at word 7 and takes 16 words, 7 to 22.
 */
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
    public class B99ProductNameDefinitionClass : RegisterClass
    {
        private IntParamClass _Length;
        private StringParamClass _ProdName;

        public B99ProductNameDefinitionClass(BlockClass aBlock, string aName, int aBitSize, int aRegisterIndex)
            : base(aBlock, aName, aBitSize, aRegisterIndex)
        {
            _Length = new IntParamClass(this, "Length", 16,  6,  0, 0x00000000, 0x00000000, 0x0000FFFF, "none", "1", "0");
            // The default text lists 32 two-digit groups, one for each 8 bits of the 256-bit
            // width.
            _ProdName = new StringParamClass(this, "ProdName", 256,  7,  0, "00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00", false);
        }

        public IntParamClass Length { get { return _Length; } }
        public StringParamClass ProdName { get { return _ProdName; } }
    }
}
