/*
 * Groups a queue of transactions into one block that shares a type, priority, attributes, invoke
 * id and callback. It keeps counts of how many transactions were added, are pending and have
 * finished. Each transaction gets a back-reference to its block both at construction and in
 * AddTransaction, and state changes are pushed to the callback as they are set.
 */
using System;

using CWBaseDefinitions;

namespace CyleNor
{
	#region TransactionBlock
	public class TransactionBlock
	{
		
		#region Member Variables
		private TRANSACTION_TYPE		_Type;
		private string					_InvokeId;

		private TransactionQueue			_Transactions;

		private Int32					_iNumberOfTransactions;
		/// <summary>
		/// The pending and finished counts change only through the internal Set properties, so they
		/// are maintained by code outside this class.
		/// </summary>
		private Int32					_iNumberOfPendingTransactions;
		private Int32					_iNumberOfFinishedTransactions;

		private bool					_bShowProgress;
		private string					_strProgressLabel;	

		private BLOCK_RESULT			_bBlockResult;
		private ITransactionCallback	_Callback;

		private TBLOCK_STATE			_TBlockState;
		private TBLOCK_ATTRIBUTES		_TBlockAttributes;
		private TRANSACTION_PRIORITY	_TBlockPriority;

		#endregion

		#region Properties

		public TRANSACTION_TYPE Type
		{
			get {return _Type;}
		}

		public string InvokeId
		{
			get {return _InvokeId;}
		}

		public TransactionQueue Transactions
		{
			get {return _Transactions;}
		}

		public Int32 NumberOfTransactions
		{
			get {return _iNumberOfTransactions;}
		}

		public Int32 PendingTransactions
		{
			get {return _iNumberOfPendingTransactions;}
		}

		internal Int32 SetPendingTransactions
		{
			get {return _iNumberOfPendingTransactions;}
			set {_iNumberOfPendingTransactions = value;}
		}

		public Int32 FinishedTransactions
		{
			get {return _iNumberOfFinishedTransactions;}
		}

		internal Int32 SetFinishedTransactions
		{
			get {return _iNumberOfFinishedTransactions;}
			set {_iNumberOfFinishedTransactions = value;}
		}

		public bool ShowProgress
		{
			get {return _bShowProgress;}
		}

		public string ProgressLabel
		{
			get {return _strProgressLabel;}
		}

		public BLOCK_RESULT BlockResult
		{
			get {return _bBlockResult;}
			set {_bBlockResult = value;}
		}

		public ITransactionCallback Callback
		{
			get {return _Callback;}
		}

		public TBLOCK_STATE CurrentState
		{
			get {return _TBlockState;}
		}

		internal TBLOCK_STATE SetCurrentState
		{
			// The state is stored first and the callback, when present, is then called
			// synchronously on the setter's thread with the new state.
			set	{_TBlockState = value;
				 if(_Callback != null)
					_Callback.OnTransactionBlockStateChange(this,_TBlockState);}
		}

		public TBLOCK_ATTRIBUTES Attributes
		{
			get {return _TBlockAttributes;}
		}

		public TRANSACTION_PRIORITY Priority
		{
			get {return _TBlockPriority;}
		}
		#endregion

		#region Construction/Destruction

		public TransactionBlock(
			TransactionQueue transactions,
			ITransactionCallback TCallback,
			TRANSACTION_TYPE type,
			TRANSACTION_PRIORITY nPriority,
			TBLOCK_ATTRIBUTES attributes,
			String invokeId,
			string strProgressLabel)
		{
			// initialize members;
			_Type						= type;
			_InvokeId					= invokeId;
			_Transactions				= transactions;
			_strProgressLabel			= strProgressLabel;
			// Every block starts with a result of TRUE until some other code overwrites it through
			// BlockResult.
			_bBlockResult				= BLOCK_RESULT.TRUE;
			_TBlockPriority				= nPriority;
			_TBlockAttributes			= attributes;

			// Progress is shown only for a non-empty label; null or "" leaves ShowProgress false.
			if ((strProgressLabel != null) && (strProgressLabel.Length >0)) _bShowProgress = true; else _bShowProgress = false;


			// Reads Count, so transactions must not be null; later additions go through
			// AddTransaction, which keeps this total in step.
			_iNumberOfTransactions		= transactions.Count;
			// pass the level two receiver object to the Transaction block

			_Callback					= TCallback;
			_TBlockState				= TBLOCK_STATE.NONE;

			foreach (BaseTransactionInfo tI in transactions)
				tI.SetTBlock = this;

			// A VALIDATE block always gets WAIT_UNTIL_FINISHED added to whatever attributes were
			// passed in.
			if (Type == TRANSACTION_TYPE.VALIDATE)
				_TBlockAttributes |= TBLOCK_ATTRIBUTES.WAIT_UNTIL_FINISHED;

		}

		public void AddTransaction(BaseTransactionInfo TInfo)
		{
			TInfo.SetTBlock = this;
			_Transactions.Enqueue(TInfo);
			_iNumberOfTransactions++;
		}
		#endregion
	}
	#endregion

}
