namespace Norvatec.FSTool.Services.Interfaces.Enums
{
	/// <summary>
	/// State of the update.
	/// </summary>
	public enum UpdateState
	{
		/// <summary>
		/// None.
		/// </summary>
		None,

		/// <summary>
		/// Success.
		/// </summary>
		Success,

		/// <summary>
		/// Failure.
		/// </summary>
		Failure
	}
}
