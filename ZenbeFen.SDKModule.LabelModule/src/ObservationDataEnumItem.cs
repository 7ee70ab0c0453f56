using System;

using SDKTYPELIBLib;

namespace ZenbeFen.SDKModule.LabelModule 
{
  /// <summary>
  /// Summary description for ObserveDataEnumItem.
  /// </summary>
  public class ObservationDataEnumItem : ObservationDataBase
  {
    /// <summary>
    /// Sent to DD Access ModeType parameter
    /// </summary>
    private const int _ciLabelRefHandle = 0;
    /// <summary>
    /// Item index, first used as input to DD Access enumindex parameter
    /// </summary>
    public long EnumIndex { get { return _lItemIndex; } }
    private long _lItemIndex = 0;
    /// <summary>
    /// Last received DDString, used if label is conditional.
    /// </summary>
    private string _strLastDDString = "";

	  public ObservationDataEnumItem(string bstrLanguageId, string bstrScope, string bstrParameter, string strCurrentLanguage,
      enumSDKAccessType enAccessType, long lEnumItemIndex, int lInHandle, int lOutHandle)
      : base(bstrLanguageId, bstrScope, bstrParameter, strCurrentLanguage, enAccessType, lInHandle, lOutHandle)
    { 
      _lItemIndex = lEnumItemIndex;
    }

    protected override void OnInitialized()
    {
      UpdateData();
    }

    //---------------------- IDisposable -------------------------
    protected override void OnRelease()
    {
    }

      /// <summary>
      /// New parameter data. Update with label strings.
      /// </summary>
    protected override void OnParamDataChange(IParamData pParamData)
    {
      UpdateData();
    }
 
    /// <summary>
    /// New parameter value from observer.
    /// </summary>
    /// <param name="hObserver">Handle to observer (see main class).</param>
    /// <param name="varNewValue">Parameter value that has been enumerated.</param>
    public override void Update(Int32 hObserver, Object varNewValue)
    {
      //Parameter using enumeration list, this observation only of use for conditional labels.
      if(varNewValue is Array)
      { //Enumerated parameter, check list before calling update (DD Access has weird enumerated list implementation).
        // Each element is expected as "index:DDString"; an element without ':' makes IndexOf
        // return -1 and Substring throw.
        foreach(string i in (Array)varNewValue)
        {
          // Only the text before the first ':' is the index, so "3:A:B" gives index 3 and DDString
          // "A:B".
          long nIndex = Convert.ToInt64(i.Substring(0, i.IndexOf(':',0)));
          if(nIndex == _lItemIndex)
          {
            // Cached so UpdateData can resend the label on a parameter data or language change
            // without waiting for a new enum list.
            _strLastDDString = i.Substring(i.IndexOf(':',0) + 1);
            // Only the first element matching this item's index is used; later duplicates are
            // ignored.
            ModData.Callback.Update(HandleUpdate , ParameterData.GetEnumItem(_lItemIndex, _strLastDDString));
            break;
          }
        }
      }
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
          // An empty cached DDString means no enum list has arrived yet, so observation is started
          // rather than sending a label.
          if( _strLastDDString == "")
          { //DDString not set, observe.
            StartObservation(enumSDKStdAttributeObserver.enSDKObs_ParamExtValidEnumList, 0);
          }
          else
          { //DDString set.
            ModData.Callback.Update(HandleUpdate , ParameterData.GetEnumItem(_lItemIndex, _strLastDDString));
          }
        }
        else
        { //Label unconditional, since there are no enumerations, we only need unconditional label.
          // Unconditional enumerations do not depend on the value, so the list observation is
          // dropped and the cached DDString cleared.
          StopObservation(enumSDKStdAttributeObserver.enSDKObs_ParamExtValidEnumList);
          _strLastDDString = "";
          // With an empty DDString the lookup falls back to the unconditional entry stored under
          // the "" key.
          ModData.Callback.Update(HandleUpdate ,ParameterData.GetEnumItem(_lItemIndex, _strLastDDString));
        }
      }
    }
  }
}
