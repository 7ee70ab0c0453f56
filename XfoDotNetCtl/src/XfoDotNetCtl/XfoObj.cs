/*
 * Wraps a native formatter object for .NET callers: XfoObj holds a pointer to it, created in the
 * constructor and released in Dispose, and almost every property or method forwards to an
 * XfoIfObject_ function with that pointer. Callers therefore construct the object, set options,
 * render, and dispose last, since Dispose nulls the pointer that all those calls pass. The public
 * Render overloads fix the output device to "@PDF". The stream-based private Render first applies
 * an XSL stylesheet, collects the result in memory and then renders that buffer. XfoException and
 * XfoErrorInformation carry an error level, code and message.
 */
using System;
using System.IO;
using System.Xml;
using System.Security.Policy;
using System.Xml.XPath;
using System.Xml.Xsl;
using XfoInterface;


namespace XfoDotNetCtl
{
	/// <summary>
	/// Represents a .NET exception with information about both an ErrorLevel and an ErrorCode.
	/// </summary>
	public class XfoException : Exception
	{
		private int m_errLevel;
		private int m_errCode;

		/// <summary>
		/// Level and code are fixed at construction and only exposed read-only, so an instance
		/// records the state at the moment it was thrown.
		/// </summary>
		public XfoException(int errLevel,int errCode,string errMessage)
			: base(errMessage)
		{
			m_errLevel = errLevel;
			m_errCode = errCode;
		}

		/// <summary>
		/// Gets the ErrorLevel property currently set on the XfoObj object.
		/// </summary>
		public int ErrorLevel
		{
			get { return m_errLevel; }
		}

		/// <summary>
		/// Gets the ErrorCode property currently set on the XfoObj object.
		/// </summary>
		public int ErrorCode
		{
			get { return m_errCode; }
		}
	}

	/// <summary>
	/// Encapsulates information about a single error.
	/// </summary>
	public class XfoErrorInformation
	{
		private int m_errLevel;
		private int m_errCode;
		private string m_errMessage;

		/// <summary>
		/// All three values are set only here and exposed through getters, so an instance cannot
		/// change after creation.
		/// </summary>
		public XfoErrorInformation(int errLevel,int errCode,string errMessage)
		{
			m_errLevel = errLevel;
			m_errCode = errCode;
			m_errMessage = errMessage;		
		}

		/// <summary>
		/// Error level associated with this error.
		/// </summary>
		public int ErrorLevel
		{
			get { return m_errLevel; }
		}

		/// <summary>
		/// Error code associated with this error.
		/// </summary>
		public int ErrorCode
		{
			get { return m_errCode; }
		}

		/// <summary>
		/// A text description of the error
		/// </summary>
		public string ErrorMessage
		{
			get { return m_errMessage; }
		}
	}

	
	/// <summary>
	/// Encapsulates XFO document rendering
	/// </summary>
	public unsafe partial class XfoObj : IDisposable
	{
		/// <summary>
		/// Native interface object shared by every forwarding member; it is null after Dispose.
		/// </summary>
		unsafe XfoIfObject* m_pIfObj = null;
		/// <summary>
		/// Set through the write-only XmlDomDocument property and read by getBaseUri to decide
		/// whether DocumentURI may supply the base URI.
		/// </summary>
		private XmlDocument m_xmlDomDocument = null;
		private XmlDocument m_xmlDomStylesheet = null;
		unsafe XfoTrans.XfoTransFo* m_trans = null;

		public XfoObj()
		{
			m_pIfObj = CreateXfoIfObject();
		}

		/// <summary>
		/// Passes the current pointer to DestroyXfoIfObject and then nulls the field, so the same
		/// native object is not handed to it twice through this field.
		/// </summary>
		public virtual void Dispose()
		{	
			DestroyXfoIfObject(m_pIfObj);
			m_pIfObj = null;
		}

		public static void Initialize()
		{
		}

		public static void Terminate()
		{
		}


		public int OptionFileCount
		{
			get { return XfoIfObject_GetOptionFileCount(m_pIfObj); }
		}

		public int ErrorLevel
		{
			get { return XfoIfObject_GetErrorLevel(m_pIfObj); }
		}

		public int ErrorCode
		{
			get { return XfoIfObject_GetErrorCode(m_pIfObj); }
		}

		public int ExitLevel
		{
			get { return XfoIfObject_GetExitLevel(m_pIfObj); }
			set { XfoIfObject_SetExitLevel(m_pIfObj, value); }
		}

		public int StartPage
		{
			get { return XfoIfObject_GetStartPage(m_pIfObj); }
			set { XfoIfObject_SetStartPage(m_pIfObj, value); }
		}

		public int EndPage
		{
			get { return XfoIfObject_GetEndPage(m_pIfObj); }
			set { XfoIfObject_SetEndPage(m_pIfObj, value); }
		}

		public bool PdfNoPrinting
		{
			get { return XfoIfObject_GetPdfNoPrinting(m_pIfObj); }
			set { XfoIfObject_SetPdfNoPrinting(m_pIfObj, value); }
		}

		public bool PdfNoChanging
		{
			get { return XfoIfObject_GetPdfNoChanging(m_pIfObj); }
			set { XfoIfObject_SetPdfNoChanging(m_pIfObj, value); }
		}

		public bool PdfNoContentCopying
		{
			get { return XfoIfObject_GetPdfNoContentCopying(m_pIfObj); }
			set { XfoIfObject_SetPdfNoContentCopying(m_pIfObj, value); }
		}

		public bool PdfNoAddingOrChangingCommnets
		{
			get { return XfoIfObject_GetPdfNoAddingOrChangingCommnets(m_pIfObj); }
			set { XfoIfObject_SetPdfNoAddingOrChangingCommnets(m_pIfObj, value); }
		}

		/// <summary>
		/// Reads and writes the same native setting as PdfNoAddingOrChangingCommnets, so setting
		/// either property changes the value both return.
		/// </summary>
		public bool PdfNoAddingOrChangingComments
		{
			get { return XfoIfObject_GetPdfNoAddingOrChangingCommnets(m_pIfObj); }
			set { XfoIfObject_SetPdfNoAddingOrChangingCommnets(m_pIfObj, value); }
		}

		public int PdfVersion
		{
			get { return XfoIfObject_GetPdfVersion(m_pIfObj); }
			set { XfoIfObject_SetPdfVersion(m_pIfObj, value); }
		}

		public bool PdfNoFillForm
		{
			get { return XfoIfObject_GetPdfNoFillForm(m_pIfObj); }
			set { XfoIfObject_SetPdfNoFillForm(m_pIfObj, value); }
		}

		public bool PdfNoAccessibility
		{
			get { return XfoIfObject_GetPdfNoAccessibility(m_pIfObj); }
			set { XfoIfObject_SetPdfNoAccessibility(m_pIfObj, value); }
		}

		public bool PdfNoAssembleDoc
		{
			get { return XfoIfObject_GetPdfNoAssembleDoc(m_pIfObj); }
			set { XfoIfObject_SetPdfNoAssembleDoc(m_pIfObj, value); }
		}

		public int PdfEncryptLevel
		{
			get { return XfoIfObject_GetPdfEncryptLevel(m_pIfObj); }
			set { XfoIfObject_SetPdfEncryptLevel(m_pIfObj, value); }
		}

		public bool PdfEmbedAllFonts
		{
			get { return XfoIfObject_GetPdfEmbedAllFonts(m_pIfObj); }
			set { XfoIfObject_SetPdfEmbedAllFonts(m_pIfObj, value); }
		}

		public bool PdfErrorOnEmbedFault
		{
			get { return XfoIfObject_GetPdfErrorOnEmbedFault(m_pIfObj); }
			set { XfoIfObject_SetPdfErrorOnEmbedFault(m_pIfObj, value); }
		}

		public int PdfPrintingAllowed
		{
			get { return XfoIfObject_GetPdfPrintingAllowed(m_pIfObj); }
			set { XfoIfObject_SetPdfPrintingAllowed(m_pIfObj, value); }
		}

		public int PdfImageCompression
		{
			get { return XfoIfObject_GetPdfImageCompression(m_pIfObj); }
			set { XfoIfObject_SetPdfImageCompression(m_pIfObj, value); }
		}

		public int PdfJPEGQuality
		{
			get { return XfoIfObject_GetPdfJPEGQuality(m_pIfObj); }
			set { XfoIfObject_SetPdfJPEGQuality(m_pIfObj, value); }
		}

		public bool PdfCompressContentStream
		{
			get { return XfoIfObject_GetPdfCompressContentStream(m_pIfObj); }
			set { XfoIfObject_SetPdfCompressContentStream(m_pIfObj, value); }
		}

		public bool PdfUseLaunchForRelativeURI
		{
			get { return XfoIfObject_GetPdfUseLaunchForRelativeURI(m_pIfObj); }
			set { XfoIfObject_SetPdfUseLaunchForRelativeURI(m_pIfObj, value); }
		}

		public int PdfRGBConversion
		{
			get { return XfoIfObject_GetPdfRGBConversion(m_pIfObj); }
			set { XfoIfObject_SetPdfRGBConversion(m_pIfObj, value); }
		}

		public int PdfRasterizeResolution
		{
			get { return XfoIfObject_GetPdfRasterizeResolution(m_pIfObj); }
			set { XfoIfObject_SetPdfRasterizeResolution(m_pIfObj, value); }
		}

		public int StartVolume
		{
			get { return XfoIfObject_GetStartVolume(m_pIfObj); }
			set { XfoIfObject_SetStartVolume(m_pIfObj, value); }
		}

		public int EndVolume
		{
			get { return XfoIfObject_GetEndVolume(m_pIfObj); }
			set { XfoIfObject_SetEndVolume(m_pIfObj, value); }
		}

		public bool MultiVolume
		{
			get { return XfoIfObject_GetMultiVolume(m_pIfObj); }
			set { XfoIfObject_SetMultiVolume(m_pIfObj, value); }
		}

		public int TotalVolumeCount
		{
			get { return XfoIfObject_GetTotalVolumeCount(m_pIfObj); }
		}

		public int OutputVolumeCount
		{
			get { return XfoIfObject_GetOutputVolumeCount(m_pIfObj); }
		}

		public int FormattedPages
		{
			get { return XfoIfObject_GetFormattedPages(m_pIfObj); }
		}

		public int PrnCopies
		{
			get { return XfoIfObject_GetPrnCopies(m_pIfObj); }
			set { XfoIfObject_SetPrnCopies(m_pIfObj, value); }
		}

		public bool PrnCollate
		{
			get { return XfoIfObject_GetPrnCollate(m_pIfObj); }
			set { XfoIfObject_SetPrnCollate(m_pIfObj, value); }
		}

		public bool BatchPrint
		{
			get { return XfoIfObject_GetBatchPrint(m_pIfObj); }
			set { XfoIfObject_SetBatchPrint(m_pIfObj, value); }
		}
		public int ErrorStreamType
		{
			get { return XfoIfObject_GetErrorStreamType(m_pIfObj); }
			set { XfoIfObject_SetErrorStreamType(m_pIfObj, value); }
		}

		/// <summary>
		/// Write-only, and it only stores the reference; nothing is sent to the native object when
		/// it is set.
		/// </summary>
		public XmlDocument XmlDomDocument
		{
			set 
			{ 
				m_xmlDomDocument = value; 
			}
		}

		public XmlDocument XmlDomStylesheet
		{
			set 
			{ 
				m_xmlDomStylesheet = value; 
			}
		}
	

		public void Clear()
		{
			XfoIfObject_Clear(m_pIfObj);
		}

		public void ClearXSLTParam()
		{
			XfoIfObject_ClearXSLTParam(m_pIfObj);
		}

		public void ClearFontAlias()
		{
			XfoIfObject_ClearFontAlias(m_pIfObj);
		}

		/// <summary>
		/// Two-stage pipeline: XSLT over the input, with the result held in memory, then the
		/// buffered result is passed to the Render overload that takes a stream and a device.
		/// </summary>
		private void Render(Stream xmlStream,Stream xslStream,Stream outStream,string outDevice)
		{
			// Rewinds the stylesheet so it is parsed from its start even if the caller has just
			// written to it; this requires a seekable stream. The XML input is not rewound and is
			// read from its current position.
			xslStream.Position = 0;
			XslTransform transform = new XslTransform();
			XmlTextReader xslReader = new XmlTextReader(xslStream);
			// The reader is closed right after loading, because the compiled transform no longer
			// needs the stylesheet stream.
			transform.Load(xslReader,null,null);
			xslReader.Close();
			XPathDocument xPathDoc = new XPathDocument(xmlStream);
			// The transform output goes to this buffer, not to outStream, so it can be handed
			// whole to the second rendering stage.
			MemoryStream buf = new MemoryStream();
			xslTransform(xPathDoc,transform,buf);
			Render(buf,outStream,outDevice);
			// Closed only after rendering has finished with the buffered result.
			buf.Close();
		}

		public void Render(Stream xmlStream,Stream xslStream,Stream outStream)
		{
			Render(xmlStream,xslStream,outStream,"@PDF");
		}

		public void Render(XmlDocument inDocument,Stream outStream)
		{
			Render(inDocument,outStream,"@PDF");
		}

		public void Render(Stream inStream,Stream outStream)
		{
			Render(inStream,outStream,"@PDF");
		}

		public void Render(XmlTextReader reader,Stream outStream)
		{
			Render(reader,outStream,"@PDF");
		}

		/// <summary>
		/// With no stylesheet, the work goes to searchEmbededStylesheet; otherwise the DOM is
		/// turned into an XPathDocument so the XPathDocument overload can apply the transform.
		/// </summary>
		private void xslTransform(XmlDocument xmlDom,XslTransform xslt,Stream foStream)
		{
			if (xslt == null)
			{
				searchEmbededStylesheet(xmlDom,foStream);
			} 
			else 
			{
				// Save leaves the stream at its end, so it is rewound before XPathDocument reads
				// it; without that the reader would see no content.
				MemoryStream tmpStream = new MemoryStream();
				xmlDom.Save(tmpStream);
				tmpStream.Position = 0;
				XPathDocument xmlPathDom = new XPathDocument(tmpStream);
				xslTransform(xmlPathDom,xslt,foStream);
				tmpStream.Close();
			}
		}

		/// <summary>
		/// With no stylesheet the URI is loaded into an XmlDocument and sent to the DOM overload
		/// with null, which then searches for an embedded stylesheet. With a stylesheet the URI is
		/// read straight into an XPathDocument.
		/// </summary>
		private void xslTransform(string docUri,XslTransform xslt,Stream foStream)
		{
			if (xslt == null)
			{
				XmlDocument tmpDom = new XmlDocument();
				tmpDom.Load(docUri);
				xslTransform(tmpDom,null,foStream);
			}
			else 
			{
				XPathDocument xmlPathDom = new XPathDocument(docUri);
				xslTransform(xmlPathDom,xslt,foStream);
			}
		}

		/// <summary>
		/// Copies the whole source into the destination in 5000-byte chunks. For example, a
		/// 12000-byte source gives reads of 5000, 5000 and 2000 bytes, three writes, and stops when
		/// Read returns 0.
		/// </summary>
		private void copyStream(Stream dstStream,Stream srcStream)
		{
			int readCount;
			byte[] buffer = new byte[5000];
			buffer.Initialize();

			// The source is rewound, so it must be seekable and is copied from its start. The
			// destination is written from its current position and is not rewound afterwards.
			srcStream.Position = 0;
			readCount = srcStream.Read(buffer,0,5000);
			// An empty source returns 0 on the first read, so nothing is written.
			if(readCount > 0)
			{
				do
				{
					dstStream.Write(buffer,0,readCount);
					readCount = srcStream.Read(buffer,0,5000);
				}
				while(readCount > 0);
			}
		}
		/// <summary>
		/// BaseURI wins when it is not the empty string. The fallback to DocumentURI applies only
		/// when BaseURI equals string.Empty and no DOM document has been assigned.
		/// </summary>
		private string getBaseUri()
		{
			string baseUri = BaseURI;
			// A null BaseURI does not equal string.Empty, so it is returned unchanged and does not
			// trigger the fallback.
			if(baseUri == string.Empty && 
				m_xmlDomDocument == null )
			{
				baseUri = DocumentURI;
			}
			return(baseUri);
		}
	}
}
