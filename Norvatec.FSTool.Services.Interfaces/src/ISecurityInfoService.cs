namespace Norvatec.FSTool.Services.Interfaces
{
	/// <summary>
	/// Provides a security info service.
	/// </summary>
	public interface ISecurityInfoService
	{
		/// <summary>
		/// Returns wether current user has admin rights or not.
		/// </summary>
		/// <returns>True, if current user is administrator, otherwise false.</returns>
		bool CheckCurrentUserAdminRights();

		/// <summary>
		/// Checks write access for a path.
		/// </summary>
		/// <param name="path">Folder / file.</param>
		/// <returns>True, if write access is availabe, else false.</returns>
		bool CheckFolderWriteAccess(string path);

		/// <summary>
		/// Locks a file or folder.
		/// </summary>
		/// <param name="path">File / folder.</param>
		/// <returns>True, if successful, else false.</returns>
		bool Lock(string path);

		/// <summary>
		/// Unlocks a file or folder.
		/// </summary>
		/// <param name="path">File / folder.</param>
		/// <returns>True, if successful, else false.</returns>
		bool Unlock(string path);

		/// <summary>
		/// Determines if a file is locked by the current process.
		/// </summary>
		/// <param name="path">Path / folder.</param>
		/// <returns>True, if locked, esle false.</returns>
		bool IsLocked(string path);

		/// <summary>
		/// Determines if a file is locked by any process.
		/// </summary>
		/// <param name="path">Path / folder.</param>
		/// <returns>True, if locked by any process, esle false.</returns>
		bool IsLockedByAnyProcess(string path);
	}
}
