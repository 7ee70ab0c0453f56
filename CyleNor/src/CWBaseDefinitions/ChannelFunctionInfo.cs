using System;
using System.Collections;
using CWBASEINTERFACESLib;

namespace CWBaseDefinitions
{
    /// <summary>
    /// The class ChannelFunctioninfo contains and provides all information about the funktions a communication channel supports.
    /// </summary>
    public class ChannelFunctionInfo
    {
		private string m_Functions;
        private string m_Label;
        private string m_Help;
        private string m_FdtName;
        private string m_FdtNodeId;
        private APPLIDS m_ApplId;
        private STATUS m_Status;
        private bool m_bStandardFunction;
        private bool m_bIsRoot;
        private ArrayList m_ArrayFunctions;

        /// <summary>
        /// A default constructor to create a ChannelFunctionInfo instance containing all informations about the DM's functions.
        /// </summary>
        public ChannelFunctionInfo()
        {
            // Only the parameterless constructor marks an instance as root, which is what allows
            // standard function groups to be created from it.
            m_Functions = "";
			m_bStandardFunction = false;
            m_ArrayFunctions = new ArrayList();
            m_Label = "";
            m_ApplId = APPLIDS.UNDEFINED;
            m_Help = "";
			m_FdtName = "";
			m_FdtNodeId = "";
			m_Status = STATUS.NOTHING;
            m_bIsRoot = true;
        }

        /// <summary>
        /// A constructor to create a ChannelFunctionInfo instance containing all informations about standard functions.
        /// </summary>
        protected ChannelFunctionInfo(APPLIDS applId, string help, string fdtName, string fdtNodeId, STATUS iStatus)
        {
            m_Functions = "";
            // Standard groups carry an application id but no label; their fragment is written as
            // StandardFunctions instead of Functions.
            m_bStandardFunction = true;
            m_ArrayFunctions = new ArrayList();
            m_Label = "";
            m_ApplId = applId;
            m_Help = help;
            m_FdtName = fdtName;
            m_FdtNodeId = fdtNodeId;
            m_Status = iStatus;
            m_bIsRoot = false;
        }

        /// <summary>
        /// A constructor to create a ChannelFunctionInfo instance containing all informations about user-defined functions.
        /// </summary>
        protected ChannelFunctionInfo(string label, string help, string fdtName, string fdtNodeId, STATUS iStatus)
        {
            m_Functions = "";
            m_bStandardFunction = false;
            m_ArrayFunctions = new ArrayList();
            m_Label = label;
            m_ApplId = APPLIDS.UNDEFINED;
            m_Help = help;
            m_FdtName = fdtName;
            m_FdtNodeId = fdtNodeId;
            m_Status = iStatus;
            m_bIsRoot = false;
        }

        /// <summary>
        /// Get a description of the DM's complete functions tree.
        /// </summary>
        /// <returns>An xml-String which describes the complete tree of DM's functions.</returns>
        public string GetChannelFuncInfo()
        {
            // Output is built by plain concatenation with no escaping, so quotes, ampersands or
            // angle brackets in labels, names or help text give malformed XML.
            string returnString = "<?xml version=\"1.0\"?>";
            returnString += "<FDT xmlns=\"x-schema:DTMChannelFunctionsSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" ";
            returnString += "xmlns:appId=\"x-schema:FDTApplicationIdSchema.xml\">";
            returnString += "<Functions label=\"Functions\" fdt:name=\"\" help=\"\">";
            // Direct functions come before nested groups, whatever order they were added in.
            returnString += m_Functions;

            foreach (ChannelFunctionInfo aItem in m_ArrayFunctions)
            {
                returnString += aItem.GetChannelFuncInfoFragment();
            }

            returnString += "</Functions>";
            returnString += "</FDT>";

            return returnString;
        }
        
        /// <summary>
        /// Create a function group of predefined functions.
        /// <param name="applId">The application id of this function group.</param>
        /// <param name="help">The help string of this function.</param> 
        /// <param name="fdtName">The name of this function.</param> 
        /// <param name="fdtNodeId">The identifier of this function group.</param> 
        /// <param name="iStatus">The current status of this function group.</param> 
        /// </summary>
        /// <returns>The new standard function group, or null if this instance is not the root or the group could not be added.</returns>
        public ChannelFunctionInfo CreateFunctionGroup(APPLIDS applId, string help, string fdtName, string fdtNodeId, STATUS iStatus)
        {
            ChannelFunctionInfo channelFuncInfo = null;

            try
            {
                // On a non-root instance no group is made and null is returned, so standard groups
                // sit only directly under the root.
                if (m_bIsRoot == true)
                {
                    channelFuncInfo = new ChannelFunctionInfo(applId, help, fdtName, fdtNodeId, iStatus);
                    m_ArrayFunctions.Add(channelFuncInfo);
                }
            }
            catch
            {
                channelFuncInfo = null;
            }

            return channelFuncInfo;
        }

        /// <summary>
        /// Create a function group.
        /// <param name="label">The label which is displayed in FDT frame.</param>
        /// <param name="help">The help string of this function.</param> 
        /// <param name="fdtName">The name of this function.</param> 
        /// <param name="fdtNodeId">The identifier of this function group.</param> 
        /// <param name="iStatus">The current status of this function group.</param> 
        /// </summary>
        /// <returns>The new function group, or null if the group could not be added.</returns>
        public ChannelFunctionInfo CreateFunctionGroup(string label, string help, string fdtName, string fdtNodeId, STATUS iStatus)
        {
            ChannelFunctionInfo channelFuncInfo = null;

            try
            {
                // Unlike the standard overload this has no root check, so user groups can be
                // nested at any depth.
                channelFuncInfo = new ChannelFunctionInfo(label, help, fdtName, fdtNodeId, iStatus);
                m_ArrayFunctions.Add(channelFuncInfo);
            }
            catch
            {
                channelFuncInfo = null;
            }

            return channelFuncInfo;
        }

        /// <summary>
        /// Appends a new function of the supported standard functions to the function list.
        /// <param name="applId">The application id of this function.</param>
        /// <param name="fdtName">The name of this function.</param>
        /// <param name="help">The help string of this function.</param>
        /// <param name="functionId">The id of this tool. NOTE: This id should get unique over the whole DTM not only your channel.</param> 
        /// <param name="iStatus">The current status of this function.</param>
        /// </summary>
        /// <returns>True, if a standard function has been added, else false.</returns>
        public bool AddStandardFunction(APPLIDS applId, string fdtName, string help, string functionId, STATUS iStatus)
        {
            string strFunction;
            bool bResult = false;

			// Standard functions are accepted only on standard groups; on a root or user group
			// this returns false and nothing is added.
			if(m_bStandardFunction == true)
			{
				// For a standard function the application element is passed in the label slot, so
				// an APPLIDS value unknown to GetApplicationElement gives an empty label and the
				// function is rejected.
				strFunction = AddFunction(true, GetApplicationElement(applId), fdtName, help, functionId, iStatus, FEATURE.NOTHING);

				if(strFunction != "")
				{
					m_Functions += strFunction;
					bResult = true;
				}
			}

            return bResult;
        }

        /// <summary>
        /// Appends a new function to the supported function lists.
        /// <param name="label">The function label, which will display as FDT tool bar button and in the title bar of the tool.</param>
        /// <param name="fdtName">The name of this function.</param>
        /// <param name="help">The help string of this function.</param>
        /// <param name="functionId">The id of this tool. NOTE: This id should get unique over the whole DTM not only your channel.</param> 
        /// <param name="iStatus">The current status of this function.</param>
        /// <param name="iFeature">A flag which specifies the function's features.</param>
        /// </summary>
        /// <returns>True, if a user-defined function has been added, else false.</returns>
        public bool AddUserFunction(string label, string fdtName, string help, string functionId, STATUS iStatus, FEATURE iFeature)
        {
            string strFunction;
            bool bResult = false;

            strFunction = AddFunction(false, label, fdtName, help, functionId, iStatus, iFeature);

            // AddFunction returns "" only when the label is empty, so an empty label makes this
            // return false.
            if (strFunction != "")
            {
                m_Functions += strFunction;
                bResult = true;
            }
			
            return bResult;
        }

        /// <summary>
        /// Appends a new tool separator to the function list.
        /// </summary>
        /// <returns>Always true.</returns>
        public bool AddSeparator()
        {
            string strFunction;

            strFunction = "<Function ";
            strFunction += "label=\"\" ";
            strFunction += "fdt:name=\"\" ";
            strFunction += "help=\"\" ";
            // A functionId of -1 together with separator="1" marks the entry as a separator rather
            // than a callable tool.
            strFunction += "functionId=\"-1\">";
            strFunction += "<Status enabled=\"1\" hidden=\"0\" separator=\"1\"/>";
            strFunction += "</Function>";
            m_Functions += strFunction;

            return true;
        }

        /// <summary>
        /// Removes all registered function from the function list.
        /// </summary>
        public void ClearAll()
        {
            // Nested groups are removed from this instance only; callers still holding them can
            // change them, but they no longer appear in the output.
            m_Functions = "";
            m_ArrayFunctions.Clear();
        }

        /// <summary>
        /// Get all registered functions from the function list in xml format.
        /// </summary>
        protected string GetChannelFuncInfoFragment()
        {
            string returnString;

            if (m_bStandardFunction == false)
            {
                returnString = "<Functions label=\"" + m_Label + "\" fdt:name=\"" + m_FdtName + "\" help=\"" + m_Help + "\">";
            }
            else
            {
                returnString = "<StandardFunctions fdt:name=\"" + m_FdtName + "\" help=\"" + m_Help + "\">";
                returnString += GetApplicationElement(m_ApplId);
                returnString += GetStatusElement(m_Status);
            }
          
            returnString +=  m_Functions;

            // Recursion goes through every level of nested groups, each writing its own functions
            // before its child groups.
            foreach (ChannelFunctionInfo aItem in m_ArrayFunctions)
            {
                returnString += aItem.GetChannelFuncInfoFragment();
            }

            if (m_bStandardFunction == false)
            {
                returnString += "</Functions>";
            }
            else
            {
                returnString += "</StandardFunctions>";
            }

            return returnString;
        }

        /// <summary>
        /// Appends a new function to the supported function lists.
        /// <param name="bStandardFunction">A flag which specifies if the function is a standard function or a user-defined function</param>
        /// <param name="label">The function label, which will also display in the title bar of the tool.</param> 
        /// <param name="fdtName">The name of this function.</param>
        /// <param name="help">The help string of this function.</param>
        /// <param name="functionId">The id of this tool. NOTE: This id should get unique over the whole DTM not only your channel.</param> 
        /// <param name="iStatus">The current status of this function.</param>
        /// <param name="iFeature">A flag which specifies the function's features.</param>
        /// </summary>
        protected string AddFunction(bool bStandardFunction, string label, string fdtName, string help, string functionId, STATUS iStatus, FEATURE iFeature)
        {
            string strFunction = "";

            // An empty label gives "" to show nothing was added; a null label is not empty and
            // goes on.
            if (label != "")
            {
                if (bStandardFunction)
                {
                    strFunction = "<StandardFunction ";
                }
                else
                {
                    strFunction = "<Function ";
                    // Only user functions get a label attribute; for standard functions the label
                    // is inner XML written after the Status element.
                    strFunction += "label=\"" + label + "\" ";
                }

                strFunction += "fdt:name=\"" + fdtName + "\" ";
                strFunction += "help=\"" + help + "\" ";
                strFunction += "functionId=\"" + functionId + "\" ";

                // With FEATURE.NOTHING the printable and resizable attributes are left out
                // entirely.
                if (iFeature != FEATURE.NOTHING)
                {
                    if ((iFeature & FEATURE.PRINTABLE) > 0)
                        strFunction += "printable=\"1\" ";
                    else
                        strFunction += "printable=\"0\" ";

                    // The RESIZABLE flag writes resizable="1" and its absence writes
                    // resizable="0", the same way PRINTABLE maps.
                    if ((iFeature & FEATURE.RESIZABLE) > 0)
                        strFunction += "resizable=\"1\" ";
                    else
                        strFunction += "resizable=\"0\" ";
                }

                strFunction += ">";

                strFunction += GetStatusElement(iStatus);

                if (bStandardFunction)
                {
                    strFunction += label;
                }

                if (bStandardFunction)
                {
                    strFunction += "</StandardFunction>";
                }
                else
                {
                    strFunction += "</Function>";
                }
            }

            return strFunction;
        }

        /// <summary>
        /// Converts a APPLIDS value into a complete application Id part of the xml-string describing the functions.
        /// </summary>
        private string GetApplicationElement(APPLIDS applId)
        {
            string returnString = "<appId:ApplicationId applicationId=\"";

            switch (applId)
            {
                case APPLIDS.ADJUSTSETVALUE:
                    returnString += "fdtAdjustSetValue";
                    break;

                case APPLIDS.ASSETMANAGEMENT:
                    returnString += "fdtAssetManagement";
                    break;

                case APPLIDS.CONFIGURATION:
                    returnString += "fdtConfiguration";
                    break;

                case APPLIDS.DIAGNOSIS:
                    returnString += "fdtDiagnosis";
                    break;

                case APPLIDS.FORCE:
                    returnString += "fdtForce";
                    break;

                case APPLIDS.OBSERVE:
                    returnString += "fdtObserve";
                    break;

                case APPLIDS.OFFLINECOMPARE:
                    returnString += "fdtOfflineCompare";
                    break;

                case APPLIDS.OFFLINEPARAMETERIZE:
                    returnString += "fdtOfflineParameterize";
                    break;

                case APPLIDS.ONLINECOMPARE:
                    returnString += "fdtOnlineCompare";
                    break;

                case APPLIDS.ONLINEPARAMETERIZE:
                    returnString += "fdtOnlineParameterize";
                    break;

                default:
                    // Clearing the whole prefix here means an unknown id yields "" instead of a
                    // partial element.
                    returnString = "";
                    break;
            }

            if (returnString != "")
            {
                returnString += "\"/>";
            }

            return returnString;
        }

        /// <summary>
        /// Converts a STATUS value into a complete status part of the xml-string describing the functions.
        /// </summary>
        private string GetStatusElement(STATUS iStatus)
        {
            string returnString = "<Status ";

            // Only ENABLED gives enabled="1"; for example ENABLED with HIDDEN
            // gives enabled="1" hidden="1".
            if ((iStatus & STATUS.ENABLED) > 0)
            {
                returnString += "enabled=\"1\" ";
            }
            else
            {
                returnString += "enabled=\"0\" ";
            }

            if ((iStatus & (STATUS.HIDDEN)) > 0)
            {
                returnString += "hidden=\"1\" ";
            }
            else
            {
                returnString += "hidden=\"0\" ";
            }

            // Ordinary functions and groups always get separator="0"; only AddSeparator writes
            // "1".
            returnString += "separator=\"0\" ";
            returnString += "/>";

            return returnString;
        }        
    }
}
