namespace Norvatec.FSTool.Services.Interfaces
{
	using System.Windows.Forms;

	/// <summary>
	/// Defines a service which can play flash files.
	/// </summary>
	public interface IFlashPlayerService
	{
		/// <summary>
		/// Plays a flash from a path.
		/// </summary>
		/// <param name="path">The flash file path.</param>
		/// <param name="flashHost">The flash host.</param>
		/// <returns>
		/// The controll which contains the flash.
		/// </returns>
		Control PlayFlashFile(string path, Control flashHost);
	}
}
