using System;

namespace CyleNor
{
	/// <summary>
	/// Extends the BaseTransactionInfo with DPV1 specific data
	/// </summary>
	public class DPV1TransactionInfo : BaseTransactionInfo
	{
		/// <summary>
		/// Instantiates a transaction info object
		/// </summary>
		/// <param name="ushSlot">DPV1-Slot address</param>
		/// <param name="ushIndex">DPV1-Index address</param>
		public DPV1TransactionInfo(ushort ushSlot, ushort ushIndex)
		{
			this._ushSlot		= ushSlot;
			this._ushIndex		= ushIndex;

			// Constructors that do not take a channel leave InvokeID, Channel and CommRef at the
			// base defaults.
			this._DataRequest	= null;
			this._DataResponse	= null;
			// The error code starts as an empty string, so callers can test for "" instead of
			// null.
			this._ErrorCode		= "";
		}

		/// <summary>
		/// Instantiates a transaction info object
		/// </summary>
		/// <param name="ushSlot">DPV1-Slot address</param>
		/// <param name="ushIndex">DPV1-Index address</param>
		public DPV1TransactionInfo(	ushort ushSlot, 
									ushort ushIndex,
									Byte[] Data)
		{
			this._ushSlot		= ushSlot;
			this._ushIndex		= ushIndex;

			this._DataRequest	= Data;
			this._DataResponse	= null;
			this._ErrorCode		= "";
		}

		/// <summary>
		/// Instantiates a transaction info object
		/// </summary>
		/// <param name="invokeId">Transaction specific identifier</param>
		public DPV1TransactionInfo(	CWChannel	channel , 
									string		invokeId , 
									string		commRef,
									ushort		ushSlot, 
									ushort		ushIndex,
									Byte[]		Data)
			: base(channel, invokeId, "")
		{
			this._ushSlot		= ushSlot;
			this._ushIndex		= ushIndex;

			// The request array is kept as a reference, not copied.
			this._DataRequest	= Data;
			this._DataResponse	= null;
			this._ErrorCode		= "";
			this.CommRef		= commRef;
		}

		/// <summary>
		/// Instantiates a transaction info object
		/// </summary>
		/// <param name="contextInfo">Context of the transaction</param>
		/// <param name="ushSlot">DPV1-Slot address</param>
		/// <param name="ushIndex">DPV1-Index address</param>
		public DPV1TransactionInfo(	ushort			ushSlot, 
									ushort			ushIndex,
									Byte[]			Data,
									BaseContextInfo contextInfo)
		{
			this._ushSlot = ushSlot;
			this._ushIndex = ushIndex;

			this._DataRequest	= Data;
			this._DataResponse	= null;
			this._ErrorCode		= "";

			this.ContextInfo = contextInfo;
		}

		/// <value>
		/// Slot address of the transaction
		/// </value>
		public ushort Slot { get {return _ushSlot;} }

		/// <value>
		/// Index address of the transaction
		/// </value>
		public ushort Index { get {return _ushIndex;} }

		/// <value>
		/// Request data of the transaction
		/// </value>
		public Byte[] DataRequest { get {return _DataRequest;} }

		/// <value>
		/// Response data of the transaction
		/// </value>
		public Byte[] DataResponse
		{
			get{return _DataResponse;}
		}

		/// <summary>
		/// Only code in this assembly can set the response; outside code can only read it.
		/// </summary>
		internal Byte[] SetDataResponse { set{_DataResponse = value;} }

		/// <value>
		/// Error code as string
		/// </value>
		public string ErrorCode
		{
			get{return _ErrorCode;}
			set{_ErrorCode = value;}
		}
		ushort			_ushSlot = 0;
		ushort			_ushIndex = 0;
		byte[]			_DataRequest;
		byte[]			_DataResponse;
		string			_ErrorCode;
	}
}
