namespace Norvatec.FSTool.Services.Interfaces
{
	using System;

	/// <summary>
	/// Defines functionality to allow the non concurrent use of the updating process.
	/// </summary>
	/// <remarks>This service is need to lock the application during the update or download process.</remarks>
	public interface ISupportContentProcessSyncService
	{
		/// <summary>
		/// Begins the update.
		/// </summary>
		/// <returns><c>true</c> if it was possible to start the update; otherwise, <c>false</c>.</returns>
		/// <remarks>After <see cref="InBeginUpdate"/> is called, it's important to call <see cref="InEndUpdate"/>
		/// to avoid dead locks. Calling <see cref="InBeginDownload"/> after <see cref="InBeginUpdate"/>
		/// in the same thread will return without compete to the end of the first operation.</remarks>
		bool InBeginUpdate();

		/// <summary>
		/// Ends the update.
		/// </summary>
		void InEndUpdate();

		/// <summary>
		/// Gets a value indicating whether an update is already pending.
		/// </summary>
		/// <value>
		///   <c>true</c> if an <see cref="InBeginUpdate"/> was already called; otherwise, <c>false</c>.
		///   This property takes into account only updates; use <see cref="IsDownloadPending"/> to check for downloads.
		/// </value>
		/// <remarks>This method is mainly used for the cases in which download must be completed before update can take place.
		/// </remarks>
		bool IsUpdatePending { get; }

		/// <summary>
		/// Gets a value indicating whether a download is pending or not.
		/// </summary>
		/// <value>
		///   <c>true</c> if a <see cref="InBeginDownload"/> was already called; otherwise, <c>false</c>.
		///   This property takes into account only downloads; use <see cref="IsUpdatePending"/> to check for updates.
		///   </value>
		bool IsDownloadPending { get; }

		/// <summary>
		/// Gets or sets a value indicating whether the content is currently locked and can not be updated.
		/// </summary>
		/// <value>
		///   <c>true</c> if the content is locked otherwise, <c>false</c>.
		/// </value>
		bool IsContentInUse { get; set; }

		/// <summary>
		/// Waits the update pending.
		/// </summary>
		void InWaitForPendingUpdate();

		/// <summary>
		/// Occurs when the [out pending update completed].
		/// </summary>
		event Action OutPendingUpdateCompleted;

		/// <summary>
		/// Begins the download.
		/// </summary>
		/// <returns><c>true</c> if it was possible to start the download; otherwise, <c>false</c>.</returns>
		/// <remarks>After <see cref="InBeginDownload"/> is called, it's important to call <see cref="InEndDownload"/>
		/// to avoid dead locks. Calling <see cref="InBeginUpdate"/> after <see cref="InBeginDownload"/>
		/// in the same thread will return without compete to the end of the first operation.</remarks>
		bool InBeginDownload();

		/// <summary>
		/// Ends the download.
		/// </summary>
		void InEndDownload();

		/// <summary>
		/// Cancels the updating or the download process.
		/// </summary>
		void InCancel();
	}
}
