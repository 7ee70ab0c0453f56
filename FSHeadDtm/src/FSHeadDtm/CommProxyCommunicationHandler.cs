using System;
using System.Collections;
using System.Collections.Generic;

using Jigfdt.Fdt100;
using CyleNor;

using Norvatec.SyteVo.FSRegisterInterface.CommProxyInterface;


namespace FSHeadDtm
{
    /// <summary>
    /// class class that handle the communication with the CommProxy
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CommProxyCommunicationHandler : System.IDisposable, IFdtCommunication, IChannelCommunication
    {
        //DTM communicaiton object.
        private DTMComm m_DTMComm;

        //Tracer
        private CWTracer Tracer;

        bool m_Disposed;

        // call back interface for response generation
        private IFdtCommunicationEvents m_CallBack;
        /// <summary>
        /// used to check if the proxy already receive a transfer request for this instance. It could already removed
        /// </summary>
        private Hashtable m_TransactionInvokeIdCol;
        #region ICHANNELPROXY GENERATED EVENTS
        private event OnConnectRequestDelegate m_OnConnectRequestEvent;
        private event OnDisconnectRequestDelegate m_OnDisconnectRequestEvent;
        private event OnTransactionRequestDelegate m_OnTransactionRequestEvent;

        // transaction requests store. once taken back they will be removed
        Hashtable m_ChannelConnectCol;
        Hashtable m_ChannelDisconnectCol;
        Hashtable m_ChannelTransactionCol;
  
        #endregion


        private string m_ConnectRequestInvokeId = "";
        private string m_DisconnectRequestInvokeId = "";
        #region Constructor Desctructor
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="commmodule"></param>
        public CommProxyCommunicationHandler(DTMComm commmodule)
        {
            m_DTMComm = commmodule;
            Tracer = commmodule.Tracer;
            m_TransactionInvokeIdCol = new Hashtable();

            m_ChannelConnectCol = new Hashtable();
            m_ChannelDisconnectCol = new Hashtable();
            m_ChannelTransactionCol = new Hashtable();
        }

        ~CommProxyCommunicationHandler()
        {
            Dispose(false);
        }
        /// <summary>
        /// dispose
        /// </summary>
        public void Dispose()
        {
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
        ///  dispose
        /// </summary>
        /// <param name="disposing"></param>
        /// <returns></returns>
        private bool Dispose(bool disposing)
        {
            bool ret = false;
            if (disposing)
            {
                ret = true;
            }
            if (ret == true)
            {
                Tracer = null;
                m_DTMComm = null;
                m_CallBack = null;
                m_TransactionInvokeIdCol = null;
                m_ChannelConnectCol = null;
                m_ChannelDisconnectCol = null;
                m_ChannelTransactionCol = null;
            }
            return ret;
        }

        #endregion
        #region ICOMMPROXYSERVICE GENERATED METHOD
        /// <summary>
        /// method that must be able to handle the answer of a connect request
        /// </summary>
        /// <param name="response"></param>
        internal void OnConnectResponse(string xmlresponse)
        {
            Tracer.TraceIn();

            if ((m_CallBack != null) && (m_ConnectRequestInvokeId != ""))
            {
                m_CallBack.OnConnectResponse(m_ConnectRequestInvokeId, xmlresponse);
                m_ConnectRequestInvokeId = "";
            }

            Tracer.TraceOut();
        }

        /// <summary>
        /// method that must be used to signal the end of a connection (error or not)
        /// </summary>
        /// <param name="response"></param>
        internal void OnDisconnectResponse(string xmlresponse)
        {
            Tracer.TraceIn();

            if ((m_CallBack != null) && (m_DisconnectRequestInvokeId != ""))
            {
                m_CallBack.OnDisconnectResponse(m_DisconnectRequestInvokeId, xmlresponse);

                m_DisconnectRequestInvokeId = "";
                m_CallBack = null;

            }

            Tracer.TraceOut();
        }
        /// <summary>
        /// method called to abort a request.
        /// </summary>
        /// <param name="comreference"></param>
        internal void OnAbort(string comreference)
        {
            Tracer.TraceIn();

            if (m_CallBack != null)
            {
                m_CallBack.OnAbort(comreference);

                m_DisconnectRequestInvokeId = "";
                m_ConnectRequestInvokeId = "";
                m_CallBack = null;
            }
            Tracer.TraceOut();
        }

        /// <summary>
        /// method that must be used to report a transaction response
        /// </summary>
        /// <param name="TInfo"></param>
        internal void OnTransactionResponse(BaseTransactionInfo TInfo)
        {
            Tracer.TraceIn();

            if ((m_CallBack != null) && (m_TransactionInvokeIdCol != null))
            {
                bool ret = false;
                
                //first we need to check if the transaction isn't already timedout
                lock(m_TransactionInvokeIdCol.SyncRoot)
                {
                    if (m_TransactionInvokeIdCol.ContainsKey(TInfo.InvokeID))
                    {
                        m_TransactionInvokeIdCol.Remove(TInfo.InvokeID);
                        ret = true;
                    }
                }
                if (ret)//if succefull, then we report it
                {
                    m_CallBack.OnTransactionResponse(TInfo.InvokeID, TInfo.FieldbusFrameResponse);
                }
            }
            Tracer.TraceOut();
        }
        #endregion

        #region ICHANNELCOMMUNICATION GENERATED EVENTS
        
        /// <summary>
        /// Method to call when a dtm send a connect request
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="invokeid"></param>
        /// <param name="request"></param>
        internal bool ChannelConnectRequest(DTMChannel channel, string invokeid, string protocollid, string request)
        {
            bool ret = false;
            Tracer.TraceIn();
            //stores the invoke id in the store
            lock(m_ChannelConnectCol.SyncRoot)
            {
                m_ChannelConnectCol.Add(invokeid, channel);
            }
            //then just deleguate
            ret = m_OnConnectRequestEvent.Invoke(invokeid,protocollid,channel.ChannelName, request);
  
            if (!ret)
            {
                //if we have an error, the request has not been issued, so we can clear it from the store
                lock(m_ChannelConnectCol.SyncRoot)
                {
                    m_ChannelConnectCol.Remove(invokeid);
                }
            }

            Tracer.TraceOut();
            return ret;
        }

        /// <summary>
        /// Method to call when a dtm send a disconnect request
        /// </summary>
        /// <param name="invokeid"></param>
        /// <param name="request"></param>
        /// <returns></returns>
        internal bool ChannelDisconnectRequest(DTMChannel channel, string invokeid, string request)
        {
            bool ret = false;
            Tracer.TraceIn();
            //stores the invoke id in the store
            lock (m_ChannelDisconnectCol.SyncRoot)
            {
                m_ChannelDisconnectCol.Add(invokeid, channel);
            }
            //then just deleguate
            ret = m_OnDisconnectRequestEvent.Invoke(invokeid, request);

            if (!ret)
            {
                //if we have an error, the request has not been issued, so we can clear it from the store
                lock (m_ChannelDisconnectCol.SyncRoot)
                {
                    m_ChannelDisconnectCol.Remove(invokeid);
                }
            }

            Tracer.TraceOut();
            return ret;
        }


        /// <summary>
        /// method to call when a dtm send a transaction
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="invokeid"></param>
        /// <param name="request"></param>
        /// <returns></returns>
        internal bool ChannelTransactionRequest(DTMChannel channel, string invokeid, string request)
        {
            bool ret = false;
            Tracer.TraceIn();
            //stores the invoke id in the store
            lock (m_ChannelTransactionCol.SyncRoot)
            {
                m_ChannelTransactionCol.Add(invokeid, channel);
            }
            //then just deleguate
            ret = m_OnTransactionRequestEvent.Invoke(invokeid, request);

            if (!ret)
            {
                //if we have an error, the request has not been issued, so we can clear it from the store
                lock (m_ChannelTransactionCol.SyncRoot)
                {
                    m_ChannelTransactionCol.Remove(invokeid);
                }
            }

            Tracer.TraceOut();
            return ret;
        }
          #endregion
        #region ICOMMUNICATION GENERATED METHOD

        /// <summary>
        /// not used
        /// </summary>
        /// <param name="fieldbusFrame"></param>
        void IFdtCommunication.Abort(string fieldbusFrame)
        {
            Tracer.TraceIn();
         
            Tracer.TraceOut();
        }

        /// <summary>
        /// only used ofr fieldbus DTm is the fdtcomm must be used in the dtm
        /// </summary>
        /// <param name="callBack"></param>
        /// <param name="invokeId"></param>
        /// <param name="protocolId"></param>
        /// <param name="fieldbusFrame"></param>
        /// <returns></returns>
        bool IFdtCommunication.ConnectRequest(IFdtCommunicationEvents callBack, string invokeId, string protocolId, string fieldbusFrame)
        {
            bool ret = false;
            Tracer.TraceIn();
            //first we check that callback isn't already defined
            if(m_CallBack==null)
            {
                m_CallBack = callBack;
                m_ConnectRequestInvokeId = invokeId;
                // deleguate to the dtmcomm and its service to dispatch this through fdtfieldbus
                ((StationXmlConverter)m_DTMComm.XMLConverter).ConnectRequestXml = fieldbusFrame;
                ret = m_DTMComm.ConnectRequest();
                if (!ret)
                {
                    m_CallBack = null;
                    m_ConnectRequestInvokeId = "";
                }
            }
            Tracer.TraceOut();
            return ret;
        }

        /// <summary>
        /// only used if fieldbus dtm is used, else cdtm must be used
        /// </summary>
        /// <param name="invokeId"></param>
        /// <param name="fieldbusFrame"></param>
        /// <returns></returns>
        bool IFdtCommunication.DisconnectRequest(string invokeId, string fieldbusFrame)
        {
            bool ret = false;
            Tracer.TraceIn();
            //first we check that callback is defined
            if (m_CallBack != null)
            {
              
                
                m_DisconnectRequestInvokeId = invokeId;
                // deleguate to the dtmcomm and its service to dispatch this through fdtfieldbus
                ((StationXmlConverter)m_DTMComm.XMLConverter).DisconnectRequestXml = fieldbusFrame;
                ret = m_DTMComm.DisconnectRequest();
                if (!ret)
                {
                    
                    m_DisconnectRequestInvokeId = "";
                    
                }
            }
            Tracer.TraceOut();
            return ret;
        }

        /// <summary>
        /// not used 
        /// </summary>
        /// <returns></returns>
        string IFdtCommunication.GetSupportedProtocols()
        {
            string ret = "";
            Tracer.TraceIn();

            Tracer.TraceOut();
            return ret;
        }

        /// <summary>
        /// not used
        /// </summary>
        /// <param name="fieldbusFrame"></param>
        /// <returns></returns>
        bool IFdtCommunication.SequenceBegin(string fieldbusFrame)
        {
            bool ret = false;
            Tracer.TraceIn();

            Tracer.TraceOut();
            return ret;
        }

        /// <summary>
        /// not used
        /// </summary>
        /// <param name="fieldbusFrame"></param>
        /// <returns></returns>
        bool IFdtCommunication.SequenceEnd(string fieldbusFrame)
        {
            bool ret = false;
            Tracer.TraceIn();

            Tracer.TraceOut();
            return ret;
        }

        /// <summary>
        /// not used
        /// </summary>
        /// <param name="fieldbusFrame"></param>
        /// <returns></returns>
        bool IFdtCommunication.SequenceStart(string fieldbusFrame)
        {
            bool ret = false;
            Tracer.TraceIn();

            Tracer.TraceOut();
            return ret;
        }

        /// <summary>
        /// begin a transfer of a value. response is asynchronous
        /// </summary>
        /// <param name="invokeId"></param>
        /// <param name="fieldbusFrame"></param>
        /// <returns></returns>
        bool IFdtCommunication.TransactionRequest(string invokeId, string fieldbusFrame)
        {
            bool ret = false;
            Tracer.TraceIn();
            //first we check that callback is defined
            if ((m_CallBack != null) && (m_TransactionInvokeIdCol!=null))
            {
                BaseTransactionInfo TInfo = new BaseTransactionInfo(invokeId, fieldbusFrame);

                // add the transaction in the stored list because the user can abort it in its thread. we need to check if 
                // it hasn't already been done
                lock (m_TransactionInvokeIdCol.SyncRoot)
                {
                    m_TransactionInvokeIdCol.Add(invokeId, invokeId);
                }

                // deleguate to the dtmcomm and its service to dispatch this through fdtfieldbus
                ret = m_DTMComm.TransactionRequest(TInfo);
                if (!ret)
                {
                    lock (m_TransactionInvokeIdCol.SyncRoot)
                    {
                        m_TransactionInvokeIdCol.Remove(invokeId);
                    }

                }
            }
            Tracer.TraceOut();
            return ret;
        }

        /// <summary>
        /// Method that a device can call to return its connect response. Invoke ID must be used
        /// to verify
        /// </summary>
        /// <param name="invokeId"></param>
        /// <param name="xmlResponse"></param>
        void IChannelCommunication.ConnectResponse(string invokeId, string xmlResponse)
        {
            Tracer.TraceIn();
            DTMChannel channel = null;
            lock (m_ChannelConnectCol.SyncRoot)
            {
                if (m_ChannelConnectCol.Contains(invokeId))
                {
                    channel = m_ChannelConnectCol[invokeId] as DTMChannel;
                    m_ChannelConnectCol.Remove(invokeId);
                }
            }
            if (channel != null)
            {
                channel.OnChannelConnectResponse(invokeId, xmlResponse);
            }
            Tracer.TraceOut();
        }

        /// <summary>
        /// Method that the  device can call to return its disconnect response. Invoke ID must be used
        /// to verify
        /// </summary>
        /// <param name="invokeId"></param>
        /// <param name="xmlResponse"></param>
        void IChannelCommunication.DisconnectResponse(string invokeId, string xmlResponse)
        {
            Tracer.TraceIn();
            DTMChannel channel = null;
            lock (m_ChannelDisconnectCol.SyncRoot)
            {
                if (m_ChannelDisconnectCol.Contains(invokeId))
                {
                    channel = m_ChannelDisconnectCol[invokeId] as DTMChannel;
                    m_ChannelDisconnectCol.Remove(invokeId);
                }
            }
            if (channel != null)
            {
                channel.OnChannelDisconnectResponse(invokeId, xmlResponse);
            }
            Tracer.TraceOut();
        }

        /// <summary>
        /// event deeclaration
        /// </summary>
        event OnConnectRequestDelegate IChannelCommunication.OnConnectRequest
        {
            add { m_OnConnectRequestEvent += value; }
            remove { m_OnConnectRequestEvent -= value; }
        }
        event OnDisconnectRequestDelegate IChannelCommunication.OnDisconnectRequest
        {
            add { m_OnDisconnectRequestEvent += value; }
            remove { m_OnDisconnectRequestEvent -= value; }
        }
        event OnTransactionRequestDelegate IChannelCommunication.OnTransactionRequest
        {
            add { m_OnTransactionRequestEvent += value; }
            remove { m_OnTransactionRequestEvent -= value; }
        }
        
        /// <summary>
        /// Method that the  device can call to return its transaction response. Invoke ID must be used
        /// to verify
        /// </summary>
        /// <param name="invokeId"></param>
        /// <param name="xmlResponse"></param>
        void IChannelCommunication.TransactionResponse(string invokeId, string xmlResponse)
        {
            Tracer.TraceIn();
            DTMChannel channel = null;
            lock (m_ChannelTransactionCol.SyncRoot)
            {
                if (m_ChannelTransactionCol.Contains(invokeId))
                {
                    channel = m_ChannelTransactionCol[invokeId] as DTMChannel;
                    m_ChannelTransactionCol.Remove(invokeId);
                }
            }
            if (channel != null)
            {
                channel.OnChannelTransactionResponse(invokeId, xmlResponse);
            }
            Tracer.TraceOut();

        }

        #endregion


    }
}
