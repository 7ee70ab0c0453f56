namespace Norvatec.FSTool.Services.Interfaces.Enums
{
	/// <summary>
	/// Type of chksum algorithm to use.
	/// </summary>
	public enum CRCType
	{
		/// <summary>
		/// None.
		/// </summary>
		None,

		/// <summary>
		/// CRC32 checksum.
		/// </summary>
		Crc32
	}
}
