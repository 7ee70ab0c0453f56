/*
 * Gives block 14 one register object, StatusRegister, which only the CreateRegisters override
 * assigns. Its getter calls the base's CreateRegistersIfNeeded first, so callers go through the
 * property, while the field itself stays null until that override runs.
 */
#pragma warning disable 1591

using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
    public class Block14Class : BlockClass
    {
        private B14StatusRegisterClass _StatusRegister;
        public B14StatusRegisterClass StatusRegister
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get { CreateRegistersIfNeeded(); return _StatusRegister;}
        }
    
        public Block14Class(RegisterInterfaceClass aRegisterInterface, BlockClass.BlockType aBlockType, string aName, int aBlockNr, int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef, BlockClass.WriteAccessRestriction aAccessRestriction) : base (aRegisterInterface, aBlockType, aName, aBlockNr, aBlockSize, aBlockIdx, aAccessChan, aWriteAccRef, aReadAccRef, aAccessRestriction)
        {
        }
        protected override void CreateRegisters()
        {
            // 32 is 8 times the size 4 passed for block 14 in the device class.
            _StatusRegister = new B14StatusRegisterClass(this, "StatusRegister", 32, 0);
        }
    }
}
#pragma warning restore 1591
