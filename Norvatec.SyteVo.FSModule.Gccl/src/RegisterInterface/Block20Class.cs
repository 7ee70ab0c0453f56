/*
 * Gives block 20 one register object, ErrorRegister. The getter runs the base's
 * CreateRegistersIfNeeded before returning the field, and the CreateRegisters override is the only
 * code that assigns it.
 */
#pragma warning disable 1591

using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
    public class Block20Class : BlockClass
    {
        private B20ErrorRegisterClass _ErrorRegister;
        public B20ErrorRegisterClass ErrorRegister
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get { CreateRegistersIfNeeded(); return _ErrorRegister;}
        }
    
        public Block20Class(RegisterInterfaceClass aRegisterInterface, BlockClass.BlockType aBlockType, string aName, int aBlockNr, int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef, BlockClass.WriteAccessRestriction aAccessRestriction) : base (aRegisterInterface, aBlockType, aName, aBlockNr, aBlockSize, aBlockIdx, aAccessChan, aWriteAccRef, aReadAccRef, aAccessRestriction)
        {
        }
        protected override void CreateRegisters()
        {
            // Built with 32 and index 0; 32 is 8 times the size 4 passed for block 20 in the
            // device class.
            _ErrorRegister = new B20ErrorRegisterClass(this, "ErrorRegister", 32, 0);
        }
    }
}
#pragma warning restore 1591
