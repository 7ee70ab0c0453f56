/*
 * Models block 4 with five register fields: two single registers, ConfigCheck and SbusPlusCfg; two
 * arrays of 50, RtgNetIn and RtgNetOut; and a final CfgCrc1. Every getter calls the base's
 * CreateRegistersIfNeeded first, and the CreateRegisters override assigns all five fields in one
 * pass.
 */
#pragma warning disable 1591

using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
    public class Block4Class : BlockClass
    {
        private B4ConfigCheckClass _ConfigCheck;
        public B4ConfigCheckClass ConfigCheck
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get { CreateRegistersIfNeeded(); return _ConfigCheck;}
        }
    
        private B4SbusPlusCfgClass _SbusPlusCfg;
        public B4SbusPlusCfgClass SbusPlusCfg
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get { CreateRegistersIfNeeded(); return _SbusPlusCfg;}
        }
    
        /// <summary>
        /// Holds 50 entries, indexes 0 to 49, each built with its own loop index as the last
        /// argument.
        /// </summary>
        private B4RtgNetInClass[] _RtgNetIn;
        public B4RtgNetInClass[] RtgNetIn
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get { CreateRegistersIfNeeded(); return _RtgNetIn;}
        }
    
        private B4RtgNetOutClass[] _RtgNetOut;
        public B4RtgNetOutClass[] RtgNetOut
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get { CreateRegistersIfNeeded(); return _RtgNetOut;}
        }
    
        private B4CfgCrc1Class _CfgCrc1;
        public B4CfgCrc1Class CfgCrc1
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get { CreateRegistersIfNeeded(); return _CfgCrc1;}
        }
    
        public Block4Class(RegisterInterfaceClass aRegisterInterface, BlockClass.BlockType aBlockType, string aName, int aBlockNr, int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef, BlockClass.WriteAccessRestriction aAccessRestriction) : base (aRegisterInterface, aBlockType, aName, aBlockNr, aBlockSize, aBlockIdx, aAccessChan, aWriteAccRef, aReadAccRef, aAccessRestriction)
        {
        }
        /// <summary>
        /// The third arguments add up to 96 + 80 + 50 × 16 + 50 × 16 + 16 = 1792, which is 8 times
        /// the size 224 passed for block 4 in the device class.
        /// </summary>
        protected override void CreateRegisters()
        {
            _ConfigCheck = new B4ConfigCheckClass(this, "ConfigCheck", 96, 0);
            _SbusPlusCfg = new B4SbusPlusCfgClass(this, "SbusPlusCfg", 80, 0);
            _RtgNetIn = new B4RtgNetInClass[50];
            // The loop bound must match the array length of 50: a larger bound throws
            // IndexOutOfRangeException, and a smaller one leaves the trailing elements null.
            for (int i = 0; i < 50; ++i)
            {
                _RtgNetIn[i] = new B4RtgNetInClass(this, "RtgNetIn", 16, (i));
            }
            _RtgNetOut = new B4RtgNetOutClass[50];
            for (int i = 0; i < 50; ++i)
            {
                _RtgNetOut[i] = new B4RtgNetOutClass(this, "RtgNetOut", 16, (i));
            }
            _CfgCrc1 = new B4CfgCrc1Class(this, "CfgCrc1", 16, 0);
        }
    }
}
#pragma warning restore 1591
