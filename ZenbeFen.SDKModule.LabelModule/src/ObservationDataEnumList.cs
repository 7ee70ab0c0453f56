using System;

namespace ZenbeFen.SDKModule.LabelModule 
{
	public class ObservationDataEnumList : ObservationDataBase
	{
    /// <summary>
    /// Sent to DD Access ModeType parameter
    /// </summary>
    private const int _ciLabelRefHandle = 0;
    private System.Array _arExtEnumItems = null;

    public ObservationDataEnumList(string bstrLanguageId, string bstrScope, string bstrParameter, 
      string strCurrentLanguage, SDKTYPELIBLib.enumSDKAccessType enAccessType ,
      int lInHandle, int lOutHandle)
      : base(bstrLanguageId, bstrScope, bstrParameter, strCurrentLanguage, enAccessType, lInHandle, lOutHandle)
    { 
      
    }

    /// <summary>
    /// New parameter data. Update with label strings (if no enumeration conditionals exist).
    /// </summary>
    /// <param name="pParamData">New parameter data.</param>
    protected override void OnParamDataChange(IParamData pParamData)
    {
      UpdateData();
    }

    protected override void OnInitialized()
    { //Called after parameter data is available
      UpdateData();
    }

    protected override void OnRelease()
    {
    }

    /// <summary>
    /// Used when language or parameter changes. Starts/stops enumeration observation depending on 
    /// if parameter label is conditional.
    /// </summary>
    private void UpdateData()
    {
      if(ParameterData != null)
      {
        if(ParameterData.IsEnumerationConditional())
        { //Label conditional.
          // A null list means the conditional DDStrings are not known yet, so the extended list is
          // observed first.
          if( _arExtEnumItems == null)
          { //DDString not set, observe.
            StartObservation(SDKTYPELIBLib.enumSDKStdAttributeObserver.enSDKObs_ParamExtValidEnumList, 0);
          }
          else
          { //DDString set.
            ModData.Callback.Update(HandleUpdate , GetUpdateString());
          }
        }
        else
        { //Label unconditional, since there are no enumerations, we only need unconditional label.
          StopObservation(SDKTYPELIBLib.enumSDKStdAttributeObserver.enSDKObs_ParamExtValidEnumList);
          // Clearing the list makes GetUpdateString fall back to the parameter's own enum indices.
          _arExtEnumItems = null;
          ModData.Callback.Update(HandleUpdate , GetUpdateString());
        }
      }
    }

    /// <summary>
    /// New parameter value from observer.
    /// </summary>
    /// <param name="hObserver">Handle to observer (see main class).</param>
    /// <param name="varNewValue">Parameter value that has been enumerated.</param>
    public override void Update(Int32 hObserver, Object varNewValue)
    {
      //Parameter using enumeration list, this observation only of use for conditional labels.
      _arExtEnumItems = varNewValue as Array;
      //Call update.
        ModData.Callback.Update(HandleUpdate , GetUpdateString());
    }

    /// <summary>
    /// Returns a string representing the current valid items list.
    /// </summary>
    private string GetUpdateString()
    {
      string strUpdate = "";
      //Create update string. Syntax: index=label|index=label.
      string _strDDString; //DDString part of enumerated item.
      long _lItemIndex;
      if(_arExtEnumItems != null)
      { //Use extended valid items.
        foreach(string strIndexItem in _arExtEnumItems)
        { 
          // Each element must be "index:DDString"; the DDString selects the matching conditional
          // label.
          _lItemIndex = Convert.ToInt64(strIndexItem.Substring(0, strIndexItem.IndexOf(':',0)));
          _strDDString = strIndexItem.Substring(strIndexItem.IndexOf(':',0) + 1);

          if(strUpdate.Length > 0)
            strUpdate +="|";
          strUpdate = strUpdate + _lItemIndex.ToString() + "=" + 
            ParameterData.GetEnumItem(_lItemIndex, _strDDString);
        }
      }
      else
      { //Use standard enumerated item.
        // A null result leaves the update string empty.
        long[] _arEnumItemIndexes = ParameterData.GetEnumItemIndices();
        if(_arEnumItemIndexes != null)
        { //Enumerations exist for the parameter.
          foreach(long lIndex in _arEnumItemIndexes)
          { 
            _lItemIndex = lIndex;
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
