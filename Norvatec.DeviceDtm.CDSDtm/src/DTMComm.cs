#undef NET_FULL_VERSION 
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using Jigfdt.Fdt100;

using CWBaseDefinitions;
using CyleNor;

namespace Norvatec.DeviceDtm.CDSDtm
{
	/// <summary>
	/// This class implements the device communication for the CDS DTM.
	/// </summary>
	[ComVisible(false)]
	public class DTMComm : CWBaseDeviceComm, IDisposable
	{
		private bool m_Disposed;

		public DTMComm() : base(false)//without taskthread
		{
			Configuration.DirectConnect = false;
			SetXMLConverter = new RK512XmlConverter();
		}
		~DTMComm()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			// Cleanup is called only once.
			if (!m_Disposed) 
			{
				if (Dispose(true))
				{
					// Suppress finalization to prevent the garbage collector from 
					// finalizing this object.
					GC.SuppressFinalize(this);
				}			
				m_Disposed = true;
			}
		}

		private bool Dispose(bool disposing) 
		{
			bool ret = false;

			if ( disposing ) // free other managed objects that implement IDisposable only
			{				
				ret = true;
			} 
			return(ret);
		}

		#region Event Handler
		private void AbortAll(bool abortflag, bool stopaction)
		{
			Tracer.TraceIn();

			Tracer.TraceOut();
		}

		private void OnStateChange(FDT_STATE oldState, FDT_STATE newState)
		{
			Tracer.TraceIn();
			switch (newState)
			{
				case FDT_STATE.DISCONNECTED:
					break;
				default:
					break;
			}
			Tracer.TraceOut();
		}
		#endregion

		#region overrides

		/// <summary>
		/// Overriden.
		/// </summary>
		protected override void OnInitialized()
		{
			Tracer.TraceIn();

			// Must call the base class first.
			base.OnInitialized();

			// Subscribe to state changed events to react on state changes.
			// ATTENTION: this event must have been raised with SetState in the DtmDataInterface, otherwise it vanishes in the FieldbusProtocol!!
			DTMModule.Delegates.DelegateStateChanged += new DelegateStateChanged(OnStateChange);

			Tracer.TraceOut();
		}

		/// <summary>
		/// Handler for online DownloadRequest.
		/// Initiates the process data and/or parameter download for all suitable channels.
		/// </summary>
		/// <param name="invokeId">The invoke id of the parameter request. (1 or 2)</param>
		/// <param name="parameterPath">Path of the parameter to be downloaded. Empty string denotes the whole DTM parameter part.</param>
		/// <returns>True, if request accepted, false otherwise</returns>
		protected override bool HandleIDtmOnlineParameter_DownloadRequest(string invokeId
			, string parameterPath)
		{
			bool handled = false;

			Tracer.TraceIn();	

			handled = ((ModDtmMain)DTMModule).DownloadRequest(invokeId);					
			
			Tracer.TraceOut();

			return (handled);
		}

		/// <summary>
		/// Handler for online UploadRequest.
		/// Initiates the process data and/or parameter upload for all suitable channels.
		/// </summary>
		/// <param name="invokeId">The invoke id of the parameter request. (1 or 2)</param>
		/// <param name="parameterPath">Path of the parameter to be uploaded. Empty string denotes the whole DTM parameter part.</param>
		/// <returns>True, if request accepted, false otherwise</returns>
		protected override bool HandleIDtmOnlineParameter_UploadRequest(string invokeId
			, string parameterPath)
		{
			bool handled = false;

			Tracer.TraceIn();	
			
			handled = ((ModDtmMain)DTMModule).UploadRequest(invokeId);			
						
			Tracer.TraceOut();

			return (handled);
		}

		public override void OnTransactionResponse(BaseTransactionInfo TInfo)
		{
			Tracer.TraceIn();
			base.OnTransactionResponse(TInfo);

			((ModDtmMain)DTMModule).OnTransactionResponse((CDSTransactionInfo)TInfo);

			Tracer.TraceOut();
		}

		protected override bool HandleIFdtCommunicationEvent_OnConnectResponse(BaseTransactionInfo TInfo)
		{
			bool handled = false;
			Tracer.TraceIn();

			handled = base.HandleIFdtCommunicationEvent_OnConnectResponse(TInfo);

			if ( handled )
			{
				//success implies a valid fieldbusframe for device info...
				((ModDtmMain)DTMModule).OnConnectResponse(TInfo.FieldbusFrameResponse);
			// a response wrapped into a CommunicationError node would indicate a communication error!

				XmlDocument xmldoc = new XmlDocument();
				xmldoc.XmlResolver = null;
				xmldoc.LoadXml(TInfo.FieldbusFrameResponse);
				XmlNamespaceManager ns = new XmlNamespaceManager(xmldoc.NameTable);
				BaseFunctions.InitializeXMLNSManager(ref ns, xmldoc.DocumentElement, "x");
				XmlElement commError = xmldoc.SelectSingleNode("//x:FDT//fdt:CommunicationError", ns) as XmlElement;
				handled = (commError == null);
			}

			Tracer.TraceOut();				
			return(handled);
		}

		protected override bool HandleIFdtCommunicationEvent_OnDisconnectResponse(bool bSuccess, string response)
		{
			bool handled = false;
			Tracer.TraceIn();

			handled = base.HandleIFdtCommunicationEvent_OnDisconnectResponse(bSuccess, response);

			if ( handled )
			{
				((ModDtmMain)DTMModule).OnDisconnectResponse(response);
			}

			Tracer.TraceOut();

			return(handled);
		}

		// *** Transaction Callbacks ***

		protected override void GetDownloadTransactions(ref TransactionQueue TDownload, ref ITransactionCallback TCallback)
		{
		}

		protected override void GetUploadTransactions(ref TransactionQueue TUpload, ref ITransactionCallback TCallback)
		{
		}

		protected override bool GetValidationTransactions(ref TransactionQueue TValidation, ref ITransactionCallback TCallback)
		{
			bool OK = true;
			return(OK);
		}
		#endregion
	
		#region comm threads business logic
		/// <summary>
		/// Handles the initialization of the communication threads.
		/// </summary>
		internal bool SetCommunication()
		{
			bool ret = false;
			Tracer.TraceIn();

			ret = true;
			Tracer.TraceOut();

			return(ret);
		}

		/// <summary>
		/// Deinitialize the comm threads and output.
		/// Otherwise still referenced asynchronous handlers inside the FieldbusProtocol may cause errors (not yet reset to NULL).
		/// </summary>
		/// <returns></returns>
		internal bool ReleaseCommunication()
		{
			bool ret = false;
			Tracer.TraceIn();

			AbortAll(false, true);

			ret = true;
			Tracer.TraceOut();

			return(ret);
		}


		internal void DoDisconnect(string errormsg)
		{
			Tracer.TraceIn();

			//display error 
			DTMModule.Events.OnErrorMessage(errormsg);		
			//close device+comm
			DoDisconnect();

			Tracer.TraceOut();
		}
		internal void DoDisconnect()
		{
			Tracer.TraceIn();

			DisconnectRequest();

			Tracer.TraceOut();
		}

		#endregion
	}

}
