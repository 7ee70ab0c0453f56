namespace Norvatec.FSTool.Services.Interfaces
{
	/// <summary>
	/// Defines a service for accessing config values stored in registry.
	/// </summary>
	public interface IConfigurationService
	{
		/// <summary>
		/// Gets ServerRootPath.
		/// </summary>
		string ServerRootPath { get; }

		/// <summary>
		/// Gets or sets AutoUpdate.
		/// </summary>
		/// <value>The auto update.</value>
		bool AutoUpdate { get; set; }

		/// <summary>
		/// Gets or sets UseManualProxy.
		/// </summary>
		/// <value>The manual proxy setting.</value>
		bool UseManualProxy { get; set; }

		/// <summary>
		/// Gets or sets ProxyPort.
		/// </summary>
		/// <value>The proxy port.</value>
		int ProxyPort { get; set; }

		/// <summary>
		/// Sets or gets proxy url.
		/// </summary>
		/// <value>The proxy url.</value>
		string ProxyUrl { get; set; }

		/// <summary>
		/// Sets o rgets username.
		/// </summary>
		/// <value>The name of the user.</value>
		string UserName { get; set; }

		/// <summary>
		/// Sets or gets user domain.
		/// </summary>
		/// <value>The user domain.</value>
		string UserDomain { get; set; }

		/// <summary>
		/// Sets or gets user password.
		/// </summary>
		/// <value>The password of the user.</value>
		string UserPassword { get; set; }

		/// <summary>
		/// Gets path to download.
		/// </summary>
		string LocalDownloadPath { get; }

		/// <summary>
		/// Gets path to updates. Path to extracted files.
		/// </summary>
		string LocalUpdatesPath { get; }

		/// <summary>
		/// Gets or sets  CheckSumLastUpdate.
		/// </summary>
		int CheckSumLastUpdate { get; set; }

		/// <summary>
		/// Gets or sets  FileIdLastUpdate.
		/// </summary>
		string FileIdLastUpdate { get; set; }

		/// <summary>
		/// Gets the supportContent root path.
		/// </summary>
		string SupportContentRootPath { get; }

		/// <summary>
		/// Gets the supportContent content root path.
		/// </summary>
		string SupportContentContentRootPath { get; }

		/// <summary>
		/// Gets or sets a value indicating whether the SupportContent section is visible or not.
		/// </summary>
		/// <value>
		///   <c>true</c> if [support content visible]; otherwise, <c>false</c>.
		/// </value>
		bool SupportContentVisible { get; set; }

		/// <summary>
		/// Gets a value indicating whether the SupportContent section is supported or not.
		/// </summary>
		/// <value>
		///   <c>true</c> if [support content supported]; otherwise, <c>false</c>.
		/// </value>
		bool SupportContentEnabled { get; }

		/// <summary>
		/// Gets a value indicating whether the resources must return culture neutral
		/// resources.
		/// </summary>
		/// <value>
		///  <c>true</c> if [enable resource names culture]; otherwise, <c>false</c>.
		/// </value>
		bool EnableResourceNamesCulture { get; }

		/// <summary>
		/// Gets or sets a value indicating whether the crash reporting is enabled.
		/// </summary>
		/// <value>
		/// <c>true</c> if [crash reporting enabled]; otherwise, <c>false</c>.
		/// </value>
		bool CrashReportingEnabled { get; set; }
	}
}
