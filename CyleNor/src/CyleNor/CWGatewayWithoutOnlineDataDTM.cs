using System.Windows.Forms;
using Jigfdt.Fdt100;
using System.Runtime.InteropServices;

namespace CyleNor
{
	/// <summary>
	/// provides a class for gateway dtm's without online data
	/// </summary>
	[ ComVisible(true) ]
	public abstract class CWGatewayWithoutOnlineDataDTM : CWCommDTM, IFdtCommunicationEvents
	{

		#region constructor
		///<summary>
		/// Standard constructor
		///</summary>
		public CWGatewayWithoutOnlineDataDTM()
			: base()
		{
		}

		#endregion constructor

		#region overridden base methods
		///////////////////////////////////////////////////////////////////////////
		// override base methods
		///////////////////////////////////////////////////////////////////////////
		///<summary>
		/// Give the communication object from the FDT
		///</summary>
		protected override bool HandleIDtm_SetCommunication(IFdtCommunication communication)
		{
			// false by default
			bool bRet = false;

			// check if we have one
			if (communication != null)
			{
				// yes, so save it
                this.FdtCommunication = communication;

				// comm ok
				bRet = true;
			}

			// Returns false and keeps the previous communication object when the one passed in is
			// null.
			return bRet;
		}

		#endregion overridden base methods

		///////////////////////////////////////////////////////////////////////////
		// IFdtCommunicationEvents
		///////////////////////////////////////////////////////////////////////////
		#region IFdtCommunicationEvents Member
		public void OnConnectResponse(string invokeId, string response)
		{
			((CWBaseCommFDTCommEvents)this.CommModule).OnConnectResponse(invokeId, response);
		}
		/// <summary>
		/// Each event is passed to CommModule unchanged; the cast throws InvalidCastException if
		/// the module is not a CWBaseCommFDTCommEvents.
		/// </summary>
		public void OnTransactionResponse(string invokeId, string response)
		{
			((CWBaseCommFDTCommEvents)this.CommModule).OnTransactionResponse(invokeId, response);
		}
		public void OnDisconnectResponse(string invokeId, string response)
		{
			((CWBaseCommFDTCommEvents)this.CommModule).OnDisconnectResponse(invokeId, response);
		}
		public void OnAbort(string communicationReference)
		{
			((CWBaseCommFDTCommEvents)this.CommModule).OnAbort(communicationReference);
		}
		#endregion IFdtCommunicationEvents Member
	} // class CWGatewayWithoutOnlineDataDTM
} // namespace CyleNor
