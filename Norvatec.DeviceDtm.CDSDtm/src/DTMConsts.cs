using System;
using System.Runtime.InteropServices;

namespace Norvatec.DeviceDtm.CDSDtm
{
	/// <summary>
	/// Summary description for DTMConsts.
	/// </summary>
	[ComVisible(false)]
	internal class DTMConsts
	{
		/************************************ VERSION-INFORMATION *******************************************************/
		/**
		 * DTM Version number */
		public const string CDEVDTM_VERSION="3.6.0";
		/**
		 * DTM Revision number */
		public const string CDEVDTM_REVISION="6";

		/**
		 * DTM complete Version Description (Version.Revision)*/
		public const string CDEV_VERSION=CDEVDTM_VERSION + "." + CDEVDTM_REVISION;
		/**
		 * DTM Release Date*/
		public static readonly DateTime CDEV_DATE=new DateTime(2008,2,18);

		public const string CDEV_COPYRIGHT="(C) 2007-2008 ZenbeFen GmbH";
		/**
		 * DeviceType identifier of the module*/
		public const string CDEV_SDLDEVICETYPE="2F7DC9C2-4D49-4614-A3CF-3E4C162510A7";
		/************************************ END-VERSION-INFORMATION *******************************************************/

		/************************************GENERAL-DEVICE-INFORMATION ****************************************************/
		/**
		 * XML parameter name for the scan data of a child device*/
		public const string CCDS_SCANPARAMETER="CDSScanParameter";

		public const string CCDS_SCANPARAMETER_NO_SCAN="{D625E873-C0B4-4fca-8951-48AE1B5FD0B9}";
				

		/**
		 * Manufacturer name of the device*/
		public const string CDEV_COMPANY="Fabrikam Sensors";
		/**
		 * Default device name for device without description, or whose device type is not supported*/
		public const string CDEV_DEFAULTDEVICE="CDS DTM";

		public const byte CHART_MANUFACTURER_ID=0;
		public const byte CHART_DEVICE_ID=0;

		/************************************END-GENERAL-DEVICE-INFORMATION ****************************************************/

		/**
		 * General DTM return value, confirming the succeed of an operation*/
		public const int CCDS_OK=0;
		/**
		 * General DTM return value, indicating an error*/
		public const int CCDS_ERROR=-1;

		/**
		 * ClassID of the DTM, used for registration of the component*/
		public const string CCLASSID="C20BBEFC-AA0D-4bb9-B747-4DB17062384B";
		/**
		 * ProgID of the module, under which the module is registered*/
		public const string CPROGID="NorvatecCDSDtm363";
		
		/**
		 * Base path of the modules Registry entries*/
		public const string CREGBASE="SOFTWARE\\ZENBEFEN\\NORVATEC\\CDSDTM";

		/**
		 * ModuleID of the print configuration in the Resource Entry XML*/
		public const string CMODULEID_PRINT_CONFIGURATION="MODULE_CONFIGURATION";

		/**
		 * Developer Key Entry for the DTM*/
		public const string CDEVELOPERKEY="NORVATEC_CDS";

		/**
		 * Group in which the DTM should be classified*/
		public const string CDEVICEGROUP = "DEVICEDTM";
		/**
		 * com protocol guid*/
		public const string CCOM_RK512_PROTOCOL_GUID="B0B2042D-5382-43F7-AFE1-832C45A4102A";
		/**
		 * com protocol name*/
		public const string CCOM_RK512_PROTOCOL_NAME="RK512";

		/**
		 * com protocol guid*/
		public const string CCOM_PROFIBUSDPV1_PROTOCOL_GUID="036D1499-387B-11D4-86E1-00E0987270B9";
		/**
		 * com protocol name*/
		public const string CCOM_PROFIBUSDPV1_PROTOCOL_NAME="Profibus DP/V1";

		/**
		 * Wrapper ProgID of the CDS DTM UI*/
		public const string CGUI_PROGID_CDSWRAPPER = "NorvatecCDSDtm363.CDSUiWrapper";
		/**
		 * Wrapper CLASSID of the CDS DTM UI*/
		public const string CGUI_CLASSID_CDSWRAPPER = "0EEB91A4-02E4-4bdc-BECC-5CB20FC4151F";
		/**
		 * Wrapper FuncId of the CDS DTM UI*/
		public const int CFUNCID_CDSWRAPPER = 100;
		/**
		 * Factory Class ID of the CDS DTM factory
		 */
		public const string CCDS_FACTORY_CLSID = "6C8087C4-5991-419F-8633-4D39F1412BED";

	}
}
