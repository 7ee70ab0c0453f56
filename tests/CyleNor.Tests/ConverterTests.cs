/*
 * Exercises the three XML fieldbus-frame converters on both sides of a transaction. The HART and
 * DPV1 tests turn a transaction info into a request frame, feed a built response frame back into
 * the same info object, and check the fields filled from it. The Modbus test runs the other way:
 * it parses a request frame into an info, turns that info's response into a frame, and parses that
 * frame into a second info. XmlSeeker queries the generated XML through the x, fdt and appId
 * prefixes.
 */
using CWBaseDefinitions;
using Xunit;

namespace CyleNor.Tests
{
    public class ConverterTests
    {
        [Fact]
        public void HartBuildsTheDataExchangeRequestAndReadsTheResponseStatusAndErrors()
        {
            var hart = new CWHARTXMLConverter();
            // The data bytes 0x0a, 0xff are expected as the lowercase hex string "0aff" in the
            // byteArray attribute, and command 13 and CommRef c1 as attributes of
            // DataExchangeRequest.
            var info = new HARTTransactionInfo(null, "i1", 13, "") { CommRef = "c1", DataRequest = new byte[] { 0x0a, 0xff } };
            Assert.True(hart.ConvertTransactionRequest(info));
            var request = new XmlSeeker(info.FieldbusFrameRequest).SelectSingleNode("//x:DataExchangeRequest[@commandNumber='13'][@communicationReference='c1']");
            Assert.Equal("0aff", request.SelectSingleNode("*/@byteArray").Value);

            // The response frame is parsed into the same info object, so the response fields
            // checked next must come from this frame: data 0102 becomes bytes 1, 2, status "64"
            // becomes 64 and "2" becomes 2.
            info.FieldbusFrameResponse = CWHARTXMLConverter.BuildHARTDataExchangeResponseFrame("13", "c1", "0102", "64", "2");
            Assert.True(hart.ConvertIFdtCommunicationEvent_OnTransactionResponse(info));
            Assert.Equal(new byte[] { 1, 2 }, info.DataResponse);
            Assert.Equal(64, info.DeviceStatus);
            Assert.Equal(2, info.CommandResponse);
            Assert.Equal(COMMUNICATION_ERROR.NONE, info.CommError);

            // Even after a failed response is recorded, the parse must still report success, with
            // CommError now TIMEOUT instead of NONE.
            hart.ConvertFailedTransactionResponse(info, COMMUNICATION_ERROR.TIMEOUT);
            Assert.True(hart.ConvertIFdtCommunicationEvent_OnTransactionResponse(info));
            Assert.Equal(COMMUNICATION_ERROR.TIMEOUT, info.CommError);
        }

        [Fact]
        public void Dpv1ReadsWithoutDataWritesWithDataAndTakesResponseDataAndErrorCode()
        {
            var dpv1 = new CWDPV1XMLConverter();
            var read = new DPV1TransactionInfo(2, 7) { CommRef = "c1" };
            var write = new DPV1TransactionInfo(2, 7, new byte[] { 0x10 }) { CommRef = "c1" };
            // Both infos address slot 2, index 7, but only the write info carries data, so only
            // the WriteRequest is checked for a CommunicationData byteArray ("10" for 0x10).
            dpv1.ConvertTransactionRequest(read);
            dpv1.ConvertTransactionRequest(write);
            Assert.NotNull(new XmlSeeker(read.FieldbusFrameRequest).SelectSingleNode("//x:ReadRequest[@slot='2'][@index='7']"));
            Assert.Equal("10", new XmlSeeker(write.FieldbusFrameRequest).SelectSingleNode("//x:WriteRequest/fdt:CommunicationData/@byteArray").Value);

            read.FieldbusFrameResponse = CWDPV1XMLConverter.BuildDPV1ReadResponseFrame(2, 7, "c1", "0", "abcd");
            Assert.True(dpv1.ConvertIFdtCommunicationEvent_OnTransactionResponse(read));
            Assert.Equal(new byte[] { 0xab, 0xcd }, read.DataResponse);
            // A write response carries no data, only the error code, which is expected back
            // unchanged as the string "5".
            write.FieldbusFrameResponse = CWDPV1XMLConverter.BuildDPV1WriteResponseFrame(2, 7, "c1", "5");
            Assert.True(dpv1.ConvertIFdtCommunicationEvent_OnTransactionResponse(write));
            Assert.Equal("5", write.ErrorCode);
        }

        [Fact]
        public void ModbusParsesAChildRequestAndAnswersWithErrorInsteadOfData()
        {
            var modbus = new CWMODBUSXMLConverter();
            // Builds a read-holding-register frame for device address 3, start 100, quantity 2 and
            // comm reference c1. Parsing must give a ModBusTransactionInfo holding those values. A
            // frame whose child is not a known request gives null.
            string request = modbus.BuildModBusTransactionFrame(MODBUS_COMMAND.READ_HOLDING_REGISTER, true, 3, 100, 2, null, 0, 0, "c1");
            var info = (ModBusTransactionInfo)modbus.ConvertTransactionRequest(null, "i1", request);
            Assert.Equal(MODBUS_COMMAND.READ_HOLDING_REGISTER, info.ModbusCommandType);
            Assert.Equal(3, info.ModbusAddress);
            Assert.Equal(100, info.StartingAddress);
            Assert.Equal(2, info.Quantity);
            Assert.Equal("c1", info.ContextInfo.CommRef);
            Assert.Null(modbus.ConvertTransactionRequest(null, "i2", "<FDT xmlns=\"x-schema:FDTModBusCommunicationSchema.xml\"><Other/></FDT>"));

            // Data and a nonzero error code are both set, and the frame built from them is
            // expected to carry the error and exception codes but no CommunicationData element.
            info.DataResponse = new byte[] { 0, 1, 0, 2 };
            info.ModbusErrorCode = 4;
            info.ModbusExceptionCode = 2;
            Assert.True(modbus.ConvertTransactionResponse(info));
            // A fresh info receives the frame, so the error code 4 and exception code 2 read back
            // must come from parsing, not from the object that produced the frame.
            var response = new ModBusTransactionInfo(null, MODBUS_COMMAND.READ_HOLDING_REGISTER, 3, 100, 2, null, new BaseContextInfo("i1", "c1"))
                           { FieldbusFrameResponse = info.FieldbusFrameResponse };
            Assert.True(modbus.ConvertIFdtCommunicationEvent_OnTransactionResponse(response));
            Assert.Equal(4, response.ModbusErrorCode);
            Assert.Equal(2u, response.ModbusExceptionCode);
            Assert.Null(new XmlSeeker(info.FieldbusFrameResponse).SelectSingleNode("//fdt:CommunicationData"));
        }
    }
}
