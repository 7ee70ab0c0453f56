/*
 * Wraps one parsed XML document with a namespace manager so that XPath queries can use prefixes.
 * BaseFunctions.InitializeXMLNSManager fills the manager from the root element, and both select
 * methods pass it along.
 */
using System.Xml;

using CyleNor;

namespace CWBaseDefinitions
{
  public class XmlSeeker
  {
    #region Constructor/Destructor
    public XmlSeeker(string xmlDocument)
    {
      _XmlDoc = new XmlDocument();
      // Throws XmlException on malformed text, so no seeker exists for bad input.
      _XmlDoc.LoadXml(xmlDocument);
      _NameSpaceMgr = new XmlNamespaceManager(_XmlDoc.NameTable);

      BaseFunctions.InitializeXMLNSManager(ref _NameSpaceMgr, _XmlDoc.DocumentElement);
    }
    #endregion

    #region Public Methods
    public XmlNode SelectSingleNode(string xmlPath)
    {
      return _XmlDoc.SelectSingleNode(xmlPath, _NameSpaceMgr);
    }

    public XmlNodeList SelectNodes(string xmlPath)
    {
      return _XmlDoc.SelectNodes(xmlPath, _NameSpaceMgr);
    }
    #endregion

    #region Properties
    public XmlDocument XmlDocument
    {
      get { return _XmlDoc; }
    }
    #endregion

    #region Member
    private XmlDocument _XmlDoc;
    private XmlNamespaceManager _NameSpaceMgr;
    #endregion
  }
}
