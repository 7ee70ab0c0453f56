namespace Norvatec.FSTool.Services.Interfaces
{
	using System.IO;
	using Norvatec.FSTool.Services.Interfaces.Enums;

	/// <summary>
	/// Defines methods to process Zip files.
	/// </summary>
	public interface IZipService
	{
		/// <summary>
		/// Extracts a zip file to a specifiec path and checks the crc.
		/// </summary>
		/// <param name="sourcePath">The zip file.</param>
		/// <param name="targetPath">The path to extract files into.</param>
		/// <param name="crcType">Type of checksum algorithm.</param>
		/// <returns>True, if successful, else false.</returns>
		bool ExtractZipFile(string sourcePath, string targetPath, CRCType crcType);
		
		/// <summary>
		/// Checks the checksum of a file.
		/// </summary>
		/// <param name="sourcePath">Path to the file.</param>
		/// <param name="crcType">The checksum algorithm.</param>
		/// <param name="crc">The checksum.</param>
		/// <returns>True, if checksum was validated sucessfully, else false</returns>
		bool CheckCRC(string sourcePath, CRCType crcType, string crc);
	}
}
