#region Using Directives

using System;
using System.Runtime.InteropServices;

using CyleNor;
using SolsaTra;

#endregion


namespace FSHeadDtm
{
	/// <summary>
	/// Converts the RK512 communication messages of the station.
	/// </summary>
	[ComVisible(false)]	
	public class StationXmlConverter : CWBaseXMLConverter
	{		
		#region Constants	
	
		/// <summary>Constant: XML header for each communication message (FDT)</summary>
		private const string CCOMMUNICATIONXMLHEADER = "<FDT xmlns=\"x-schema:RK512CommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">";

		#endregion


		#region Construction

		/// <summary>Outbound member: protocol ID</summary>
		public override string ProtocolId()
		{
			// The protocol identifier is a fixed GUID string; it must match the identifier of the
			// RK512 communication channel.
			return "F22BF6F3-E35C-4FBC-8351-F56ADD60FDF8";
		}

		#endregion

		
		#region ConnectRequest data member

		/// <summary>
		/// Starts empty so that the default connect message is used until a caller assigns one.
		/// </summary>
		private string m_ConnectRequestXml = "";
		/// <summary>Inbound member: ConnectRequest xml message</summary>
		public string ConnectRequestXml
		{
			set
			{
				m_ConnectRequestXml = value;
			}
		}

		#endregion


		#region DisconnectRequest data member

		private string m_DisconnectRequestXml = "";
		/// <summary>Inbound member: DisconnectRequest xml message</summary>
		public string DisconnectRequestXml
		{
			set
			{
				m_DisconnectRequestXml = value;
			}
		}

		#endregion


		#region ConnectRequest

		/// <summary>Outbound member: Converts the request for connecting</summary>
		public override string ConnectRequest()
		{
			// An empty string means no override; only a non-empty message set through
			// ConnectRequestXml replaces the default. A null value would also count as set and be
			// returned.
			if (m_ConnectRequestXml != "")
			{
				return m_ConnectRequestXml;
			}
			// Without a configured override, a default ConnectRequest is built with a fixed
			// timeout of 500 inside the RK512 communication header.
			return "<?xml version=\"1.0\"?>" + CCOMMUNICATIONXMLHEADER + "<ConnectRequest timeout=\"500\"/></FDT>";
		}

		#endregion


		#region DisconnectRequest

		/// <summary>Outbound member: Converts the request for disconnecting</summary>
		public override string DisconnectRequest()
		{
			// Same rule as for connect: a non-empty stored message is returned unchanged.
			if (m_DisconnectRequestXml != "")
			{
				return m_DisconnectRequestXml;
			}
			// The communication reference is read from CommModule each time, so the default
			// disconnect refers to whatever connection is current when it is called.
			return "<?xml version=\"1.0\"?>" + CCOMMUNICATIONXMLHEADER +
				"<DisconnectRequest communicationReference=\"" + CommModule.CommunicationReference + "\" timeout=\"500\"/></FDT>";			
		}

		#endregion


		#region ConvertConnectResponse

		/// <summary>Outbound member: Converts the response for connect</summary>
		public override string ConvertConnectResponse(bool bResult, BaseConnectInfo CInfo)
		{
			// Convert the answer
			return "";
		}

		#endregion


		#region ConvertDisconnectResponse

		/// <summary>Outbound member: Converts the response for disconnect</summary>
		public override string ConvertDisconnectResponse(bool bResult, BaseConnectInfo CInfo)
		{
			return "";
		}
		
		#endregion


		#region ConvertTransactionRequest 1

		/// <summary>Outbound member: Converts the transaction request (read data from device)</summary>
		public override bool ConvertTransactionRequest(BaseTransactionInfo TInfo)
		{
			// Transaction requests and responses pass through unchanged and always report success.
			return true;
		}

		#endregion		


		#region ConvertTransactionRequest

		///<summary>Outbound member: Converts the transaction request (read data from device)</summary>
		///<param name="Channel">Communication channel</param>
		///<param name="invokeId">Invoke ID</param>
		///<param name="command">Command to be converted</param>
		///<param name="data">Data to be converted</param>
		///<returns>Always true</returns>
		public virtual bool TransactionRequest(CWChannel Channel, string invokeId, long command, byte[] data)
		{
			return true;
		}

		#endregion


		#region ConvertTransactionRequest 2

		/// <summary>Outbound member: Converts the transaction request</summary>
		public override BaseTransactionInfo ConvertTransactionRequest(CWChannel channel, string invokeId, string strXMLDoc)
		{
			// No transaction info is produced for XML transaction requests; callers receive null.
			return null;
		}
		
		#endregion


		#region ConvertTransactionResponse

		/// <summary>Outbound member: Converts the transaction response</summary>
		public override bool ConvertTransactionResponse(BaseTransactionInfo TInfo)
		{
			return true;
		}

		#endregion


		#region ConvertFailedTransactionResponse

		/// <summary>Outbound member: Converts the transaction response</summary>
		public override bool ConvertFailedTransactionResponse(BaseTransactionInfo TInfo, CWBaseDefinitions.COMMUNICATION_ERROR error)
		{
			return true;
		}

		#endregion


		#region ConvertIFdtCommunicationEvent_OnConnectResponse

		/// <summary>Inbound member: Converts the onConnectResponse message</summary>
		public override bool ConvertIFdtCommunicationEvent_OnConnectResponse(string response, ref string CommRef)
		{
			// The result of the base call is ignored, so this method returns true whatever the
			// response holds.
			bool retVal = false;	// return value

			// Handle base functionality
			base.ConvertIFdtCommunicationEvent_OnConnectResponse(response, ref CommRef);

			retVal = true;
			return retVal;
		}

		#endregion
				

	}
}
