namespace CyleNor
{
	/// <summary>
	/// Extends the BaseTransactionInfo with HART specific data
	/// </summary>
	public class HARTTransactionInfo : BaseTransactionInfo
	{
		/// <summary>
		/// Instantiates a transaction info object
		/// </summary>
		/// <param name="invokeId">Transaction specific identifier</param>
		public HARTTransactionInfo(	CWChannel		channel , 
									string			invokeId , 
									long			command , 
									string			fieldBusDoc)
		{
			// None of the six constructors set a base constructor argument; the base fields are
			// set through properties instead.
			this.InvokeID	= invokeId;
			this.Channel	= channel;
			this.FieldbusFrameRequest = fieldBusDoc;

			// The response code and the device status start at zero, so zero also means "no
			// response yet".
			_Command  = command;
			_CommandResponse = 0;
			_DeviceStatus = 0;
			_DataRequest	= null;
			_DataResponse	= null;
		}

		/// <summary>
		/// Instantiates a transaction info object
		/// </summary>
		/// <param name="invokeId">Transaction specific identifier</param>
		/// <param name="contextInfo">Context of the transaction</param>
		public HARTTransactionInfo(	CWChannel		channel , 
									string			invokeId , 
									long			command , 
									string			fieldBusDoc,
									BaseContextInfo	contextInfo)
		{
			this.InvokeID	= invokeId;
			this.Channel	= channel;
			this.ContextInfo = contextInfo;
			this.FieldbusFrameRequest = fieldBusDoc;
			
			_Command  = command;
			_CommandResponse = 0;
			_DeviceStatus = 0;
			_DataRequest	= null;
			_DataResponse	= null;
		}

		/// <summary>
		/// Instantiates a transaction info object
		/// </summary>
		/// <param name="invokeId">Transaction specific identifier</param>
		public HARTTransactionInfo(	CWChannel		channel , 
									string			invokeId , 
									string			commRef,
									long			command)
		{
			this.InvokeID	= invokeId;
			this.Channel	= channel;
			this.CommRef	= commRef;
			// The overloads that take commRef set the frame request to an empty string and not to
			// null.
			this.FieldbusFrameRequest = "";

			_Command  = command;
			_CommandResponse = 0;
			_DeviceStatus = 0;
			_DataRequest	= null;
			_DataResponse	= null;
		}

		/// <summary>
		/// Instantiates a transaction info object
		/// </summary>
		/// <param name="invokeId">Transaction specific identifier</param>
		/// <param name="contextInfo">Context of the transaction</param>
		public HARTTransactionInfo(	CWChannel		channel , 
									string			invokeId , 
									string			commRef,
									long			command ,
									BaseContextInfo contextInfo)
		{
			this.InvokeID	= invokeId;
			this.Channel	= channel;
			this.ContextInfo = contextInfo;
			this.CommRef	= commRef;
			this.FieldbusFrameRequest = "";
			
			_Command  = command;
			_CommandResponse = 0;
			_DeviceStatus = 0;
			_DataRequest	= null;
			_DataResponse	= null;
		}

		/// <summary>
		/// Instantiates a transaction info object
		/// </summary>
		/// <param name="strInvokeId">Transaction specific identifier</param>
		public HARTTransactionInfo(	CWChannel		uChannel , 
			string			strInvokeId , 
			string			strCommRef,
			long			lCommand,
			byte[]			byDataRequest)
		{
			this.InvokeID	= strInvokeId;
			this.Channel	= uChannel;
			this.CommRef	= strCommRef;
			this.FieldbusFrameRequest = "";

			_Command  = lCommand;
			_CommandResponse = 0;
			_DeviceStatus = 0;

			// The request array is stored as a reference, not copied, so later changes by the
			// caller show up here.
			_DataRequest	= byDataRequest;
			_DataResponse	= null;
		}

		/// <summary>
		/// Instantiates a transaction info object
		/// </summary>
		/// <param name="invokeId">Transaction specific identifier</param>
		/// <param name="contextInfo">Context of the transaction</param>
		public HARTTransactionInfo(	CWChannel		channel , 
			string			invokeId , 
			string			commRef,
			long			command,
			byte[]			data,
			BaseContextInfo	contextInfo)
		{
			this.InvokeID	= invokeId;
			this.Channel	= channel;
			this.ContextInfo = contextInfo;
			// ContextInfo is set before CommRef; the constructors without a context leave
			// ContextInfo at whatever the base class gives it.
			this.CommRef	= commRef;
			this.FieldbusFrameRequest = "";
			
			_Command  = command;
			_CommandResponse = 0;
			_DeviceStatus = 0;

			_DataRequest	= data;
			_DataResponse	= null;
		}

		/// <value>
		/// Command to execute
		/// </value>
		public long Command
		{
			get{return _Command;}
			set{_Command = value;}
		}

		/// <value>
		/// Response code of the command
		/// </value>
		public long CommandResponse
		{
			get{return _CommandResponse;}
			set{_CommandResponse = value;}
		}

		/// <value>
		/// Device Status of the transaction
		/// </value>
		public byte DeviceStatus
		{
			get{return _DeviceStatus;}
			set{_DeviceStatus = value;}
		}
			
		/// <value>
		/// Response data of the transaction
		/// </value>
		public byte[] DataResponse
		{
			get{return _DataResponse;}
			set{_DataResponse = value;}
		}

		/// <value>
		/// Request data of the transaction
		/// </value>
		public byte[] DataRequest
		{
			get{return _DataRequest;}
			set{_DataRequest = value;}
		}

		long _Command;	
		long _CommandResponse;
		byte _DeviceStatus;		
		byte[] _DataResponse;
		byte[] _DataRequest;
	}
}
