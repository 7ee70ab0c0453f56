namespace SolsaTra.V1
{
	/// <summary>
	/// Provides access to the SolsaTraV1 interface.
	/// </summary>
	public static class SolsaTraV1
	{
		/// <summary>
		/// The identifier of the <see cref="SolsaTraV1"/> interface type.
		/// </summary>
		public static readonly string Version = "1";
	}
}
