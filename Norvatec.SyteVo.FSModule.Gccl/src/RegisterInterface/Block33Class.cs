/*
 * Block of fifteen 64-bit B33ListClass registers with indices 0 to 14. They are created as one
 * array by CreateRegisters and returned whole by the List getter.
 */
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
  public class Block33Class : BlockClass
  {
    private B33ListClass[] _List;

    public Block33Class(RegisterInterfaceClass aRegisterInterface, BlockType aBlockType, string aName, int aBlockNr, int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef, WriteAccessRestriction aAccessRestriction)
      : base(aRegisterInterface, aBlockType, aName, aBlockNr, aBlockSize, aBlockIdx, aAccessChan, aWriteAccRef, aReadAccRef, aAccessRestriction)
    {
    }

    protected override void CreateRegisters()
    {
      // The array length and the loop bound must match, or slots are left null or the loop runs
      // past the end.
      _List = new B33ListClass[15];
      for (int i = 0; i < 15; i++)
			{
        _List[i] = new B33ListClass(this, "List", 64, i);
			}
    }

    #region Class Properties
    public B33ListClass[] List
    {
      get
      {
        // _List is set only in CreateRegisters, so the getter relies on this call before
        // returning.
        CreateRegistersIfNeeded();
        return _List;
      }
    }
    #endregion
  }
}
