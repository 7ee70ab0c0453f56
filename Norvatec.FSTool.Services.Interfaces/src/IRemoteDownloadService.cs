namespace Norvatec.FSTool.Services.Interfaces
{
	using System;

	/// <summary>
	/// Defines a remote downloading service.
	/// </summary>
	public interface IRemoteDownloadService
	{
		/// <summary>
		/// Downloads a file.
		/// </summary>
		/// <param name="sourceUri">The source URI.</param>
		/// <param name="targetLocalPath">The target filename.</param>
		void DownloadRemoteFile(string sourceUri, string targetLocalPath);

		/// <summary>
		/// Cancels the current download.
		/// </summary>
		void InCancel();

		/// <summary>
		/// Raised when download progress changed.
		/// </summary>
		event Action<int> DownloadProgressChanged;

		/// <summary>
		/// Raised when download completed.
		/// </summary>
		event Action<bool, string> OutDownloadCompleted;

		/// <summary>
		/// Raised when download was canccelled.
		/// </summary>
		event Action OutDownloadCancelled;

		/// <summary>
		/// Reads content of remote file and returns it as string. Can be used to read small xml files.
		/// Received content must be in utf-8 encoding.
		/// </summary>
		/// <param name="fileUri">File to read.</param>
		/// <returns>Content of file if file could be read, otherwise empty string.</returns>
		string ReadRemoteFile(string fileUri);
	}
}
