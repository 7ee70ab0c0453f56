namespace Norvatec.FSTool.Services.Interfaces
{
	/// <summary>
	/// <para>
	/// Defines methods to calculate and validate check sums.
	/// </para>
	/// </summary>
	public interface ICheckSumService
	{
		/// <summary>
		///  Returns the check sum of all files withing a folder
		/// </summary>
		/// <param name="path">The path.</param>
		/// <returns>A checksum.</returns>
		int CalculateFolderCheckSum(string path);
	}
}
