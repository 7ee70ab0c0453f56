/*
 * Defines a register of six integer parameters, built in the constructor and exposed through
 * getter-only properties. Their second numbers run from 6 to 10, which follows on from the 0 to 5
 * used by B4ConfigCheckClass.
 */
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
  public class B4SbusPlusCfgClass : RegisterClass
  {
    private IntParamClass _Packages_FromMu;
    private IntParamClass _Packages_ToMu;
    private IntParamClass _reserved1;
    private IntParamClass _reserved2;
    private IntParamClass _reserved3;
    private IntParamClass _reserved4;

    public B4SbusPlusCfgClass(BlockClass aBlock, string aName, int aBitSize, int aRegisterIndex)
      : base(aBlock, aName, aBitSize, aRegisterIndex)
    {
      // Both Packages fields share second number 6, with third numbers 0 and 8 and first number 8
      // each, so together they reach 16. Both are capped at 5 rather than at 255.
      _Packages_FromMu = new IntParamClass(this, "Packages_FromMu", 8, 6, 0, 0, 0, 5, "none", "1", "0");
      _Packages_ToMu = new IntParamClass(this, "Packages_ToMu", 8, 6, 8, 0, 0, 5, "none", "1", "0");
      // Each reserved field has first number 16 and third number 0, so it fills its own
      // second-number slot from 7 to 10 alone, with the full 0 to 65535 range.
      _reserved1 = new IntParamClass(this, "reserved1", 16, 7, 0, 0, 0, 65535, "none", "1", "0");
      _reserved2 = new IntParamClass(this, "reserved2", 16, 8, 0, 0, 0, 65535, "none", "1", "0");
      _reserved3 = new IntParamClass(this, "reserved3", 16, 9, 0, 0, 0, 65535, "none", "1", "0");
      _reserved4 = new IntParamClass(this, "reserved4", 16, 10, 0, 0, 0, 65535, "none", "1", "0");
    }

    public IntParamClass Packages_FromMu
    {
      get
      {
        return _Packages_FromMu;
      }
    }

    public IntParamClass Packages_ToMu
    {
      get
      {
        return _Packages_ToMu;
      }
    }

    public IntParamClass reserved1
    {
      get
      {
        return _reserved1;
      }
    }

    public IntParamClass reserved2
    {
      get
      {
        return _reserved2;
      }
    }

    public IntParamClass reserved3
    {
      get
      {
        return _reserved3;
      }
    }

    public IntParamClass reserved4
    {
      get
      {
        return _reserved4;
      }
    }

  }
}
