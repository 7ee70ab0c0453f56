/*
 * Gives block 16 one register object, Code. Its getter calls the base's CreateRegistersIfNeeded
 * before returning the field, which the CreateRegisters override alone assigns.
 */
#pragma warning disable 1591

using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
    public class Block16Class : BlockClass
    {
        private B16CodeClass _Code;
        public B16CodeClass Code
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get { CreateRegistersIfNeeded(); return _Code;}
        }
    
        public Block16Class(RegisterInterfaceClass aRegisterInterface, BlockClass.BlockType aBlockType, string aName, int aBlockNr, int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef, BlockClass.WriteAccessRestriction aAccessRestriction) : base (aRegisterInterface, aBlockType, aName, aBlockNr, aBlockSize, aBlockIdx, aAccessChan, aWriteAccRef, aReadAccRef, aAccessRestriction)
        {
        }
        protected override void CreateRegisters()
        {
            // Built with 32 and index 0; 32 is 8 times the size 4 passed for block 16 in the
            // device class.
            _Code = new B16CodeClass(this, "Code", 32, 0);
        }
    }
}
#pragma warning restore 1591
