/*
 * Represents the RK512 channel and manages the child devices below it. When a child is added
 * outside active child creation, it rewrites the child's scan parameter to the no-scan value
 * through the child's FDT parameter XML. Validation allows only one child under the standard frame
 * and initializes head-station children before the base check. The only function it executes is a
 * topology scan, which it forwards to the RK512 communication server.
 */
using System;
using System.Xml;
using System.Windows.Forms;



namespace Norvatec.CommDtm.RK512CommDtm
{
	/// <summary>
	/// Summary description for RK512Channel.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class RK512Channel : RK512CommDtmChannel, Jigfdt.Fdt100.IFdtChannelSubTopology
	{
		/// <summary>
		/// Before use, %s is replaced with the variable name, for example CDSScanParameter, to
		/// select that variable's string value.
		/// </summary>
		private const string CXPATH_DTM_VARIABLE_STRING = @"//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariable[@name='%s']/fdt:Value/fdt:Variant/fdt:StringData/@string";

		public RK512Channel(string ChannelName, CyleNor.CWBaseDTM DTMModule, CyleNor.CWBaseComm CommunicationModule, CyleNor.CWBaseBusinessObject BOModule, params string[] channelcommcategories)
			: base(ChannelName, Norvatec.CommDtm.RK512CommServer.Common.RK512CommServerChannel.RK512, DTMModule, CommunicationModule, BOModule, channelcommcategories)
		{
		}

		/// <summary>
		/// Edits the matched string attribute in place and writes the whole document back. Nothing
		/// is written when the child is not an IDtmParameter, its parameters are empty, or the
		/// variable is absent. On every normal return the child DTM is released afterwards.
		/// </summary>
		private void SetChildParameter(string childsystemtag, string parname, string pardata)
		{
			Jigfdt.Fdt100.IDtmParameter dtmModule = base.DTMModule.Topology.GetDtmForSystemTag(childsystemtag) as Jigfdt.Fdt100.IDtmParameter;
			if (dtmModule != null)
			{
				string readonlyparameters = dtmModule.GetParameters("FDT");
				if (readonlyparameters != "")
				{
					XmlDocument parameters = new XmlDocument();
					parameters.LoadXml(readonlyparameters);

					XmlNamespaceManager xmlnamespacemanager = new XmlNamespaceManager(parameters.NameTable);
					CWBaseDefinitions.BaseFunctions.InitializeXMLNSManager(ref xmlnamespacemanager, parameters.DocumentElement, "x");

					XmlAttribute attributes = parameters.SelectSingleNode(CXPATH_DTM_VARIABLE_STRING.Replace("%s", parname), xmlnamespacemanager) as XmlAttribute;
					if (attributes != null)
					{
						attributes.Value = pardata;
						dtmModule.SetParameters("FDT", parameters.OuterXml);
					}
				}
			}
			base.DTMModule.Topology.ReleaseDtmForSystemTag(childsystemtag);
		}

		protected override bool HandleIFdtChannelSubTopology_OnAddChild(string childsystemTag)
		{
			if (base.HandleIFdtChannelSubTopology_OnAddChild(childsystemTag))
			{
				base.Tracer.TraceIn();
				// During active child creation the child's scan parameter is left untouched.
				if (!OwnerDtmModule.CreateChildActive)
				{
					SetChildParameter(childsystemTag, "CDSScanParameter", "{D625E873-C0B4-4fca-8951-48AE1B5FD0B9}");
				}
				base.Tracer.TraceOut();
				return true;
			}
			return false;
		}

		internal bool HasChildren
		{
			get
			{
				string[] childnodes = OwnerDtmModule.GetChildNodes(base.ChannelName);
				return (childnodes != null) && (childnodes.Length > 0);
			}
		}

		bool Jigfdt.Fdt100.IFdtChannelSubTopology.ValidateAddChild(string childsystemTag)
		{
			// only one station permitted under standard frame
			if (OwnerDtmModule.IsRunningUnderStandardFrame && HasChildren)
			{
				return false;
			}
			
			// A child that is not a head DTM is not initialized. The finally block releases the
			// topology reference even if InitStation throws, and the station letter is passed as
			// Unknown.
			SolsaTra.V1.Dtm.IHeadDtm dtm = ((CyleNor.CWBaseDTM)OwnerDtmModule).Topology.GetDtmForSystemTag(childsystemTag) as SolsaTra.V1.Dtm.IHeadDtm;
			try
			{
				if (dtm != null)
				{
					dtm.InitStation(OwnerDtmModule.ScanXmlParameter, new SolsaTra.V1.Station.FlexiLink.FlexiLinkLetter?(SolsaTra.V1.Station.FlexiLink.FlexiLinkLetter.Unknown), OwnerDtmModule.FlexiLinkOperations);
				}
			}
			finally
			{
				((CyleNor.CWBaseDTM)OwnerDtmModule).Topology.ReleaseDtmForSystemTag(childsystemTag);
			}

			// Only the base check decides the result; InitStation's outcome does not affect it.
			return base.ValidateAddChild(childsystemTag);
		}

		public override bool CanExecuteFunction(Norvatec.RK512CommServer.Common.FunctionCode function)
		{
			// Only ScanTopology is supported, which matches ExecuteFunction returning false for
			// every other code.
			return function == Norvatec.RK512CommServer.Common.FunctionCode.ScanTopology;
		}

		public override bool ExecuteFunction(Norvatec.RK512CommServer.Common.FunctionCode function, string invokeId)
		{
			switch (function)
			{
				case Norvatec.RK512CommServer.Common.FunctionCode.ScanTopology:
					return ScanTopology(function, invokeId);
			}

			return false;
		}

		private bool ScanTopology(Norvatec.RK512CommServer.Common.FunctionCode function, string invokeId)
		{
			// Passes this channel's type and name, a fixed 0 argument, the function and the invoke
			// ID, and returns the server's result unchanged.
			return OwnerDtmModule.RK512CommServer.ScanRequest(ChannelType, base.ChannelName, 0, function, invokeId);
		}
	}
}
