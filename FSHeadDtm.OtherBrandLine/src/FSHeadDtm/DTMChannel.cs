namespace FSHeadDtm
{
    #region USING

    using CWBaseDefinitions;
    using CyleNor;
    using SolsaTra.V1;
    using SolsaTra.V1.Module.Atab;
    using SolsaTra.V1.Station.Fdt;
    using Jigfdt.Fdt100;
    using Misc.Utils;
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Xml;
    using SolsaTra.V1.Station.Fdt.ModuleList;

    #endregion


    #region CLASS

    /// <summary>
    /// This class represents a channel on a DTM. Each DTM has one or more channels to manage its child DTMs.
    /// Communication between DTMs are performed within these channels.
    /// </summary>
    [ComVisible(false)]
    public class DTMChannel : CWChannel, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Attribute searched for anywhere in a response document to find the communication
        /// reference that keys the comm links.
        /// </summary>
        private const string CATTR_COMMREF = "communicationReference";
        private bool m_Disposed = false;
        /// <summary>
        /// Maps invokeId to the IFdtCommunicationEvents callback of a pending connect request.
        /// Always accessed under its SyncRoot, because responses can arrive on another thread.
        /// </summary>
        private Hashtable m_ConnectRequestCol = new Hashtable();
        /// <summary>
        /// Fixed at construction; a backplane channel takes slot renumbering but never forwards
        /// communication.
        /// </summary>
        private readonly bool m_IsBackplane;

        #endregion

        public bool IsBackplane
        {
            get { return m_IsBackplane; }
        }

        #region Constructor, Destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ChannelName">Name of this Channel</param>
        /// <param name="DTMModule">DTM Module</param>
        /// <param name="CommunicationModule">Communication Module</param>
        /// <param name="BOModule">Business Object Module</param>
        /// <param name="channelcommcategories">list of available categories for this channel</param>
        public DTMChannel(string ChannelName, CWBaseDTM DTMModule, CWBaseComm CommunicationModule, CWBaseBusinessObject BOModule, bool isbackplane, string[] channelcommcategories)
            : base(ChannelName, DTMModule, CommunicationModule, BOModule, false, channelcommcategories)
        {
            // Set before anything else so that later handlers see the final channel kind.
            m_IsBackplane = isbackplane;
     	    // set the XML converter of CWModule
    		base.SetXMLConverter = new StationXmlConverter();
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~DTMChannel()
        {
            // Finalizer calls Dispose(false)
            try
            {
                Dispose(false);
            }
            catch
            {
            }
        }

        /// <summary>
        /// see Dispose(bool disposing)
        /// </summary>
        public void Dispose()
        {
            // Guard so that a second Dispose call does nothing.
            if (false == m_Disposed)
            {
                if (Dispose(true))
                {
                    // Prevent GC Collection since we have already disposed of this object
                    GC.SuppressFinalize(this);
                }
                // Set even if Dispose(true) returned false, so disposal is never retried.
                m_Disposed = true;
            }
        }

        /// <summary>
        /// Release all references.
        /// </summary>
        private bool Dispose(bool disposing)
        {
            // Only the explicit Dispose path clears the table. The finalizer path just drops the
            // reference, because other managed objects may already be finalized.
            if (disposing)
            {
               // CAREFUL:
               // Do not block inside this method, because this method can be called by
               // .NET Framework on another thread.

               m_ConnectRequestCol.Clear();
               m_ConnectRequestCol = null;

               return true;
            }
            m_ConnectRequestCol = null;

            return true;
        }
        #endregion

        /// <summary>
        /// Writes slotnumber into the slaveAddress attribute of the child's FDT parameter document
        /// and stores it back. If the child cannot be resolved, nothing is written, but the system
        /// tag is still released.
        /// </summary>
        internal void SetChildDtmSlotNumber(string childsystemtag, int slotnumber)
        {
            IDtmParameter cdsdtm = null;
            
                // Get child DTM, which should be connected
            try
            {
				// A lookup failure is only reported; cdsdtm stays null and the method falls
				// through to the release.
				cdsdtm = DTMModule.Topology.GetDtmForSystemTag(childsystemtag) as IDtmParameter;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(Tracer, TRACE_MODULE.DTM, ex);
            }

            if (null != cdsdtm)
            {
				String param = cdsdtm.GetParameters("FDT");
				XmlDocument dtmxml = new XmlDocument();
				// No resolver, so loading the child XML never fetches external entities or DTDs.
				dtmxml.XmlResolver = null;
				dtmxml.LoadXml(param);

				XmlNamespaceManager dtmxmlnsmgr = new XmlNamespaceManager(dtmxml.NameTable);
				BaseFunctions.InitializeXMLNSManager(ref dtmxmlnsmgr, dtmxml.DocumentElement, "x");

				// Namespace-qualified search under the prefix "x" registered above; a missing
				// element leaves the parameters unchanged except for reserialization.
				XmlElement slavenode = dtmxml.SelectSingleNode(@"//x:FDT//x:DtmDevice//x:BusInformation//x:SlaveAddress", dtmxmlnsmgr) as XmlElement;
				if (slavenode != null)
				{
					// Only an existing attribute is updated; it is never created.
					if(slavenode.HasAttribute("slaveAddress"))
					slavenode.Attributes["slaveAddress"].Value = slotnumber.ToString();
				}
				// The whole document is written back even when no attribute changed.
				cdsdtm.SetParameters("", dtmxml.OuterXml);
            }
			// Releases the reference taken by GetDtmForSystemTag on every path, including a failed
			// lookup.
			DTMModule.Topology.ReleaseDtmForSystemTag(childsystemtag);
        }

	/// <summary>
	/// Returns the first communicationReference attribute anywhere in the document, or "" if there
	/// is none. Malformed XML throws from LoadXml.
	/// </summary>
	private static string GetCommRefFromXml(string xmlstream)
        {
            string retval = "";
            XmlDocument dtmxml = new XmlDocument();
            dtmxml.XmlResolver = null;

            dtmxml.LoadXml(xmlstream);

            XmlNamespaceManager dtmxmlnsmgr = new XmlNamespaceManager(dtmxml.NameTable);
            BaseFunctions.InitializeXMLNSManager(ref dtmxmlnsmgr, dtmxml.DocumentElement, "x");

            XmlNode commref = dtmxml.SelectSingleNode("//@" + CATTR_COMMREF, dtmxmlnsmgr);
            if (commref != null)
            {
                retval = commref.Value;
            }
            return retval;
        }

        #region FDT ChannelSubTopology functions

        /// <summary>
        /// Called, when a new child DTM should be added on this channel.
        /// </summary>
        /// <param name="childsystemTag">Child DTMs systemtag</param>
        /// <returns>true</returns>
        protected override bool HandleIFdtChannelSubTopology_OnAddChild(string childsystemTag)
        {
            bool retval = false;
            Tracer.TraceIn();

			// An empty string means the child has no parameters, and then nothing is done, though
			// true is still returned.
			string newchildparameterstr = ((ModDtmMain)DTMModule).GetChildParameterXml(childsystemTag);

            if (newchildparameterstr != "")
            {
				int slotnumder = ModDtmMain.GetChildSlotNumber(newchildparameterstr);
				string devicename = ModDtmMain.GetChildDeviceName(newchildparameterstr);

                if (devicename != "")
                {
					// A non-null result means a pending insert request supplied the address for
					// this device.
					InsertDtmInfo? info = ((ModDtmMain)this.DTMModule).GetQueryInsertModuleDtmInfo(devicename, 0);
					IStationModuleList modulemanager = ((ModDtmMain)this.DTMModule).Station.QueryFdtInterface<IStationModuleList>();
					if (info != null)
					{
						if (this.IsBackplane)
						{
							if (slotnumder == 0)
							{
								// On a backplane the requested ChannelAddress is one-based while
								// slots are zero-based; for example, ChannelAddress 3 gives slot
								// 2. This happens only when the child has no slot yet.
								slotnumder = info.Value.InsertAddress.ChannelAddress - 1;
								this.SetChildDtmSlotNumber(childsystemTag, slotnumder);
							}
							// Shifts every sibling at this slot or above up by one to open the
							// position; the new child itself is skipped by its tag.
							this.IncreaseSlotNumbersOfFollowingDtms(childsystemTag, slotnumder);
						}
						else
						{
							// Scanning is switched off only when the insert request brought no XML
							// parameters.
							if(string.IsNullOrEmpty(info.Value.XmlParameters))
								((ModDtmMain)this.DTMModule).SetChildParameter(childsystemTag, DTMConsts.CCDS_SCANPARAMETER, DTMConsts.CCDS_SCANPARAMETER_NO_SCAN);
						}
					}
					else
					{
						if (!this.IsBackplane)
						{
							((ModDtmMain)this.DTMModule).SetChildParameter(childsystemTag, DTMConsts.CCDS_SCANPARAMETER, DTMConsts.CCDS_SCANPARAMETER_NO_SCAN);
						}
						// Without a pending request, the insert is recorded in the station module
						// list at the child's current slot before the siblings are shifted.
						var dtminsertinfo = new InsertDtmInfo(new DtmAddress(ChannelName, slotnumder), devicename);
						modulemanager.InsertDtm(dtminsertinfo);
						this.IncreaseSlotNumbersOfFollowingDtms(childsystemTag, slotnumder);
					}

                }
            }

            retval = true;
            Tracer.TraceOut();

            return retval;
        }

		/// <summary>
		/// Every other child on this channel whose slot is greater than or equal to dtmSlotNumber
		/// moves up by one. For example, with siblings at 1, 2 and 3 and an insert at 2, those at 2
		/// and 3 become 3 and 4.
		/// </summary>
		private void IncreaseSlotNumbersOfFollowingDtms(string dtmSystemTag, int dtmSlotNumber)
		{
			var childDtms = new string[]{};
			// The child node path is built as "<SystemTag>/<ChannelName>".
			this.DTMModule.Topology.GetChildNodes(this.DTMModule.SystemTag, this.DTMModule.SystemTag + "/" + this.ChannelName, ref childDtms);
			if (childDtms == null)
			{
				return;
			}
			var dtm = (ModDtmMain)this.DTMModule;
			for (int i = 0; i < childDtms.Length; i++)
			{
				if (dtmSystemTag != childDtms[i])
				{
					var xmlParameter = dtm.GetChildParameterXml(childDtms[i]);
					var slotNumder = ModDtmMain.GetChildSlotNumber(xmlParameter);
					if (slotNumder >= dtmSlotNumber)
					{
						this.SetChildDtmSlotNumber(childDtms[i], slotNumder + 1);
					}
				}
			}
		}

        /// <summary>
        /// Called, when a child should be removed on this channel
        /// </summary>
        /// <param name="childsystemTag">Child DTM which should be removed</param>
        /// <returns>true</returns>
        protected override bool HandleIFdtChannelSubTopology_OnRemoveChild(string childsystemTag)
        {
            bool retval = false;
            Tracer.TraceIn();

            // Get child DTMs XML parameter
			string oldchildxmlstr = ((ModDtmMain)DTMModule).GetChildParameterXml(childsystemTag);

            if (oldchildxmlstr != "")
            {
				string[] childdtms = null;
                int slotnumder = ModDtmMain.GetChildSlotNumber(oldchildxmlstr);
				// A non-null result means the removal was requested for this slot; then the
				// station module list is not updated below.
				DtmAddress? info = ((ModDtmMain)this.DTMModule).GetQueryRemoveModuleDtmInfo(slotnumder);

				DTMModule.Topology.GetChildNodes(DTMModule.SystemTag, DTMModule.SystemTag + "/" + ChannelName, ref childdtms);

				// Only backplane slots are closed up: every child above the removed slot moves
				// down by one. For example, with a removal at 2, slots 3 and 4 become 2 and 3. The
				// removed child itself is not above its own slot, so it is left alone.
				if (childdtms != null && IsBackplane)
				{
					for (int i = 0; i < childdtms.Length; i++)
					{
						int slotofchilddtm = ModDtmMain.GetChildSlotNumber(((ModDtmMain)DTMModule).GetChildParameterXml(childdtms[i]));
						if (slotofchilddtm > slotnumder)
						{
							this.SetChildDtmSlotNumber(childdtms[i], slotofchilddtm - 1);
						}
					}
				}
				IStationModuleList modulemanager = ((ModDtmMain)this.DTMModule).Station.QueryFdtInterface<IStationModuleList>();
				// Without a pending removal request, the station module list is told about the
				// removal directly.
				if (!info.HasValue)
				{
					modulemanager.RemoveDtm(new DtmAddress(ChannelName, slotnumder));
				}
            }

            retval = true;
            Tracer.TraceOut();

            return retval;
        }

        /// <summary>
        /// Called, when a new DTM should be added on the channel.
        /// Return true to allow this operation.
        /// </summary>
        /// <param name="childsystemTag">SystemTag of the child</param>
        /// <returns>true, if the operation can be permited</returns>
        protected override bool HandleIFdtChannelSubTopology_ValidateAddChild(string childsystemTag)
        {
            bool canadd = false;
            Tracer.TraceIn();

            // Read child DTMs XML parameter
            string newchildparameterstr = ((ModDtmMain)DTMModule).GetChildParameterXml(childsystemTag);

            if (newchildparameterstr != "")
            {
                string[] childdtms = null;

				DTMModule.Topology.GetChildNodes(DTMModule.SystemTag, DTMModule.SystemTag + "/" + ChannelName, ref childdtms);

				// The default proposal is the next position after the existing children, or 0 on
				// an empty channel.
				int freeslot;
                if (childdtms == null)
                {
                        freeslot = 0;
                }
                else
                {
                        freeslot = childdtms.Length;
                }

				string devicename = ModDtmMain.GetChildDeviceName(newchildparameterstr);
                if (devicename != "")
                {
					var info = ((ModDtmMain)this.DTMModule).GetQueryInsertModuleDtmInfo(devicename, 0);
					if (info != null)
					{
						canadd = true;
						if (this.IsBackplane)
						{
							// Same one-based to zero-based conversion as in OnAddChild, but only
							// for the backplane.
							freeslot = info.Value.InsertAddress.ChannelAddress - 1;
						}
						else
						{
							freeslot = info.Value.InsertAddress.ChannelAddress;
						}
					}
					else
					{
						var modulemanager = ((ModDtmMain)this.DTMModule).Station.QueryFdtInterface<IStationModuleList>();
						var tmpInsertDtmInfo = new InsertDtmInfo(new DtmAddress(ChannelName, freeslot), devicename);
						// The module list may move the proposed address; the adjusted address is
						// used both for the check and for the slot written.
						var insertInfo = modulemanager.AdjustInsertInfo(tmpInsertDtmInfo);
						freeslot = insertInfo.InsertAddress.ChannelAddress;
						canadd = modulemanager.CanInsertDtm(insertInfo);
					}
					if (canadd)
					{
						// The slot is written to the child during validation, so OnAddChild later
						// reads it from the child's parameters.
						SetChildDtmSlotNumber(childsystemTag, freeslot);
					}
                }

            }
            Tracer.TraceOut();
            return canadd;
        }

        /// <summary>
        /// Called, when a DTM should be removed from channel.
        /// Return true to allow this operation.
        /// </summary>
        /// <param name="childsystemTag">SystemTag of the child</param>
        /// <returns>true, if the operation can be permited</returns>
        protected override bool HandleIFdtChannelSubTopology_ValidateRemoveChild(string childsystemTag)
        {
			bool candelete = false;
            
			Tracer.TraceIn();

            string xmlstr = ((ModDtmMain)DTMModule).GetChildParameterXml(childsystemTag);
			int slotnumder = ModDtmMain.GetChildSlotNumber(xmlstr);
			// A pending removal request for this slot allows the removal without asking the module
			// list.
			var info = ((ModDtmMain)this.DTMModule).GetQueryRemoveModuleDtmInfo(slotnumder);
			if (info != null)
			{
				candelete = true;
			}
			else
			{
				var modulemanager = ((ModDtmMain)this.DTMModule).Station.QueryFdtInterface<IStationModuleList>();
				candelete = modulemanager.CanRemoveDtm(new DtmAddress(ChannelName, slotnumder));
			}
            Tracer.TraceOut();

			return candelete;
        }

        #endregion

        #region IFdtCommunication Members

        /// <summary>
        /// called when the communication being established 
        /// </summary>
        /// <param name="callBack">callback interface</param>
        /// <param name="invokeId">id for this communication instance</param>
        /// <param name="protocolId">protocol GUID</param>
        /// <param name="fieldbusFrame">Fieldbus communication frame</param>
        /// <returns>true if tracnsaction sucessfully finished,false when there was error</returns>
        protected override bool HandleIFdtCommunication_ConnectRequest(IFdtCommunicationEvents callBack, string invokeId, string protocolId, string fieldbusFrame)
        {
          bool retval = false;

          Tracer.TraceIn();

          // Only handle this request in the permitted device states
          if (DTMModule.CurrentState == FDT_STATE.OPEN_PROCESS || 
             DTMModule.CurrentState == FDT_STATE.ONLINE ||
             DTMModule.CurrentState == FDT_STATE.OFFLINE)
          {
             if (IsBackplane)
             {
                 // Backplane channel can't process any communication!
                 retval = false;
             }
             else
             {
                 // The callback is registered before the request is forwarded, so a response that
                 // arrives quickly can find it. It is removed again if forwarding fails.
                 lock (m_ConnectRequestCol.SyncRoot)
                 {
                     // Add object to IFdtCommunicationEvents-hash-list
                     m_ConnectRequestCol.Add(invokeId, callBack);
                 }

                 retval = ((DTMComm)CommModule).CommProxyHandler.ChannelConnectRequest(this, invokeId, protocolId, fieldbusFrame);
                 if (false == retval)
                 {
                     lock (m_ConnectRequestCol.SyncRoot)
                     {
                         m_ConnectRequestCol.Remove(invokeId);
                     }
                 }
             }
          }

          Tracer.TraceOut();

          return retval;
        }

        /// <summary>
        /// called when the communication being closed 
        /// </summary>
        /// <param name="invokeId">id for this communication instance</param>
        /// <param name="fieldbusFrame">Fieldbus communication frame</param>
        /// <returns>true if tracnsaction sucessfully finished,false when there was error</returns>
        protected override bool HandleIFdtCommunication_DisconnectRequest(string invokeId, string fieldbusFrame)
        {
          bool retval = false;

          Tracer.TraceIn();

          // Only handle this request when the device is online
          if (DTMModule.CurrentState == FDT_STATE.ONLINE)
          {
             retval = ((DTMComm)CommModule).CommProxyHandler.ChannelDisconnectRequest(this, invokeId, fieldbusFrame);
          }
          Tracer.TraceOut();

          return retval;
        }


        /// <summary>
        /// called when a transaction or a process down sequence requested
        /// </summary>
        /// <param name="invokeId">id for this communication instance</param>
        /// <param name="fieldbusFrame">Fieldbus communication frame</param>
        /// <returns>true if tracnsaction sucessfully finished,false when there was error</returns>
        protected override bool HandleIFdtCommunication_TransactionRequest(string invokeId, string fieldbusFrame)
        {
          bool retval = false;

          Tracer.TraceIn();
          
          // Only handle this request when the device is online
          if (DTMModule.CurrentState == FDT_STATE.ONLINE)
          {
             retval = ((DTMComm)CommModule).CommProxyHandler.ChannelTransactionRequest(this, invokeId, fieldbusFrame);
          }

          Tracer.TraceOut();

          return retval;
        }

        /// <summary>
        /// Called from child connect request command, when handle of requested connect is ready.
        /// </summary>
        /// <param name="invokeid">Invokation ID</param>
        /// <param name="response">Response string containting the envelope</param>
        internal void OnChannelConnectResponse(string invokeid, string response)
        {
          Tracer.TraceIn();

          IFdtCommunicationEvents callback = null;
          lock (m_ConnectRequestCol.SyncRoot)
          {
             // An unknown invokeId is ignored, and then no response is delivered.
             if (m_ConnectRequestCol.Contains(invokeid))
             {
                callback = m_ConnectRequestCol[invokeid] as IFdtCommunicationEvents;
                m_ConnectRequestCol.Remove(invokeid);
             }
          }

          if (null != callback)
          {
             // store hashtable object with reference for later events
             string commref = GetCommRefFromXml(response);
             // The comm link is added only once per communication reference; later events for that
             // reference are routed through GetCommCallback. The entry in m_ConnectRequestCol is
             // removed once the response arrives.
             if (null == GetCommCallback(commref))
             {
                AddCommLink(commref, new BaseConnectInfo(callback, invokeid, ""));
             }
             callback.OnConnectResponse(invokeid, response);
          }
          Tracer.TraceOut();
        }

        /// <summary>
        /// Called from child disconnect request command, when handle of requested disconnect is ready.
        /// </summary>
        /// <param name="invokeid">Invokation ID</param>
        /// <param name="response">Response string containting the envelope</param>
        internal void OnChannelDisconnectResponse(string invokeid, string response)
        {
            // A response without a communication reference is dropped, because the callback is
            // found only through the reference.
            string commref = GetCommRefFromXml(response);
            if (commref != "")
            {
                IFdtCommunicationEvents callback = this.GetCommCallback(commref);
                if (null != callback)
                {
                    callback.OnDisconnectResponse(invokeid, response);
                }
            }
        }

        /// <summary>
        /// Called from child transaction command, when handle of requested transaction is ready.
        /// </summary>
        /// <param name="invokeid">Invokation ID</param>
        /// <param name="response">Response string containting the envelope</param>
        internal void OnChannelTransactionResponse(string invokeid, string response)
        {
            string commref = GetCommRefFromXml(response);
            if (commref != "")
            {
                IFdtCommunicationEvents callback = this.GetCommCallback(commref);
                if (null != callback)
                {
                    callback.OnTransactionResponse(invokeid, response);
                }
            }
        }
        #endregion
    }
    #endregion
}
