/*
 * Block of fifty B100RtgRegClass registers. They are built together in CreateRegisters and
 * returned as one array by the RtgReg getter.
 */
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
  public class Block100Class : BlockClass
  {
    private B100RtgRegClass[] _RtgReg;

    public Block100Class(RegisterInterfaceClass aRegisterInterface, BlockType aBlockType, string aName, int aBlockNr, int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef, WriteAccessRestriction aAccessRestriction)
      : base(aRegisterInterface, aBlockType, aName, aBlockNr, aBlockSize, aBlockIdx, aAccessChan, aWriteAccRef, aReadAccRef, aAccessRestriction)
    {
    }

    protected override void CreateRegisters()
    {
      // The array length and the loop bound must change together. Each slot gets a 48-bit register
      // named RtgReg that differs only in its index i, from 0 to 49.
      _RtgReg = new B100RtgRegClass[50];
      for (int i = 0; i < 50; i++)
			{
        _RtgReg[i] = new B100RtgRegClass(this, "RtgReg", 48, i);
			}
    }

    #region Class Properties
    public B100RtgRegClass[] RtgReg
    {
      get
      {
        // _RtgReg is assigned only in CreateRegisters, so the getter relies on this call before it
        // returns the array.
        CreateRegistersIfNeeded();
        return _RtgReg;
      }
    }
    #endregion
  }
}
