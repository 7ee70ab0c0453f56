/*
 * Models block 19 as five arrays of register objects, Frame1Content to Frame5Content, with five
 * entries each. Every getter calls the base's CreateRegistersIfNeeded before returning its array.
 * The CreateRegisters override builds all five arrays in one pass, so once it has run no array or
 * element is null.
 */
#pragma warning disable 1591

using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
    public class Block19Class : BlockClass
    {
        /// <summary>
        /// Five elements; valid indexes are 0 to 4, and any other index throws
        /// IndexOutOfRangeException.
        /// </summary>
        private B19Frame1ContentClass[] _Frame1Content;
        public B19Frame1ContentClass[] Frame1Content
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get { CreateRegistersIfNeeded(); return _Frame1Content;}
        }
    
        private B19Frame2ContentClass[] _Frame2Content;
        public B19Frame2ContentClass[] Frame2Content
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get { CreateRegistersIfNeeded(); return _Frame2Content;}
        }
    
        private B19Frame3ContentClass[] _Frame3Content;
        public B19Frame3ContentClass[] Frame3Content
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get { CreateRegistersIfNeeded(); return _Frame3Content;}
        }
    
        private B19Frame4ContentClass[] _Frame4Content;
        public B19Frame4ContentClass[] Frame4Content
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get { CreateRegistersIfNeeded(); return _Frame4Content;}
        }
    
        private B19Frame5ContentClass[] _Frame5Content;
        public B19Frame5ContentClass[] Frame5Content
        {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            get { CreateRegistersIfNeeded(); return _Frame5Content;}
        }
    
        public Block19Class(RegisterInterfaceClass aRegisterInterface, BlockClass.BlockType aBlockType, string aName, int aBlockNr, int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef, BlockClass.WriteAccessRestriction aAccessRestriction) : base (aRegisterInterface, aBlockType, aName, aBlockNr, aBlockSize, aBlockIdx, aAccessChan, aWriteAccRef, aReadAccRef, aAccessRestriction)
        {
        }
        /// <summary>
        /// Builds 25 registers taking 16 each; 25 × 16 = 400, which is 8 times the size 50 passed
        /// for block 19 in the device class.
        /// </summary>
        protected override void CreateRegisters()
        {
            _Frame1Content = new B19Frame1ContentClass[5];
            for (int i = 0; i < 5; ++i)
            {
                // All five elements share the name Frame1Content and differ only by the loop index
                // passed last, so Frame1Content[3] gets index 3.
                _Frame1Content[i] = new B19Frame1ContentClass(this, "Frame1Content", 16, (i));
            }
            // The other frames repeat this pattern, and each array length must agree with its loop
            // bound: a larger bound throws IndexOutOfRangeException, and a smaller one leaves the
            // trailing elements null.
            _Frame2Content = new B19Frame2ContentClass[5];
            for (int i = 0; i < 5; ++i)
            {
                _Frame2Content[i] = new B19Frame2ContentClass(this, "Frame2Content", 16, (i));
            }
            _Frame3Content = new B19Frame3ContentClass[5];
            for (int i = 0; i < 5; ++i)
            {
                _Frame3Content[i] = new B19Frame3ContentClass(this, "Frame3Content", 16, (i));
            }
            _Frame4Content = new B19Frame4ContentClass[5];
            for (int i = 0; i < 5; ++i)
            {
                _Frame4Content[i] = new B19Frame4ContentClass(this, "Frame4Content", 16, (i));
            }
            _Frame5Content = new B19Frame5ContentClass[5];
            for (int i = 0; i < 5; ++i)
            {
                _Frame5Content[i] = new B19Frame5ContentClass(this, "Frame5Content", 16, (i));
            }
        }
    }
}
#pragma warning restore 1591
