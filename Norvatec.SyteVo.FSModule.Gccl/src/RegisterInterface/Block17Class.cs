/*
 * Gives block 17 one register object, ControlRegister. The getter calls the base's
 * CreateRegistersIfNeeded and then returns the field, which only the CreateRegisters override
 * assigns.
 */
#pragma warning disable 1591

using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
    public class Block17Class : BlockClass
    {
        private B17ControlRegisterClass _ControlRegister;
        public B17ControlRegisterClass ControlRegister
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get { CreateRegistersIfNeeded(); return _ControlRegister;}
        }
    
        public Block17Class(RegisterInterfaceClass aRegisterInterface, BlockClass.BlockType aBlockType, string aName, int aBlockNr, int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef, BlockClass.WriteAccessRestriction aAccessRestriction) : base (aRegisterInterface, aBlockType, aName, aBlockNr, aBlockSize, aBlockIdx, aAccessChan, aWriteAccRef, aReadAccRef, aAccessRestriction)
        {
        }
        protected override void CreateRegisters()
        {
            // 32 matches the size 4 passed for block 17 (8 × 4); block 17 is the block created
            // with the InterfaceChannel1andChannel2 write restriction.
            _ControlRegister = new B17ControlRegisterClass(this, "ControlRegister", 32, 0);
        }
    }
}
#pragma warning restore 1591
