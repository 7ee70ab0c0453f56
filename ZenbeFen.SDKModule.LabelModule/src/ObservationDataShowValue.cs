using System;

namespace ZenbeFen.SDKModule.LabelModule 
{
  public class ObservationDataShowValue: ObservationDataBase
  {
    private const int _ciValueHandle = 0;
    string _strLastValue = null;
    
    public ObservationDataShowValue(string bstrParameter,
      SDKTYPELIBLib.enumSDKAccessType enAccessType, int lInHandle, int lOutHandle)
      : base("", "GLOBAL", bstrParameter, "en", enAccessType, lInHandle, lOutHandle)
    { 
    }

    protected override void OnInitialized()
    { //Called after parameter data is initialized. Start observation.
      StartObservation(SDKTYPELIBLib.enumSDKStdAttributeObserver.enSDKObs_AttributeIntegerValue, 0);
    }

    //---------------------- IDisposable -------------------------
    protected override void OnRelease()
    {
      StopObservation(SDKTYPELIBLib.enumSDKStdAttributeObserver.enSDKObs_AttributeIntegerValue);
      _strLastValue = null;
    }

    internal override void OnLanguageChange(string strNewLangId)
    { 
      // The value itself does not depend on language; the last one is resent so the widget
      // refreshes after a switch.
      if(_strLastValue != null)
        ModData.Callback.Update(HandleUpdate, _strLastValue);
    }

    /// <summary>
    /// New parameter value from observer, update input parameter label.
    /// </summary>
    /// <param name="hObserver">Handle to observer</param>
    /// <param name="varNewValue">New value</param>
    public override void Update(Int32 hObserver, Object varNewValue)
    {
      //Update value.
      _strLastValue = varNewValue.ToString();
      // The last value is kept so a language change can resend it without a new observer update.
      ModData.Callback.Update(HandleUpdate, _strLastValue);
    }
  }
}
