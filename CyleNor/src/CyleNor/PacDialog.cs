/*
 * Lets a DTM show dialogs through the FDT container's dialog interface. The constructor keeps that
 * interface only when the container implements IFdtDialog. FdtMessageBox builds an FDTUserMessage
 * XML document from the message type, the button group, the default button and the text, then
 * sends it with the DTM's system tag. It reads resultStatus and resultMessage from the reply and
 * maps them back to a MSGBOXBTN. After Release, or with no dialog interface, neither method shows
 * anything.
 */
using Jigfdt.Fdt100;
using CWBaseDefinitions;
using System.Xml;

namespace CyleNor
{
	/// <summary>
	/// Helper class to help user handling Pac Dialog with FDT and make user dialog.
	/// </summary>
	public class PacDialog
	{
		/// <summary>
		/// Null when the container lacks IFdtDialog or after Release; both public methods check it
		/// before use.
		/// </summary>
		private IFdtDialog _FdtDialog;
		private CWBaseDTM _DTMModule;

		/// <summary>
		/// DTM internal interface. User can not call it.
		/// </summary>
		internal PacDialog(CWBaseDTM DTMModule, IFdtContainer pContainer)
		{
			// Using an "is" test instead of a direct cast leaves the field null rather than
			// throwing when dialogs are unsupported.
			if (pContainer is IFdtDialog)
			{
				_FdtDialog = (IFdtDialog)pContainer;
			}
			_DTMModule = DTMModule;
		}

		/// <summary>
		/// DTM internal interface. User can not call it.
		/// </summary>
		internal void Release()
		{
			// With the dialog reference cleared, later message boxes return the caller's default
			// button unchanged.
			_FdtDialog = null;
			_DTMModule = null;
		}

		/// <summary>
		///		Allows the execution of a user-defined dialog.
		/// </summary>
		/// <param name="strDialogData"></param>
		/// <returns></returns>
		public bool UserDialog(string strDialogData, ref string strResult)
		{
			bool bResult = false;
			if (_FdtDialog != null)
			{
				// strResult is assigned only here, so without a dialog interface the caller's
				// value stays as it was passed in.
				strResult = _FdtDialog.UserDialog(_DTMModule.SystemTag, strDialogData);
			}
			bResult = true;
			return bResult;
		}

		/// <summary>
		/// Helper method to handle user messages box.
		/// </summary>
		/// <param name="strText">Text content of the message box.</param>
		/// <param name="msgBoxType">Message box style.</param>
		/// <param name="msgBoxBtnGroup">Message box buttons this message box has.</param>
		/// <param name="btnDefault">Message boxt default button.</param>
		/// <returns>The button user chosed.</returns>
		public MSGBOXBTN FdtMessageBox(string strText, MSGBOXTYPE msgBoxType, MSGBOXBTNGROUP msgBoxBtnGroup, MSGBOXBTN btnDefault)
		{
			// Starting from btnDefault returns it in three cases: when there is no dialog, when
			// resultStatus is present but not "ok", or when the reply has no resultMessage.
			MSGBOXBTN btnResult = btnDefault;

			if (_FdtDialog != null)
			{
				string strDialogData = @"<?xml version=""1.0"" encoding=""UTF-8""?>";
				strDialogData += @"<FDT xmlns=""x-schema:FDTUserMessageSchema.xml"" xmlns:fdt=""x-schema:FDTDataTypesSchema.xml"">";
				strDialogData += @"<FDTUserMessage messageType=""";

				// Unknown enum values fall back to messageInformation here, buttonsOk in the
				// button switch and buttonAbort in the default-button switch.
				switch (msgBoxType)
				{
				case MSGBOXTYPE.EXCLAMATION:
					strDialogData += @"messageExclamation";
					break;
				case MSGBOXTYPE.INFORMATION:
					strDialogData += @"messageInformation";
					break;
				case MSGBOXTYPE.QUESTION:
					strDialogData += @"messageQuestion";
					break;
				case MSGBOXTYPE.STOP:
					strDialogData += @"messageStop";
					break;
				default:
					strDialogData += @"messageInformation";
					break;
				}

				strDialogData += @""" ";
				strDialogData += @"messageButtons=""";

				switch (msgBoxBtnGroup)
				{
				case MSGBOXBTNGROUP.ABORT_RETRY_IGNORE:
					strDialogData += @"buttonsAbortRetryIgnore";
					break;
				case MSGBOXBTNGROUP.OK:
					strDialogData += @"buttonsOk";
					break;
				case MSGBOXBTNGROUP.OK_CANCEL:
					strDialogData += @"buttonsOkCancel";
					break;
				case MSGBOXBTNGROUP.RETRY_CANCEL:
					strDialogData += @"buttonsRetryCancel";
					break;
				case MSGBOXBTNGROUP.YES_NO:
					strDialogData += @"buttonsYesNo";
					break;
				case MSGBOXBTNGROUP.YES_NO_CANCEL:
					strDialogData += @"buttonsYesNoCancel";
					break;
				default:
					strDialogData += @"buttonsOk";
					break;
				}

				strDialogData += @""" ";
				strDialogData += @"messageDefault=""";

				switch (btnDefault)
				{
				case MSGBOXBTN.ABORT:
					strDialogData += @"buttonAbort";
					break;
				case MSGBOXBTN.RETRY:
					strDialogData += @"buttonRetry";
					break;
				case MSGBOXBTN.IGNORE:
					strDialogData += @"buttonIgnore";
					break;
				case MSGBOXBTN.OK:
					strDialogData += @"buttonOk";
					break;
				case MSGBOXBTN.CANCEL:
					strDialogData += @"buttonCancel";
					break;
				case MSGBOXBTN.YES:
					strDialogData += @"buttonYes";
					break;
				case MSGBOXBTN.NO:
					strDialogData += @"buttonNo";
					break;
				default:
					strDialogData += @"buttonAbort";
					break;
				}

				strDialogData += @""" ";
				strDialogData += @"title=""" + _DTMModule.AssemblyName+@""">";
				// SecurityElement.Escape keeps the attribute well formed when the text contains
				// quotes, ampersands or angle brackets; for example, a<b becomes a&lt;b.
				strDialogData += @"<TextLine fdt:string=""" + System.Security.SecurityElement.Escape(strText) + @"""/>";
				strDialogData += @"</FDTUserMessage> </FDT>";

				string strResult = _FdtDialog.UserDialog(_DTMModule.SystemTag, strDialogData);

				// Read message result and set window 
				XmlSeeker seeker = new XmlSeeker(strResult);
				XmlNode child;
				child = seeker.SelectSingleNode("//x:FDT/x:FDTUserMessage/@resultStatus");
				// A reply without a resultStatus attribute is treated like "ok", so its
				// resultMessage is still read.
				if (child == null || (child != null && child.Value == "ok"))
				{
					child = seeker.SelectSingleNode("//x:FDT/x:FDTUserMessage/@resultMessage");
					if (child != null)
					{
						// An unrecognised resultMessage maps to ABORT, not to the caller's default
						// button.
						switch (child.Value)
						{
						case "buttonOk":
							btnResult = MSGBOXBTN.OK;
							break;
						case "buttonCancel":
							btnResult = MSGBOXBTN.CANCEL;
							break;
						case "buttonAbort":
							btnResult = MSGBOXBTN.ABORT;
							break;
						case "buttonRetry":
							btnResult = MSGBOXBTN.RETRY;
							break;
						case "buttonIgnore":
							btnResult = MSGBOXBTN.IGNORE;
							break;
						case "buttonYes":
							btnResult = MSGBOXBTN.YES;
							break;
						case "buttonNo":
							btnResult = MSGBOXBTN.NO;
							break;
						default:
							btnResult = MSGBOXBTN.ABORT;
							break;
						}
					}
				}
			}

			return btnResult;
		}

	}
}
