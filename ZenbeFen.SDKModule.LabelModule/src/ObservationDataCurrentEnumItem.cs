using System;
using SDKTYPELIBLib;

namespace ZenbeFen.SDKModule.LabelModule
{
	/// <summary>
	/// Observation that reports the text of the parameter's current enumeration value, filtered
	/// through the valid-item list when the enumeration is conditional.
	/// </summary>
	public class ObservationDataCurrentEnumItem: ObservationDataBase
	{
		#region Constants

			//  Standard observer handle's passed through callback Update method
		private const int	_ciValueHandle		= 0;
		private const int	_ciLabelRefHandle	= 1;

		#endregion
		#region Variables

			//  Holds last value of VALUE
		private object _lLastIndex		= null;
			//  Holds last value of LABEL
		private Array _arLastValidItems	= null;

		#endregion

		#region Constructor/Destructor

		public ObservationDataCurrentEnumItem(	string bstrLanguageId,
										string bstrScope,
										string bstrParameter,
										string strCurrentLanguage,
										enumSDKAccessType enAccessType,
										int lInHandle,
										int lOutHandle):
			base(bstrLanguageId, bstrScope, bstrParameter, strCurrentLanguage, enAccessType, lInHandle, lOutHandle)
		{}

		#endregion

		#region Overridables

		protected override void OnInitialized ()
		{
			StartObservation (enumSDKStdAttributeObserver.SDK_OBSERVE_ENUMVALUE, _ciValueHandle);
			UpdateData();
		}
		protected override void OnRelease ()
		{
			StopObservation (enumSDKStdAttributeObserver.SDK_OBSERVE_ENUMVALUE);
		}
		protected override void OnParamDataChange (IParamData pParamData)
		{
			UpdateData();
		}
		internal override void OnLanguageChange(string strNewLangId)
		{
			// The base refreshes ParameterData for the new language and, when it changed, sends
			// the text again through OnParamDataChange.
			base.OnLanguageChange(strNewLangId);
		}
		public override void Update(int hObserver, object varNewValue)
		{
			if (hObserver == _ciValueHandle)
			{
				// Non-numeric values throw from the conversion and abort this update.
				_lLastIndex = Convert.ToInt64(varNewValue);
				if (ParameterData != null)
				{
					// For a conditional enumeration nothing is sent until the valid-item list
					// arrives; that arrival sends the text.
					if (ParameterData.IsEnumerationConditional() && _arLastValidItems == null)
					{
							//  Observer for REQENUMITEM attribute is still running to update _arLastValidItems
							//  So we wait until END occur and call UpdateData method.
						;
					}
					else
					{
						ModData.Callback.Update(HandleUpdate, GetUpdateString());
					}
				}
			}
			else if (hObserver == _ciLabelRefHandle)
			{
				_arLastValidItems = varNewValue as Array;
				if (ParameterData != null)
				{
					ModData.Callback.Update(HandleUpdate, GetUpdateString());
				}
			}
		}
		#endregion

		#region Implementation

		private void UpdateData()
		{
			if (ParameterData != null)
			{
				// The valid-item list is only kept while the enumeration is conditional; it is
				// cleared and its observer stopped otherwise.
				if (ParameterData.IsEnumerationConditional())
				{
					//  We reuse global observer data (_LastValidItems)
					if (_arLastValidItems != null)
					{
							//  REQENUMITEM is still alive -> we can immediately update the data
						if (_lLastIndex != null)
						{
							ModData.Callback.Update(HandleUpdate, GetUpdateString());
						}
					}
					else
					{
							//  Observe
						StartObservation(enumSDKStdAttributeObserver.SDK_OBSERVE_REQENUMITEM, _ciLabelRefHandle);
					}
				}
				else
				{
					StopObservation(enumSDKStdAttributeObserver.SDK_OBSERVE_REQENUMITEM);
					_arLastValidItems = null;
					if (_lLastIndex != null)
					{
						ModData.Callback.Update(HandleUpdate, GetUpdateString());
					}
				}
			}
		}
		private string GetUpdateString()
		{
			string strLabel = null;
			if (_lLastIndex != null)
			{
				try
				{
					if (_arLastValidItems != null)
					{
						// Each entry has the form "index:ddstring", e.g. "3:abc" gives index 3 and
						// string "abc"; an entry without ':' throws and is swallowed below,
						// leaving the label null.
						foreach (string strPair in _arLastValidItems)
						{
							long lIndex = System.Convert.ToInt64(strPair.Substring(0, strPair.IndexOf(':', 0)));
							if (lIndex == Convert.ToInt64(_lLastIndex))
							{
								string strDDNR = strPair.Substring(strPair.IndexOf(':', 0) + 1);
								strLabel = ParameterData.GetEnumItem(Convert.ToInt64(_lLastIndex), strDDNR);
								break;
							}
						}
					}
					// If no entry matches the current index, the text is read with an empty string
					// instead.
					if (strLabel == null)
					{
							//  Hmm... didn't find the right value. Nevertheless, retrieve a string
							//  from DD with our (possibly not existing) index. Use "" as default.
						strLabel = ParameterData.GetEnumItem(Convert.ToInt64(_lLastIndex), "");
					}
				}
				catch
				{}
			}
			return strLabel;
		}

		#endregion
	}
}
