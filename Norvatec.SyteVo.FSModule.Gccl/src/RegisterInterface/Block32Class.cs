/*
 * Block with two 128-bit registers at index 0, CrcReg and CrcReserved. They are created together
 * in CreateRegisters and returned by getters that first call CreateRegistersIfNeeded.
 */
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
  public class Block32Class : BlockClass
  {
    private B32CrcRegClass _CrcReg;
    private B32CrcReservedClass _CrcReserved;

    public Block32Class(RegisterInterfaceClass aRegisterInterface, BlockType aBlockType, string aName, int aBlockNr, int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef, WriteAccessRestriction aAccessRestriction)
      : base(aRegisterInterface, aBlockType, aName, aBlockNr, aBlockSize, aBlockIdx, aAccessChan, aWriteAccRef, aReadAccRef, aAccessRestriction)
    {
    }

    protected override void CreateRegisters()
    {
      _CrcReg = new B32CrcRegClass(this, "CrcReg", 128, 0);
      // Same size and index as CrcReg; only the name and class differ.
      _CrcReserved = new B32CrcReservedClass(this, "CrcReserved", 128, 0);
    }

    #region Class Properties
    public B32CrcRegClass CrcReg
    {
      get
      {
        // Both fields are assigned only in CreateRegisters, so this call must come before each
        // return.
        CreateRegistersIfNeeded();
        return _CrcReg;
      }
    }

    public B32CrcReservedClass CrcReserved
    {
      get
      {
        CreateRegistersIfNeeded();
        return _CrcReserved;
      }
    }
    #endregion
  }
}
