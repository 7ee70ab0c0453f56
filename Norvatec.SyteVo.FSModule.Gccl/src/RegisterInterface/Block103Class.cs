/*
 * Block with a single 48-bit CCLinkDeviceStatus register at index 0. It is created in
 * CreateRegisters and returned by its getter after CreateRegistersIfNeeded.
 */
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
  public class Block103Class : BlockClass
  {
    private B103CCLinkDeviceStatusClass _CCLinkDeviceStatus;

    public Block103Class(RegisterInterfaceClass aRegisterInterface, BlockType aBlockType, string aName, int aBlockNr, int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef, WriteAccessRestriction aAccessRestriction)
      : base(aRegisterInterface, aBlockType, aName, aBlockNr, aBlockSize, aBlockIdx, aAccessChan, aWriteAccRef, aReadAccRef, aAccessRestriction)
    {
    }

    protected override void CreateRegisters()
    {
      _CCLinkDeviceStatus = new B103CCLinkDeviceStatusClass(this, "CCLinkDeviceStatus", 48, 0);
    }

    #region Class Properties
    public B103CCLinkDeviceStatusClass CCLinkDeviceStatus
    {
      get
      {
        // _CCLinkDeviceStatus is assigned nowhere but CreateRegisters, so the getter relies on
        // this call to return a built register.
        CreateRegistersIfNeeded();
        return _CCLinkDeviceStatus;
      }
    }
    #endregion
  }
}
