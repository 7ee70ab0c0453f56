/*
 * Block with a single 16-bit LEDMonitorRegister at index 0. It is created in CreateRegisters and
 * returned by its getter after CreateRegistersIfNeeded.
 */
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
  public class Block23Class : BlockClass
  {
    private B23LEDMonitorRegisterClass _LEDMonitorRegister;

    public Block23Class(RegisterInterfaceClass aRegisterInterface, BlockType aBlockType, string aName, int aBlockNr, int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef, WriteAccessRestriction aAccessRestriction)
      : base(aRegisterInterface, aBlockType, aName, aBlockNr, aBlockSize, aBlockIdx, aAccessChan, aWriteAccRef, aReadAccRef, aAccessRestriction)
    {
    }

    protected override void CreateRegisters()
    {
      _LEDMonitorRegister = new B23LEDMonitorRegisterClass(this, "LEDMonitorRegister", 16, 0);
    }

    #region Class Properties
    public B23LEDMonitorRegisterClass LEDMonitorRegister
    {
      get
      {
        // _LEDMonitorRegister is assigned only in CreateRegisters, so this call must come before
        // the return.
        CreateRegistersIfNeeded();
        return _LEDMonitorRegister;
      }
    }
    #endregion
  }
}
