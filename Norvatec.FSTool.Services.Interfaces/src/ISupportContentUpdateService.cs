namespace Norvatec.FSTool.Services.Interfaces
{
	using System;

	/// <summary>
	/// Defines a service to download and install the updates.
	/// </summary>
	public interface ISupportContentUpdateService
	{
		/// <summary>
		/// Cancels the download and update process.
		/// </summary>
		void InCancel();

		/// <summary>
		/// Downloads the updates.
		/// </summary>
		void InDownloadUpdates();

		/// <summary>
		/// Installs the updates.
		/// </summary>
		void InInstallUpdates();

		/// <summary>
		/// Raised when all updates have been installed.
		/// </summary>
		event Action OutInstallUpdatesCompleted;

		/// <summary>
		/// Raised when all downloads have been downloaded.
		/// </summary>
		event Action OutDownloadUpdatesCompleted;
	}
}
