/*
 * Gives each device type manager variable a fixed integer identifier, numbered 1 through 16
 * without gaps or repeats.
 */
namespace DTMCommon
{
	/// <summary>
	/// Variables of the device type manager
	/// </summary>
	internal enum VAR : int
	{
		/// <summary>
		/// Numbering starts at one, so zero names no member.
		/// </summary>
		DeviceName = 1,
		MenuAbout = 2,
		Manufacturer = 3,
		Version = 4,
		InstallPath = 5,
		Copyright = 6,
		MenuParameter = 7,
		Address = 8,
		Tagname = 9,
		StationData = 10,
		ChangeIndicator = 11,
		HeadDeviceName = 12,
		CDSCommunicationParentType = 13,
		MenuScan = 14,
		DeviceSpecificData = 15,
		StationVersionInformation = 16,
	}
}
