/*
 * Defines one register as fifteen named integer parameters. Each parameter is built once in the
 * constructor with this register as its owner. Read-only properties then hand the same instances
 * out unchanged. The register's name, bit size and index come from the caller and pass straight to
 * RegisterClass; the fields share nothing but the owner reference.
 */
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.RegisterInterface
{
  public class B4ConfigCheckClass : RegisterClass
  {
    /// <summary>
    /// Each field is assigned only in the constructor, so its property returns the same instance
    /// for the whole life of the register.
    /// </summary>
    private IntParamClass _CheckTypeKey_DeviceName;
    private IntParamClass _CheckTypeKey_SafetyCategory;
    private IntParamClass _CheckTypeKey_ModuleType;
    private IntParamClass _CheckTypeKey_NumberInputs;
    private IntParamClass _CheckTypeKey_NumberOutputs;
    private IntParamClass _CheckTypeKey_Version;
    private IntParamClass _CheckTypeKey_connectivity;
    private IntParamClass _CheckTypeKey_DeviceKind;
    private IntParamClass _CheckTypeKey_Reserved1;
    private IntParamClass _CheckTypeKey_NumberSample;
    private IntParamClass _CheckTypeKey_ModuleID;
    private IntParamClass _RequiredVer_Version;
    private IntParamClass _RequiredVer_Component;
    private IntParamClass _RequiredVer_Build;
    private IntParamClass _RequiredVer_Revision;

    /// <summary>
    /// All fifteen parameters exist once this constructor returns, and no property does any lazy
    /// creation.
    /// </summary>
    public B4ConfigCheckClass(BlockClass aBlock, string aName, int aBitSize, int aRegisterIndex)
      : base(aBlock, aName, aBitSize, aRegisterIndex)
    {
      // Group the calls by their second number. Each third number then equals the previous third
      // number plus the previous first number, and each group ends at 16. For group 0 the third
      // numbers are 0, 4 and 8 and the first numbers are 4, 4 and 8, so 8 + 8 = 16. Keep this
      // tiling when widening or adding a field.
      _CheckTypeKey_DeviceName = new IntParamClass(this, "CheckTypeKey_DeviceName", 4, 0, 0, 7, 0, 15, "none", "1", "0");
      _CheckTypeKey_SafetyCategory = new IntParamClass(this, "CheckTypeKey_SafetyCategory", 4, 0, 4, 3, 0, 15, "none", "1", "0");
      // For every CheckTypeKey field the sixth number is 2^n − 1 of the first: 4 gives 15 and 8
      // gives 255.
      _CheckTypeKey_ModuleType = new IntParamClass(this, "CheckTypeKey_ModuleType", 8, 0, 8, 0, 0, 255, "none", "1", "0");
      _CheckTypeKey_NumberInputs = new IntParamClass(this, "CheckTypeKey_NumberInputs", 8, 1, 0, 0, 0, 255, "none", "1", "0");
      _CheckTypeKey_NumberOutputs = new IntParamClass(this, "CheckTypeKey_NumberOutputs", 4, 1, 8, 0, 0, 15, "none", "1", "0");
      _CheckTypeKey_Version = new IntParamClass(this, "CheckTypeKey_Version", 4, 1, 12, 0, 0, 15, "none", "1", "0");
      _CheckTypeKey_connectivity = new IntParamClass(this, "CheckTypeKey_connectivity", 8, 2, 0, 0, 0, 255, "none", "1", "0");
      _CheckTypeKey_DeviceKind = new IntParamClass(this, "CheckTypeKey_DeviceKind", 4, 2, 8, 0, 0, 15, "none", "1", "0");
      _CheckTypeKey_Reserved1 = new IntParamClass(this, "CheckTypeKey_Reserved1", 4, 2, 12, 0, 0, 15, "none", "1", "0");
      _CheckTypeKey_NumberSample = new IntParamClass(this, "CheckTypeKey_NumberSample", 8, 3, 0, 0, 0, 255, "none", "1", "0");
      // The fourth number is non-zero only for DeviceName (7), SafetyCategory (3), ModuleID (2)
      // and RequiredVer_Component (86). Each of these lies within the fifth-to-sixth range of its
      // own call.
      _CheckTypeKey_ModuleID = new IntParamClass(this, "CheckTypeKey_ModuleID", 8, 3, 8, 2, 0, 255, "none", "1", "0");
      // The RequiredVer fields break the CheckTypeKey pattern. Version, Build and Revision cap at
      // 99 although their first number is 8. Component is the only range here that does not start
      // at 0: it runs from 65 to 90.
      _RequiredVer_Version = new IntParamClass(this, "RequiredVer_Version", 8, 4, 0, 0, 0, 99, "none", "1", "0");
      _RequiredVer_Component = new IntParamClass(this, "RequiredVer_Component", 8, 4, 8, 86, 65, 90, "none", "1", "0");
      _RequiredVer_Build = new IntParamClass(this, "RequiredVer_Build", 8, 5, 0, 0, 0, 99, "none", "1", "0");
      _RequiredVer_Revision = new IntParamClass(this, "RequiredVer_Revision", 8, 5, 8, 0, 0, 99, "none", "1", "0");
    }

    /// <summary>
    /// The getters only return the stored parameter and there are no setters, so a parameter cannot
    /// be replaced after construction.
    /// </summary>
    public IntParamClass CheckTypeKey_DeviceName
    {
      get
      {
        return _CheckTypeKey_DeviceName;
      }
    }

    public IntParamClass CheckTypeKey_SafetyCategory
    {
      get
      {
        return _CheckTypeKey_SafetyCategory;
      }
    }

    public IntParamClass CheckTypeKey_ModuleType
    {
      get
      {
        return _CheckTypeKey_ModuleType;
      }
    }

    public IntParamClass CheckTypeKey_NumberInputs
    {
      get
      {
        return _CheckTypeKey_NumberInputs;
      }
    }

    public IntParamClass CheckTypeKey_NumberOutputs
    {
      get
      {
        return _CheckTypeKey_NumberOutputs;
      }
    }

    public IntParamClass CheckTypeKey_Version
    {
      get
      {
        return _CheckTypeKey_Version;
      }
    }

    public IntParamClass CheckTypeKey_connectivity
    {
      get
      {
        return _CheckTypeKey_connectivity;
      }
    }

    public IntParamClass CheckTypeKey_DeviceKind
    {
      get
      {
        return _CheckTypeKey_DeviceKind;
      }
    }

    public IntParamClass CheckTypeKey_Reserved1
    {
      get
      {
        return _CheckTypeKey_Reserved1;
      }
    }

    public IntParamClass CheckTypeKey_NumberSample
    {
      get
      {
        return _CheckTypeKey_NumberSample;
      }
    }

    public IntParamClass CheckTypeKey_ModuleID
    {
      get
      {
        return _CheckTypeKey_ModuleID;
      }
    }

    public IntParamClass RequiredVer_Version
    {
      get
      {
        return _RequiredVer_Version;
      }
    }

    public IntParamClass RequiredVer_Component
    {
      get
      {
        return _RequiredVer_Component;
      }
    }

    public IntParamClass RequiredVer_Build
    {
      get
      {
        return _RequiredVer_Build;
      }
    }

    public IntParamClass RequiredVer_Revision
    {
      get
      {
        return _RequiredVer_Revision;
      }
    }

  }
}
