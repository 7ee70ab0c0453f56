namespace FSHeadDtm
{
    #region USING

    using CWBaseDefinitions;
    using System;
    using System.Runtime.InteropServices;

    using SolsaTra.V1.Module.Atab;

    #endregion


    #region CLASS

    /// <summary>
    /// This class contains commonly used string constants.
    /// </summary>
    [ComVisible(false)]
    internal class DTMConsts
    {
        #region Constants

        /// <summary>
        /// Current device version
        /// </summary>
        public const string CDEVDTM_VERSION = "1.1.0";
        
        /// <summary>
        /// Current device subversion/revision
        /// </summary>
        public const string CDEVDTM_REVISION = "12";
        
        /// <summary>
        /// Current device version string. (CDEVDTM_VERSION + "." + CDEVDTM_REVISION)
        /// </summary>
        public const string CDEV_VERSION = CDEVDTM_VERSION + "." + CDEVDTM_REVISION;

        /// <summary>
        /// Current device version date.
        /// </summary>
        public static readonly System.DateTime CDEV_DATE = new DateTime(2008, 2, 18);

        /// <summary>
        /// Communication parent device type supported by this device
        /// </summary>
        public const string CDEV_SDLDEVICETYPE = "3389C5C1-FC75-4466-993F-C4159EF0CFF4";
        
        /// <summary>
        /// Unitialized device marker as string constant!
        /// </summary>
        public const string CDEV_UNINITIALIZED_DEVICE = "Uninitialized";

        /// <summary>
        /// Scanning parameter tag
        /// </summary>
        public const string CCDS_SCANPARAMETER = "CDSScanParameter";

        /// <summary>
        /// GUID of the scanning parameter that disables scanning
        /// </summary>
        public const string CCDS_SCANPARAMETER_NO_SCAN = "{D625E873-C0B4-4fca-8951-48AE1B5FD0B9}";

        /// <summary>
        /// XML parameter for function id, for set / get configuration
        /// </summary>
        public const int CFUNCID_OFFLINEPARAMETER = 11111;


        /// <summary>
        /// Function id used for scan requests.
        /// </summary>
        public const int CFUNCID_SCAN = 200;

        /// <summary>
        /// Manufacturer ID
        /// </summary>
        public const byte CHART_MANUFACTURER_ID = 0x00;

        /// <summary>
        /// Device ID
        /// </summary>
        public const byte CHART_DEVICE_ID = 0x00;
        
        /// <summary>
        /// Copyright notice of this device
        /// </summary>
        public const string CDEV_COPYRIGHT = "(C) 2008 Contoso Controls Ltd";

        /// <summary>
        /// Company display name
        /// </summary>
        public const string CDEV_COMPANY = "Contoso Controls Ltd";

        /// <summary>
        /// Protocol ID. Our master implementation supports the RK512 protocol.
        /// </summary>
        public const string CCOM_RK512_PROTOCOL_GUID = "F22BF6F3-E35C-4FBC-8351-F56ADD60FDF8";
        
        /// <summary>
        /// CLASSID of the DTM class.
        /// </summary>
        public const string CCLASSID = "8ED0F677-32A2-4bf1-9833-0B0EB6B7DC54";
        
        /// <summary>
        /// PROGID of module.
        /// </summary>
        public const string CPROGID = "SPHeadDtm";

        /// <summary>
        /// PROGID of Guimanager.
        /// </summary>
        public const string CGUI_PROGID_FSSTATIONUIWRAPPER = CPROGID + ".FSStationUiWrapperControl";

        /// <summary>
        /// CLASSID of Guimanager
        /// </summary>
        public const string CGUI_CLASSID_FSSTATIONUIWRAPPER = "62A5EF34-EE02-4a66-96D7-33189AC3110C";

		/// <summary>
		/// Brand label version value; Uninitialized is assigned here.
		/// </summary>
		public const VersionValue Brandlabel = SolsaTra.V1.Module.Atab.VersionValue.Uninitialized ;

        #endregion

    }
    #endregion
}
