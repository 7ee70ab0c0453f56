namespace Norvatec.FSTool.Services.Interfaces.Enums
{
	/// <summary>
	/// Represents the different update types.
	/// </summary>
	public enum UpdateType
	{
		/// <summary>
		/// None.
		/// </summary>
		None,

		/// <summary>
		/// Complete suppport content.
		/// </summary>
		Complete,

		/// <summary>
		/// Incremental update.
		/// </summary>
		Incremental
	}
}
