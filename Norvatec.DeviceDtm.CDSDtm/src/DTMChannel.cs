/*
 * Fieldbus channel of the CDS DTM that relays FDT communication and sub-topology calls to the
 * DTM's business object (CDSBo). Connect, disconnect and transaction requests are accepted only
 * while the DTM is online, full-online or scanning; each is wrapped in an AsyncStatus carrying the
 * invoke id and request type and handed to CDSBo, and the answer comes back through
 * IAsyncStatusCallback.OnAsyncEvent. Connect callbacks wait in a table keyed by invoke id until
 * their response, whose communication reference is then registered with AddCommLink so later
 * disconnect and transaction responses are routed by that reference. Child add and remove events
 * go to CDSBo and are also passed up to the parent DTM when it implements ICDSTopology.
 */
using System;
using System.Collections;
using System.Xml;
using System.Runtime.InteropServices;
using Jigfdt;

using CyleNor;
using CWBaseDefinitions;
using FDTCDSModuleWrapperInterface;
using CDSDtmInterfaces;
using Jigfdt.Fdt100;

namespace Norvatec.DeviceDtm.CDSDtm
{
	/// <summary>
	/// Summary description for DTM_Channel.
	/// </summary>
	[ComVisible(false)]
	public class DTMChannel : CWChannel, IAsyncStatusCallback, IDisposable
	{
		private const string CATTR_COMMREF="communicationReference";
		private const string CXPATH_DTM_VARIABLE_STRING=@"//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariable[@name='%s']/fdt:Value/fdt:Variant/fdt:StringData/@string";

		private bool				m_Disposed;

		/// <summary>
		/// Pending connect requests, mapping invoke id to the IFdtCommunicationEvents callback
		/// given with the request; every access locks its SyncRoot.
		/// </summary>
		private Hashtable			m_ConnectRequestCol = null;
		/// <summary>
		/// Scan data for the next child added; OnAddChild passes it on once and resets it to null.
		/// </summary>
		private string				m_ScanData=null;

		public DTMChannel(string ChannelName, CWBaseDTM DTMModule, CWBaseComm CommunicationModule, CWBaseBusinessObject BOModule, string[] channelcommcategories) : 
			base(ChannelName,DTMModule,CommunicationModule,BOModule,false,channelcommcategories)
		{
			m_ConnectRequestCol = new Hashtable();
		}



		/// <summary>
		/// The finalizer swallows any exception, since an exception escaping a finalizer would end
		/// the process.
		/// </summary>
		~DTMChannel()
		{ 
			try
			{
				Dispose(false);
			}
			catch
			{}
		}

		public void Dispose()
		{
			// Guarded by m_Disposed so the table is cleared only once; finalization is suppressed
			// because nothing is left to release.
			if (!m_Disposed)
			{
				if (Dispose(true))
				{
					System.GC.SuppressFinalize(this);
				}
				m_Disposed = true;
			}
		}

		/// <summary>
		/// Both paths return true and drop the table reference; only an explicit Dispose clears it
		/// first, as a finalizer must not touch other managed objects that may already be
		/// collected.
		/// </summary>
		private bool Dispose(bool disposing)
		{
			bool bReturn = false;

			if (disposing)
			{
				m_ConnectRequestCol.Clear();
				bReturn = true;
			}
			else
			{
				bReturn = true;
			}

			if (bReturn)
			{
				m_ConnectRequestCol = null;
			}

			return bReturn;
		}


		/// <summary>
		/// Rewrites the slaveAddress attribute of the child's BusInformation/SlaveAddress element
		/// to the slot number and stores the parameters back; without that element the parameters
		/// go back unchanged, and an unknown child is left alone. The DTM is released in every
		/// case, also when the lookup threw.
		/// </summary>
		private void SetChildDtmSlotNumber(string childsystemtag, int slotnumber)
		{
			IDtmParameter childdtm = null;
			
			try
			{
				childdtm = DTMModule.Topology.GetDtmForSystemTag(childsystemtag) as IDtmParameter;
			}
			catch(Exception e)
			{
				Tracer.Exception(TRACE_MODULE.T_APPLICATION,e);
			}

			if (childdtm!=null)
			{
				string childxml = null;
				XmlDocument doc = null;
				XmlElement slaveaddresselement = null;
				System.Xml.XmlNamespaceManager nsmgr = null;

				childxml = childdtm.GetParameters("FDT");

				doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.LoadXml(childxml);

				nsmgr = new System.Xml.XmlNamespaceManager(doc.NameTable);
				CWBaseDefinitions.BaseFunctions.InitializeXMLNSManager(ref nsmgr,doc.DocumentElement,"x");

				slaveaddresselement = doc.SelectSingleNode(@"//x:FDT//x:DtmDevice//x:BusInformation//x:SlaveAddress",nsmgr) as XmlElement;

				if (slaveaddresselement != null && slaveaddresselement.HasAttribute("slaveAddress"))
				{
					slaveaddresselement.Attributes["slaveAddress"].Value = slotnumber.ToString();
				}

				childdtm.SetParameters("",doc.OuterXml);
			}

			DTMModule.Topology.ReleaseDtmForSystemTag(childsystemtag);
		}


		/// <summary>
		/// Returns the first communicationReference attribute anywhere in the response, or "" when
		/// there is none; XML that does not parse throws from LoadXml.
		/// </summary>
		private string GetCommRefFromXml(string xmlstream)
		{
			string val = "";
			XmlNode node = null;
			XmlDocument doc = null;
			System.Xml.XmlNamespaceManager nsmgr = null;

			doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xmlstream);

			nsmgr = new System.Xml.XmlNamespaceManager(doc.NameTable);
			CWBaseDefinitions.BaseFunctions.InitializeXMLNSManager(ref nsmgr,doc.DocumentElement,"x");

			node = doc.SelectSingleNode("//@" + CATTR_COMMREF,nsmgr);

			if (node!=null)
			{
				val = node.Value;
			}
			return val;
		}


		/// <summary>
		/// Gives "" when the child is unknown or does not implement IDtmParameter; the lookup is
		/// always balanced by ReleaseDtmForSystemTag.
		/// </summary>
		private string GetChildParameterXml(string childsystemtag)
		{
			IDtmParameter childdtm = null;
			string childparams = "";

			try
			{
				childdtm = DTMModule.Topology.GetDtmForSystemTag(childsystemtag) as IDtmParameter;
			}
			catch(Exception e)
			{
				Tracer.Exception(TRACE_MODULE.T_APPLICATION,e);
			}

			if (childdtm!=null)
			{
				childparams = childdtm.GetParameters("FDT");
			}
			DTMModule.Topology.ReleaseDtmForSystemTag(childsystemtag);

			return childparams;
		}

		/// <summary>
		/// Reads the name attribute of the child's DtmDeviceType VersionInformation; empty input or
		/// a missing element or attribute gives "".
		/// </summary>
		private string GetChildDeviceName(string xmlstream)
		{
			string val = "";

			if (xmlstream!="")
			{
				System.Xml.XmlDocument doc = null;
				System.Xml.XmlElement elem = null;
				System.Xml.XmlNamespaceManager nsmgr = null;

				doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.LoadXml(xmlstream);

				nsmgr = new System.Xml.XmlNamespaceManager(doc.NameTable);
				CWBaseDefinitions.BaseFunctions.InitializeXMLNSManager(ref nsmgr,doc.DocumentElement,"x");

				elem = doc.SelectSingleNode("//x:FDT//fdt:DtmDeviceType//fdt:VersionInformation",nsmgr) as XmlElement;
				if (elem!=null && elem.HasAttribute("name"))
				{
					val = elem.Attributes["name"].Value;
				}
			}

			return val;
		}

		internal void SetScanData(string scandata)
		{
			m_ScanData = scandata;
		}

		protected override bool HandleIFdtChannelSubTopology_OnAddChild(string childsystemTag)
		{
			string chanName = ChannelName;
			string parentxml = "";
			string[] temparr = null;
			bool bReturn = false;
			this.Tracer.TraceIn();

			((ModDtmMain)DTMModule).CDSBo.OnAddChild(ref childsystemTag,ref chanName);


			// The child gets the stored scan data once, then m_ScanData is reset, so any later
			// child added without a scan receives the no-scan marker.
			if (m_ScanData==null)
				((ModDtmMain)DTMModule).SetChildParameter(childsystemTag,DTMConsts.CCDS_SCANPARAMETER,DTMConsts.CCDS_SCANPARAMETER_NO_SCAN);
			else
			{
				((ModDtmMain)DTMModule).SetChildParameter(childsystemTag,DTMConsts.CCDS_SCANPARAMETER,m_ScanData);
				m_ScanData = null;
			}

			//inform parent saying you know about the new child chnanel
			DTMModule.Topology.GetParentNodes(DTMModule.SystemTag,ref parentxml,ref temparr);

			if (parentxml!="")
			{
				IDtm parentodule = DTMModule.Topology.GetDtmForSystemTag(parentxml);

				if (parentodule!=null)
				{
					ICDSTopology parentTopology = parentodule as ICDSTopology;
					if (parentTopology!=null)
					{
						// The path handed up names this channel below the parent: parent tag,
						// parent channel, this DTM's tag and channel name, joined by /.
						parentTopology.OnAddChild(parentxml + "/" + ((ModDtmMain)DTMModule).GetParentChannel() + "/" + DTMModule.SystemTag + "/" + ChannelName,childsystemTag);
					}
					DTMModule.Topology.ReleaseDtmForSystemTag(parentxml );
				}
			}

			// Always reports success, whether or not a parent was found or notified.
			bReturn = true;

			this.Tracer.TraceOut();
			return bReturn;
		}

		protected override bool HandleIFdtChannelSubTopology_OnRemoveChild(string childsystemTag)
		{
			bool bReturn = false;

			this.Tracer.TraceIn();
			((ModDtmMain)DTMModule).CDSBo.OnRemoveChild(ref childsystemTag);

			string parentsystemtag = "";
			string[] temp = null;
			
			DTMModule.Topology.GetParentNodes(DTMModule.SystemTag,ref parentsystemtag,ref temp);

			if (parentsystemtag != "")
			{
				IDtm parentdtm = DTMModule.Topology.GetDtmForSystemTag(parentsystemtag);
				if (parentdtm != null)
				{
					ICDSTopology parentodule = parentdtm as ICDSTopology;
					if (parentodule!=null)
					{
						// Same path form as in OnAddChild, so the parent can match the removal to
						// the earlier add.
						parentodule.OnRemoveChild(parentsystemtag + "/" + ((ModDtmMain)DTMModule).GetParentChannel() + "/" + DTMModule.SystemTag + "/" + ChannelName,childsystemTag);
					}

					DTMModule.Topology.ReleaseDtmForSystemTag(parentsystemtag);
				}
			}

			bReturn = true;

			this.Tracer.TraceOut();
			return bReturn;
		}

		protected override bool HandleIFdtChannelSubTopology_ValidateAddChild(string childsystemTag)
		{
			bool bReturn = false;
			this.Tracer.TraceIn();

			string devicename = "";
			string childparams = "";
			string chanName = ChannelName;

			// The business object decides on the device name taken from the child's own FDT
			// parameters; an unknown child gives an empty name.
			childparams = GetChildParameterXml(childsystemTag);
			devicename = GetChildDeviceName(childparams);

			bReturn = ((ModDtmMain)DTMModule).CDSBo.ValidateAddChild(ref childsystemTag,ref devicename,ref chanName);
			
			this.Tracer.TraceOut();
			return bReturn;
		}


		protected override bool HandleIFdtChannelSubTopology_ValidateRemoveChild(string childsystemTag)
		{
			bool bReturn = false;
			this.Tracer.TraceIn();

			bReturn = ((ModDtmMain)DTMModule).CDSBo.ValidateRemoveChild(ref childsystemTag);

			this.Tracer.TraceOut();
			return bReturn;
		}

		#region communication implementation

		protected override bool HandleIFdtCommunication_ConnectRequest(IFdtCommunicationEvents callBack, string invokeId, string protocolId, string fieldbusFrame)
		{
			bool bReturn = false;
			string channelname = "";

			this.Tracer.TraceIn();

			// In any other state the request is refused with false and nothing is queued.
			if (DTMModule.CurrentState==FDT_STATE.FDT_STATE_FULLONLINE || DTMModule.CurrentState==FDT_STATE.FDT_STATE_ONLINE || DTMModule.CurrentState==FDT_STATE.FDT_STATE_INSCAN)
			{
				channelname = ChannelName;
				AsyncStatus cdsstatus = new AsyncStatus(this,invokeId,ASYNCSTATUSTYPE.CONNECTREQUEST);

				// The callback is stored before CDSBo gets the request, so a completion reported
				// while ChannelConnectRequest runs already finds it; a repeated invoke id makes
				// Hashtable.Add throw.
				lock(m_ConnectRequestCol.SyncRoot)
				{
					m_ConnectRequestCol.Add(invokeId,callBack);
				}
				
				cdsstatus.SetRequestData(ref fieldbusFrame);
				((ModDtmMain)DTMModule).CDSBo.ChannelConnectRequest(ref channelname,cdsstatus);
				bReturn = true;
			}

			this.Tracer.TraceOut();
			return bReturn;
		}
		protected override bool HandleIFdtCommunication_DisconnectRequest(string invokeId, string fieldbusFrame)
		{
			bool bReturn = false;
			string channelname = "";

			this.Tracer.TraceIn();
			if (DTMModule.CurrentState==FDT_STATE.FDT_STATE_FULLONLINE || DTMModule.CurrentState==FDT_STATE.FDT_STATE_ONLINE || DTMModule.CurrentState==FDT_STATE.FDT_STATE_INSCAN)
			{
				channelname = ChannelName;
				// Unlike connect, no callback is stored: the response is routed by the
				// communication reference registered when the connection was made.
				AsyncStatus cdsstatus = new AsyncStatus(this,invokeId,ASYNCSTATUSTYPE.DISCONNECTREQUEST);
				
				cdsstatus.SetRequestData(ref fieldbusFrame);
				((ModDtmMain)DTMModule).CDSBo.ChannelDisconnectRequest(ref channelname,cdsstatus);
				bReturn = true;
			}

			this.Tracer.TraceOut();
			return bReturn;
		}
		protected override bool HandleIFdtCommunication_TransactionRequest(string invokeId, string fieldbusFrame)
		{
			bool bReturn = false;
			string channelname = "";

			this.Tracer.TraceIn();

			if (DTMModule.CurrentState==FDT_STATE.FDT_STATE_FULLONLINE || DTMModule.CurrentState==FDT_STATE.FDT_STATE_ONLINE || DTMModule.CurrentState==FDT_STATE.FDT_STATE_INSCAN)
			{
				channelname = ChannelName;
				AsyncStatus cdsstatus = new AsyncStatus(this,invokeId,ASYNCSTATUSTYPE.TRANSACTIONREQUEST);
				
				cdsstatus.SetRequestData(ref fieldbusFrame);
				((ModDtmMain)DTMModule).CDSBo.ChannelTransactionRequest(ref channelname,cdsstatus);
				bReturn = true;
			}

			this.Tracer.TraceOut();
			return bReturn;
		}


		
		#endregion

		#region AsycnStatus implementation

		void IAsyncStatusCallback.OnAsyncEvent(IAsyncStatus state)
		{
			this.Tracer.TraceIn();

			// Only FINISHED, ABORTED and ERROR deliver a response; any other status is ignored
			// here.
			switch(state.GetStatus())
			{
				case enumAsyncStatus.ASYNC_STATUS_FINISHED:
				case enumAsyncStatus.ASYNC_STATUS_ABORTED:
				case enumAsyncStatus.ASYNC_STATUS_ERROR:
					AsyncStatus cdsstatus = state as AsyncStatus;

					if (cdsstatus!=null)
					{
						string responsedata = "";
						string commref = "";
						IFdtCommunicationEvents commcallback = null;
						string invokeid = "";

						cdsstatus.GetResponseData(out responsedata);

						switch(cdsstatus.StatusType)
						{
							case ASYNCSTATUSTYPE.CONNECTREQUEST:

								invokeid = cdsstatus.InvokeId;

								lock(m_ConnectRequestCol.SyncRoot)
								{
									// Removing the entry means each connect invoke id is answered
									// once; a second terminal event finds nothing and sends
									// nothing.
									if (m_ConnectRequestCol.Contains(invokeid))
									{
										commcallback = m_ConnectRequestCol[invokeid] as IFdtCommunicationEvents;
										m_ConnectRequestCol.Remove(invokeid);
									}
								}

								if (commcallback != null)
								{
									commref = GetCommRefFromXml(responsedata);
									// Without a reference in the response no link is registered,
									// but the connect response is still delivered.
									if (commref!="")
									{
										AddCommLink(commref,new BaseConnectInfo(commcallback,invokeid,""));
									}

									commcallback.OnConnectResponse(cdsstatus.InvokeId,responsedata);
								}
								break;
							case ASYNCSTATUSTYPE.DISCONNECTREQUEST:
								commref = GetCommRefFromXml(responsedata);
								// A response without a reference, or with one that has no
								// registered link, is dropped.
								if (commref != "")
								{
									commcallback = GetCommCallback(commref);
									if (commcallback != null)
									{
										commcallback.OnDisconnectResponse(cdsstatus.InvokeId,responsedata);
									}
								}
								break;
							case ASYNCSTATUSTYPE.TRANSACTIONREQUEST:
								commref = GetCommRefFromXml(responsedata);
								if (commref != "")
								{
									commcallback = GetCommCallback(commref);
									if (commcallback != null)
									{
										commcallback.OnTransactionResponse(cdsstatus.InvokeId,responsedata);
									}
								}
								break;
						}
						// The status object is disposed only after the response has gone out, and
						// only when it is this DTM's AsyncStatus type.
						cdsstatus.Dispose();
					}
					break;
			}
			this.Tracer.TraceOut();
		}

		void IAsyncStatusCallback.OnProgress(int progress, string text, bool visible)
		{
			this.Tracer.TraceIn();
			// The progress value is cast to short for the DTM event.
			DTMModule.Events.OnProgress(text,(short) progress,visible);
			this.Tracer.TraceOut();
		}
		#endregion
	}
}
