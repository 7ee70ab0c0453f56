using CWBASEINTERFACESLib;
using CWBaseDefinitions;

namespace CyleNor
{
	/// <summary>
	/// Base for objects that receive transaction responses on behalf of a comm module; subclasses
	/// supply both callbacks and can reach the module through CommModule.
	/// </summary>
	public abstract class CWBaseCommunicationBypass : ITransactionCallback
	{
		private CWBaseComm _CommModule; // The comm module which should call the implemented methods.

		/// <summary>
		/// The communication module which is represented by this base.
		/// </summary>
		public CWBaseComm CommModule	{get{return _CommModule;}}
	
		/// <summary>
		/// Constructor of a new Communication Bypass.
		/// </summary>
		/// <param name="baseComm">The communication module instance, which is represented by this base.</param>
		public CWBaseCommunicationBypass(CWBaseComm baseComm)
		{
			// Stored as given with no null check, so CommModule may be null if the caller passes
			// null.
			_CommModule = baseComm;
		}

		// ITransactionCallback methods.
		/// <summary>
		/// Handles the Response of a transaction.
		/// This method must be implemented by the inherited class.
		/// </summary>
		public abstract void OnTransactionResponse(BaseTransactionInfo TInfo);
		/// <summary>
		/// Handles the Response of a transaction block.
		/// This method must be implemented by the inherited class.
		/// </summary>
		public abstract void OnTransactionBlockStateChange(TransactionBlock TBlock, TBLOCK_STATE blockState);
	}
}
