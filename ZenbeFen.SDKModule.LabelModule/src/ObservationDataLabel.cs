/*
 * Pushes the parameter's label to the module callback under HandleUpdate. For a conditional label
 * it observes the parameter's DD string attribute, and each new DD string sends the matching
 * label. For an unconditional label it stops any observation and sends the label for an empty DD
 * string. It reacts both at initialization and whenever the parameter data is replaced.
 */
namespace ZenbeFen.SDKModule.LabelModule
{
    using System.Resources;
    using SDKTYPELIBLib;

	// Disable no events used warning
	#pragma warning disable 0067

	// derived class 
	public class ObservationDataLabel : ObservationDataBase
	{
		/// <summary>
		/// Passed to Attach as the observer reference handle.
		/// </summary>
		const int _ciLabelRefHandle		= 0;

        /// <summary>
        /// Null means no DD string has been received since the last unconditional update.
        /// </summary>
        private string                  _strLastDDString    = null;


        public ObservationDataLabel(string bstrLanguageId, string bstrScope, string bstrParameter, string strCurrentLanguage, enumSDKAccessType enAccessType,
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
                if(ParameterData.IsLabelConditional())
                {
                    if ( _strLastDDString == null )
                    {
                        // No label is sent here; it is sent by Update once the observer delivers a
                        // DD string value.
                        StartObservation(enumSDKStdAttributeObserver.STD_ATTRIBUTE_OBSERVER_DD_STRING, _ciLabelRefHandle);
                    }
                    else
                    {
                        ModData.Callback.Update(HandleUpdate, ParameterData.GetLabel(_strLastDDString));
                    }
                }
                else
                {
                    StopObservation(enumSDKStdAttributeObserver.STD_ATTRIBUTE_OBSERVER_DD_STRING);
                    // The empty string selects the unconditional label; clearing the cached string
                    // lets a later conditional update restart the observation.
                    _strLastDDString = null;
                    ModData.Callback.Update(HandleUpdate, ParameterData.GetLabel(""));
                }
            } 
        }
        public override void Update(int hObserver, object varNewValue)
        {
            // The observed value must be a string; any other type makes this cast throw.
            _strLastDDString = (string)varNewValue;

            ModData.Callback.Update(HandleUpdate, ParameterData.GetLabel(_strLastDDString));
        }
	}
}
