/*
 * Block with two registers of different sizes, both at index 0: a 96-bit IdentityObjectRegister
 * and a 272-bit ProductNameDefinition. They are created together and reached through getters that
 * call CreateRegistersIfNeeded first.
 */
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
  public class Block99Class : BlockClass
  {
    private B99IdentityObjectRegisterClass _IdentityObjectRegister;
    private B99ProductNameDefinitionClass _ProductNameDefinition;

    public Block99Class(RegisterInterfaceClass aRegisterInterface, BlockType aBlockType, string aName, int aBlockNr, int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef, WriteAccessRestriction aAccessRestriction)
      : base(aRegisterInterface, aBlockType, aName, aBlockNr, aBlockSize, aBlockIdx, aAccessChan, aWriteAccRef, aReadAccRef, aAccessRestriction)
    {
    }

    protected override void CreateRegisters()
    {
      _IdentityObjectRegister = new B99IdentityObjectRegisterClass(this, "IdentityObjectRegister", 96, 0);
      // 272 is 17 × 16 and 96 is 6 × 16. Every register size in these blocks is a multiple of 16.
      _ProductNameDefinition = new B99ProductNameDefinitionClass(this, "ProductNameDefinition", 272, 0);
    }

    #region Class Properties
    public B99IdentityObjectRegisterClass IdentityObjectRegister
    {
      get
      {
        // Both fields are assigned only in CreateRegisters, so each getter makes this call before
        // returning.
        CreateRegistersIfNeeded();
        return _IdentityObjectRegister;
      }
    }

    public B99ProductNameDefinitionClass ProductNameDefinition
    {
      get
      {
        CreateRegistersIfNeeded();
        return _ProductNameDefinition;
      }
    }
    #endregion
  }
}
