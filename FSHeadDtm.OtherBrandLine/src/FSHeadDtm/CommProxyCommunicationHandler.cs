/*
 * Bridges two directions of communication. As the FDT communication interface it passes connect,
 * disconnect and transaction requests into DTMComm and returns responses through the stored
 * callback. As the channel communication interface it raises DTMChannel requests as events and
 * routes each response back to the channel passed with its request. Pending requests are tracked
 * by invoke id in Hashtables locked on their SyncRoot, and each id is removed when its response
 * arrives or its request fails. Only one callback is held at a time; it is set on connect and
 * cleared on a failed connect, a disconnect response or an abort.
 */
using System;
using System.Collections;
using CyleNor;
using Jigfdt.Fdt100;
using Norvatec.SyteVo.FSRegisterInterface.CommProxyInterface;

namespace FSHeadDtm
{
	/// <exclude/>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CommProxyCommunicationHandler : IDisposable, Jigfdt.Fdt100.IFdtCommunication, Norvatec.SyteVo.FSRegisterInterface.CommProxyInterface.IChannelCommunication
	{
		#region Private members
		/// <summary>
		/// Set by Dispose so that a second call does nothing.
		/// </summary>
		private bool m_Disposed = false;
		private CWTracer Tracer = null;

		/// <summary>
		/// ConnectRequest and DisconnectRequest cast its XMLConverter to StationXmlConverter to
		/// hand over the fieldbus frame.
		/// </summary>
		private DTMComm m_DTMComm = null;

		/// <summary>
		/// Callback for the current connection; null means none is open or pending, and
		/// ConnectRequest only accepts a new one while it is null.
		/// </summary>
		private Jigfdt.Fdt100.IFdtCommunicationEvents m_CallBack = null;
		/// <summary>
		/// Used as a set of outstanding FDT transaction invoke ids, with key and value both the id;
		/// a response whose id is missing is not forwarded.
		/// </summary>
		private Hashtable m_TransactionInvokeIdCol = null;
		/// <summary>
		/// An empty string means no connect is pending.
		/// </summary>
		private string m_ConnectRequestInvokeId = "";
		private string m_DisconnectRequestInvokeId = "";

		// communication proxy events
		private OnConnectRequestDelegate m_OnConnectRequestEvent = null;
		private OnDisconnectRequestDelegate m_OnDisconnectRequestEvent = null;
		private OnTransactionRequestDelegate m_OnTransactionRequestEvent = null;

		/// <summary>
		/// Each maps a pending invoke id to the DTMChannel that made the request, so the matching
		/// response goes back to that channel.
		/// </summary>
		private Hashtable m_ChannelConnectCol = null;
		private Hashtable m_ChannelDisconnectCol = null;
		private Hashtable m_ChannelTransactionCol = null;
		
		#endregion

		#region Constructor
		public CommProxyCommunicationHandler(DTMComm commmodule)
		{
			m_DTMComm = commmodule;
			Tracer = commmodule.Tracer;
			m_TransactionInvokeIdCol = new Hashtable();
			m_ChannelConnectCol = new Hashtable();
			m_ChannelDisconnectCol = new Hashtable();
			m_ChannelTransactionCol = new Hashtable();
		}

		/// <summary>
		/// Dispose(false) releases nothing and returns false.
		/// </summary>
		~CommProxyCommunicationHandler()
		{
			Dispose(false); 
		}
		#endregion

		#region Dispose
		public void Dispose() 
		{
			if(!m_Disposed)
			{
				// SuppressFinalize runs only when Dispose(true) reports that all was released,
				// which it does whenever disposing is true.
				if(Dispose(true)) 
				{
					GC.SuppressFinalize(this); 
				}
				m_Disposed = true;
			}
		}

		private bool Dispose(bool disposing) 
		{ 
			bool alldisposed = false;
			if(disposing) 
			{ 
				// release all disposable open resources 
				alldisposed = true; 
			}

			if(alldisposed)
			{
				// release all references
				Tracer = null;
				m_DTMComm = null;
				m_CallBack = null;
				m_TransactionInvokeIdCol = null;

				m_ChannelConnectCol = null;
				m_ChannelDisconnectCol = null;
				m_ChannelTransactionCol = null;
			}
			return alldisposed;
		}
		#endregion

		#region internal methods
		/// <summary>
		/// Handles the connect response as response of an connect request.
		/// </summary>
		/// <param name="xmlresponse">Response of a connect request.</param>
		internal void OnConnectResponse(string xmlresponse)
		{
			this.Tracer.TraceIn();
			// The id is cleared after forwarding, so a repeated connect response is not passed on;
			// the callback stays for the connection.
			if(this.m_CallBack != null && this.m_ConnectRequestInvokeId != "")
			{
				this.m_CallBack.OnConnectResponse(this.m_ConnectRequestInvokeId, xmlresponse);
				this.m_ConnectRequestInvokeId = "";
			}
			this.Tracer.TraceOut();
		}
		
		/// <summary>
		/// Handles the disconnect response as response of an disconnect request.
		/// </summary>
		/// <param name="xmlresponse">Response of a disconnect request.</param>
		internal void OnDisconnectResponse(string xmlresponse)
		{
			this.Tracer.TraceIn();
			// The callback is cleared as well, which ends the connection and lets ConnectRequest
			// accept a new one.
			if( this.m_CallBack != null && this.m_DisconnectRequestInvokeId != "")
			{
				this.m_CallBack.OnDisconnectResponse(this.m_DisconnectRequestInvokeId, xmlresponse);
				this.m_DisconnectRequestInvokeId = "";
				this.m_CallBack = null;
			}
			this.Tracer.TraceOut();
		}

		internal void OnAbort(string comreference)
		{
			this.Tracer.TraceIn();
			// An abort clears both pending ids and the callback, whatever was in progress.
			if(this.m_CallBack != null)
			{
				this.m_CallBack.OnAbort(comreference);
				this.m_DisconnectRequestInvokeId = "";
				this.m_ConnectRequestInvokeId = "";
				this.m_CallBack = null;
			}
			this.Tracer.TraceOut();
		}

		internal void OnTransactionResponse(BaseTransactionInfo TInfo)
		{
			this.Tracer.TraceIn();
			if (m_CallBack != null && m_TransactionInvokeIdCol != null)
			{
				bool isInTransactionArray = false;
				// The id is checked and removed in one locked step, so of two responses with the
				// same id only one is forwarded; the callback itself runs outside the lock.
				lock (m_TransactionInvokeIdCol.SyncRoot)
				{
					if(m_TransactionInvokeIdCol.ContainsKey(TInfo.InvokeID))
					{
						m_TransactionInvokeIdCol.Remove(TInfo.InvokeID);
						isInTransactionArray = true;
					}
				}
				if(isInTransactionArray)
				{
					m_CallBack.OnTransactionResponse(TInfo.InvokeID, TInfo.FieldbusFrameResponse);
				}
			}
			this.Tracer.TraceOut();
		}
		#endregion


		/// <summary>
		/// The channel is stored under the invoke id before OnConnectRequest is raised, so a
		/// response arriving before the event returns can find it; a false result removes the entry
		/// again. Hashtable.Add throws ArgumentException if the id is already pending.
		/// </summary>
		internal bool ChannelConnectRequest(DTMChannel channel, string invokeid, string protocollid, string request)
		{
			bool isok = false;
			Tracer.TraceIn();
			lock (m_ChannelConnectCol.SyncRoot)
			{
				m_ChannelConnectCol.Add(invokeid, channel);
			}
			// With more than one handler subscribed, the result is the value returned by the last
			// one.
			isok = m_OnConnectRequestEvent(invokeid, protocollid, channel.ChannelName, request);
			if (!isok)
			{
				lock (m_ChannelConnectCol.SyncRoot)
				{
					m_ChannelConnectCol.Remove(invokeid);
				}
			}
			Tracer.TraceOut();
			return isok;
		}

		/// <summary>
		/// Same pattern as ChannelConnectRequest, but the event gets neither protocol id nor
		/// channel name.
		/// </summary>
		internal bool ChannelDisconnectRequest(DTMChannel channel, string invokeid, string request)
		{
			bool isok = false;
			Tracer.TraceIn();
			lock (m_ChannelDisconnectCol.SyncRoot)
			{
				m_ChannelDisconnectCol.Add(invokeid, channel);
			}
			isok = m_OnDisconnectRequestEvent(invokeid, request);
			if (!isok)
			{
				lock (m_ChannelDisconnectCol.SyncRoot)
				{
					m_ChannelDisconnectCol.Remove(invokeid);
				}
			}
			Tracer.TraceOut();
			return isok;
		}

		/// <summary>
		/// Same pattern as ChannelConnectRequest, for transactions.
		/// </summary>
		internal bool ChannelTransactionRequest(DTMChannel channel, string invokeid, string request)
		{
			bool isok = false;
			Tracer.TraceIn();
			lock (m_ChannelTransactionCol.SyncRoot)
			{
				m_ChannelTransactionCol.Add(invokeid, channel);
			}
			isok = m_OnTransactionRequestEvent(invokeid, request);
			if (!isok)
			{
				lock (m_ChannelTransactionCol.SyncRoot)
				{
					m_ChannelTransactionCol.Remove(invokeid);
				}
			}
			Tracer.TraceOut();
			return isok;
		}


		#region IFdtCommunication Member
		/// <summary>
		/// Only traces; nothing is sent and no state changes.
		/// </summary>
		void IFdtCommunication.Abort(string fieldbusFrame) 
		{
			this.Tracer.TraceIn();
			this.Tracer.TraceOut();
		}

		bool IFdtCommunication.ConnectRequest( IFdtCommunicationEvents callBack, string invokeId, string protocolId, string fieldbusFrame) 
		{
			bool isok = false;
			this.Tracer.TraceIn();
			// A second connect while a callback is held returns false and leaves the pending one
			// untouched.
			if(this.m_CallBack == null )
			{
				this.m_CallBack = callBack;
				this.m_ConnectRequestInvokeId = invokeId;

				((StationXmlConverter)m_DTMComm.XMLConverter).ConnectRequestXml = fieldbusFrame;
				// DTMComm.ConnectRequest takes no arguments, so the frame is handed over through
				// the converter property just above.
				isok = m_DTMComm.ConnectRequest();
					
				// On failure the state is reset, so a later ConnectRequest can be accepted.
				if(!isok)
				{
					m_CallBack = null;
					m_ConnectRequestInvokeId = "";					
				}
			}
			this.Tracer.TraceOut();
			return isok;
		}

		bool IFdtCommunication.DisconnectRequest(string invokeId, string fieldbusFrame) 
		{
			bool isok = false;
			this.Tracer.TraceIn();

			// The callback is kept here and only cleared by OnDisconnectResponse or OnAbort.
			if(this.m_CallBack != null)
			{
				this.m_DisconnectRequestInvokeId = invokeId;

				((StationXmlConverter)m_DTMComm.XMLConverter).DisconnectRequestXml = fieldbusFrame;
				isok = m_DTMComm.DisconnectRequest();
				if(!isok)
				{
					m_DisconnectRequestInvokeId = "";
				}
			}

			this.Tracer.TraceOut();
			return isok;
		}

		/// <summary>
		/// Returns an empty string; the Sequence methods below likewise only trace and return
		/// false.
		/// </summary>
		string IFdtCommunication.GetSupportedProtocols() 
		{
			string result = "";
			this.Tracer.TraceIn();
			this.Tracer.TraceOut();
			return result;
		}

		bool IFdtCommunication.SequenceBegin(string fieldbusFrame) 
		{
			bool retValue = false;
			this.Tracer.TraceIn();
			this.Tracer.TraceOut();
			return retValue;
		}

		bool IFdtCommunication.SequenceEnd(string fieldbusFrame) 
		{
			bool retValue = false;
			this.Tracer.TraceIn();
			this.Tracer.TraceOut();
			return retValue;
		}

		bool IFdtCommunication.SequenceStart(string fieldbusFrame) 
		{
			bool retValue = false;
			this.Tracer.TraceIn();
			this.Tracer.TraceOut();
			return retValue;
		}

		bool IFdtCommunication.TransactionRequest(string invokeId, string fieldbusFrame) 
		{
			bool isok = false;
			this.Tracer.TraceIn();
			// Without a connection callback the transaction is refused with false.
			if (m_CallBack != null && m_TransactionInvokeIdCol != null)
			{
				BaseTransactionInfo TInfo = new BaseTransactionInfo(invokeId, fieldbusFrame);
				lock (m_TransactionInvokeIdCol.SyncRoot)
				{
					// The id is registered before the request goes out, so OnTransactionResponse
					// can match a response that arrives before TransactionRequest returns; a
					// duplicate pending id makes Add throw.
					m_TransactionInvokeIdCol.Add(invokeId, invokeId);
				}
				isok = m_DTMComm.TransactionRequest(TInfo);
				if (!isok)
				{
					lock (m_TransactionInvokeIdCol.SyncRoot)
					{
						m_TransactionInvokeIdCol.Remove(invokeId);
					}
				}
			}
			this.Tracer.TraceOut();
			return isok;
		}

		#endregion


		#region IChannelCommunication Members

		/// <summary>
		/// The channel is looked up and removed under the lock, then called outside it; a response
		/// for an unknown or already handled id is ignored.
		/// </summary>
		void IChannelCommunication.ConnectResponse(string invokeId, string xmlResponse)
		{
			this.Tracer.TraceIn();
			DTMChannel selectedchannel = null;
			lock (m_ChannelConnectCol.SyncRoot)
			{
				if (m_ChannelConnectCol.Contains(invokeId))
				{
					selectedchannel = m_ChannelConnectCol[invokeId] as DTMChannel;
					m_ChannelConnectCol.Remove(invokeId);
				}
			}
			if (selectedchannel != null)
			{
				selectedchannel.OnChannelConnectResponse(invokeId, xmlResponse);
			}
			this.Tracer.TraceOut();
		}

		void IChannelCommunication.DisconnectResponse(string invokeId, string xmlResponse)
		{
			this.Tracer.TraceIn();
			DTMChannel selectedchannel = null;
			lock (m_ChannelDisconnectCol.SyncRoot)
			{
				if (m_ChannelDisconnectCol.Contains(invokeId))
				{
					selectedchannel = m_ChannelDisconnectCol[invokeId] as DTMChannel;
					m_ChannelDisconnectCol.Remove(invokeId);
				}
			}
			if (selectedchannel != null)
			{
				selectedchannel.OnChannelDisconnectResponse(invokeId, xmlResponse);
			}
			this.Tracer.TraceOut();
		}

		/// <summary>
		/// The handlers are kept in the private delegate fields, which the Channel request methods
		/// invoke directly.
		/// </summary>
		event OnConnectRequestDelegate IChannelCommunication.OnConnectRequest
		{
			add
			{
				m_OnConnectRequestEvent += value;
			}
			remove
			{
				m_OnConnectRequestEvent -= value;
			}
		}

		event OnDisconnectRequestDelegate IChannelCommunication.OnDisconnectRequest
		{
			add
			{
				m_OnDisconnectRequestEvent += value;
			}
			remove
			{
				m_OnDisconnectRequestEvent -= value;
			}
		}

		event OnTransactionRequestDelegate IChannelCommunication.OnTransactionRequest
		{
			add
			{
				m_OnTransactionRequestEvent += value;
			}
			remove
			{
				m_OnTransactionRequestEvent -= value;
			}
		}

		/// <summary>
		/// Same lookup and removal as ConnectResponse, for transaction responses.
		/// </summary>
		void IChannelCommunication.TransactionResponse(string invokeId, string xmlResponse)
		{
			this.Tracer.TraceIn();
			DTMChannel selectedchannel = null;
			lock (m_ChannelTransactionCol.SyncRoot)
			{
				if (m_ChannelTransactionCol.Contains(invokeId))
				{
					selectedchannel = m_ChannelTransactionCol[invokeId] as DTMChannel;
					m_ChannelTransactionCol.Remove(invokeId);
				}
			}
			if (selectedchannel != null)
			{
				selectedchannel.OnChannelTransactionResponse(invokeId, xmlResponse);
			}
			this.Tracer.TraceOut();
		}

		#endregion
	}
}
