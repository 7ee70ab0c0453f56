namespace DTMCommon
{
	#region Explications of Variables

	internal enum VAR
	{
		DeviceName = 1,

		MenuAbout = 2,

		Manufacturer = 3,

		Version = 4,

		InstallPath = 5,

		Copyright = 6,

		MenuParameter = 7,

		Address = 8,

		Tagname = 9,
	}

	#endregion
}
