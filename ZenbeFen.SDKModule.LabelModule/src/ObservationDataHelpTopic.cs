/*
 * Observes the help anchor of one parameter. After initialization and after each language change,
 * it reads the anchor mode from a fixed label module parameter and sends the attached module's
 * callback an empty string, the parameter's identifier or its help topic. Nothing is sent while
 * ParameterData is null.
 */
using System.Diagnostics;
using SDKTYPELIBLib;

namespace ZenbeFen.SDKModule.LabelModule
{
	public class ObservationDataHelpTopic: ObservationDataBase
	{
		#region Constants

			//  Value of attribute REQANCHOR
		private const string _cstrAnchorsNo		= "NO";
		private const string _cstrAnchorsEqToID		= "EQTOID";
		private const string _cstrAnchorsEqToHelpTopic	= "EQTOHELPTOPIC";

		#endregion
		#region Variables

		/// <summary>
		/// Its label, read with no qualifier string, selects the anchor mode in UpdateData.
		/// </summary>
		private IParamData		_AnchorParamData;
		private IParamData		_FRefParamData;

		#endregion

		#region Constructor/Dstructor

		public ObservationDataHelpTopic(
									string bstrLanguageId,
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

		/// <summary>
		/// The side parameters are fetched before UpdateData, which reads the anchor data.
		/// </summary>
		protected override void OnInitialized ()
		{
				//  Retrieve
			_AnchorParamData = GetParamData(LanguageId, "__LABEL_MODULE_PARAMETERS", "__LABEL_MODULE_PARAM_HELPFILE_ANCHORS");
			_FRefParamData = GetParamData(LanguageId, "__LABEL_MODULE_PARAMETERS", "__LABEL_MODULE_PARAM_HELPFILE_FREF");
			UpdateData();
		}
		internal override void OnLanguageChange(string strNewLangId)
		{
			// Base handling runs first; the side parameters are then fetched again for the
			// language now in effect.
			base.OnLanguageChange (strNewLangId);
				//  Retrieve: LanguageId stays null when following the current language, so the new
				//  language is passed then (null would resolve to the language at creation).
			string strLangId = (LanguageId == null) ? strNewLangId : LanguageId;
			_AnchorParamData = GetParamData(strLangId, "__LABEL_MODULE_PARAMETERS", "__LABEL_MODULE_PARAM_HELPFILE_ANCHORS");
			_FRefParamData = GetParamData(strLangId, "__LABEL_MODULE_PARAMETERS", "__LABEL_MODULE_PARAM_HELPFILE_FREF");
			UpdateData();
		}

		#endregion

		#region Implementation

		private void UpdateData()
		{
			if (ParameterData != null)
			{
				string strLabel = "";
				// Matching is exact and case-sensitive against "NO", "EQTOID" and "EQTOHELPTOPIC".
				switch (_AnchorParamData.GetLabel(null))
				{
				case _cstrAnchorsNo:
						//  Leave blank
					strLabel = "";
					break;
				case _cstrAnchorsEqToID:
						//  Read identifier attribute
					strLabel = ParameterData.GetIdentifier();
					break;
				case _cstrAnchorsEqToHelpTopic:

						//  Read helptopic attribute
					strLabel = ParameterData.GetHelpTopic();
					break;
				// Any other value trips the assert in debug builds and still sends the empty
				// string.
				default:
					Debug.Assert(false, "Unhandled case in ObservationDataHelpTopic");
					break;
				}
				
				//  Pass data back to module
				ModData.Callback.Update(HandleUpdate, strLabel);
			}
		}

		#endregion
	}
}
