using System;
namespace ZenbeFen.SDKModule.LabelModule 
{
    /// <summary>
    /// Retrieves "custom labels" for widget. No observers are used, widget can access only 
    /// unconditional labes (used for enumerations and ranges). This class instanced in asynch 
    /// thread (from window).
    /// </summary>
	  public class SynchronousLabelModuleAccess : SDKTYPELIBLib.ISDKResource
   {
  	/// <summary>
  	/// No observers are used, so all lookups here use the "" condition and return unconditional
  	/// texts only.
  	/// </summary>
  	const string _cstrEmptyString = "";
    /// <summary>
    /// Reference to real Label module.
    /// </summary>
    LabelModuleBase _LabelModuleMain = null;
    
    public SynchronousLabelModuleAccess(LabelModuleBase pMainObject)
    {
      _LabelModuleMain = pMainObject;
    }

    //---------------- SDKTYPELIBLib.ISDKResource Implementation. --------------

    //Help function to retrieve information from different Resource DLLs.
    public string GetLabelResource(int hModuleHandle, string bstrScope, string bstrParameter)
    {
      string strLabel = null;
      if(_LabelModuleMain != null && _LabelModuleMain.DianavLoc != null)
      {
        // The module's current language at call time is used; a later language change is not
        // pushed to this caller.
        IParamData pParam = _LabelModuleMain.DianavLoc.GetParameterData(_LabelModuleMain.CurrentLanguage ,bstrScope,bstrParameter);
        if(pParam != null)
        {
          // Returns null if the module, its localization data or the parameter is missing.
          strLabel = pParam.GetLabel("");
        }
      }
      return strLabel;
    }

    public string GetTooltipResource(int hModuleHandle, string bstrScope, string bstrParameter)
    {
      string strToolTip = null;
      if(_LabelModuleMain != null && _LabelModuleMain.DianavLoc != null)
      {
        IParamData pParam = _LabelModuleMain.DianavLoc.GetParameterData(_LabelModuleMain.CurrentLanguage ,bstrScope,bstrParameter);
        if(pParam != null)
        {
          strToolTip = pParam.GetToolTip("");
        }
      }
      return strToolTip;
    }

    public string GetEnumItemResource(int hModuleHandle, string bstrScope, string bstrParameter, int iIndex)
    {
      string strEnumItem = null;
      if(_LabelModuleMain != null && _LabelModuleMain.DianavLoc != null)
      {
        IParamData pParam = _LabelModuleMain.DianavLoc.GetParameterData(_LabelModuleMain.CurrentLanguage ,bstrScope,bstrParameter);
        if(pParam != null)
        {
          // Returns null if the parameter is not found, and "" for an unknown index.
          strEnumItem = pParam.GetEnumItem(Convert.ToInt64(iIndex), "");
        }
      }
      return strEnumItem;
    }

    public object GetMenuElements(int hModuleHandle, string bstrScope, string bstrMenuName)
    {
      return null; //Not supported.
    }

    public object GetRootMenus(int hModuleHandle, string bstrScope)
    {
      return null; //Not supported.
    }
  }
}
