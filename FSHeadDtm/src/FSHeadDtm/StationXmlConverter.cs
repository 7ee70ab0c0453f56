/*
 * Builds the FDT communication XML that connects and disconnects a station channel, on top of
 * CWBaseXMLConverter. Connect and disconnect requests use preset strings set through write-only
 * properties when those are non-empty. Otherwise they use default documents under the RK512 schema
 * header with a 500 timeout. Response and transaction conversions return empty strings, true or
 * null without reading their inputs. Only the connect-response event passes work on to the base
 * class.
 */
using System;
using System.Runtime.InteropServices;
using CyleNor;
using CWBaseDefinitions;
using System.Windows.Forms;
using SolsaTra.PrivateInterfaces.Fdt;
using Norvatec.SyteVo.FSRegisterInterface.CommProxyInterface;

namespace FSHeadDtm
{
    [ComVisible(false)]
    public class StationXmlConverter : CWBaseXMLConverter
    {
        /// <summary>
        /// Opening FDT element shared by both default requests; each default also appends the
        /// closing FDT tag itself.
        /// </summary>
        private const string CCOMMUNICATIONXMLHEADER = "<FDT xmlns=\"x-schema:RK512CommunicationSchema.xml\" " +
                                                       "xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">";

        /// <summary>
        /// An empty string means no preset; any other value is returned unchanged by ConnectRequest
        /// in place of the default document.
        /// </summary>
        private string m_ConnectRequestXml = "";
        private string m_DisconnectRequestXml = "";

        public StationXmlConverter()
        {

        }

        public override string ProtocolId()
        {
            return "D11D6D03-A90D-412c-B797-29ECE8FF2D87";
        }

        public string ConnectRequestXml
        {
            set
            {
                m_ConnectRequestXml = value;
            }
        }

        public string DisconnectRequestXml
        {
            set
            {
                m_DisconnectRequestXml = value;
            }
        }

        public override string ConnectRequest()
        {
            // Setting the property back to an empty string restores the default; a null value is
            // not equal to empty, so null would be returned.
            if (m_ConnectRequestXml != "")
            { 
                return m_ConnectRequestXml;
            }
            string strXml = "<?xml version=\"1.0\"?>" + CCOMMUNICATIONXMLHEADER;
            strXml += "<ConnectRequest timeout=\"500\"/>";
            strXml += "</FDT>";
            return strXml;
        }

        public override string DisconnectRequest()
        {
            if (m_DisconnectRequestXml != "")
            {
                return m_DisconnectRequestXml;
            }
            string strXml = "<?xml version=\"1.0\"?>" + CCOMMUNICATIONXMLHEADER;
            // The communication reference is read when this method runs, so the default document
            // carries the value current at that moment.
            strXml += "<DisconnectRequest communicationReference=\"" + CommModule.CommunicationReference +
                      "\" timeout=\"500\"/>";
            strXml += "</FDT>";
            return strXml;
        }

        public override string ConvertConnectResponse(bool bResult, BaseConnectInfo CInfo)
        {
            string STR_Return = "";
            return STR_Return;
        }

        public override string ConvertDisconnectResponse(bool bResult, BaseConnectInfo CInfo)
        {
            string STR_Return = "";
            return STR_Return;
        }

        public override bool ConvertTransactionRequest(BaseTransactionInfo TInfo)
        {
            return true;
        }

        public virtual bool TransactionRequest(CWChannel Channel, string invokeId, long command, Byte[] data)
        {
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

        public override bool ConvertFailedTransactionResponse(BaseTransactionInfo TInfo, COMMUNICATION_ERROR error)
        {
            return true;
        }

        public override bool ConvertIFdtCommunicationEvent_OnConnectResponse(string response, ref string CommRef)
        {
            bool bRet = false;
            // The base class handles the response and may set CommRef through the ref parameter;
            // its result is discarded and true is always returned.
            base.ConvertIFdtCommunicationEvent_OnConnectResponse(response, ref CommRef);
            bRet = true;
            return bRet;
        }
    }
}
