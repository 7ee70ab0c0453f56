using System;
using SolsaTra.V1.Module.Atab;

namespace FSHeadDtm
{
	/// <summary>
	/// Objectives: 
	///     Contains DTM constants (Not application constants like error messages)
	/// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
	internal class DTMConsts
	{
		#region CDTM Constants
		//Major and minor DTM version numbers
		public const string    CDEVDTM_VERSION    = "1.1.0";
        //DTM revision number
		public const string    CDEVDTM_REVISION  = "12";

		// VersionNumber Constants
		public const VersionValue Brandlabel = VersionValue.Melvirix;

        public const string    CDEV_VERSION       = CDEVDTM_VERSION + "." + CDEVDTM_REVISION;
		public static readonly DateTime CDEV_DATE = new DateTime(2008, 2, 18);
		public const string    CDEV_SDLDEVICETYPE = "3389C5C1-FC75-4466-993F-C4159EF0CFF4";

		public const string    CDEV_UNINITIALIZED_DEVICE = "Uninitialized";
		
		//CDS Definition Constants
		public const string CCDS_SCANPARAMETER = "CDSScanParameter";
		public const string CCDS_SCANPARAMETER_NO_SCAN = "{D625E873-C0B4-4fca-8951-48AE1B5FD0B9}";

		public const int CFUNCID_OFFLINEPARAMETER = 11111;
        public const int CFUNCID_SCAN = 200;

		public const byte CHART_MANUFACTURER_ID = 0;
		public const byte CHART_DEVICE_ID = 0;


		public const string CDEV_COPYRIGHT = "(C) " + "2008" + " " + "Melvirix";
		public const string CDEV_COMPANY = "Melvirix";
		//****************************************************
		//*** Communication module constants
		//****************************************************
        //Protcol String Constants
        public const string CCOM_RK512_PROTOCOL_GUID = "D11D6D03-A90D-412c-B797-29ECE8FF2D87";
		#endregion
		#region DTM Module Constants
        /// <summary>
        /// HDM class id
        /// </summary>
        public const string CCLASSID = "77B25B10-A56B-4aaa-A6FC-6C6D078022AF";
        /// <summary>
        /// HDM progid
        /// </summary>
        public const string CPROGID = "ElriNia";
        /// <summary>
        /// HDM GUI progid. Required to specify a build in class
        /// </summary>
        public const string CGUI_PROGID_FSSTATIONUIWRAPPER = "ElriNia.FSStationUiWrapperControl";
        /// <summary>
        /// HDM GUI classid
        /// </summary>
        public const string CGUI_CLASSID_FSSTATIONUIWRAPPER = "F98BDF02-A20F-45a2-B6AE-092EE7CA933E";
        #endregion
	}

}
