/*
 * Gives block 9 one register object, CapabilityRegister, reached through a getter that calls the
 * base's CreateRegistersIfNeeded first. The field is null until the CreateRegisters override, its
 * only writer, has run.
 */
#pragma warning disable 1591

using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
    public class Block9Class : BlockClass
    {
        private B9CapabilityRegisterClass _CapabilityRegister;
        public B9CapabilityRegisterClass CapabilityRegister
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get { CreateRegistersIfNeeded(); return _CapabilityRegister;}
        }
    
        public Block9Class(RegisterInterfaceClass aRegisterInterface, BlockClass.BlockType aBlockType, string aName, int aBlockNr, int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef, BlockClass.WriteAccessRestriction aAccessRestriction) : base (aRegisterInterface, aBlockType, aName, aBlockNr, aBlockSize, aBlockIdx, aAccessChan, aWriteAccRef, aReadAccRef, aAccessRestriction)
        {
        }
        protected override void CreateRegisters()
        {
            // Built with 32 and index 0; 32 is 8 times the size 4 passed for block 9 in the device
            // class.
            _CapabilityRegister = new B9CapabilityRegisterClass(this, "CapabilityRegister", 32, 0);
        }
    }
}
#pragma warning restore 1591
