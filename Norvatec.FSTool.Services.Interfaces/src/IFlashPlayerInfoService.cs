namespace Norvatec.FSTool.Services.Interfaces
{
	/// <summary>
	/// Defines a flash player info service.
	/// </summary>
	public interface IFlashPlayerInfoService
	{
		/// <summary>
		/// Returns the version of the installed flash player.
		/// </summary>
		/// <returns>The version of the installed flash player (0.0==not avail).</returns>
		double GetFlashPlayerVersion();

		/// <summary>
		/// Gets if flash player is available.
		/// </summary>
		/// <value><c>true</c> if [is flash player available]; otherwise, <c>false</c>.</value>
		bool IsFlashPlayerAvailable { get; }
	}
}
