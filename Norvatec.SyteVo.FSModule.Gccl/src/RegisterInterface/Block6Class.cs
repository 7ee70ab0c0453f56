/*
 * Gives block 6 one register object, Atab, assigned only in the CreateRegisters override. The Atab
 * getter calls the base's CreateRegistersIfNeeded before returning it, so the field itself stays
 * null until that override has run.
 */
#pragma warning disable 1591

using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
    public class Block6Class : BlockClass
    {
        private B6AtabClass _Atab;
        public B6AtabClass Atab
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get { CreateRegistersIfNeeded(); return _Atab;}
        }
    
        public Block6Class(RegisterInterfaceClass aRegisterInterface, BlockClass.BlockType aBlockType, string aName, int aBlockNr, int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef, BlockClass.WriteAccessRestriction aAccessRestriction) : base (aRegisterInterface, aBlockType, aName, aBlockNr, aBlockSize, aBlockIdx, aAccessChan, aWriteAccRef, aReadAccRef, aAccessRestriction)
        {
        }
        protected override void CreateRegisters()
        {
            // Passes 64 and index 0; 64 is 8 times the size 8 of block 6.
            _Atab = new B6AtabClass(this, "Atab", 64, 0);
        }
    }
}
#pragma warning restore 1591
