/*
 * Collects the fixed identifiers and descriptive values the DTM publishes. These are the class and
 * program IDs of the DTM and its UI wrapper, device metadata, the names and GUIDs of the two
 * protocols and their channels, and the scan-parameter name with its no-scan value.
 */
using System;

namespace Norvatec.CommDtm.RK512CommDtm
{
    /// <summary>
    /// Summary description for DTMConsts.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class DTMConsts
    {
        public const string CCLASSID = "1F862088-6A82-46CC-ACDF-AEEDA39B8E49";
        public const string CPROGID = "MELSECCommDtm2";

        public const string CGUI_PROGID_RK512UIWRAPPER = "MELSECCommDtm2.RK512UiWrapperControl";
        public const string CGUI_CLASSID_RK512UIWRAPPER = "69FCBA06-58D7-46CC-8CD0-AB9E627521E0";

        public static readonly DateTime CDEV_DATE = new DateTime(2008, 5, 6);
        public const string CDEV_COMPANY = "Mitsubishi";
        public const string CDEVDTM_DEVICE = "MELSEC Communication DTM";
        public const string CDEVDTM_RK512_PROTOCOL_GUID = "D11D6D03-A90D-412C-B797-29ECE8FF2D87";
        public const string CDEVDTM_RK512_PROTOCOL_NAME = "RK512";
        public const string CDEVDTM_RK512_CHANNEL_NAME = "RK512";
        public const string CDEVDTM_EFILINK_PROTOCOL_GUID = "452188F6-8D13-4B17-A9AF-455C90653A3F";
        public const string CDEVDTM_EFILINK_PROTOCOL_NAME = "FlexiLink";
        public const string CDEVDTM_EFILINK_CHANNEL_NAME = "FlexiLink";
        public const string CDEV_VERSION = "1.4.0";
        /// <summary>
        /// RK512Channel writes the same variable name and no-scan value as literals when a child is
        /// added.
        /// </summary>
        public const string CCDS_SCANPARAMETER = "CDSScanParameter";
        public const string CCDS_SCANPARAMETER_NO_SCAN = "{D625E873-C0B4-4fca-8951-48AE1B5FD0B9}";

        public const byte CHART_MANUFACTURER_ID = 0;
        public const byte CHART_DEVICE_ID = 0;
    }
}
