namespace Norvatec.FSTool.Services.Interfaces
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Defines a service to download updates.
	/// </summary>
	public interface ISupportContentDownloadService
	{
		/// <summary>
		/// Downloads all files from a list of <see cref="AvailableDownload"/>.
		/// </summary>
		/// <param name="updates">The list of available updates.</param>
		void InDownloadUpdates(IEnumerable<AvailableDownload> updates);

		/// <summary>
		/// Cancels the current download process.
		/// </summary>
		void InCancel();

		/// <summary>
		/// Occurs when all downloads have been downloaded.
		/// </summary>
		event Action OutDownloadCompleted;
	}
}
