using System;

using SDKTYPELIBLib;

namespace ZenbeFen.SDKModule.LabelModule 
{
	/// <summary>
	/// Observation class for ParamExtValidEnumItemIndex and ParamValidEnumItemIndex.
	/// </summary>
	public class ObservationDataValidEnumList: ObservationDataBase
	{
    /// <summary>
    /// Input handle to read enum index from. (Not valid atm)
    /// </summary>
    private const int _ciLabelRefHandle = 0;
    /// <summary>
    /// Should hold the list of valid enumitems.
    /// From parameter ExtValidEnumItemIndex.
    /// </summary>
    private System.Array  _arExtEnumItems = null;
    private bool m_UseExtValidEnumItemsFlag = false;


    public ObservationDataValidEnumList(string bstrLanguageId, string bstrScope, string bstrParameter, 
      string strCurrentLanguage, enumSDKAccessType enAccessType ,int lInHandle, int lOutHandle)
      : base(bstrLanguageId, bstrScope, bstrParameter, strCurrentLanguage, enAccessType, lInHandle, lOutHandle)
    { 
      
    }

    protected override void OnInitialized()
    { //Called after parameter data is initialized. Start observation.
      
      // The extended list is tried first; the flag records which attribute was started so
      // OnRelease stops the same one.
      m_UseExtValidEnumItemsFlag = true;
      if(!StartObservation(enumSDKStdAttributeObserver.enSDKObs_ParamExtValidEnumList, 0))
      { //Attribute is not available for this parameter.
        m_UseExtValidEnumItemsFlag = false;
        // The plain valid list carries bare integer indices rather than "index:DDString" strings.
        StartObservation(enumSDKStdAttributeObserver.enSDKObs_ParamValidEnumList, 0);
      }
      
    }

    //---------------------- IDisposable -------------------------
    protected override void OnRelease()
    {
      if(m_UseExtValidEnumItemsFlag)
      {
        StopObservation(enumSDKStdAttributeObserver.enSDKObs_ParamExtValidEnumList);
      }
      else
      {
        StopObservation(enumSDKStdAttributeObserver.enSDKObs_ParamValidEnumList);
      }
      
    }

    internal override void OnLanguageChange(string strNewLangId)
    { //Recreate DDString for new language.
      base.OnLanguageChange (strNewLangId);
      // Nothing is sent before the first list has arrived from the observer.
      if(ParameterData != null && _arExtEnumItems != null)
      {
        ModData.Callback.Update(HandleUpdate, GetUpdateString());
      }
    }

    /// <summary>
    /// New parameter value from observer.
    /// Save the new list.
    /// </summary>
    /// <param name="hObserver">Handle to observer.</param>
    /// <param name="varNewValue">Pointer to a valid array.</param>
    public override void Update(Int32 hObserver, Object varNewValue)
    { //Save the enumitem array. 
      // A non-array value becomes null, which GetUpdateString turns into an empty string.
      _arExtEnumItems = varNewValue as Array;
      //Call update.
      if(ParameterData != null)
      {
        ModData.Callback.Update(HandleUpdate, GetUpdateString());
      }
    }

    /// <summary>
    /// Returns a string representing the current valid items list.
    /// </summary>
    private string GetUpdateString()
    {
      // Example: items "1:A" and "2:B" produce "1=<label>|2=<label>", the separator placed only
      // between entries.
      string strUpdate = "";
      //Create update string. Syntax: index=label|index=label.
      if(_arExtEnumItems != null)
      {
        string _strDDString; //DDString part of enumerated item.
        long _lItemIndex = 0;
        if(m_UseExtValidEnumItemsFlag)
        { //Enumerated parameter
          foreach(string strIndexItem in _arExtEnumItems)
          { 
            // Each element must contain ':', otherwise Substring throws.
            _lItemIndex = Convert.ToInt64(strIndexItem.Substring(0, strIndexItem.IndexOf(':',0)));
            _strDDString = strIndexItem.Substring(strIndexItem.IndexOf(':',0) + 1);

            if(strUpdate.Length > 0)
              strUpdate +="|";
            strUpdate = strUpdate + _lItemIndex.ToString() + "=" + 
              ParameterData.GetEnumItem(_lItemIndex, _strDDString);
          }
        }
        else
        {
          // Elements of the plain list are unboxed as int, so any other element type throws.
          foreach(int itemnr in _arExtEnumItems)
          { 
            _lItemIndex = itemnr;
            if(strUpdate.Length > 0)
              strUpdate +="|";
            strUpdate = strUpdate + _lItemIndex.ToString() + "=" + 
              ParameterData.GetEnumItem(_lItemIndex, "");
          }
        }
      }
      return strUpdate;
    }
	}
}
