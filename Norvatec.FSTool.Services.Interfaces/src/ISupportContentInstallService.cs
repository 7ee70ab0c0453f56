namespace Norvatec.FSTool.Services.Interfaces
{
	using System;

	/// <summary>
	/// Defines a service for the process of installing updates.
	/// </summary>
	public interface ISupportContentInstallService
	{
		/// <summary>
		/// Extracts files from local zip file.
		/// </summary>
		void InInstallUpdates();

		/// <summary>
		/// Raised when the installation has completed.
		/// </summary>
		event Action OutInstallationCompleted;

		/// <summary>
		/// Cancels the current installation process.
		/// </summary>
		void InCancel();
	}
}
