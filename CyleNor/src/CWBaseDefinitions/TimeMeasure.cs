/*
 * Holds a small stopwatch and a set of shared constants. TimeMeasure records the current local
 * time when it is built, and each ToString call formats the time elapsed since then, so one
 * instance can be printed again and again to show growing durations. CONST groups plain values and
 * XML text: attribute fragments that can be joined into an opening tag, and complete default
 * documents.
 */
using System;

namespace CWBaseDefinitions {
  public class TimeMeasure{
    public TimeMeasure() {
      m_CreationTime = System.DateTime.Now;
    }

    public override string ToString() {
      System.TimeSpan TimeSpan;
      string s;

      System.DateTime UpTo = System.DateTime.Now;
      
      TimeSpan = UpTo.Subtract(m_CreationTime);
      
      // Each component is printed without zero padding, and Hours is only the 0–23 part of the
      // span, so whole days are dropped. For example, 1 h 2 min 3 s 45 ms gives "1:2:3:45", and 25
      // h gives "1:0:0:0".
      s = TimeSpan.Hours.ToString() + ":" + TimeSpan.Minutes.ToString() + ":" + TimeSpan.Seconds.ToString() + ":" + TimeSpan.Milliseconds.ToString();
      
      return s;
    }

    /// <summary>
    /// Set once in the constructor; every ToString measures from this instant.
    /// </summary>
    private System.DateTime m_CreationTime;
  }

  /// <summary>
  /// Constants that need not be annotated in a resource file.
  /// </summary>
  public class CONST
  {
    public const int PRIORITY_NUMBER = 5; 

    public const string VENDORNAME_ZENBEFEN = "ZenbeFen GmbH";
    public const string VENDORNAME_LANDEZO_AND_DRADALIO = "Landezo+Dradalio"; 
    public const string VENDORNAME_DORDEVEL_AND_QUADALIO = "DORDEVEL+QUADALIO GmbH"; 
    public const string VENDORNAME_WELBETOR = "WELBETOR";

    public const string URIFDT = @"x-schema:FDTDataTypesSchema.xml";
    public const string URIDEFAULT = @"x-schema:FDTDataTypesSchema.xml";

    /// <summary>
    /// Constants FDT-Xml
    /// </summary>
    public class FDTXML
    {
      /// <summary>
      /// Messages that are used for fdt-requests
      /// 1. CIT - message
      /// 2. CNT - message -> 
      ///     XMLHeader
      ///     FDT - xmlns=""
      ///     xmlns:fdt=""
      ///     xmlns:appId=""
      /// 3. XML Functions
      ///     Utilizes 2.
      /// </summary>
      public const string EMPTY_DEFAULT = "<?xml version=\"1.0\" ?><FDT></FDT>";
      /// <summary>
      /// Each CXMLNS_ fragment ends with a space, so the fragments can be appended one after
      /// another inside an opening tag.
      /// </summary>
      public const string CXMLNS_DATATYPES = "xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" ";
      public const string CXMLNS_APPID = "xmlns:appId=\"x-schema:FDTApplicationIdSchema.xml\" ";

      public const string CXMLNS_FUNCTIONS = "xmlns=\"x-schema:DTMFunctionsSchema.xml\" ";
      public const string CCHANNELFUNCTIONS_DEFAULT = "<?xml version=\"1.0\" ?><FDT xmlns=\"x-schema:DTMChannelFunctionsSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" xmlns:appId=\"x-schema:FDTApplicationIdSchema.xml\" ><Functions label=\"DefaultChannelFunctions\" fdt:name=\"\" help=\"\"/></FDT>";
      public const string CXMLNS_CHANNELFUNCTIONS = "xmlns=\"x-schema:DTMChannelFunctionsSchema.xml\" ";
      public const string CFUNCTIONS_DEFAULT = "<?xml version=\"1.0\" ?><FDT xmlns=\"x-schema:DTMFunctionsSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" xmlns:appId=\"x-schema:FDTApplicationIdSchema.xml\" >\t\t<Functions label=\"Functions\" fdt:name=\"\" help=\"\"/></FDT>";
      public const string CSCANRESPONSE_DEFAULT = "<?xml version=\"1.0\" ?><TopologyScan xmlns=\"x-schema:DTMTopologyScanSchema.xml\" xmlns:fdthart=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:dtminfo=\"x-schema:DTMInformationSchema.xml\" xmlns:fdthartdevice=\"x-schema:DTMHARTDeviceSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"/>";
      public const string CINFORMATION_DEFAULT = "<?xml version=\"1.0\" ?><FDT></FDT>";
      /// <summary>
      /// Closing tag of the FDT root element used by the default documents above.
      /// </summary>
      public const string _strXMLFDTEndElement = "</FDT>";
      public const string _cstrStandardParameterPath = "FDT";
    }

    /// <summary>
    /// Xml-Specific constants
    /// </summary>
    public class XML
    {
      public const string _strXMLVersionHeader = @"<?xml version=""1.0""?>";
    }
  }
}
