namespace Norvatec.FSTool.Services.Interfaces
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Defines a service to find out available updates.
	/// </summary>
	public interface ISupportContentUpdatesInfoService
	{
		/// <summary>
		/// <para>
		/// Starts a background operation to determine all updates missing to the files in the updated folder.
		/// </para>
		/// </summary>
		void InDetermineAvailableUpdates();

		/// <summary>
		///  Raised when the determination of updates completed.
		/// </summary>
		event Action<IEnumerable<AvailableDownload>, bool> OutDetermineAvailableUpdatesCompleted;
	}
}
