/*
 * Block with two parallel arrays of fifteen 32-bit registers, ModStat and ModStatFuture. Both
 * arrays are filled in a single CreateRegisters call, which the two getters reach through
 * CreateRegistersIfNeeded.
 */
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
  public class Block31Class : BlockClass
  {
    private B31ModStatClass[] _ModStat;
    private B31ModStatFutureClass[] _ModStatFuture;

    public Block31Class(RegisterInterfaceClass aRegisterInterface, BlockType aBlockType, string aName, int aBlockNr, int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef, WriteAccessRestriction aAccessRestriction)
      : base(aRegisterInterface, aBlockType, aName, aBlockNr, aBlockSize, aBlockIdx, aAccessChan, aWriteAccRef, aReadAccRef, aAccessRestriction)
    {
    }

    protected override void CreateRegisters()
    {
      // Both loops run i from 0 to 14, so ModStat[i] and ModStatFuture[i] carry the same index.
      // The two lengths and both loop bounds must stay at the same value.
      _ModStat = new B31ModStatClass[15];
      for (int i = 0; i < 15; i++)
			{
        _ModStat[i] = new B31ModStatClass(this, "ModStat", 32, i);
			}
      _ModStatFuture = new B31ModStatFutureClass[15];
      for (int i = 0; i < 15; i++)
			{
        _ModStatFuture[i] = new B31ModStatFutureClass(this, "ModStatFuture", 32, i);
			}
    }

    #region Class Properties
    public B31ModStatClass[] ModStat
    {
      get
      {
        // Both arrays are assigned only in CreateRegisters, so each getter makes this call before
        // returning.
        CreateRegistersIfNeeded();
        return _ModStat;
      }
    }

    public B31ModStatFutureClass[] ModStatFuture
    {
      get
      {
        CreateRegistersIfNeeded();
        return _ModStatFuture;
      }
    }
    #endregion
  }
}
