using System;
using Norvatec.FSTool.Services.Interfaces.Messages;

namespace Norvatec.FSTool.Services.Interfaces
{
	/// <summary>
	/// Viewmodel for the Start screen.
	/// </summary>
	public interface IStartScreenService
	{
		/// <summary>
		/// Initializes this instance.
		/// </summary>
		void Initialize();

		/// <summary>
		/// Occurs when language changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event args.</param>
		void InLanguageChanged(object sender, EventArgs e);

		/// <summary>
		///	Raised when the support content is updated
		/// </summary>
		event Action<SupportContentChangedMessage> OutContentChanged;

		/// <summary>
		/// Raised when update starts.
		/// </summary>
		event Action OutContentUpdateStarted;

		/// <summary>
		/// Raised when received update completed.
		/// </summary>
		event Action OutContentUpdateCompleted;
	}
}
