/*
 * Gives block 18 one register object, ForceEnableRegister, returned by a getter that first calls
 * the base's CreateRegistersIfNeeded. The field is assigned nowhere but the CreateRegisters
 * override.
 */
#pragma warning disable 1591

using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
    public class Block18Class : BlockClass
    {
        private B18ForceEnableRegisterClass _ForceEnableRegister;
        public B18ForceEnableRegisterClass ForceEnableRegister
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get { CreateRegistersIfNeeded(); return _ForceEnableRegister;}
        }
    
        public Block18Class(RegisterInterfaceClass aRegisterInterface, BlockClass.BlockType aBlockType, string aName, int aBlockNr, int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef, BlockClass.WriteAccessRestriction aAccessRestriction) : base (aRegisterInterface, aBlockType, aName, aBlockNr, aBlockSize, aBlockIdx, aAccessChan, aWriteAccRef, aReadAccRef, aAccessRestriction)
        {
        }
        protected override void CreateRegisters()
        {
            // Takes 16, not 32: block 18 is created with size 2, and 16 is 8 × 2.
            _ForceEnableRegister = new B18ForceEnableRegisterClass(this, "ForceEnableRegister", 16, 0);
        }
    }
}
#pragma warning restore 1591
