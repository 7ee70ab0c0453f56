using System;
using System.Xml;
using CyleNor;
using SolsaTra.V1.Station.Fdt;
using SolsaTra.V1.Station.Fdt.ModuleList;
using CWBaseDefinitions;
using Jigfdt.Fdt100;
using System.Collections.Generic;

namespace FSHeadDtm
{
    /// <summary>
    /// DTM communication channel class.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DTMChannel : CWChannel, System.IDisposable
    {
        //Dispose member Flag
        private bool m_Disposed;

        //keep track of the channel. 
        private readonly bool m_IsBackplane;

        /// <summary>
        /// Get a boolean that indicates whether the current channel is a backplane channel or not.
        /// </summary>
        public bool IsBackplane
        {
            get { return m_IsBackplane; }
        }

        //keeps the caller interface instance
        private System.Collections.Hashtable m_ConnectRequestCol = null;

        const string CATTR_COMMREF = "communicationReference";

        /// <summary>
        /// functoin to calculate the commref from the xmlstring
        /// </summary>
        /// <param name="xmlstream"></param>
        /// <returns></returns>
        private static string GetCommRefFromXml(string xmlstream)
        {
            string ret = "";
            XmlDocument xmldoc = new XmlDocument();

            xmldoc.LoadXml(xmlstream);
            XmlNamespaceManager xmlNsMgrFieldbus = new XmlNamespaceManager(xmldoc.NameTable);
            BaseFunctions.InitializeXMLNSManager(ref xmlNsMgrFieldbus, xmldoc.DocumentElement, "x");

            XmlNode attr = xmldoc.SelectSingleNode("//@"+CATTR_COMMREF, xmlNsMgrFieldbus);
            if (attr != null)
            {
                ret = attr.Value;
            }
            return ret;
        }

        /// <summary>
        /// Constructor of the DTM Communication channel class. 
        /// </summary>
        /// <param name="ChannelName">Name of the IDTMCommunicationChannel instance.</param>
        /// <param name="DTMModule">Device DTM object that uses the IDTMCommunicationChannel implementation.</param>
        /// <param name="CommunicationModule">Communication N-ROOT object that is being utilized.</param>
        /// <param name="BOModule">Business Object that is being utilized.</param>
        /// <param name="isbackplane">channel cdtm to fdt head dtm: used to distinct backplane channel from others</param>
        /// <param name="channelcommcategories">protocol categories supported by the channel.</param>
        public DTMChannel(System.String ChannelName,
            CWBaseDTM DTMModule,
            CWBaseComm CommunicationModule,
            CWBaseBusinessObject BOModule, 
            bool isbackplane, 
            string[] channelcommcategories)
			: base(ChannelName,DTMModule, CommunicationModule, BOModule, false,channelcommcategories)
		{
            m_ConnectRequestCol = new System.Collections.Hashtable();
            //keep track of channel type.
            m_IsBackplane = isbackplane;
            SetXMLConverter = new StationXmlConverter();
		}

        /// <summary>
        /// destructor
        /// </summary>
        ~DTMChannel()
        {
            try
            {
                Dispose(false);
            }
            catch
            {
            }
        }

        private ModDtmMain OwnerDtmModule
        {
            get
            {
                return (ModDtmMain)this.DTMModule;
            }
        }
        #region IDispose implementaion method
        /// <summary>
        /// Method that allows explicit call of the unmanaged code disposal and the Destructor of the instance
        /// </summary>
        public void Dispose()
        {
            if (!m_Disposed)
            {
                //deleguate to overloaded dispmose
                if (Dispose(true))
                {
                    // clear the finalize reference for garbage collection
                    System.GC.SuppressFinalize(this);
                }
                m_Disposed = true;
            }
        } //end sub Dispose

       
        /// <summary>
        /// Method called by the Dispose() or by the Destructor to release unmanaged code resources held by the instance.
        /// </summary>
        /// <param name="disposing">Boolean indicator of the origin of the disposal call.  True if the call is made by the Dispose() method. False if the call is made by the Destructor.</param>
        /// <returns>Boolean value indicating success or failure of the function</returns>
        private bool Dispose(bool disposing)
		{
            if (disposing)
            {
                m_ConnectRequestCol.Clear();
                m_ConnectRequestCol = null;
                return true;
            }
            else
            {
                m_ConnectRequestCol = null;
                return true;
            }
		} //end sub Dispose
		#endregion
		#region IDTMComm methods

        #region ICOMMUNICATIONCHANNEL implentation
       /// <summary>
       /// function call when an channel cdtm wants to insert a new device in the topology.
       /// </summary>
       /// <param name="childsystemTag"></param>
       /// <returns></returns>
        protected  override bool HandleIFdtChannelSubTopology_OnAddChild(string childsystemTag)
        {
            return OwnerDtmModule.InitializeNewChildDtm(this, childsystemTag);
        }

        /// <summary>
        /// function called when a channel cdtm wants to remove the specified child
        /// </summary>
        /// <param name="childsystemTag"></param>
        /// <returns></returns>
        protected override bool HandleIFdtChannelSubTopology_OnRemoveChild(string childsystemTag)
        {
            return OwnerDtmModule.RemoveChildDtm(this, childsystemTag);
        }

        /// <summary>
        /// function called when the add method is called and need to be validated by dtm. The method is called after  whenBeginNewChildTopology but can
        /// possibly be called more than once. Should return false if the child can't be created because
        /// something is wrong (no id, conflicting slot, etc). no message should be  thrown by the code
        /// 
        /// </summary>
        /// <param name="childsystemTag"></param>
        /// <returns></returns>
        protected  override bool HandleIFdtChannelSubTopology_ValidateAddChild(string childsystemTag)
        {
            bool ret = false;
            Tracer.TraceIn();

            //first retrieve device component from the topology to know its device name and channel address
            FdtParameterXml xml = FdtParameterXml.Load(OwnerDtmModule.Topology, childsystemTag);

            if (!xml.IsEmpty)
            {
                //second, look if a PSS device is configured in the channel cdtm branche
                string[] childarray = new string[0];
                DTMModule.Topology.GetChildNodes(DTMModule.SystemTag, DTMModule.SystemTag + "/" + ChannelName, ref childarray);
                Int32 validatedaddress = 0;
                //other device are present
                if (childarray != null && IsBackplane)
                {
                    validatedaddress = childarray.Length;//0 is the head device in the table
                }

                //device id must not be null
                if (xml.DeviceName != "")
                {
                    InsertDtmInfo? queryinfo = OwnerDtmModule.GetQueryInsertModuleDtmInfo(xml.DeviceName, 0);
                    if (queryinfo.HasValue == true)
                    {
                        ret = true;
                        if (IsBackplane)
                        {
                            validatedaddress = queryinfo.Value.InsertAddress.ChannelAddress - 1;
                        }
                        else
                        {
                            validatedaddress = queryinfo.Value.InsertAddress.ChannelAddress;
                        }

                    }
                    else
                    {
                        IStationModuleList list = OwnerDtmModule.Station.QueryFdtInterface<IStationModuleList>();
                        //then we need to check if the slot specified is coherent with other devices already configured
                        InsertDtmInfo info = new InsertDtmInfo(new DtmAddress(ChannelName, validatedaddress), xml.DeviceName);
                        InsertDtmInfo newinfo = list.AdjustInsertInfo(info);
                        validatedaddress = newinfo.InsertAddress.ChannelAddress;
                        ret = list.CanInsertDtm(newinfo);

                    }
                    if (ret)
                    {
                        //if all is ok, update the tag with the valid address calculated
                        xml.SlotNumber = validatedaddress;
                        xml.UpdateDtm(OwnerDtmModule.Topology, childsystemTag);
                    }
                }
            }
            Tracer.TraceOut();
            return ret;
        }

        /// <summary>
        /// retrieve the device in the topology of the head dtm and check if we can remove it
        /// </summary>
        /// <param name="childsystemTag"></param>
        /// <returns></returns>
        protected  override bool HandleIFdtChannelSubTopology_ValidateRemoveChild(string childsystemTag)
        {
            bool ret = false;
            Tracer.TraceIn();

            FdtParameterXml xml = FdtParameterXml.Load(OwnerDtmModule.Topology, childsystemTag);
            if (this.OwnerDtmModule.GetQueryRemoveModuleDtmInfo(xml.SlotNumber).HasValue == true)
            {
                ret = true;
            }
            else
            {
                IStationModuleList list = OwnerDtmModule.Station.QueryFdtInterface<IStationModuleList>();
                ret = list.CanRemoveDtm(new DtmAddress(ChannelName, xml.SlotNumber));
            }
            Tracer.TraceOut();
            return ret;
        }

        /// <summary>
        /// only for fieldbus dtm: we pass the request throught the interface
        /// </summary>
        /// <param name="callBack"></param>
        /// <param name="invokeId"></param>
        /// <param name="protocolId"></param>
        /// <param name="fieldbusFrame"></param>
        /// <returns></returns>
        protected  override bool HandleIFdtCommunication_ConnectRequest(Jigfdt.Fdt100.IFdtCommunicationEvents callBack, string invokeId, string protocolId, string fieldbusFrame)
        {
            bool ret = false;
         
            Tracer.TraceIn();
            //a connect request should not be issued if DTM is not configured or online
            if (this.DTMModule.CurrentState == FDT_STATE.FDT_STATE_Configured
                || this.DTMModule.CurrentState == FDT_STATE.FDT_STATE_Online
                || this.DTMModule.CurrentState == FDT_STATE.FDT_STATE_CommunicationSet)
            {
                if (IsBackplane)
                {
                    //not supported on backplane
                    ret = false;
                }
                else
                {
                    lock (m_ConnectRequestCol.SyncRoot)
                    {
                        m_ConnectRequestCol.Add(invokeId, callBack);
                    }
                    ret = ((DTMComm)this.CommModule).CommProxyHandler.ChannelConnectRequest(this, invokeId, protocolId, fieldbusFrame);
                    if (!ret)
                    {
                        lock (m_ConnectRequestCol.SyncRoot)
                        {
                            m_ConnectRequestCol.Remove(invokeId);
                        }

                    }
                }
            }
            Tracer.TraceOut();
            return ret;
        }

        /// <summary>
        /// only for fieldbus dtm: we pass the request throught the interface
        /// </summary>
        /// <param name="invokeId"></param>
        /// <param name="fieldbusFrame"></param>
        /// <returns></returns>
        protected  override bool HandleIFdtCommunication_DisconnectRequest(string invokeId, string fieldbusFrame)
        {
            bool ret = false;

            Tracer.TraceIn();
            if (this.DTMModule.CurrentState == FDT_STATE.FDT_STATE_Online)
            {
                ret = ((DTMComm)this.CommModule).CommProxyHandler.ChannelDisconnectRequest(this, invokeId, fieldbusFrame);
            }

            Tracer.TraceOut();
            return ret;
        }

        /// <summary>
        /// only for fieldbus dtm: we pass the request throught the interface
        /// </summary>
        /// <param name="invokeId"></param>
        /// <param name="fieldbusFrame"></param>
        /// <returns></returns>
        protected  override bool HandleIFdtCommunication_TransactionRequest(string invokeId, string fieldbusFrame)
        {
            bool ret = false;

            Tracer.TraceIn();
            if (this.DTMModule.CurrentState == FDT_STATE.FDT_STATE_Online)
            {
                ret = ((DTMComm)this.CommModule).CommProxyHandler.ChannelTransactionRequest(this, invokeId, fieldbusFrame);
            }
            Tracer.TraceOut();
            return ret;
        }
        #endregion

        /// <summary>
        /// Method call internaly for saving the ConnectRequests sent by the channel to the Comm for retrieval
        /// </summary>
        /// <param name="invokeid"></param>
        /// <param name="response"></param>
        internal void OnChannelConnectResponse(string invokeid, string response)
        {
            Tracer.TraceIn();
            //try to retrieve the communication reference for meadtm channel cdtm mapping
            IFdtCommunicationEvents cb = null;
            string commref;
            lock (m_ConnectRequestCol.SyncRoot)
            {
                if (m_ConnectRequestCol.Contains(invokeid))
                {
                    cb = m_ConnectRequestCol[invokeid] as IFdtCommunicationEvents;
                    m_ConnectRequestCol.Remove(invokeid);
                }
            }
            if (cb != null)
            {
                commref = DTMChannel.GetCommRefFromXml(response);
                //we add the connect info here for future use by other interfaces (communication proxy) 
                if (this.GetCommCallback(commref) == null)
                {
                    this.AddCommLink(commref, new BaseConnectInfo(cb,invokeid,""));
                }
                cb.OnConnectResponse(invokeid, response);
            }
            Tracer.TraceOut();
        }

        /// <summary>
        /// triggered by the channel cdtm to the head dtm when a disconnect is realized.
        /// connect/disconnect isn't synchronous (disconnect didn't need to be called after connect callback, and should be in the same thread
        /// ), then we need a way to retrieve it at some point. Else we won't find the callback to call for a disconnect as we need to have en instance of the communication channel
        /// </summary>
        /// <param name="invokeid"></param>
        /// <param name="response"></param>
        internal void OnChannelDisconnectResponse(string invokeid, string response)
        {
            //retrieve the communication reference from the response to know which channel is it.
            string commref = DTMChannel.GetCommRefFromXml(response);
            if (commref != "")
            {
                //retrieve the communication reference channel
                IFdtCommunicationEvents cb = this.GetCommCallback(commref);
                if (cb != null)
                {
                    //passt the response to this communication channel callback
                    cb.OnDisconnectResponse(invokeid, response);
                }
            }
        }

        /// <summary>
        /// triggered by the channel cdtm to the head dtm when a transaction is realized
        /// </summary>
        /// <param name="invokeid"></param>
        /// <param name="response"></param>
        internal void OnChannelTransactionResponse(string invokeid, string response)
        {
            //retrieve the communication reference from the response to know which channel is it.
            string commref = DTMChannel.GetCommRefFromXml(response);
            if (commref != "")
            {
                //retrieve the communication reference channel
                IFdtCommunicationEvents cb = this.GetCommCallback(commref);
                if (cb != null)
                {
                    //passe the response to this communication channel callback
                    cb.OnTransactionResponse(invokeid, response);
                }
            }
        }
		#endregion
	}
}
