using System;
using System.Collections;
using System.Threading;

namespace CyleNor
{
	/// <summary>
	/// A variant of the Queue class provided by the FCL, this class ensures the management Thread Safe of the Insertion
	/// </summary>
	public class TransactionQueue : System.Collections.Queue
	{
		/// <summary>
		/// Default constructo
		/// </summary>
		public TransactionQueue()
		{
		}

		/// <summary>
		/// Construce a queue with a single element of type BaseTransactionInfo
		/// </summary>
		/// <param name="TInfo"></param>
		public TransactionQueue(BaseTransactionInfo TInfo) : base(1)
		{
			// base(1) sizes the queue for exactly this one element.
			lock(this)
			{
				base.Enqueue(TInfo);
			}
		}

		/// <summary>
		/// Redefine the Enqueue function for the TransactionQueue, in order to acheive thread safe insertion
		/// </summary>
		/// <param name="obj"></param>
		public override void Enqueue(object obj)
		{
			lock(this)
			{
				// Only BaseTransactionInfo and types derived from it pass (the class is concrete,
				// so a plain instance must pass too); null and any other type throw Exception.
				if(obj is BaseTransactionInfo)
					base.Enqueue(obj);
				else
					throw new Exception("Only BaseTransactions can be added");
			}
		}

	}
}
