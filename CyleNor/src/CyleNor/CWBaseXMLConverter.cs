/*
 * Abstract base for translating between FDT communication XML and protocol-specific messages.
 * InitializeComponents must run before the parsing methods, because their exception handlers trace
 * through the stored communication module. The shared methods parse incoming FDT responses and
 * requests with XmlSeeker and XPath, and the abstract members leave the protocol details to
 * subclasses. The static helpers build fdt:CommunicationError and fdt:CommunicationData element
 * text by string concatenation, for subclasses to place into documents.
 */
using System;
using System.Xml;
using Jigfdt;
using Jigfdt.Fdt100;
using CWBaseDefinitions;

namespace CyleNor
{
  /// <summary>
  /// This class converts outgoing fdt - messages into protocol specific xml messages. Incoming protocol specific xml messages into fdt messages.
  /// </summary>
  public abstract class CWBaseXMLConverter
  {

    public CWBaseXMLConverter() { }

    #region Initialization/Release
    public void InitializeComponents(CWBaseComm CommModule, CWChannel Channel)
    {
      m_CommModule = CommModule;
      m_Channel = Channel;
    }

    /// <summary>
    /// Only the communication module is cleared, so the response converters must not be called
    /// after this: their catch blocks trace through it.
    /// </summary>
    public void ReleaseComponents()
    {
      m_CommModule = null;
    }
    #endregion //Initialization/Release

    #region Public methods

    #region ConvertFdtCommunicationEvents
    /// <summary>
    /// Returns true and writes CommRef only when the ConnectResponse carries a
    /// communicationReference attribute different from the all-zero GUID text; otherwise CommRef
    /// keeps its incoming value. Malformed XML is traced and yields false.
    /// </summary>
    public virtual bool ConvertIFdtCommunicationEvent_OnConnectResponse(string response, ref string CommRef)
    {
      bool result = false;

      try
      {
        XmlSeeker Seeker = new XmlSeeker(response);
        XmlNode CommRefNode = Seeker.SelectSingleNode("//x:FDT/x:ConnectResponse/@communicationReference");
        if ((CommRefNode != null) && (CommRefNode.Value != "00000000-0000-0000-0000-000000000000"))
        {
          CommRef = CommRefNode.Value;
          result = true;
        }
      }
      catch (Exception ex)
      {
        m_CommModule.Tracer.Exception(TRACE_MODULE.FDT, ex);
      }
      return result;
    }

    /// <summary>
    /// Defaults to success: only an fdt:FDTCommunicationError element under the FDT root turns the
    /// result false. A document that fails to parse is traced but still reported as true.
    /// </summary>
    public virtual bool ConvertIFdtCommunicationEvent_OnDisconnectResponse(string response)
    {
      bool result = true;
      try
      {
        XmlSeeker Seeker = new XmlSeeker(response);
        XmlNode ErrorNode = Seeker.SelectSingleNode("//x:FDT/fdt:FDTCommunicationError");
        if (ErrorNode != null)
        {
          result = false;
        }
      }
      catch (Exception ex)
      {
        m_CommModule.Tracer.Exception(TRACE_MODULE.FDT, ex);
      }
      return result;
    }

    public virtual bool ConvertIFdtCommunicationEvent_OnTransactionResponse(BaseTransactionInfo TInfo)
    {
      return true;
    }
    #endregion //ConvertFdtCommunicationEvents

    #region ConvertConnectRequest
    /// <summary>
    /// Wraps the callback, invokeId and frame in a BaseConnectInfo; protocolId is not stored here.
    /// </summary>
    public virtual BaseConnectInfo ConvertConnectRequest(IFdtCommunicationEvents callBack, string invokeId, string protocolId, string fieldbusFrame)
    {
      BaseConnectInfo Info = new BaseConnectInfo(callBack, invokeId, fieldbusFrame);

      return Info;
    }

    /// <summary>
    /// Get CommRef from Disconnect Document
    /// </summary>
    public virtual string GetCommRefInDisconnect(string strXMLDisconnectDoc)
    {
      // Unlike the response converters, this method has no try block, so malformed XML throws to
      // the caller. A missing attribute returns an empty string.
      string CommRef = "";
      XmlSeeker Seeker = new XmlSeeker(strXMLDisconnectDoc);
      XmlNode CommRefNode = Seeker.SelectSingleNode("//x:FDT/x:DisconnectRequest/@communicationReference");
      if (CommRefNode != null)
      {
        CommRef = CommRefNode.InnerXml;
      }

      return CommRef;
    }

    /// <summary>
    /// Get CommRef from Abort Document
    /// </summary>
    public virtual string GetCommRefInAbort(string strXMLAbortDoc)
    {
      // Same lookup as GetCommRefInDisconnect, but on an Abort element.
      string CommRef = "";
      XmlSeeker Seeker = new XmlSeeker(strXMLAbortDoc);
      XmlNode CommRefNode = Seeker.SelectSingleNode("//x:FDT/x:Abort/@communicationReference");
      if (CommRefNode != null)
      {
        CommRef = CommRefNode.InnerXml;
      }

      return CommRef;
    }

    /// <summary>
    /// Prepare disconnect request
    /// </summary>
    public virtual BaseConnectInfo ConvertDisconnectRequest(BaseConnectInfo CInfo)
    {
      // The base returns null, so callers get disconnect info only from a subclass override.
      return null;
    }
    #endregion //ConvertConnectRequest

    #region FDT-Protocol specific functions
    public abstract string ProtocolId();

    public abstract string ConnectRequest();
    
    public abstract string ConvertConnectResponse(bool bResult, BaseConnectInfo CInfo);

    public abstract string DisconnectRequest();

    public abstract string ConvertDisconnectResponse(bool bResult, BaseConnectInfo CInfo);

    public abstract bool ConvertTransactionRequest(BaseTransactionInfo TInfo);

    public abstract bool ConvertTransactionResponse(BaseTransactionInfo TInfo);

    public abstract BaseTransactionInfo ConvertTransactionRequest(CWChannel channel, string invokeId, string strXMLDoc);

    public abstract bool ConvertFailedTransactionResponse(BaseTransactionInfo TInfo, COMMUNICATION_ERROR error);
    #endregion //FDT-Protocol specific functions

    #region Static functions
    /// <summary>
    /// Builds a self-closing element as text. For example, (TIMEOUT, "T1", null, "") gives
    /// &lt;fdt:CommunicationError communicationError="timeout" tag="T1"/&gt;.
    /// </summary>
    public static string GetCommErrorTag(COMMUNICATION_ERROR error, string strTag, string strErrorCode, string strDescriptor)
    {
      string strDoc = "<fdt:CommunicationError communicationError=\"";

      switch (error)
      {
        case COMMUNICATION_ERROR.ABORT:
          strDoc += "abort";
          break;
        
        case COMMUNICATION_ERROR.BUSY:
          strDoc += "busy";
          break;
        
        case COMMUNICATION_ERROR.DTM_SPECIFIC:
          strDoc += "dtmSpecific";
          break;
        
        case COMMUNICATION_ERROR.INVALID_COMMREF:
          strDoc += "invalidCommunicationReference";
          break;
        
        case COMMUNICATION_ERROR.NO_CONNECTION:
          strDoc += "noConnection";
          break;
        
        case COMMUNICATION_ERROR.NO_PARALLEL_SERVICE:
          strDoc += "noParallelServices";
          break;

        case COMMUNICATION_ERROR.NO_PENDING_REQUEST:
          strDoc += "noPendingRequest";
          break;

        case COMMUNICATION_ERROR.TIMEOUT:
          strDoc += "timeout";
          break;

        case COMMUNICATION_ERROR.UNKNOWN_ERROR:
        // UNKNOWN_ERROR and any value without its own case map to unknownError.
        default:
          strDoc += "unknownError";
          break;
      }
      strDoc += "\"";
      // The tag attribute is always written; a null strTag concatenates as empty, giving tag="".
      // All values are inserted verbatim, with no XML escaping.
      strDoc += " tag=\"" + strTag + "\"";
      // errorCode and descriptor are left out when null or empty.
      if ((strErrorCode != null) && (strErrorCode.Length > 0))
      {
        strDoc += " errorCode=\"" + strErrorCode + "\"";
      }

      if ((strDescriptor != null) && (strDescriptor.Length > 0))
      {
        strDoc += " descriptor=\"" + strDescriptor + "\"";
      }
      strDoc += "/>";

      return strDoc;
    }

    protected static string BuildCommunicationDataElementFrame(string strByteArray)
    {
      string strCommDataFrame = "";
      // Null yields an empty string, while an empty string still yields an element with
      // byteArray="".
      if (strByteArray != null)
      {
        strCommDataFrame = "<fdt:CommunicationData byteArray=\"" + strByteArray + "\"/>";
      }

      return strCommDataFrame;
    }
    #endregion //Static functions

    #endregion //Public methods

    #region Internal properties
    protected CWBaseComm CommModule
    {
      get { return m_CommModule; }
    }
    #endregion //Internal properties

    #region Attributes
    private CWBaseComm m_CommModule;
    private CWChannel m_Channel;
    #endregion //Attributes

  }
}
