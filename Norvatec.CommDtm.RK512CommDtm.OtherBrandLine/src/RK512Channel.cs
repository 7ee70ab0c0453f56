/*
 * Implements the RK512 channel of the communication DTM, which handles child DTMs added beneath it
 * and forwards scan requests to the comm server. When a child is added outside child creation, its
 * FDT parameter XML is read, the scan parameter variable is set to the no-scan value, and the XML
 * is written back. Before a child is accepted, a head-DTM child is initialized as a FlexiLink
 * station with the owner module's scan settings, then the base validation decides. ScanRequest is
 * the only supported function, and it is passed to the comm server with the channel type and name.
 */
using System.Xml;
using System.Runtime.InteropServices;

using CyleNor;
using CWBaseDefinitions;
using Norvatec.RK512CommServer.Common;
using Norvatec.CommDtm.RK512CommServer.Common;
using Jigfdt.Fdt100;
using SolsaTra.V1.Dtm;
using SolsaTra.V1.Station.FlexiLink;

namespace Norvatec.CommDtm.RK512CommDtm
{
    /// <summary> Class declaration </summary>
    [ComVisibleAttribute(false)]
    public class RK512Channel : RK512CommDtmChannel, Jigfdt.Fdt100.IFdtChannelSubTopology
    {
        /// <summary>
        /// XPath to a DTM variable's string value in the FDT parameter document. %s is replaced by
        /// the variable name, and the x and fdt prefixes must be bound in the namespace manager.
        /// </summary>
        const string CXPATH_DTM_VARIABLE_STRING = "//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariable[@name='%s']/fdt:Value/fdt:Variant/fdt:StringData/@string";

        public RK512Channel(string ChannelName, CWBaseDTM DTMModule, CWBaseComm CommunicationModule, CWBaseBusinessObject BOModule, params string[] channelcommcategories) : base(ChannelName, RK512CommServerChannel.RK512Channel, DTMModule, CommunicationModule, BOModule, channelcommcategories)
        {
        }

        /// <summary>
        /// Set a string parameter of a child element
        /// </summary>
        /// <param name="childsystemtag">the system tag of the element to manipulate</param>
        /// <param name="parname">the name of the parameter of the element</param>
        /// <param name="pardata">the value of the parameter of the element</param>
        private void SetChildParameter(string childsystemtag, string parname, string pardata)
        {
            Jigfdt.Fdt100.IDtmParameter chilpar;
            chilpar = DTMModule.Topology.GetDtmForSystemTag(childsystemtag) as IDtmParameter;
            if (chilpar != null)
            {
                string parmdata  = chilpar.GetParameters("FDT");
                if (parmdata != "")
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(parmdata);
                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                    CWBaseDefinitions.BaseFunctions.InitializeXMLNSManager(ref nsmgr, doc.DocumentElement, "x");
                    // Example: parname CDSScanParameter gives
                    // ...DtmVariable[@name='CDSScanParameter']/...; if that variable is absent,
                    // nothing is written back to the child.
                    XmlAttribute paramAttr = doc.SelectSingleNode(CXPATH_DTM_VARIABLE_STRING.Replace("%s", parname), nsmgr) as XmlAttribute;
                    if (paramAttr != null)
                    {
                        paramAttr.Value = pardata;
                        chilpar.SetParameters("FDT", doc.OuterXml);
                    }
                }
            }
            // Released whether or not the child implemented IDtmParameter or contained the
            // variable.
            DTMModule.Topology.ReleaseDtmForSystemTag(childsystemtag);
        }

        #region IFdtChannelSubTopology Member
        /// <summary>
        /// Marks an added child as not to be scanned, unless children are being created.
        /// </summary>
        /// <param name="childsystemTag"></param>
        /// <returns></returns>
        protected override  bool HandleIFdtChannelSubTopology_OnAddChild(string childsystemTag)
        {
            bool result = false;

            Tracer.TraceIn();

            // While CreateChildActive is set, the child is left untouched; otherwise it is marked
            // not to be scanned. The method returns true either way.
            if (!OwnerDtmModule.CreateChildActive) { SetChildParameter(childsystemTag, DTMConsts.CCDS_SCANPARAMETER, DTMConsts.CCDS_SCANPARAMETER_NO_SCAN); }
            result = true;

            Tracer.TraceOut();
            return result;
        }

        /// <summary> Validate adding a childsystemTag. </summary>
        /// <param name="childsystemTag"></param>
        /// <returns></returns>
        bool IFdtChannelSubTopology.ValidateAddChild(string childsystemTag)
        {
            IHeadDtm dtm = OwnerDtmModule.Topology.GetDtmForSystemTag(childsystemTag) as IHeadDtm;
            try
            {
                if (dtm != null)
                {
                    // Only head-DTM children are initialized, as station letter A. The release in
                    // finally returns the child reference even if InitStation throws, and base
                    // validation decides the result afterwards.
                    dtm.InitStation(OwnerDtmModule.ScanXmlParameter, FlexiLinkLetter.A, OwnerDtmModule.FlexiLinkOperations);
                }
            }
            finally
            {
                OwnerDtmModule.Topology.ReleaseDtmForSystemTag(childsystemTag);
            }

            bool result = base.ValidateAddChild(childsystemTag);
            return result;
        }
        #endregion

        #region IRK512CommDtmChannel
        public override bool CanExecuteFunction(FunctionCode function)
        {
            // ScanRequest is the only function this channel reports as executable.
            return (function == FunctionCode.ScanRequest);
        }

        public override bool ExecuteFunction(FunctionCode function, string invokeId)
        {
            FunctionCode funcCode = (FunctionCode)function;
            return ((funcCode == FunctionCode.ScanRequest) && this.ScanTopology(function, invokeId));
        }

        private bool ScanTopology(FunctionCode function, string invokeId)
        {
			RK512CommServerChannel channel = this.ChannelType;
			// Passes the channel type, the channel name and the caller's invokeId to the comm
			// server. The server's result becomes the return value of ExecuteFunction.
			return this.OwnerDtmModule.RK512CommServer.ScanRequest(channel, base.ChannelName, 0, function, invokeId);
        }
        #endregion
    }
}
