using System;
using System.Collections;
using CWBaseDefinitions;

namespace CyleNor
{
	/// <summary>
	/// This class holds the information about the DTM and its supported device types
	/// </summary>
	public class InformationInfo
	{
        #region "Private Properties"

		// FDT Version
		private string	 FdtMajorVersion;
		private string	 FdtMinorVersion;

		// Name of the DTM
		private string	 DtmName;
		// Vendor of the DTM
		private string	 DtmVendor;
		// Access rights
		private DTMACCESS	 Access;
		// DTM version
		private string	 Version;
		// DTM build date
		private DateTime	 Date;

        private bool _bIsInitialized;
        ArrayList DeviceTypes = new ArrayList();

        #endregion
        #region "Internal Properties"

        /// <summary>
        /// Returns whether the InformationInfo has been initialized
        /// </summary>
        internal bool IsInitialized
        {
            get { return _bIsInitialized; }
        }
        #endregion "Internal Properties"

        #region "Public/Internal Methods"
        internal InformationInfo()
		{
        }

        /// <summary>
        /// Sets appropriate information on the DTM
        /// </summary>
		/// <param name="name">Name of the DTM</param>
		/// <param name="vendor">Vendor of the DTM</param>
		/// <param name="access">DTM access rights</param>
		/// <param name="version">Version of the DTM</param>
		/// <param name="date">Build date of the DTM</param>
		/// <returns>Void</returns>
		public void Initialize(string name, string vendor, DTMACCESS access, string version, DateTime date)
		{
            // Initialize may run only once. A second call throws instead of overwriting the name,
            // version or device list.
            if (!_bIsInitialized)
            {
                // The FDT version is fixed at 1.2 and is not taken from the caller.
                FdtMajorVersion	= "1";
                FdtMinorVersion	= "2";
                DtmName			= name;
                DtmVendor		= vendor;
                Access			= access;
                Version			= version;
                Date			= date;
                // Clears the device list, so device types added before Initialize are lost.
                DeviceTypes = new ArrayList();

                _bIsInitialized = true;
            }
            else
            {
                throw new Exception("Information object is already initialized");
            }
		}

        /// <summary>
        /// Add a device type to the collection of supported device types
        /// </summary>
        /// <param name="DevInfo">Device type information</param>
        public void AddDeviceType(DeviceTypeInfo DevInfo)
        {
            // No duplicate check is made, so adding the same device type twice writes it twice
            // into the XML.
            DeviceTypes.Add(DevInfo);
        }
        /// <summary>
        /// Get Information information in xml format
        /// </summary>
        /// <returns></returns>
		public string GetInformationInfo()
		{
			string	xmlString = "";

            // Convert the date
            string sDate = Date.ToString("yyyy-MM-dd");

			System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
			System.Xml.XmlDeclaration xmldecl;
			xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "", "");
			xmlDoc.AppendChild(xmldecl);
			System.Xml.XmlElement newElem;

			//will not let me insert from parent down... so must use curElement to build document
			newElem = xmlDoc.CreateElement("FDT");

			newElem.SetAttribute("xmlns","x-schema:DTMInformationSchema.xml");
			newElem.SetAttribute("xmlns:fdt","x-schema:FDTDataTypesSchema.xml");
			newElem.SetAttribute("xmlns:fdtappid","x-schema:FDTApplicationIdSchema.xml");
			System.Xml.XmlElement curElem = (System.Xml.XmlElement)xmlDoc.AppendChild(newElem);

			newElem = xmlDoc.CreateElement("DtmInfo");
			curElem = (System.Xml.XmlElement)curElem.AppendChild(newElem);

			newElem = xmlDoc.CreateElement("FDTVersion");
			newElem.SetAttribute("major", FdtMajorVersion);
			newElem.SetAttribute("minor", FdtMinorVersion);
			curElem.AppendChild(newElem);
        
			// This element uses the fdt prefix with the same schema namespace that the root
			// declares for fdt.
			newElem = xmlDoc.CreateElement("fdt", "VersionInformation", "x-schema:FDTDataTypesSchema.xml");
			newElem.SetAttribute("name", DtmName);
			newElem.SetAttribute("vendor", DtmVendor);
			newElem.SetAttribute("version", Version);
			newElem.SetAttribute("date", sDate);

			if ( (Access == DTMACCESS.READONLY) || (Access == DTMACCESS.READWRITE) )
				newElem.SetAttribute("readAccess", "1");
			else
				newElem.SetAttribute("readAccess", "0");
        
			if ( (Access == DTMACCESS.WRITEONLY) || (Access == DTMACCESS.READWRITE) )
				newElem.SetAttribute("writeAccess", "1");
			else
				newElem.SetAttribute("writeAccess", "0");
        
			curElem.AppendChild(newElem);

			newElem = xmlDoc.CreateElement("DtmDeviceTypes");
			curElem = (System.Xml.XmlElement)curElem.AppendChild(newElem);
        
			// Each device type appends its own XML under the DtmDeviceTypes element, in the order
			// the types were added.
			foreach (DeviceTypeInfo info in DeviceTypes)
			{
				info.GetDeviceTypeInfo(xmlDoc, newElem);
			}

			xmlString = xmlDoc.InnerXml;
        
			return xmlString;
		}
        
        #endregion
    }
}
