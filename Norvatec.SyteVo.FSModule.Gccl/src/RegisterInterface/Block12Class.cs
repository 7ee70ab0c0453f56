/*
 * Holds block 12's two register objects, HwVer and FirmwareCRC. Each getter calls the base's
 * CreateRegistersIfNeeded before returning its field. The CreateRegisters override assigns both
 * together, so once it has run neither is null.
 */
#pragma warning disable 1591

using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
    public class Block12Class : BlockClass
    {
        private B12HwVerClass _HwVer;
        public B12HwVerClass HwVer
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get { CreateRegistersIfNeeded(); return _HwVer;}
        }
    
        private B12FirmwareCRCClass _FirmwareCRC;
        public B12FirmwareCRCClass FirmwareCRC
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get { CreateRegistersIfNeeded(); return _FirmwareCRC;}
        }
    
        public Block12Class(RegisterInterfaceClass aRegisterInterface, BlockClass.BlockType aBlockType, string aName, int aBlockNr, int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef, BlockClass.WriteAccessRestriction aAccessRestriction) : base (aRegisterInterface, aBlockType, aName, aBlockNr, aBlockSize, aBlockIdx, aAccessChan, aWriteAccRef, aReadAccRef, aAccessRestriction)
        {
        }
        protected override void CreateRegisters()
        {
            // Both take 16 and index 0; 16 + 16 = 32, which is 8 times the size 4 passed for block
            // 12 in the device class.
            _HwVer = new B12HwVerClass(this, "HwVer", 16, 0);
            _FirmwareCRC = new B12FirmwareCRCClass(this, "FirmwareCRC", 16, 0);
        }
    }
}
#pragma warning restore 1591
