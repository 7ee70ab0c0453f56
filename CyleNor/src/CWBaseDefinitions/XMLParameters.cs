using System.Xml;
using System.Windows.Forms;

namespace CWBaseDefinitions
{
    /// <summary>
    /// XmlSeeker-inherited class to be used as a parameter provider
    /// </summary>
    public class XmlParameters : XmlSeeker
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="xmlDocument">FDT parameter document as a string</param>
        public XmlParameters(string xmlDocument) : base(xmlDocument)
        {
        }
        /// <summary>
        /// returns the parameter value with the given parameter name
        /// </summary>
        /// <param name="strParamName">The parameter name of the parameter which value is requested</param>
        /// <returns>The value of the parameter</returns>
        public string GetParameter(string strParamName)
        {
	    string strRet = null;

            XmlNode parameterValueNode;
            // The parameter name is concatenated into the XPath, so a name containing an
            // apostrophe breaks the query. Number data is tried before string data.
            if (null != (parameterValueNode = SelectSingleNode("//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariable[@name='" + strParamName + "']/fdt:Value/fdt:Variant/fdt:NumberData/@number")))
            {
                strRet = parameterValueNode.InnerText;
            }
            else if (null != (parameterValueNode = SelectSingleNode("//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariable[@name='" + strParamName + "']/fdt:Value/fdt:Variant/fdt:StringData/@string")))
            {
                strRet = parameterValueNode.InnerText;
            }
            return strRet;
        }

        /// <summary>
        /// sets the value of the parameter
        /// </summary>
        /// <param name="strParamName">The parameter name of the parameter which value is to be modified</param>
        /// <param name="strValue">The new value of the parameter</param>
        /// <returns>True if the parameter exists, false if the parameter cannot be found</returns>
        public bool SetParameter(string strParamName, string strValue)
        {
            bool bRet = false;

            XmlNode parameterValueNode;
            // The result is true only if a NumberData or StringData value for the parameter
            // exists. Nothing is ever created.
            if (null != (parameterValueNode = SelectSingleNode("//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariable[@name='" + strParamName + "']/fdt:Value/fdt:Variant/fdt:NumberData/@number")))
            {
                // Value is assigned to the attribute node, so the caller supplies the new text.
                parameterValueNode.Value = strValue;
                bRet = true;
            }
            else if (null != (parameterValueNode = SelectSingleNode("//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariable[@name='" + strParamName + "']/fdt:Value/fdt:Variant/fdt:StringData/@string")))
            {
                parameterValueNode.Value = strValue;
                bRet = true;
            }
	    return bRet;
        }
    }
}
