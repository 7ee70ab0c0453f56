/*
 * Gives block 11 one register object, Info, reached through a getter that calls the base's
 * CreateRegistersIfNeeded before returning the field. The CreateRegisters override is the only
 * code that assigns it, so the field is null until that override has run.
 */
#pragma warning disable 1591

using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
    public class Block11Class : BlockClass
    {
        private B11InfoClass _Info;
        public B11InfoClass Info
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get { CreateRegistersIfNeeded(); return _Info;}
        }
    
        public Block11Class(RegisterInterfaceClass aRegisterInterface, BlockClass.BlockType aBlockType, string aName, int aBlockNr, int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef, BlockClass.WriteAccessRestriction aAccessRestriction) : base (aRegisterInterface, aBlockType, aName, aBlockNr, aBlockSize, aBlockIdx, aAccessChan, aWriteAccRef, aReadAccRef, aAccessRestriction)
        {
        }
        protected override void CreateRegisters()
        {
            // 32 is 8 times the size 4 passed for block 11 in the device class.
            _Info = new B11InfoClass(this, "Info", 32, 0);
        }
    }
}
#pragma warning restore 1591
