/*
 * Pushes the parameter's tooltip to the module callback the same way the label observer handles
 * labels. The difference is that an empty string, rather than null, marks "no DD string received
 * yet". A received empty DD string therefore also counts as none. A later refresh then calls
 * StartObservation again, which returns false without reattaching when the observation is already
 * active.
 */
namespace ZenbeFen.SDKModule.LabelModule
{
    using SDKTYPELIBLib;

	// Disable no events used warning
	#pragma warning disable 0067

	// derived class 
	public class ObservationDataTooltip : ObservationDataBase
	{
		const int _ciLabelRefHandle		= 0;

        private string                   _strLastDDString = "";


        public ObservationDataTooltip(string bstrLanguageId, string bstrScope, string bstrParameter, string strCurrentLanguage, enumSDKAccessType enAccessType,
                                            int lInHandle, int lOutHandle)
                                            : base(bstrLanguageId, bstrScope, bstrParameter, strCurrentLanguage, enAccessType, lInHandle, lOutHandle)
		{
  		}

        protected override void OnParamDataChange(IParamData pParamData)
        {
            UpdateData();
        }
        protected override void OnInitialized()
        {
            UpdateData();
        }
        private void UpdateData()
        {
            if(ParameterData != null)
            {
                if(ParameterData.IsToolTipConditional())
                {
                    if ( _strLastDDString == "" )
                    {
                        StartObservation(enumSDKStdAttributeObserver.STD_ATTRIBUTE_OBSERVER_DD_STRING, _ciLabelRefHandle);
                    }
                    else
                    {
                        ModData.Callback.Update(HandleUpdate, ParameterData.GetToolTip(_strLastDDString));
                    }
                }
                else
                {
                    StopObservation(enumSDKStdAttributeObserver.STD_ATTRIBUTE_OBSERVER_DD_STRING);
                    _strLastDDString = "";
                    // _strLastDDString was just set to "", so the tooltip for an empty DD string
                    // is sent.
                    ModData.Callback.Update(HandleUpdate, ParameterData.GetToolTip(_strLastDDString));
                }
            }
        }
		public override void Update(int hObserver, object varNewValue)
		{
            _strLastDDString = (string)varNewValue;

            ModData.Callback.Update(HandleUpdate, ParameterData.GetToolTip(_strLastDDString));
		}
	}
}
