using System;
using System.Runtime.InteropServices;
using CWBaseDefinitions;
using CyleNor;


namespace Norvatec.DeviceDtm.CDSDtm
{
	/// <summary>
	/// FDT Generic Communication class.
	/// <para>
	/// Used for XML conversion.
	/// </para>
	/// </summary>
	[ComVisible( false )]
	public class RK512XmlConverter: CWBaseXMLConverter
	{
    /* internal variables, used for storing information that has been sent by the communication server */
		private string m_ConnectRequestXml = "";
		private string m_DisconnectRequestXml = "";
    private string m_ProtocolId = "B0B2042D-5382-43F7-AFE1-832C45A4102A";

    private const string CXMLDECLARATION = "<?xml version=\"1.0\"?>";
    private const string CCOMMUNICATIONXMLHEADER = "<FDT xmlns=\"x-schema:RK512CommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">";

		/// <summary>
		/// Constructor.
		/// </summary>
		public RK512XmlConverter(): base()
		{
		}

    /// <summary>
    /// overwritten
    /// Get the protocol id of the device. If the device isn't based on a standard protocol the ProtocolId is determined by the vendor
    /// this value must match the <DEVICE_IDENTIFICATION> \ProtocolIdent value of the template (case sensitive!)
    /// </summary>
    /// <returns>Protocol id</returns>
    public override string ProtocolId()
    {
      return m_ProtocolId;
    }

    /// <summary>
    /// Sets the protocol id of the device. If the device isn't based on a standard protocol the ProtocolId is determined by the vendor
    /// this value must match the <DEVICE_IDENTIFICATION> \ProtocolIdent value of the template (case sensitive!)
    /// </summary>
    /// <param name="protocolId">Protocol id</param>
    public void SetProtocolId( string protocolId )
    {
      m_ProtocolId = protocolId;
    }

    /// <summary>
    /// Set the communication XML code that has been sent by the communication server. This code will be sent to the
    /// communication server when a connect request will be performed
		/// Making the communication reference unknown to the device DTM is a rare but possible case.  This string allows the 
		/// communication server to update the device DTM with the data it requires (in RK512 case the destination address)
    /// </summary>
    public string ConnectRequestXml
    {
      set
      {
        m_ConnectRequestXml = value;
      }
    }

    /// <summary>
    /// Set the communication XML code that has been sent by the communication server. This code will be sent to the
    /// communication server when a disconnect request will be performed
    /// </summary>
    public string DisconnectRequestXml
    {
      set
      {
        m_DisconnectRequestXml = value;
      }
    }

    /// <summary>
    /// overwritten
    /// Builds and returns the ConnectRequest XML. This is an fdtPackage string that may be sent to a CommunicationChannel to
    /// establish a connection.
    /// </summary>
    /// <returns>the XML string</returns>
    public override string ConnectRequest()
    {
      if( m_ConnectRequestXml != "" )
      {
        return m_ConnectRequestXml;
      }
      else
      {
        return CXMLDECLARATION + CCOMMUNICATIONXMLHEADER
          + "<ConnectRequest timeout=\"500\"/></FDT>";
      }
    }

    /// <summary>
    /// overwritten
    /// Builds and returns the DisconnectRequest XML. This is an fdtPackage string that may be sent to a CommunicationChannel to
    /// be closed.
    /// </summary>
    /// <returns>the XML string</returns>
    public override string DisconnectRequest()
    {
      if( m_DisconnectRequestXml != "" )
      {
        return m_DisconnectRequestXml;
      }
      else
      {
        return CXMLDECLARATION + CCOMMUNICATIONXMLHEADER
          + "<DisconnectRequest communicationReference=\"" + CommModule.CommunicationReference + "\" timeout=\"500\"/></FDT>";
      }
    }

    /// <summary>
    /// overwritten
    /// Builds an XML response string for the received ConnectResponse.
    /// </summary>
    /// <param name="bResult">the return value of the ConnectRequest</param>
    /// <param name="CInfo">The connection information</param>
    /// <returns>The XML response string</returns>
    public override string ConvertConnectResponse( bool bResult, BaseConnectInfo CInfo )
    {
      return "";
    }

    /// <summary>
    /// overwritten
    /// Builds an XML response string for the received DisconnectResponse.
    /// </summary>
    /// <param name="bResult">the return value of the ConnectRequest</param>
    /// <param name="CInfo">The connection information</param>
    /// <returns>The XML response string</returns>
    public override string ConvertDisconnectResponse( bool bResult, BaseConnectInfo CInfo )
    {
      return "";
    }

    /// <summary>
    /// overwritten
    /// Builds a TransactionRequest XML doc and sends it to the communication server
    /// </summary>
    /// <param name="TInfo">the transaction information</param>
    /// <returns>The function status</returns>
    public override bool ConvertTransactionRequest( BaseTransactionInfo TInfo )
    {
      return true;
    }

    /// <summary>
    /// TransactionRequest.
    /// <para>
    /// Executes the transaction of the code sent from the communication server. XmlConverter needs to regist for event packages of the communication server.
    /// </para>
    /// <param name="Channel">Channel</param> 
    /// <param name="invokeId">invokeId</param> 
    /// <param name="command">command</param> 
    /// <param name="data">data</param> 
    /// </summary>
    /// <returns>Function success status</returns>
    public virtual bool TransactionRequest( CWChannel Channel, String invokeId, long command, byte[] data )
    {
			return true;
    }

    /// <summary>
    /// overwritten
    /// Split the TransactionRequest XML code that has been sent by the communication server and return the information
    /// </summary>
    /// <param name="channel">The channel the transaction was sent to</param>
    /// <param name="invokeId">The id of the transaction</param>
    /// <param name="strXMLDoc">The XML code of the TransactionRequest</param>
    /// <returns>The transaction information</returns>
    public override BaseTransactionInfo ConvertTransactionRequest( CWChannel channel, String invokeId, String strXMLDoc )
    {    
      return null;
    }

    /// <summary>
    /// overwritten
    /// Builds a TransactionResponse XML doc and sends it to the communication server
    /// </summary>
    /// <param name="TInfo">The transaction information</param>
    /// <returns>The function status</returns>
    public override bool ConvertTransactionResponse( BaseTransactionInfo TInfo )
    {
			return true;
    }

    /// <summary>
    /// overwritten
    /// Builds a FailedTransactionResponse XML doc and sends it to the communication server
    /// </summary>
    /// <param name="TInfo">The transaction information</param>
    /// <param name="error">The error information</param>
    /// <returns>The function status</returns>
    public override bool ConvertFailedTransactionResponse( BaseTransactionInfo TInfo, COMMUNICATION_ERROR error )
    {
      return true;
    }

#region IFdtCommunicationEvent Members
    /// <summary>
    /// overwritten
    /// Handles the given communication server answer and passes the data to the device DTM
    /// </summary>
    /// <param name="response">Server response</param>
		/// <param name="CommRef">Communication reference to set in the device DTM</param>
		/// <returns> status</returns>
    public override bool ConvertIFdtCommunicationEvent_OnConnectResponse( string response, ref string CommRef )
    {
      bool returnValue = false;
      base.ConvertIFdtCommunicationEvent_OnConnectResponse( response, ref CommRef );

      returnValue = true;

      return returnValue;
    }
#endregion
  }
}
