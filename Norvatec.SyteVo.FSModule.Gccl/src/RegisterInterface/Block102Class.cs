/*
 * Block holding two registers, CCLinkDevice and CfgCrc2. Both are created in CreateRegisters and
 * reached through getters that first call CreateRegistersIfNeeded.
 */
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
  public class Block102Class : BlockClass
  {
    private B102CCLinkDeviceClass _CCLinkDevice;
    private B102CfgCrc2Class _CfgCrc2;

    public Block102Class(RegisterInterfaceClass aRegisterInterface, BlockType aBlockType, string aName, int aBlockNr, int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef, WriteAccessRestriction aAccessRestriction)
      : base(aRegisterInterface, aBlockType, aName, aBlockNr, aBlockSize, aBlockIdx, aAccessChan, aWriteAccRef, aReadAccRef, aAccessRestriction)
    {
    }

    protected override void CreateRegisters()
    {
      _CCLinkDevice = new B102CCLinkDeviceClass(this, "CCLinkDevice", 16, 0);
      // Same bit size (16) and index (0) as CCLinkDevice; the two registers differ only in name
      // and class.
      _CfgCrc2 = new B102CfgCrc2Class(this, "CfgCrc2", 16, 0);
    }

    #region Class Properties
    public B102CCLinkDeviceClass CCLinkDevice
    {
      get
      {
        // Both fields are set only in CreateRegisters, so each getter makes this call before
        // returning. Reading a field directly would skip it.
        CreateRegistersIfNeeded();
        return _CCLinkDevice;
      }
    }

    public B102CfgCrc2Class CfgCrc2
    {
      get
      {
        CreateRegistersIfNeeded();
        return _CfgCrc2;
      }
    }
    #endregion
  }
}
