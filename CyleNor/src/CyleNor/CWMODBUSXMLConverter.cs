/*
 * Translates between Modbus transaction objects and FDT Modbus communication XML: outgoing
 * messages are built as plain strings, and incoming ones are read through XPath lookups on an
 * XmlSeeker. Connect and disconnect messages are fixed envelopes that carry only a bus address or
 * a communication reference. An incoming transaction request is parsed into a
 * ModBusTransactionInfo, and that object is later turned back into XML by one of three frame
 * builders, chosen by command type: encapsulated interface transport, diagnostic, or
 * register-based. GetCommandTypeFragment supplies the element-name stem that both the builders and
 * the response-event parser use, so the names they write and the names they search for come from
 * one place.
 */
using System;
using CWBASEINTERFACESLib;
using System.Xml;
using CWBaseDefinitions;

namespace CyleNor
{
	/// <summary>
	/// Every message this class emits declares the Modbus communication schema as the default
	/// namespace and binds the data-types schema to the fdt prefix, so elements written without a
	/// prefix belong to the Modbus schema.
	/// </summary>
	public class CWMODBUSXMLConverter:CWBaseXMLConverter
	{
        public CWMODBUSXMLConverter() : base()
        {
        }

        /// <summary>
        /// Returns a fixed identifier string for the protocol this converter handles; the value is
        /// a constant and has no parameters.
        /// </summary>
        override public string ProtocolId()
        {
            return "700EDD89-FA39-4417-8EAD-EF92B28CE192";
        }

        /// <summary>
        /// Builds the connect request from the bus address held by CommModule, for example a bus
        /// address of 5 gives a ModbusAddress element with modbusAddress="5" inside ConnectRequest.
        /// </summary>
        override public string ConnectRequest()
        {
            string strXMLDocument = "<?xml version=\"1.0\"?>";
            strXMLDocument += "<FDT xmlns=\"x-schema:FDTModBusCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">"; 
            strXMLDocument += "<ConnectRequest fdt:tag=\"";
            // The fdt:tag attribute value is closed here as a run of spaces, so the tag attribute
            // is never empty in the output.
            strXMLDocument += "        \">";
            // add adress information
            strXMLDocument += "<ModbusAddress modbusAddress=\"" + System.Convert.ToString(CommModule.BusAddress) + "\"/>";
            strXMLDocument += "</ConnectRequest>";
            strXMLDocument += "</FDT>";
            return strXMLDocument;
        }

        /// <summary>
        /// Produces either a ConnectResponse carrying the communication reference from CInfo, or,
        /// when bResult is false, a noConnection communication error in its place; CInfo is read
        /// only on the success branch.
        /// </summary>
        override public string ConvertConnectResponse(bool bResult, BaseConnectInfo CInfo)
        {
            string strXMLDocument = "";
            if (bResult)
            {
                strXMLDocument = "<?xml version=\"1.0\"?>\r\n" +
                    "<FDT xmlns=\"x-schema:FDTModBusCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">\r\n";

                // The tag is always written as an empty string, and only communicationReference
                // carries data back to the caller.
                strXMLDocument += "<ConnectResponse fdt:tag=\"" + "" + "\" communicationReference=\"" + CInfo.CommRef + "\">";
                strXMLDocument += "</ConnectResponse>";

                strXMLDocument += "</FDT>";
            }
            else
            {
                strXMLDocument = "<?xml version=\"1.0\"?>\r\n" +
                    "<FDT xmlns=\"x-schema:FDTModBusCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">\r\n";

                // The failure document has no ConnectResponse element at all, so a reader that
                // looks for ConnectResponse finds nothing and has to check for the error element
                // instead.
                strXMLDocument += "<fdt:CommunicationError communicationError=\"noConnection\" tag=\"\"/>";

                strXMLDocument += "</FDT>";
            }
            return strXMLDocument;
        }

        /// <summary>
        /// Mirrors ConvertConnectResponse: on success it returns an empty DisconnectResponse, and
        /// otherwise it returns the same noConnection error document; CInfo is not read on either
        /// branch.
        /// </summary>
        override public string ConvertDisconnectResponse(bool bResult, BaseConnectInfo CInfo)
        {
            string strXMLDocument = "";
            if (bResult)
            {
                strXMLDocument = "<?xml version=\"1.0\"?>\r\n" +
                    "<FDT xmlns=\"x-schema:FDTModBusCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">\r\n";

                strXMLDocument += "<DisconnectResponse fdt:tag=\"" + "" + "\">";

                strXMLDocument += "</DisconnectResponse>";

                strXMLDocument += "</FDT>";
            }
            else
            {
                strXMLDocument = "<?xml version=\"1.0\"?>\r\n" +
                    "<FDT xmlns=\"x-schema:FDTModBusCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">\r\n";

                strXMLDocument += "<fdt:CommunicationError communicationError=\"noConnection\" tag=\"\"/>";

                strXMLDocument += "</FDT>";
            }
            return strXMLDocument;
        }

        /// <summary>
        /// Asks for disconnection of the connection identified by
        /// CommModule.CommunicationReference; no bus address is included.
        /// </summary>
        override public string DisconnectRequest()
        {
            string strXMLDocument = "<?xml version=\"1.0\"?>";
            // This request names the Modbus communication schema, like every other message here.
            strXMLDocument += "<FDT xmlns=\"x-schema:FDTModBusCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">";
            strXMLDocument += "<DisconnectRequest communicationReference=\"" + CommModule.CommunicationReference + "\"/>";
            strXMLDocument += "</FDT>";
            return strXMLDocument;
        }

        #region "For IdtCommunicationDevice"
        /// <summary>
        /// Builds the request XML for an outgoing transaction, but only when FieldbusFrameRequest
        /// is still empty, so a frame that is already set is passed through unchanged; the method
        /// returns true on both paths.
        /// </summary>
        override public bool ConvertTransactionRequest(BaseTransactionInfo TInfo)
        {
            bool bResult = false;

            if (TInfo.FieldbusFrameRequest.Length == 0)
            {
                // Converter in Gerätespezifisch
                ModBusTransactionInfo modTInfo = (ModBusTransactionInfo)TInfo;

                // Each command type takes its own builder because each frame carries different
                // attributes: MEI type, sub-function, or register start and quantity.
                switch (modTInfo.ModbusCommandType)
                {
                    case MODBUS_COMMAND.ENCAPSULATED_INTERFACE_TRANSPORT:
                        modTInfo.FieldbusFrameRequest = BuildModBusTransactionMEIFrame(modTInfo.ModbusCommandType, true,
                            modTInfo.ModbusAddress, modTInfo.MEIType, modTInfo.DataRequest,
                            modTInfo.ModbusErrorCode, modTInfo.ModbusExceptionCode,
                            CommModule.CommunicationReference);
                        break;
                    case MODBUS_COMMAND.DIAGNOSTIC:
                        modTInfo.FieldbusFrameRequest = BuildModBusTransactionDiagnosticFrame(modTInfo.ModbusCommandType, true,
                            modTInfo.ModbusAddress, modTInfo.SubFunction, modTInfo.DataRequest,
                            modTInfo.ModbusErrorCode, modTInfo.ModbusExceptionCode,
                            CommModule.CommunicationReference);
                        break;
                    default:
                        modTInfo.FieldbusFrameRequest = BuildModBusTransactionFrame(modTInfo.ModbusCommandType, true,
                            modTInfo.ModbusAddress, modTInfo.StartingAddress, modTInfo.Quantity, modTInfo.DataRequest,
                            modTInfo.ModbusErrorCode, modTInfo.ModbusExceptionCode,
                            CommModule.CommunicationReference);
                        break;
                }
            }

            bResult = true;

            return bResult;
        }

        // override because of extended transaction info
        override public BaseTransactionInfo ConvertTransactionRequest(CWChannel channel, string invokeId, string strXMLDoc)
        {
            ModBusTransactionInfo TInfo = null;

            string strCommandFragment = "";
            // Stays UNDEFINED unless one of the element checks below matches, and that state is
            // what makes the method return null.
            MODBUS_COMMAND HARTcommand= MODBUS_COMMAND.UNDEFINED;
            byte modbusAddress= 0;
            ushort modbusStartingAddress= 0;
            ushort modbusQuantity= 0;
            string strCommRef = "";
            byte[] dataRequest = null;
            ushort ModbusErrorCode = 0;
            byte ModbusExceptionCode = 0;
            byte ModbusMEIType = 0;
            ushort ModbusSubFunction = 0;

            XmlSeeker seeker = new XmlSeeker(strXMLDoc);
            XmlNode node = null;

            // commands supported
            if ((node = seeker.SelectSingleNode("//x:FDT/x:ReadHoldingRegisterRequest")) != null)
            {
                HARTcommand = MODBUS_COMMAND.READ_HOLDING_REGISTER;
                strCommandFragment = "x:ReadHoldingRegisterRequest";
            }
            else if ((node = seeker.SelectSingleNode("//x:FDT/x:ReadInputRegisterRequest")) != null)
            {
                HARTcommand = MODBUS_COMMAND.READ_INPUT_REGISTER;
                strCommandFragment = "x:ReadInputRegisterRequest";
            }
            else if ((node = seeker.SelectSingleNode("//x:FDT/x:WriteSingleRegisterRequest")) != null)
            {
                HARTcommand = MODBUS_COMMAND.WRITE_SINGLE_REGISTER;
                strCommandFragment = "x:WriteSingleRegisterRequest";
            }
            else if ((node = seeker.SelectSingleNode("//x:FDT/x:WriteMultipleRegisterRequest")) != null)
            {
                HARTcommand = MODBUS_COMMAND.WRITE_MULTIPLE_REGISTER;
                strCommandFragment = "x:WriteMultipleRegisterRequest";
            }
            else if ((node = seeker.SelectSingleNode("//x:FDT/x:EncapsulatedInterfaceTransportRequest")) != null)
            {
                HARTcommand = MODBUS_COMMAND.ENCAPSULATED_INTERFACE_TRANSPORT;
                strCommandFragment = "x:EncapsulatedInterfaceTransportRequest";
            }
            else if ((node = seeker.SelectSingleNode("//x:FDT/x:UserDefinedRequest")) != null)
            {
                HARTcommand = MODBUS_COMMAND.USER_DEFINED;
                strCommandFragment = "x:UserDefinedRequest";
            }

            // Every attribute below is optional: a missing attribute leaves its zero, empty or
            // null default in place, for example a request without modbusRegisterQuantity yields
            // Quantity 0.
            if (HARTcommand != MODBUS_COMMAND.UNDEFINED)
            {
                // Each lookup uses the path of the element found above, so attributes of other
                // request elements in the same document are ignored.
                node = seeker.SelectSingleNode("//x:FDT/" + strCommandFragment + "/@communicationReference");
                if (node != null)
                    strCommRef = node.InnerXml;
                node = seeker.SelectSingleNode("//x:FDT/" + strCommandFragment + "/@modbusAddress");
                if (node != null)
                    modbusAddress = System.Convert.ToByte(node.InnerXml,10);
                node = seeker.SelectSingleNode("//x:FDT/" + strCommandFragment + "/@modbusRegisterStart");
                if (node != null)
                    modbusStartingAddress = System.Convert.ToUInt16(node.InnerXml, 10);
                node = seeker.SelectSingleNode("//x:FDT/" + strCommandFragment + "/@modbusRegisterQuantity");
                if (node != null)
                    modbusQuantity = System.Convert.ToUInt16(node.InnerXml, 10);
                // MEI type and sub-function are read for every command kind, but only the matching
                // constructor below uses them.
                node = seeker.SelectSingleNode("//x:FDT/" + strCommandFragment + "/@modbusMEIType");
                if (node != null)
                    ModbusMEIType = System.Convert.ToByte(node.InnerXml, 10);
                node = seeker.SelectSingleNode("//x:FDT/" + strCommandFragment + "/@modbusSubFunction");
                if (node != null)
                    ModbusSubFunction = System.Convert.ToUInt16(node.InnerXml, 10);
                // The payload sits in a CommunicationData child in the fdt namespace and is turned
                // into bytes by BaseFunctions; when the child is absent, dataRequest stays null.
                node = seeker.SelectSingleNode("//x:FDT/" + strCommandFragment + "/fdt:CommunicationData/@byteArray");
                if (node != null)
                    dataRequest = BaseFunctions.ConvertStringToByteArray(node.InnerXml);
                // Error details are read from an unprefixed CommunicationError child, the same
                // element name the frame builders write.
                node = seeker.SelectSingleNode("//x:FDT/" + strCommandFragment + "/x:CommunicationError/@errorCode");
                if (node != null)
                    ModbusErrorCode = System.Xml.XmlConvert.ToUInt16(node.InnerXml);
                node = seeker.SelectSingleNode("//x:FDT/" + strCommandFragment + "/x:CommunicationError/@exceptionCode");
                if (node != null)
                    ModbusExceptionCode = System.Xml.XmlConvert.ToByte(node.InnerXml);

                // The constructor is chosen by command kind: MEI and diagnostic transactions carry
                // no register start or quantity, while every other kind, user-defined included,
                // gets the register form along with its command type.
                switch (HARTcommand)
                {
                    case MODBUS_COMMAND.ENCAPSULATED_INTERFACE_TRANSPORT:
                        TInfo = new ModBusTransactionInfo(channel, modbusAddress, ModbusMEIType, dataRequest,
                            new BaseContextInfo(invokeId, strCommRef));
                        break;
                    case MODBUS_COMMAND.DIAGNOSTIC:
                        TInfo = new ModBusTransactionInfo(channel, modbusAddress, ModbusSubFunction, dataRequest,
                            new BaseContextInfo(invokeId, strCommRef));
                        break;
                    default:
                        TInfo = new ModBusTransactionInfo(channel, HARTcommand, modbusAddress,
                                modbusStartingAddress, modbusQuantity, dataRequest,
                                new BaseContextInfo(invokeId, strCommRef));
                        break;
                }
                // Error and exception codes are set after construction because none of the
                // constructors take them.
                TInfo.ModbusErrorCode = ModbusErrorCode;
                TInfo.ModbusExceptionCode = ModbusExceptionCode;
            }

            return TInfo;
        }
        #endregion
#region "For IdtCommunicationUtility"
        /// <summary>
        /// Builds the response XML for a transaction and stores it in FieldbusFrameResponse, but
        /// only when FieldbusFrameRequest is empty; it returns true either way.
        /// </summary>
        override public bool ConvertTransactionResponse(BaseTransactionInfo TInfo)
        {
            bool bResult = false;

            if (TInfo.FieldbusFrameRequest.Length == 0)
            {
                ModBusTransactionInfo modTInfo = (ModBusTransactionInfo)TInfo;

                switch (modTInfo.ModbusCommandType)
                {
                    case MODBUS_COMMAND.ENCAPSULATED_INTERFACE_TRANSPORT:
                        modTInfo.FieldbusFrameResponse = BuildModBusTransactionMEIFrame(modTInfo.ModbusCommandType, false,
                            modTInfo.ModbusAddress, modTInfo.MEIType, modTInfo.DataResponse,
                            modTInfo.ModbusErrorCode, modTInfo.ModbusExceptionCode,
                            modTInfo.ContextInfo.CommRef);
                        break;
                    case MODBUS_COMMAND.DIAGNOSTIC:
                        modTInfo.FieldbusFrameResponse = BuildModBusTransactionDiagnosticFrame(modTInfo.ModbusCommandType, false,
                            modTInfo.ModbusAddress, modTInfo.SubFunction, modTInfo.DataResponse,
                            modTInfo.ModbusErrorCode, modTInfo.ModbusExceptionCode,
                            modTInfo.ContextInfo.CommRef);
                        break;
                    default:
                        modTInfo.FieldbusFrameResponse = BuildModBusTransactionFrame(modTInfo.ModbusCommandType, false,
                            modTInfo.ModbusAddress, modTInfo.StartingAddress, modTInfo.Quantity, modTInfo.DataResponse,
                            modTInfo.ModbusErrorCode, modTInfo.ModbusExceptionCode,
                            modTInfo.ContextInfo.CommRef);
                        break;
                }
            }

            bResult = true;

            return bResult;
        }

        // override because of extended transaction info
        override public bool ConvertFailedTransactionResponse(BaseTransactionInfo TInfo, CWBaseDefinitions.COMMUNICATION_ERROR error)
        {
            TInfo.FieldbusFrameResponse =
                "<?xml version=\"1.0\"?>" +
                "<FDT xmlns=\"x-schema:FDTModBusCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
                    GetCommErrorTag(error, "", "", "") +
                "</FDT>";

            return true;
        }
        #endregion

        #region "Transaction response event"
        /// <summary>
        /// Reads the data and error fields of a response frame back into the transaction; it
        /// returns false only when parsing throws, and true even when none of the nodes are found.
        /// </summary>
        override public bool ConvertIFdtCommunicationEvent_OnTransactionResponse(BaseTransactionInfo TBaseInfo)
        {
            bool bResult = false;

            ModBusTransactionInfo modTInfo = (ModBusTransactionInfo)TBaseInfo;

            // The element name is rebuilt from the command type, for example READ_INPUT_REGISTER
            // gives x:ReadInputRegisterResponse; a command with no mapping gives x:Response.
            string strCommandFragment = "x:"+ GetCommandTypeFragment(modTInfo.ModbusCommandType) + "Response";

            try
            {
                // select all XML nodes
                XmlSeeker xSeeker = new XmlSeeker(modTInfo.FieldbusFrameResponse);

                XmlNode node = xSeeker.SelectSingleNode("//x:FDT/" + strCommandFragment + "/fdt:CommunicationData/@byteArray");
                // When the byteArray attribute is absent, DataResponse keeps whatever value it
                // already had, and the same holds for the error and exception codes below.
                if (node != null) 
                    modTInfo.DataResponse = CWBaseDefinitions.BaseFunctions.ConvertStringToByteArray(node.InnerText);
                node = xSeeker.SelectSingleNode("//x:FDT/" + strCommandFragment + "/x:CommunicationError/@errorCode");
                if (node != null)
                    modTInfo.ModbusErrorCode = System.Xml.XmlConvert.ToUInt16(node.InnerXml);
                node = xSeeker.SelectSingleNode("//x:FDT/" + strCommandFragment + "/x:CommunicationError/@exceptionCode");
                if (node != null)
                    modTInfo.ModbusExceptionCode = System.Xml.XmlConvert.ToByte(node.InnerXml);

                bResult = true;
            }
            catch (Exception ex)
            {
                // Any exception raised while loading or converting the response ends up here,
                // which leaves bResult false and keeps any fields already assigned above.
                ex.ToString();	// catch Parseexceptions
            }

            return bResult;
        }
        #endregion


        #region "helper functions"
        /// <summary>
        /// Writes a register-style frame: FDT envelope, then an element named from the command type
        /// with Request or Response appended, then its attributes, then either an error or a data
        /// child. For example READ_HOLDING_REGISTER as a request with address 1, start 100,
        /// quantity 2, no data, error 0 and reference "abc" gives ReadHoldingRegisterRequest with
        /// communicationReference="abc" modbusAddress="1" modbusRegisterStart="100"
        /// modbusRegisterQuantity="2" and an empty CommunicationData byteArray.
        /// </summary>
        public string BuildModBusTransactionFrame(MODBUS_COMMAND modCommandType, bool bIsRequestFrame, byte modAddress, ushort modRegister, ushort modRegisterQuantity, 
            byte[] data, ushort errorCode, uint exceptionCode, string communicationReference)
		{
            string strXMLDocument = "<?xml version=\"1.0\"?>";
            strXMLDocument += "<FDT xmlns=\"x-schema:FDTModBusCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">";
            if (bIsRequestFrame)
            {
                strXMLDocument += "<" + GetCommandTypeFragment(modCommandType) + "Request ";
            }
            else
            {
                strXMLDocument += "<" + GetCommandTypeFragment(modCommandType) + "Response ";
            }
            // The communication reference is inserted as-is, with no XML escaping, and the numeric
            // attributes use Convert.ToString.
            strXMLDocument += "communicationReference=\"" + communicationReference + "\" ";
            strXMLDocument += "modbusAddress=\"" + System.Convert.ToString(modAddress) + "\" ";
            strXMLDocument += "modbusRegisterStart=\"" + System.Convert.ToString(modRegister) + "\" ";
            strXMLDocument += "modbusRegisterQuantity=\"" + System.Convert.ToString(modRegisterQuantity) + "\">";
            // A nonzero error code replaces the data child entirely, for example errorCode 1 with
            // exceptionCode 2 writes only CommunicationError errorCode="1" exceptionCode="2"; an
            // exception code on its own, with error code 0, is never written.
            if (errorCode != 0)
            {
                strXMLDocument += "<CommunicationError errorCode=\"" + System.Xml.XmlConvert.ToString(errorCode) + "\" ";
                strXMLDocument += "exceptionCode=\"" + System.Xml.XmlConvert.ToString(exceptionCode) + "\" />";
            }
            else
                if (data != null)
                strXMLDocument += "<fdt:CommunicationData byteArray=\"" + CWBaseDefinitions.BaseFunctions.ConvertByteArrayToString(data) + "\"/>";
            else
                strXMLDocument += "<fdt:CommunicationData byteArray=\"\"/>";
            // The closing tag must repeat the same Request or Response choice as the opening tag,
            // or the document is not well-formed.
            if (bIsRequestFrame)
            {
                strXMLDocument += "</" + GetCommandTypeFragment(modCommandType) + "Request>";
            }
            else
            {
                strXMLDocument += "</" + GetCommandTypeFragment(modCommandType) + "Response>";
            }
            strXMLDocument += "</FDT>";
            return strXMLDocument;
		}

        /// <summary>
        /// Builds the same envelope and error-or-data body as the register frame, but with
        /// modbusSubFunction in place of register start and quantity.
        /// </summary>
        public string BuildModBusTransactionDiagnosticFrame(MODBUS_COMMAND modCommandType, bool bIsRequestFrame, byte modAddress, ushort subFunction, 
            byte[] data, ushort errorCode, uint exceptionCode, string communicationReference)
        {
            string strXMLDocument = "<?xml version=\"1.0\"?>";
            strXMLDocument += "<FDT xmlns=\"x-schema:FDTModBusCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">";
            if (bIsRequestFrame)
            {
                strXMLDocument += "<" + GetCommandTypeFragment(modCommandType) + "Request ";
            }
            else
            {
                strXMLDocument += "<" + GetCommandTypeFragment(modCommandType) + "Response ";
            }
            strXMLDocument += "communicationReference=\"" + communicationReference + "\" ";
            strXMLDocument += "modbusAddress=\"" + System.Convert.ToString(modAddress) + "\" ";
            strXMLDocument += "modbusSubFunction=\"" + System.Convert.ToString(subFunction) + "\" ";
            // The attribute list ends with a trailing space before this closing angle bracket,
            // which is still well-formed XML.
            strXMLDocument += ">";
            if (errorCode != 0)
            {
                strXMLDocument += "<CommunicationError errorCode=\"" + System.Xml.XmlConvert.ToString(errorCode) + "\" ";
                strXMLDocument += "exceptionCode=\"" + System.Xml.XmlConvert.ToString(exceptionCode) + "\" />";
            }
            else
                if (data != null)
                strXMLDocument += "<fdt:CommunicationData byteArray=\"" + CWBaseDefinitions.BaseFunctions.ConvertByteArrayToString(data) + "\"/>";
            else
                strXMLDocument += "<fdt:CommunicationData byteArray=\"\"/>";
            if (bIsRequestFrame)
            {
                strXMLDocument += "</" + GetCommandTypeFragment(modCommandType) + "Request>";
            }
            else
            {
                strXMLDocument += "</" + GetCommandTypeFragment(modCommandType) + "Response>";
            }
            strXMLDocument += "</FDT>";
            return strXMLDocument;
        }

        /// <summary>
        /// Builds the same envelope and error-or-data body as the register frame, but with
        /// modbusMEIType in place of register start and quantity; ConvertTransactionRequest and
        /// ConvertTransactionResponse use it for encapsulated interface transport commands.
        /// </summary>
        public string BuildModBusTransactionMEIFrame(MODBUS_COMMAND modCommandType, bool bIsRequestFrame, byte modAddress, byte modMEIType, 
            byte[] data, ushort errorCode, uint exceptionCode, string communicationReference)
        {
            string strXMLDocument = "<?xml version=\"1.0\"?>";
            strXMLDocument += "<FDT xmlns=\"x-schema:FDTModBusCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">";
            if (bIsRequestFrame)
            {
                strXMLDocument += "<" + GetCommandTypeFragment(modCommandType) + "Request ";
            }
            else
            {
                strXMLDocument += "<" + GetCommandTypeFragment(modCommandType) + "Response ";
            }
            strXMLDocument += "communicationReference=\"" + communicationReference + "\" ";
            strXMLDocument += "modbusAddress=\"" + System.Convert.ToString(modAddress) + "\" ";
            strXMLDocument += "modbusMEIType=\"" + System.Convert.ToString(modMEIType) + "\" ";
            strXMLDocument += ">";
            if (errorCode != 0)
            {
                strXMLDocument += "<CommunicationError errorCode=\"" + System.Xml.XmlConvert.ToString(errorCode) + "\" ";
                strXMLDocument += "exceptionCode=\"" + System.Xml.XmlConvert.ToString(exceptionCode) + "\" />";
            }
            else if (data != null)
                strXMLDocument += "<fdt:CommunicationData byteArray=\"" + CWBaseDefinitions.BaseFunctions.ConvertByteArrayToString(data) + "\"/>";
            else
                strXMLDocument += "<fdt:CommunicationData byteArray=\"\"/>";
            if (bIsRequestFrame)
            {
                strXMLDocument += "</" + GetCommandTypeFragment(modCommandType) + "Request>";
            }
            else
            {
                strXMLDocument += "</" + GetCommandTypeFragment(modCommandType) + "Response>";
            }
            strXMLDocument += "</FDT>";
            return strXMLDocument;
        }

        /// <summary>
        /// Builds an Abort message that carries only the given communication reference, inserted
        /// without escaping, inside the standard FDT envelope.
        /// </summary>
        public string BuildModbusAbortFrame(string sCommRef)
		{
			string strXMLDocument = "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:FDTModBusCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><Abort " +
				"communicationReference=\"" + sCommRef + "\" ></Abort></FDT>";
			return strXMLDocument;
		}

        /// <summary>
        /// converting Modbus command type constant into fragment string
        /// </summary>
        private string GetCommandTypeFragment(MODBUS_COMMAND command)
        {
            // Starting from null works because string concatenation treats null as empty, so each
            // case yields just its literal, and an unmapped command returns null.
            string s = null;
            //strings, auf welche die Konstante gemappt wird

            switch (command)
            {
                case CWBaseDefinitions.MODBUS_COMMAND.READ_HOLDING_REGISTER: s = s + "ReadHoldingRegister"; break;
                case CWBaseDefinitions.MODBUS_COMMAND.READ_INPUT_REGISTER: s = s + "ReadInputRegister"; break;
                case CWBaseDefinitions.MODBUS_COMMAND.WRITE_SINGLE_REGISTER: s = s + "WriteSingleRegister"; break;
                case CWBaseDefinitions.MODBUS_COMMAND.WRITE_MULTIPLE_REGISTER: s = s + "WriteMultipleRegister"; break;
                case CWBaseDefinitions.MODBUS_COMMAND.READ_EXCEPTION_STATUS: s = s + "ReadExceptionStatus"; break;
                case CWBaseDefinitions.MODBUS_COMMAND.READ_DEVICE_IDENTIFICATION: s = s + "ReadDeviceIdentification"; break;
                // Diagnostic is mapped here for the builders, although the request parser above
                // has no Diagnostic element check.
                case CWBaseDefinitions.MODBUS_COMMAND.DIAGNOSTIC: s = s + "Diagnostic"; break;
                case CWBaseDefinitions.MODBUS_COMMAND.ENCAPSULATED_INTERFACE_TRANSPORT: s = s + "EncapsulatedInterfaceTransport"; break;
                case CWBaseDefinitions.MODBUS_COMMAND.USER_DEFINED: s = s + "UserDefined"; break;
                default: break;
            }

            return s;
        }

        #endregion
	}
}
