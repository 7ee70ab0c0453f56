/*
 * Turns HART communication calls into FDT XML documents under the HART communication schema and
 * parses data exchange replies. Connect and disconnect requests take the bus address and
 * communication reference from CommModule. Transactions become DataExchangeRequest frames stored
 * in FieldbusFrameRequest. OnTransactionResponse reads data bytes, command response, device status
 * and any communication error from FieldbusFrameResponse into HARTTransactionInfo. The static
 * Build...Frame methods compose reply, error and abort documents from attribute and element
 * helpers, and each helper returns an empty string for null input so that null values drop out of
 * the frame.
 */
namespace CyleNor
{
	using System;
	using System.Xml;
	using CWBaseDefinitions;

	public class CWHARTXMLConverter: CWBaseXMLConverter
	{
		/// <summary>
		/// Opening FDT root tag with the HART schema as default namespace; callers append the body
		/// and the closing &lt;/FDT&gt;.
		/// </summary>
		const string _strXMLHARTCommunicationSchema = @"<FDT xmlns=""x-schema:FDTHARTCommunicationSchema.xml"" xmlns:fdt=""x-schema:FDTDataTypesSchema.xml"">";
		/// <summary>
		/// The helpers test only for null, so this empty default still emits fdt:tag="" in connect
		/// requests.
		/// </summary>
		const string _strHARTDefaultTag = "";
		/// <summary>
		/// Null defaults leave preambleCount, primaryMaster and longFrameRequired out of the
		/// connect request.
		/// </summary>
		const string _strHARTDefaultPreambleCount = null;
		const string _strHARTDefaultPrimaryMaster = null;
		const string _strHARTDefaultLongFrameRequired = null;
		/// <summary>
		/// Threshold 0x80 (128): status values at or above it are written as communication status,
		/// lower ones as a command response.
		/// </summary>
		const byte _cbyCommunicationStatusMask = 0x80;

		/// <summary>
		/// Exposes the same defaults the connect request uses, so other code can build matching
		/// frames.
		/// </summary>
		public static string HartDefaultTag						{ get { return _strHARTDefaultTag; } }
		public static string HartDefaultPreambleCount			{ get { return _strHARTDefaultPreambleCount; } }
		public static string HartDefaultPrimaryMaster			{ get { return _strHARTDefaultPrimaryMaster; } }
		public static string HartDefaultLongFrameRequired		{ get { return _strHARTDefaultLongFrameRequired; } }

        public CWHARTXMLConverter()
		{
		}

        public override string ProtocolId()
        {
            // The category GUID for the HART bus category identifies this converter's protocol.
            return CWBaseDefinitions.BaseFunctions.GetCategoryGUID(CWBaseDefinitions.BUSCATEGORIES.FDT_HART);
        }

		public override string ConnectRequest()
		{
			// Without a long address no LongAddress element is written; bus address 2, for
			// example, gives <ShortAddress shortAddress="2"/>.
			return BuildHARTConnectRequestFrame(_strHARTDefaultTag, _strHARTDefaultPreambleCount, _strHARTDefaultPrimaryMaster, _strHARTDefaultLongFrameRequired, null, Convert.ToString(CommModule.BusAddress));
		}

		public string ConnectRequest(byte[] LongAddress)
		{
			// LongAddress must hold at least five bytes, or building the frame throws
			// IndexOutOfRangeException.
			return BuildHARTConnectRequestFrame(_strHARTDefaultTag, _strHARTDefaultPreambleCount, _strHARTDefaultPrimaryMaster, _strHARTDefaultLongFrameRequired, LongAddress, Convert.ToString(CommModule.BusAddress));
		}

		public override string ConvertConnectResponse(bool bResult, BaseConnectInfo CInfo)
		{
			// The document is built without reading bResult or CInfo, so every call returns the
			// same noConnection error.
			string strXMLdoc = "<?xml version=\"1.0\"?>\r\n<FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">\r\n";

			strXMLdoc += "<fdt:CommunicationError communicationError=\"noConnection\" tag=\"\"/>";

			strXMLdoc += "</FDT>";

			return strXMLdoc;
		}

		public override string ConvertDisconnectResponse(bool bResult, BaseConnectInfo CInfo)
		{
			// Disconnect replies produce no document.
			return "";
		}

		public override string DisconnectRequest()
		{
			// The reference is taken from CommModule at call time.
			return BuildHARTDisconnectRequestFrame(CommModule.CommunicationReference);
		}

		//Make vitual so child class may overload
		public virtual string DisconnectRequest(BaseTransactionInfo TInfo)
		{
			// The transaction info is not read here; the frame matches the parameterless overload.
			return BuildHARTDisconnectRequestFrame(CommModule.CommunicationReference);
		}

		public override bool ConvertTransactionRequest(BaseTransactionInfo TInfo)
		{
			// Throws InvalidCastException for a transaction of another protocol.
			HARTTransactionInfo hartInfo = (HARTTransactionInfo)TInfo;

			// A frame that is already filled in is kept as is; only an empty one is built here.
			if(hartInfo.FieldbusFrameRequest.Length == 0)
			{
				// Since 4.3 profile doesn't support CommRef we must do special work on all transactions.  Consequently
				// I will check here to see if the commRef has been initialized and if not it will use the default value
				if(hartInfo.CommRef == "")
					hartInfo.FieldbusFrameRequest = BuildHARTTransactionFrame(hartInfo.Command, hartInfo.DataRequest,
																			CommModule.CommunicationReference);
				else
					hartInfo.FieldbusFrameRequest = BuildHARTTransactionFrame(hartInfo.Command, hartInfo.DataRequest,
																			hartInfo.CommRef);
			}
					
			// Reports success in every case.
			return true;
		}

		public override BaseTransactionInfo ConvertTransactionRequest(CWChannel channel, string invokeId, string strXMLDoc)
		{
			return null;
		}

		public override bool	ConvertTransactionResponse(BaseTransactionInfo TInfo)
		{
			return true;
		}

		public virtual bool	TransactionRequest(CWChannel Channel, string invokeId, long command, byte[] data)
		{
			bool bResult = false;

			if(Channel != null)
			{
				string strXMLRequest = BuildHARTTransactionFrame(command, data, CommModule.CommunicationReference);

			}

			return bResult;
		}

		public override bool ConvertFailedTransactionResponse(BaseTransactionInfo TInfo, COMMUNICATION_ERROR error)
		{
			// Overwrites any response with a document holding only the inherited error tag, with
			// empty tag, code and descriptor.
			TInfo.FieldbusFrameResponse = "<?xml version=\"1.0\"?>" +	_strXMLHARTCommunicationSchema +
										  GetCommErrorTag(error, "", "", "") + 
										  "</FDT>";
			return true;
		}

		public override bool		ConvertIFdtCommunicationEvent_OnTransactionResponse(BaseTransactionInfo TBaseInfo)
		{
			// The cast sits outside the try, so a wrong type reaches the caller instead of being
			// logged.
			HARTTransactionInfo	TInfo = (HARTTransactionInfo)TBaseInfo;

			bool success = false;

			try
			{
				string byteArray = "";
				XmlSeeker	DataExchangResponse_CommunicationData_byteArray = new XmlSeeker(TInfo.FieldbusFrameResponse);
				// A missing byteArray leaves an empty string, which is then converted into the
				// data response.
				System.Xml.XmlNode Singlenode = DataExchangResponse_CommunicationData_byteArray.SelectSingleNode("//x:FDT/x:DataExchangeResponse/fdt:CommunicationData/@byteArray");
				if (Singlenode != null)
					byteArray = Singlenode.Value;

				TInfo.DataResponse = BaseFunctions.ConvertStringToByteArray (byteArray);
				// Convert.ToInt32 throws on a non-numeric value; the catch below logs it and
				// returns false, and fields set earlier keep their new values.
				Singlenode = DataExchangResponse_CommunicationData_byteArray.SelectSingleNode("//x:FDT/x:DataExchangeResponse/x:Status/x:CommandResponse/@value");
				if (Singlenode != null)
					TInfo.CommandResponse = Convert.ToInt32(Singlenode.Value);

				// Convert.ToByte accepts 0..255 only; for example, "64" sets DeviceStatus to 64,
				// while "300" throws and ends parsing.
				Singlenode = DataExchangResponse_CommunicationData_byteArray.SelectSingleNode("//x:FDT/x:DataExchangeResponse/x:Status/@deviceStatus");
				if (Singlenode != null)
					TInfo.DeviceStatus = Convert.ToByte(Singlenode.Value);
			
				//If the commError not NONE, then use commError, otherwise use the deviceStatus property
				TInfo.CommError = COMMUNICATION_ERROR.NONE;
				// The communication error element sits directly under FDT, not inside
				// DataExchangeResponse, and is read even when a data response was found.
				Singlenode = DataExchangResponse_CommunicationData_byteArray.SelectSingleNode("//x:FDT/fdt:CommunicationError/@communicationError");
				if (Singlenode != null)
				{
					// For example, "timeout" maps to TIMEOUT, while an unlisted value maps to
					// UNKNOWN_ERROR rather than leaving NONE.
					switch (Singlenode.InnerText)
					{
						case "abort":
							TInfo.CommError = COMMUNICATION_ERROR.ABORT;
							break;
						case "busy":
							TInfo.CommError = COMMUNICATION_ERROR.BUSY;
							break;
						case "invalidCommunicationReference":
							TInfo.CommError = COMMUNICATION_ERROR.INVALID_COMMREF;
							break;
						case "noConnection":
							TInfo.CommError = COMMUNICATION_ERROR.NO_CONNECTION;
							break;
						case "noParallelServices":
							TInfo.CommError = COMMUNICATION_ERROR.NO_PARALLEL_SERVICE;
							break;
						case "noPendingRequest":
							TInfo.CommError = COMMUNICATION_ERROR.NO_PENDING_REQUEST;
							break;
						case "timeout":
							TInfo.CommError = COMMUNICATION_ERROR.TIMEOUT;
							break;
						case "dtmSpecific":
							TInfo.CommError = COMMUNICATION_ERROR.DTM_SPECIFIC;
							break;
						default:
							TInfo.CommError = COMMUNICATION_ERROR.UNKNOWN_ERROR;
							break;
					}
				}
				success = true;
			}
			catch (Exception e)
			{
				// Failures are logged through the module tracer under the FDT trace module, and
				// false is returned.
				CommModule.Tracer.Exception(TRACE_MODULE.FDT, e);
			}
			return success;
		}

		public string BuildHARTTransactionFrame(long command, byte[] data, string communicationReference)
		{
			// Builds the request as one document; for example, command 0 with null data gives
			// commandNumber="0" and byteArray="", and a null reference is written as
			// communicationReference="" because concatenating null adds nothing.
			string	sXML = "<?xml version=\"1.0\"?>";
			sXML += _strXMLHARTCommunicationSchema;
			sXML += "<DataExchangeRequest commandNumber=\"" + Convert.ToString(command) + "\" communicationReference=\"" + communicationReference + "\">";
			if (data != null)
				sXML += "<fdt:CommunicationData byteArray=\"" + BaseFunctions.ConvertByteArrayToString(data) + "\"/>";
			else
				sXML += "<fdt:CommunicationData byteArray=\"\"/>";

			sXML += "</DataExchangeRequest>";

			sXML += "</FDT>";
				
			return sXML;
		}

		#region HART_Specific_XML_Methods
		/// <summary>
		/// Connect reply: the tag, preamble, master and reference attributes come first, then the
		/// LongAddress and ShortAddress child elements.
		/// </summary>
		public static string BuildHARTConnectResponseFrame(string  strTag, string  strPreambleCount, string  strPrimaryMaster, string  strCommunicationReference, byte[] byLongAddress, string strShortAddress)
		{
			string  strXMLdoc;

			strXMLdoc = "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
							 "<ConnectResponse" + BuildHARTTagAttributeFrame(strTag) + 
												  BuildHARTPreambleCountAttributeFrame(strPreambleCount) + 
												  BuildHARTPrimaryMasterAttributeFrame(strPrimaryMaster) + 
												  BuildHARTCommunicationReferenceAttributeFrame(strCommunicationReference) + ">" +
									 BuildHARTLongAddressElementFrame(byLongAddress) +
									 BuildHARTShortAddressElementFrame(strShortAddress) +
							 "</ConnectResponse></FDT>";

			return strXMLdoc;
		}

		/// <summary>
		/// Disconnect reply carrying only the communication reference.
		/// </summary>
		public static string  BuildHARTDisconnectResponseFrame(string  strCommunicationReference)
		{
			string  strXMLdoc;

			strXMLdoc = "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
							 "<DisconnectResponse" + BuildHARTCommunicationReferenceAttributeFrame(strCommunicationReference) + "></DisconnectResponse>" +
						 "</FDT>";

			return strXMLdoc;
		}

		/// <summary>
		/// Data exchange reply with command number and reference, then the data element and a
		/// Status element whose child depends on strValue.
		/// </summary>
		public static string  BuildHARTDataExchangeResponseFrame(string  strCommandNumber, string  strCommunicationReference, string  strByteArray, string  strDeviceStatus, string  strValue)
		{
			string  strXMLdoc;

			strXMLdoc = "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
							 "<DataExchangeResponse" + BuildHARTCommandNumberAttributeFrame(strCommandNumber) + 
													   BuildHARTCommunicationReferenceAttributeFrame(strCommunicationReference) + ">" +
									 BuildCommunicationDataElementFrame(strByteArray) +
									 BuildStatusElementFrame(strDeviceStatus, strValue) +
							 "</DataExchangeResponse>" +
						 "</FDT>";

			return strXMLdoc;
		}

		/// <summary>
		/// Wraps the inherited error tag in a full HART FDT document, passing the tag, code and
		/// descriptor through.
		/// </summary>
		public static string  BuildHARTCommunicationErrorElementFrame(COMMUNICATION_ERROR eCommunicationError, string  strTag, string  strErrorCode, string strDescriptor)
		{
			string  strXMLdoc;

			strXMLdoc = "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
							 GetCommErrorTag(eCommunicationError, strTag, strErrorCode, strDescriptor) + 
						 "</FDT>";

			return strXMLdoc;
		}

		/// <summary>
		/// Abort frame carrying only the communication reference.
		/// </summary>
		public static string  BuildHARTAbortElementFrame(string sCommRef)
		{
			string  strXMLdoc;

			strXMLdoc = "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
							"<Abort" + BuildHARTCommunicationReferenceAttributeFrame(sCommRef) + ">" +
							"</Abort>" +
						"</FDT>";

			return strXMLdoc;
		}

		/// <summary>
		/// Order: tag, preamble count, primary master, then longFrameRequired attributes, followed
		/// by the LongAddress and ShortAddress child elements.
		/// </summary>
		private string  BuildHARTConnectRequestFrame(string  strTag, string  strPreambleCount, string  strPrimaryMaster, string strLongFrameRequired, byte[] byLongAddress, string strShortAddress)
		{
			string  strXMLdoc;

			strXMLdoc = "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
							"<ConnectRequest" + BuildHARTTagAttributeFrame(strTag) + 
												BuildHARTPreambleCountAttributeFrame(strPreambleCount) + 
												BuildHARTPrimaryMasterAttributeFrame(strPrimaryMaster) +
												BuildHARTLongFrameRequiredAttributeFrame(strLongFrameRequired) + ">" +
									BuildHARTLongAddressElementFrame(byLongAddress) +
									BuildHARTShortAddressElementFrame(strShortAddress) +
							"</ConnectRequest>" +
						"</FDT>";

			return strXMLdoc;
		}

		/// <summary>
		/// Disconnect frame with only the communication reference attribute.
		/// </summary>
		private string  BuildHARTDisconnectRequestFrame(string  strCommunicationReference)
		{
			string  strXMLdoc;

			strXMLdoc = "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
							"<DisconnectRequest" + BuildHARTCommunicationReferenceAttributeFrame(strCommunicationReference) + ">" +
							"</DisconnectRequest>" +
						"</FDT>";

			return strXMLdoc;
		}

		/// <summary>
		/// Reads bytes 0 to 4 as manufacturer, device type and three address parts, written in
		/// decimal (0x1A becomes "26"); fewer than five bytes throws, and extra bytes are ignored.
		/// </summary>
		private static string  BuildHARTLongAddressElementFrame(byte[] byLongAddress)
		{
			string  strXMLdoc = "";

			if (byLongAddress != null)
				strXMLdoc = "<LongAddress manufacturerId=\"" + byLongAddress[0] + "\" deviceTypeId=\"" + byLongAddress[1] +
							"\" address1=\"" + byLongAddress[2] + "\" address2=\"" + byLongAddress[3] + "\" address3=\"" + byLongAddress[4] + "\"/>";

			return strXMLdoc;
		}

		private static string  BuildHARTShortAddressElementFrame(string  strShortAddress)
		{
			string strXMLdoc = "";

			if(strShortAddress != null)
				strXMLdoc = "<ShortAddress shortAddress=\"" + strShortAddress + "\"/>";

			return strXMLdoc;
		}

		private static string  BuildHARTTagAttributeFrame(string  strTag)
		{
			string	strXMLdoc = "";

			// Only the tag is escaped: SecurityElement.Escape turns the characters & < > " ' into
			// entities, so "A&B" becomes "A&amp;B".
			if (strTag != null)
				strXMLdoc = " fdt:tag=\"" + System.Security.SecurityElement.Escape(strTag) + "\"";

			return strXMLdoc;
		}

		private static string  BuildHARTPreambleCountAttributeFrame(string  strPreambleCount)
		{
			string strXMLdoc = "";

			if (strPreambleCount != null)
				strXMLdoc = " preambleCount=\"" + strPreambleCount + "\"";

			return strXMLdoc;
		}

		private static string  BuildHARTPrimaryMasterAttributeFrame(string  strPrimaryMaster)
		{
			string strXMLdoc = "";

			if (strPrimaryMaster != null)
				strXMLdoc = " primaryMaster=\"" + strPrimaryMaster + "\"";

			return strXMLdoc;
		}

		private static string  BuildHARTLongFrameRequiredAttributeFrame(string strLongFrameRequired)
		{
			string strXMLdoc = "";

			if(strLongFrameRequired != null)
				strXMLdoc = " longFrameRequired=\"" + strLongFrameRequired + "\"";

			return strXMLdoc;
		}

		private static string  BuildHARTCommunicationReferenceAttributeFrame(string  strCommunicationReference)
		{
			string strXMLdoc = "";

			if (strCommunicationReference != null)
				strXMLdoc = " communicationReference=\"" + strCommunicationReference + "\"";

			return strXMLdoc;
		}

		private static string  BuildHARTCommandNumberAttributeFrame(string  strCommandNumber)
		{
			string strXMLdoc = "";

			if (strCommandNumber != null)
				strXMLdoc = " commandNumber=\"" + strCommandNumber + "\"";

			return strXMLdoc;
		}

		/// <summary>
		/// Writes a Status element with an optional deviceStatus attribute and exactly one child,
		/// chosen by comparing strValue with 128.
		/// </summary>
		private static string	BuildStatusElementFrame(string  strDeviceStatus, string  strValue)
		{
			string  strXMLdoc;

			strXMLdoc = "<Status" + BuildDeviceStatusAttributeFrame(strDeviceStatus) + ">";

			// Communication status is all values >= 128
			if (Convert.ToByte(strValue, 10) >= _cbyCommunicationStatusMask)
				strXMLdoc += BuildCommunicationStatusElementFrame(strValue);
			else
				strXMLdoc += BuildCommandResponseElementFrame(strValue);

			strXMLdoc += "</Status>";

			return strXMLdoc;
		}

		private static string  BuildDeviceStatusAttributeFrame(string  strDeviceStatus)
		{
			string strXMLdoc = "";

			if (strDeviceStatus != null)
				strXMLdoc = " deviceStatus=\"" + strDeviceStatus + "\"";

			return strXMLdoc;
		}

		private static string  BuildCommunicationStatusElementFrame(string  strValue)
		{
			string  strXMLdoc = "";

			if (strValue != null)
				strXMLdoc = "<CommunicationStatus value=\"" + strValue + "\"/>";

			return strXMLdoc;
		}

		private static string  BuildCommandResponseElementFrame(string  strValue)
		{
			string  strXMLdoc = "";

			if (strValue != null)
				strXMLdoc = "<CommandResponse value=\"" + strValue + "\"/>";

			return strXMLdoc;
		}
		#endregion
	}
}
