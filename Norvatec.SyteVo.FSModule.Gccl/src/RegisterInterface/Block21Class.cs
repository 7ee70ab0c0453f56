/*
 * Block with a single 16-bit IOMonitorRegister at index 0. It is created in CreateRegisters and
 * returned by its getter after CreateRegistersIfNeeded.
 */
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
  public class Block21Class : BlockClass
  {
    private B21IOMonitorRegisterClass _IOMonitorRegister;

    public Block21Class(RegisterInterfaceClass aRegisterInterface, BlockType aBlockType, string aName, int aBlockNr, int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef, WriteAccessRestriction aAccessRestriction)
      : base(aRegisterInterface, aBlockType, aName, aBlockNr, aBlockSize, aBlockIdx, aAccessChan, aWriteAccRef, aReadAccRef, aAccessRestriction)
    {
    }

    protected override void CreateRegisters()
    {
      _IOMonitorRegister = new B21IOMonitorRegisterClass(this, "IOMonitorRegister", 16, 0);
    }

    #region Class Properties
    public B21IOMonitorRegisterClass IOMonitorRegister
    {
      get
      {
        // _IOMonitorRegister is assigned only in CreateRegisters, so this call must come before
        // the return.
        CreateRegistersIfNeeded();
        return _IOMonitorRegister;
      }
    }
    #endregion
  }
}
