/*
 * Turns PROFIBUS DPV1 communication calls into FDT XML documents and reads results back out of
 * them. The instance overrides take the bus address and the default communication reference from
 * CommModule and pass them to the static Build...Frame methods. Finished requests are stored in
 * the transaction info's FieldbusFrameRequest, and replies held in FieldbusFrameResponse are
 * parsed into data bytes and an error code. Each frame method writes the same XML declaration and
 * FDT root with the DPV1 and data-type schemas. It then appends attribute fragments from small
 * helpers that return an empty string for null input. The static getters read the error code and
 * byte array from an XmlDocument that is already loaded.
 */
namespace CyleNor
{
	using System;
	using System.Xml;
	using CWBaseDefinitions;

	public class CWDPV1XMLConverter: CWBaseXMLConverter
	{
		/// <summary>
		/// Opening FDT root tag with the DPV1 schema as default namespace and the fdt prefix for
		/// data types; callers must close it with &lt;/FDT&gt; themselves.
		/// </summary>
		const string _strXMLProfibusDPV1CommunicationSchema = @"<FDT xmlns=""x-schema:FDTProfibusDPV1CommunicationSchema.xml"" xmlns:fdt=""x-schema:FDTDataTypesSchema.xml"">";
		/// <summary>
		/// XPath with the x and fdt prefixes, so the namespace manager passed in must map x to the
		/// DPV1 schema and fdt to the data-type schema.
		/// </summary>
		const string _strXMLReadResponseErrorCode = "//x:FDT/x:ReadResponse/@errorCode";
		/// <summary>
		/// Shared by GetReadResponseByteArray and the transaction response parser, so changing the
		/// path affects both.
		/// </summary>
		const string _strXMLReadResponseByteArray = "//x:FDT/x:ReadResponse/fdt:CommunicationData/@byteArray";
		/// <summary>
		/// API number put into connect and disconnect requests; zero is written as api="0", not
		/// left out.
		/// </summary>
		const ushort _ushDefaultApi = 0;

        public CWDPV1XMLConverter()
		{
		}

        public override string ProtocolId()
        {
            // The category GUID for the DPV1 bus category is what identifies this converter's
            // protocol.
            return CWBaseDefinitions.BaseFunctions.GetCategoryGUID(CWBaseDefinitions.BUSCATEGORIES.FDT_PROFIBUS_DPV1);
        }

        public override string ConnectRequest()
		{
            // Convert.ToUInt16 throws OverflowException if the bus address falls outside 0..65535;
            // with address 5 the frame holds <ConnectRequest api="0" busAddress="5">.
            return BuildDPV1ConnectRequestFrame(_ushDefaultApi, Convert.ToUInt16(CommModule.BusAddress));
		}

		public override string ConvertConnectResponse(bool bResult, BaseConnectInfo CInfo)
		{
			// A successful connect yields an empty string; only a failed one yields a document.
			string strXMLdoc = "";
            //Add failure clause (communication error)
			if (!bResult)
			{
				// On failure the caller gets an FDT document holding only a noConnection
				// communication error with an empty tag.
				strXMLdoc = "<?xml version=\"1.0\"?>\r\n<FDT xmlns=\"x-schema:FDTProfibusDPV1CommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">\r\n";
				strXMLdoc += "<fdt:CommunicationError communicationError=\"noConnection\" tag=\"\"/>";
				strXMLdoc += "</FDT>";
			}
            return strXMLdoc;
		}

		public override string ConvertDisconnectResponse(bool bResult, BaseConnectInfo CInfo)
		{
			// Disconnect replies produce no document in either case.
			return "";
		}

		public override string DisconnectRequest()
		{
            // The reference is taken from CommModule, so the frame names whatever reference the
            // module holds at call time.
            return BuildDPV1DisconnectRequestFrame(_ushDefaultApi, Convert.ToUInt16(CommModule.BusAddress), CommModule.CommunicationReference);
		}

		public override bool ConvertTransactionRequest(BaseTransactionInfo TInfo)
		{
			// Throws InvalidCastException if a transaction of another protocol is passed in.
			DPV1TransactionInfo tInfo = (DPV1TransactionInfo)TInfo;
			
			// This code will only kick in for GenericTransaction chnannels.  Otherwise, the FrameRequest
			// will be pre-built on a type specific channel.  Build the OSI layer 7 xml request frame
			if(tInfo.FieldbusFrameRequest.Length == 0)
			{
				string			strCommRef;

				// Since 4.3 profile doesn't support CommRef we must do special work on all transactions.  Consequently
				// I will check here to see if the commRef has been initialized and if not it will use the default value
				if(tInfo.CommRef == "")
					strCommRef = CommModule.CommunicationReference;
				else
					strCommRef = tInfo.CommRef;

				// A null DataRequest selects a read. Any array, even an empty one, selects a
				// write, and its bytes are turned into the string placed in the byteArray
				// attribute.
				if(tInfo.DataRequest == null)
					tInfo.FieldbusFrameRequest = BuildDPV1ReadRequestFrame(tInfo.Slot, tInfo.Index, strCommRef);
				else
					tInfo.FieldbusFrameRequest = BuildDPV1WriteRequestFrame(tInfo.Slot, tInfo.Index, strCommRef, BaseFunctions.ConvertByteArrayToString(tInfo.DataRequest));
			}
					
			// Reports success in every case, including when a prebuilt frame was left untouched.
			return true;
		}

		public override BaseTransactionInfo ConvertTransactionRequest(CWChannel channel, string invokeId, string strXMLDoc)
		{
			return null;
		}

		public override bool ConvertTransactionResponse(BaseTransactionInfo TInfo)
		{
			return true;
		}

		public virtual bool TransactionRequest(CWChannel Channel, string invokeId, long command, byte[] data)
		{
			bool bResult = false;
			return bResult;
		}

		public override bool ConvertFailedTransactionResponse(BaseTransactionInfo TInfo, COMMUNICATION_ERROR error)
		{
			// Overwrites any earlier response with a document holding only the error element from
			// the inherited GetCommErrorTag, with empty tag, code and descriptor.
			TInfo.FieldbusFrameResponse = "<?xml version=\"1.0\"?>" +	_strXMLProfibusDPV1CommunicationSchema +
										   GetCommErrorTag(error, "", "", "") + 
										  "</FDT>";
			return true;
		}

		public override bool ConvertIFdtCommunicationEvent_OnTransactionResponse(BaseTransactionInfo TBaseInfo)
		{
			// Stays false when any step throws, because the catch below swallows the exception
			// without logging.
			bool				success = false;

			try
			{
				DPV1TransactionInfo	TInfo = (DPV1TransactionInfo)TBaseInfo;
				string byteArray = "";
				XmlSeeker		DataExchangResponse_CommunicationData_byteArray = new XmlSeeker(TInfo.FieldbusFrameResponse);
				// If the response has no byteArray attribute, the empty string is converted, so
				// the data response comes from an empty input.
				System.Xml.XmlNode Singlenode = DataExchangResponse_CommunicationData_byteArray.SelectSingleNode(_strXMLReadResponseByteArray);
				if (Singlenode != null)
					byteArray = Singlenode.Value;

				TInfo.SetDataResponse = BaseFunctions.ConvertStringToByteArray (byteArray);

				// The wildcard picks up errorCode from whichever response element sits under FDT,
				// so it reads read and write responses alike; ErrorCode keeps its old value when
				// none is found.
				Singlenode = DataExchangResponse_CommunicationData_byteArray.SelectSingleNode("//x:FDT/x:*/@errorCode");
				if (Singlenode != null)
					TInfo.ErrorCode = Singlenode.Value;
			
				success = true;
			}
			catch 
			{
			}
			return success;
		}

		#region DPV1_Specific_Xml_Methods
		/// <summary>
		/// Numbers are written in decimal through an int cast; for example, api 0 and address 12
		/// become api="0" busAddress="12".
		/// </summary>
		public static string  BuildDPV1ConnectRequestFrame(ushort ushApi, ushort ushBusAddress)
		{
			string	strXMLdoc;

			strXMLdoc =	"<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:FDTProfibusDPV1CommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
						"<ConnectRequest" + BuildDPV1ApiAttributeFrame(Convert.ToString((int)ushApi, 10)) + BuildDPV1BusAddressAttributeFrame(Convert.ToString((int)ushBusAddress, 10)) + ">" +
						"</ConnectRequest>" +
						"</FDT>";

			return strXMLdoc;
		}

		/// <summary>
		/// Connect reply with api, address, reference and error code; a null reference or error
		/// code drops that attribute.
		/// </summary>
		public static string BuildDPV1ConnectResponseFrame(ushort ushAddress, ushort ushApi, string strCommunicationReference, string strErrorCode)
		{
			string strXMLdoc;

			strXMLdoc =	"<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:FDTProfibusDPV1CommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
						"<ConnectResponse" + BuildDPV1ApiAttributeFrame(Convert.ToString((int)ushApi, 10)) + 
											 BuildDPV1BusAddressAttributeFrame(Convert.ToString((int)ushAddress, 10)) + 
											 BuildDPV1CommunicationReferenceAttributeFrame(strCommunicationReference) +
											 BuildDPV1ErrorCodeAttributeFrame(strErrorCode) + "></ConnectResponse>" +
						"</FDT>";

			return strXMLdoc;
		}

		/// <summary>
		/// Abort frame carrying only the communication reference.
		/// </summary>
		public static string BuildDPV1AbortFrame(string sCommRef)
		{
			string	strXMLdoc;

			strXMLdoc =	"<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:FDTProfibusDPV1CommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
						"<Abort" + BuildDPV1CommunicationReferenceAttributeFrame(sCommRef) + ">"+
						"</Abort>" +
						"</FDT>";

			return strXMLdoc;
		}

		/// <summary>
		/// Same attribute set as the connect reply, under a DisconnectResponse element.
		/// </summary>
		public static string BuildDPV1DisconnectResponseFrame(ushort ushAddress, ushort ushApi, string strCommunicationReference, string strErrorCode)
		{
			string strXMLdoc;

			strXMLdoc =	"<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:FDTProfibusDPV1CommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
						"<DisconnectResponse" + BuildDPV1ApiAttributeFrame(Convert.ToString((int)ushApi, 10)) + 
												BuildDPV1BusAddressAttributeFrame(Convert.ToString((int)ushAddress, 10)) + 
												BuildDPV1CommunicationReferenceAttributeFrame(strCommunicationReference) + 
												BuildDPV1ErrorCodeAttributeFrame(strErrorCode) + "></DisconnectResponse>" +
						"</FDT>";

			return strXMLdoc;
		}

		/// <summary>
		/// The attribute order is api, bus address, then communication reference.
		/// </summary>
		public static string BuildDPV1DisconnectRequestFrame(ushort ushApi, ushort ushBusAddress, string strCommunicationReference)
		{
			string strXMLdoc;

			strXMLdoc =	"<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:FDTProfibusDPV1CommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
						"<DisconnectRequest" + BuildDPV1ApiAttributeFrame(Convert.ToString((int)ushApi, 10)) + 
											   BuildDPV1BusAddressAttributeFrame(Convert.ToString((int)ushBusAddress, 10)) + 
											   BuildDPV1CommunicationReferenceAttributeFrame(strCommunicationReference) +
											   ">" +
											   "</DisconnectRequest>" +
						"</FDT>";

			return strXMLdoc;
		}

		/// <summary>
		/// Read frame with slot, index and reference; for example, slot 1 and index 47 give
		/// slot="1" index="47".
		/// </summary>
		public static string BuildDPV1ReadRequestFrame(ushort ushSlot, ushort ushIndex, string strCommunicationReference)
		{
			string strXMLdoc;

			strXMLdoc = "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:FDTProfibusDPV1CommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
							"<ReadRequest" + BuildDPV1SlotAttributeFrame(Convert.ToString((int)ushSlot, 10)) + 
											 BuildDPV1IndexAttributeFrame(Convert.ToString((int)ushIndex, 10)) + 
											 BuildDPV1CommunicationReferenceAttributeFrame(strCommunicationReference) +
											 "></ReadRequest>" +
						"</FDT>";

			return strXMLdoc;
		}

		/// <summary>
		/// The error code is an attribute of ReadResponse, and the data is a child
		/// CommunicationData element built by the inherited helper.
		/// </summary>
		public static string BuildDPV1ReadResponseFrame(ushort ushSlot, ushort ushIndex, string strCommunicationReference, string strErrorCode, string strByteArray)
		{
			string strXMLdoc;

			strXMLdoc =	"<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:FDTProfibusDPV1CommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
							"<ReadResponse" + BuildDPV1SlotAttributeFrame(Convert.ToString((int)ushSlot, 10)) + 
											  BuildDPV1IndexAttributeFrame(Convert.ToString((int)ushIndex, 10)) + 
											  BuildDPV1CommunicationReferenceAttributeFrame(strCommunicationReference) +
											  BuildDPV1ErrorCodeAttributeFrame(strErrorCode) + ">" +
											  BuildCommunicationDataElementFrame(strByteArray)+
											  "</ReadResponse>" +
						"</FDT>";

			return strXMLdoc;
		}

		/// <summary>
		/// The write data travels as a CommunicationData child element after the slot, index and
		/// reference attributes.
		/// </summary>
		public static string BuildDPV1WriteRequestFrame(ushort ushSlot, ushort ushIndex, string strCommunicationReference, string strByteArray)
		{
			string strXMLdoc;

			strXMLdoc = "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:FDTProfibusDPV1CommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
						"<WriteRequest" + BuildDPV1SlotAttributeFrame(Convert.ToString((int)ushSlot, 10)) + 
										  BuildDPV1IndexAttributeFrame(Convert.ToString((int)ushIndex, 10)) +  
										  BuildDPV1CommunicationReferenceAttributeFrame(strCommunicationReference) + ">" +
										  BuildCommunicationDataElementFrame(strByteArray) +
										  "</WriteRequest>" +
						"</FDT>";

			return strXMLdoc;
		}

		/// <summary>
		/// Write reply with an error code but no data element.
		/// </summary>
		public static string BuildDPV1WriteResponseFrame(ushort ushSlot, ushort ushIndex, string strCommunicationReference, string strErrorCode)
		{
			string strXMLdoc;

			strXMLdoc = "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:FDTProfibusDPV1CommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
						"<WriteResponse" + BuildDPV1SlotAttributeFrame(Convert.ToString((int)ushSlot, 10)) + 
											BuildDPV1IndexAttributeFrame(Convert.ToString((int)ushIndex, 10)) +   
											BuildDPV1CommunicationReferenceAttributeFrame(strCommunicationReference) + 
											BuildDPV1ErrorCodeAttributeFrame(strErrorCode) + ">" +
						"</WriteResponse>" +
						"</FDT>";

			return strXMLdoc;
		}

		/// <summary>
		/// Wraps the inherited error tag, with an empty tag value, in a full DPV1 FDT document.
		/// </summary>
		public static string BuildDPV1CommunicationErrorElementFrame(COMMUNICATION_ERROR eCommunicationError, string strErrorCode, string strDescriptor)
		{
			string strXMLdoc;

			strXMLdoc =	"<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:FDTProfibusDPV1CommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
							GetCommErrorTag(eCommunicationError, "", strErrorCode, strDescriptor) +
						"</FDT>";

			return strXMLdoc;
		}

		/// <summary>
		/// Like the other attribute helpers, this returns a leading space plus name="value", or an
		/// empty string for null so the attribute drops out; the value is copied in unchanged.
		/// </summary>
		private static string BuildDPV1SlotAttributeFrame(string strSlot)
		{
			string strXMLdoc = "";

			if (strSlot != null)
				strXMLdoc = " slot=\"" + strSlot + "\"";

			return strXMLdoc;
		}

		private static string BuildDPV1IndexAttributeFrame(string strIndex)
		{
			string strXMLdoc = "";

			if (strIndex != null)
				strXMLdoc = " index=\"" + strIndex + "\"";

			return strXMLdoc;
		}

		private static string BuildDPV1ErrorCodeAttributeFrame(string strErrorCode)
		{
			string strXMLdoc = "";

			if (strErrorCode != null)
				strXMLdoc = " errorCode=\"" + strErrorCode + "\"";

			return strXMLdoc;
		}

		private static string BuildDPV1ApiAttributeFrame(string strApi)
		{
			string strXMLdoc = "";

			if (strApi != null)
				strXMLdoc = " api=\"" + strApi + "\"";

			return strXMLdoc;
		}

		private static string BuildDPV1BusAddressAttributeFrame(string strBusAddress)
		{
			string strXMLdoc = "";

			if (strBusAddress != null)
				strXMLdoc = " busAddress=\"" + strBusAddress + "\"";

			return strXMLdoc;
		}

		private static string BuildDPV1CommunicationReferenceAttributeFrame(string strCommunicationReference)
		{
			string strXMLdoc = "";

			if (strCommunicationReference != null)
				strXMLdoc = " communicationReference=\"" + strCommunicationReference + "\"";

			return strXMLdoc;
		}

		/// <summary>
		/// Returns true and sets strErrorCodeValue only when the ReadResponse errorCode attribute
		/// exists.
		/// </summary>
		public static bool GetReadResponseErrorCode(XmlNamespaceManager nsmgr, System.Xml.XmlDocument xmlDoc, ref string strErrorCodeValue)
		{
			return GetSingleNodeValue(nsmgr, xmlDoc, _strXMLReadResponseErrorCode, ref strErrorCodeValue);
		}

		/// <summary>
		/// Returns true and sets strByteArrayValue only when the ReadResponse CommunicationData
		/// byteArray attribute exists.
		/// </summary>
		public static bool GetReadResponseByteArray( XmlNamespaceManager nsmgr, System.Xml.XmlDocument xmlDoc, ref string strByteArrayValue)
		{
			return GetSingleNodeValue(nsmgr, xmlDoc, _strXMLReadResponseByteArray, ref strByteArrayValue);
		}

		private static bool GetSingleNodeValue( XmlNamespaceManager nsmgr, XmlDocument xmlDoc, string strSingleNode, ref string strNodeValue)
		{
			bool		bResult = false;
			// nsmgr must define the x and fdt prefixes used in the queries, or the XPath cannot be
			// evaluated.
			XmlNode		SingleNode = xmlDoc.SelectSingleNode(strSingleNode, nsmgr);

			// When the node is missing, the ref argument keeps the value the caller passed in.
			if(SingleNode != null)
			{
				strNodeValue = SingleNode.Value;
				bResult = true;
			}

			return bResult;
		}
		#endregion
	}
}
