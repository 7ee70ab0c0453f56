using System;
using CWBaseDefinitions;
using Jigfdt.Fdt100;

namespace CyleNor
{
	/// <summary>
	/// Base for protocol-specific communication modules. The module, business object and tracer
	/// references are only set between InitializeComponents and ReleaseComponents. Members that use
	/// them, such as SystemTag, throw NullReferenceException outside that window.
	/// </summary>
	public abstract class CWBaseComm
	{
		private CWBaseDTM _DTMModule;
		private CWBaseBusinessObject _BOModule;
		private CWTracer _Tracer;
		private CWBaseXMLConverter _XMLConverter;

		/// <summary>
		/// Both pending ids start empty, meaning no upload or download is waiting.
		/// </summary>
		private string _strDownloadRequestInvokeId = "";
		private string _strUploadRequestInvokeId = "";
		private string  _strFdtCommunicationReference;
		private bool	_TriedConnect;

		/// <summary>
		/// This is a boxed int 0 until a derived module assigns an address of its own type.
		/// </summary>
		private object  _BusAddress = 0;
		private CommConfiguration _Configuration;

		/// <summary>
		///     The invokeId that the pending download request is for.
		///     Before dispatching DownloadRequest() to user DTM, we will
		///     set _strDownloadRequestInvokeId first.
		/// </summary>            
		internal string DownloadRequestInvokeId
		{
			set { _strDownloadRequestInvokeId = value; }
			get { return _strDownloadRequestInvokeId; }
		}
		///<summary>
		///     The invokeId that the pending upload request is for.
		///     Before dispatching UploadRequest() to user DTM, we will
		///     set _strUploadRequestInvokeId first.
		///</summary>            
		internal string UploadRequestInvokeId
		{
			set { _strUploadRequestInvokeId = value; }
			get { return _strUploadRequestInvokeId; }
		}

		/// <summary>
		///     The bus address of corresponding device.
		/// </summary>
		public object BusAddress
		{
			get { return _BusAddress; }
			set { _BusAddress = value; }
		}

		/// <summary>
		///     Gets the system tag of the device, such as "PROFIBUS:4".
		/// </summary>
		public string SystemTag
		{
			// Delegates to the DTM module, so InitializeComponents must have run first.
			get { return DTMModule.SystemTag; }
		}

		/// <summary>
		/// Connection status
		/// </summary>
		internal bool TriedConnect
		{
			get { return _TriedConnect; }
			set { _TriedConnect = value; }
		}

		/// <summary>
		/// This attribute is used by all communications DTM to store their communication parameters
		/// Get only
		/// </summary>
		public CommConfiguration Configuration
		{
			// Created once in the constructor; only its contents change, never the reference.
			get { return _Configuration; }
		}

		/// <summary>
		/// Get the DTMModule library.
		/// </summary>
		public CWBaseDTM DTMModule
		{
			get { return _DTMModule; }
		}

		/// <summary>
		/// Get the business object module.
		/// </summary>
		public CWBaseBusinessObject BOModule
		{
			get { return _BOModule; }
		}

		/// <summary>
		/// Get the DTMTracer.
		/// </summary>
		public CWTracer Tracer
		{
			get { return _Tracer; }
		}

		/// <summary>
		/// Return the XMLConverter.
		/// </summary>
		public CWBaseXMLConverter XMLConverter
		{
			get { return _XMLConverter; }
		}

		/// <summary>
		/// Set the XMLConverter.
		/// </summary>
		protected CWBaseXMLConverter SetXMLConverter
		{
			set 
			{
				// The previous converter is released before it is replaced, so two converters are
				// never initialized at once. Assigning null only releases.
				if (_XMLConverter != null)
				{
					_XMLConverter.ReleaseComponents();
				}
				_XMLConverter = value;
				if(_XMLConverter != null)
				{
					// The converter is bound to this communication module, with null as its second
					// argument.
					_XMLConverter.InitializeComponents(this, null);
				}
			}
			
		}

		/// <summary>
		///     Gets the communication reference of the corresponding communication object.
		/// </summary>
		public string CommunicationReference
		{
			get { return _strFdtCommunicationReference; }
		}

		/// <summary>
		///     Sets the communication reference of the corresponding communication object.
		/// </summary>
		internal string SetCommunicationReference
		{
			set { _strFdtCommunicationReference = value; }
		}

		/// <summary>
		///     Constructor
		/// </summary>
		public CWBaseComm()
		{
			// Empty string, not null, until the communication module sets the reference.
			_strFdtCommunicationReference = "";
			_Configuration = new CommConfiguration();
		}

		/// <summary>
		///     Internal Interface Method, user can not call this method.
		///     Will be called when DTM is loaded.
		/// </summary>
		internal void InitializeComponents(CWBaseDTM DtmStateMachine, CWBaseBusinessObject DtmBusinessObject, CWTracer Tracer)
		{
			// References are stored before OnInitialized so an override can already use DTMModule,
			// BOModule and Tracer.
			_DTMModule = DtmStateMachine;
			_BOModule = DtmBusinessObject;
			_Tracer = Tracer;

			try
			{
				OnInitialized();
			}
			catch(Exception ex)
			{
				// An exception from OnInitialized is traced and swallowed; loading continues with
				// the fields already set.
				Tracer.Exception(TRACE_MODULE.GENERICBASE, ex);
			}
		}

		/// <summary>
		///     Internal Interface Method, user can not call this method.
		/// </summary>
		internal virtual void ReleaseComponents()
		{
			// OnRelease runs first so an override can still reach the modules and the tracer. The
			// catch below also needs Tracer, which is cleared only afterwards.
			try
			{
				OnRelease();
			}
			catch(Exception ex)
			{
				Tracer.Exception(TRACE_MODULE.GENERICBASE, ex);
			}

			//do FDT related clearance here (must be after Derived class's OnRelease())
			_DTMModule = null;
			_BOModule = null;
			_Tracer = null;
			// Goes through the setter so the converter's ReleaseComponents runs as well.
			this.SetXMLConverter = null;
		}

		/// <summary>
		///     Called when the BaseContext is initialized, can be used by derived
		///     class to initialize something by themselves.
		/// </summary>
		protected virtual void OnInitialized()
		{
		}

		/// <summary>
		///     Called when the BaseContext is released, can be used by derived class
		///     to do some clean up.
		/// </summary>
		protected virtual void OnRelease()
		{
		}

		/// <summary>
		/// This method is called by ProcessContext to dispatch the equivalent call
		///	from the Gui management interface.
		/// </summary>
		/// <param name="invokeId">Identifier of the invocation</param>
		/// <param name="parameterPath">Path of the parameter to upload</param>
		/// <returns>True if successful</returns>
		internal bool UploadRequest(string invokeId, string parameterPath)
		{
			return	HandleIDtmOnlineParameter_UploadRequest(invokeId, parameterPath);
		}

		/// <summary>
		/// This method is called by ProcessContext to dispatch the equivalent call
		///	from the Gui management interface.
		/// </summary>
		/// <param name="invokeId">Identifier of the invocation</param>
		/// <param name="parameterPath">Path of the parameter to download</param>
		/// <returns>True if successful</returns>
		internal bool DownloadRequest(string invokeId, string parameterPath)
		{
			return HandleIDtmOnlineParameter_DownloadRequest(invokeId, parameterPath);
		}

		/// <summary>
		/// This method is called by ProcessContext to dispatch the equivalent call
		///	from the Gui management interface.
		/// </summary>
		/// <param name="invokeId">Identifier of the invocation</param>
		/// <returns>True if successful</returns>
		internal bool CancelAction(string invokeId)
		{
			return HandleIDtmOnlineParameter_CancelAction(invokeId);
		}


		/// <summary>
		/// Called when the user selects upload from the device in the pop-up menu.
		/// </summary>
		/// <param name="invokeId">Identifier of the invocation</param>
		/// <param name="parameterPath">Path of the parameter to upload</param>
		/// <returns>True if the request was successfully sent</returns>
		protected virtual bool HandleIDtmOnlineParameter_UploadRequest(string invokeId, string parameterPath)
		{
			// When a derived module does not override these three handlers, upload, download and
			// cancel all report false, meaning nothing was sent.
			return false; 
		}

		/// <summary>
		/// Called when the user selects download to the device in the pop-up menu
		/// </summary>
		/// <param name="invokeId">Identifier of the invocation</param>
		/// <param name="parameterPath">Path of the parameter to download</param>
		/// <returns>True if the request was successfully sent</returns>
		protected virtual bool HandleIDtmOnlineParameter_DownloadRequest(string invokeId, string parameterPath)
		{
			return false; 
		}

		/// <summary>
		/// Called when the action is cancelled.
		/// </summary>
		/// <param name="invokeId">Identifier of the invocation</param>
		/// <returns>True if the cancellation was successfully sent</returns>
		protected virtual bool HandleIDtmOnlineParameter_CancelAction(string invokeId)
		{
			return false; 
		}

		/// <summary>
		/// Used by communication module to set the connection with the FDT Communication interface.
		/// </summary>
		/// <param name="fdtCommunication">The FDT communication interface</param>
		internal abstract void SetCommunication(IFdtCommunication fdtCommunication);

		/// <summary>
		/// Connect to the device.
		/// </summary>
		/// <returns>True if connection was OK</returns>
		public abstract bool ConnectRequest();

		/// <summary>
		/// Connect to a device.
		/// </summary>
		/// <param name="TInfo">The transaction information.</param>
		/// <returns>True if connection was OK</returns>
		public abstract bool ConnectRequest(BaseTransactionInfo TInfo);

		/// <summary>
		/// Close the connection
		/// </summary>
		/// <returns>True if closing the connection was OK</returns>
		public abstract bool DisconnectRequest();

		/// <summary>
		/// Close the connection with a transaction identifier
		/// </summary>
		/// <param name="TInfo">Request context information</param>
		/// <returns>True if connection was closed successfuly</returns>
		public abstract bool DisconnectRequest(BaseTransactionInfo TInfo);

		/// <summary>
		/// This method is normally called by a DTM during a process function call. It indicates to the communication
		/// component to start a communication transaction with the corresponding device. The DTM sends a request
		/// and can continue his own processing as the communication component is executing the required tasks behind
		/// the scenes.
		/// </summary>
		/// <param name="TInfo">The transaction information.</param>
		/// <returns>True value if transaction request is placed successfull; otherwise false.</returns>
		public abstract bool TransactionRequest(BaseTransactionInfo TInfo);
		/// <summary>
		/// Send a transaction request to the channel with the attached Priority
		/// </summary>
		/// <param name="TInfo"></param>
		public abstract bool TransactionRequest(BaseTransactionInfo TInfo, TRANSACTION_PRIORITY priority);

		/// <summary>
		/// Send a transaction request to the channel with a callback restricted to this transaction
		/// </summary>
		/// <param name="TInfo">TransactionInfo for the specified transaction.</param>
		/// <returns>True value if transaction request is placed successfull; otherwise false.</returns>
		public abstract bool TransactionRequest(BaseTransactionInfo TInfo, ITransactionCallback TCallback);
		/// <summary>
		/// Send a transaction request to the channel with a callback restricted to this transaction and given priority
		/// </summary>
		/// <param name="TInfo">TransactionInfo for the specified transaction.</param>
		/// <returns>True value if transaction request is placed successfull; otherwise false.</returns>
		public abstract bool TransactionRequest(BaseTransactionInfo TInfo, ITransactionCallback TCallback, TRANSACTION_PRIORITY priority);
		/// <summary>
		/// This method should be used to transmit a block of transactions.
		/// The semantic of a block of Transaction allows CW to perform some treatment e.g. do not send configuration
		/// transaction if one is unable to connect
		/// </summary>
		/// <param name="TInfos"></param>
		public abstract bool TransactionRequest(TransactionQueue TInfos, TRANSACTION_TYPE type, string invokeId, string strProgressBar);

		/// <summary>
		/// This method should be used to transmit a block of transactions.
		/// The semantic of a block of Transaction allows CW to perform some treatment e.g. do not send configuration
		/// transaction if one is unable to connect
		/// </summary>
		/// <param name="TInfos"></param>
		public abstract bool TransactionRequest(TransactionQueue TInfos, ITransactionCallback TCallback, TRANSACTION_PRIORITY priority, TRANSACTION_TYPE type, string invokeId, string strProgressBar);

		/// <summary>
		/// Executes a Transaction Block (sequence of transactions) 
		/// </summary>
		/// <param name="TBlock"></param>
		/// <returns></returns>
		public abstract bool TransactionRequest(TransactionBlock TBlock);
		/// <summary>
		/// Cancel a block of transactions
		/// </summary>
		/// <param name="invokeId"></param>
		public abstract bool TransactionBlockCancel(string invokeId);

	}
}
