/*
 * Gives block 10 a single register object, SerNo. Its getter calls the base's
 * CreateRegistersIfNeeded before returning the field, and only the CreateRegisters override
 * assigns that field.
 */
#pragma warning disable 1591

using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
    public class Block10Class : BlockClass
    {
        private B10SerNoClass _SerNo;
        public B10SerNoClass SerNo
        {
            // The debugger steps over this getter instead of into it.
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get { CreateRegistersIfNeeded(); return _SerNo;}
        }
    
        public Block10Class(RegisterInterfaceClass aRegisterInterface, BlockClass.BlockType aBlockType, string aName, int aBlockNr, int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef, BlockClass.WriteAccessRestriction aAccessRestriction) : base (aRegisterInterface, aBlockType, aName, aBlockNr, aBlockSize, aBlockIdx, aAccessChan, aWriteAccRef, aReadAccRef, aAccessRestriction)
        {
        }
        protected override void CreateRegisters()
        {
            // Built with 32 and index 0; 32 is 8 times the size 4 passed for block 10 in the
            // device class.
            _SerNo = new B10SerNoClass(this, "SerNo", 32, 0);
        }
    }
}
#pragma warning restore 1591
