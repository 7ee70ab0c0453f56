/*
 * Block of sixty-four 32-bit B30StationClass registers. They are created as one array in
 * CreateRegisters and handed out whole by the Station getter.
 */
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
  public class Block30Class : BlockClass
  {
    private B30StationClass[] _Station;

    public Block30Class(RegisterInterfaceClass aRegisterInterface, BlockType aBlockType, string aName, int aBlockNr, int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef, WriteAccessRestriction aAccessRestriction)
      : base(aRegisterInterface, aBlockType, aName, aBlockNr, aBlockSize, aBlockIdx, aAccessChan, aWriteAccRef, aReadAccRef, aAccessRestriction)
    {
    }

    protected override void CreateRegisters()
    {
      // The 64 in the allocation and the loop bound must stay equal, or slots are left null or the
      // loop runs past the end. Each slot 0 to 63 gets its own register named Station with index
      // i.
      _Station = new B30StationClass[64];
      for (int i = 0; i < 64; i++)
			{
        _Station[i] = new B30StationClass(this, "Station", 32, i);
			}
    }

    #region Class Properties
    public B30StationClass[] Station
    {
      get
      {
        // _Station is set only in CreateRegisters, so the getter relies on this call before
        // returning the array.
        CreateRegistersIfNeeded();
        return _Station;
      }
    }
    #endregion
  }
}
