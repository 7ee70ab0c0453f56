/*
 * Gives block 15 one register object, ModuleOperationRegister, which its getter returns after
 * calling the base's CreateRegistersIfNeeded. Only the CreateRegisters override assigns the field.
 */
#pragma warning disable 1591

using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
    public class Block15Class : BlockClass
    {
        private B15ModuleOperationRegisterClass _ModuleOperationRegister;
        public B15ModuleOperationRegisterClass ModuleOperationRegister
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get { CreateRegistersIfNeeded(); return _ModuleOperationRegister;}
        }
    
        public Block15Class(RegisterInterfaceClass aRegisterInterface, BlockClass.BlockType aBlockType, string aName, int aBlockNr, int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef, BlockClass.WriteAccessRestriction aAccessRestriction) : base (aRegisterInterface, aBlockType, aName, aBlockNr, aBlockSize, aBlockIdx, aAccessChan, aWriteAccRef, aReadAccRef, aAccessRestriction)
        {
        }
        protected override void CreateRegisters()
        {
            // This register takes 16 rather than the 32 used by most single-register blocks here;
            // 16 is 8 times block 15's size of 2.
            _ModuleOperationRegister = new B15ModuleOperationRegisterClass(this, "ModuleOperationRegister", 16, 0);
        }
    }
}
#pragma warning restore 1591
