using System;
using System.Collections;
using System.IO;
using System.Xml;
using CyleNor;

namespace CWBaseDefinitions
{
	/// <summary>
	/// Object storing all device type information required for DTM catalog.<br/>
	/// Definition of a device type as defined by FDT spec.<br/>
	/// </summary>
	public class DeviceTypeInfo
	{
		/// <summary>
		/// Name, vendor and version are written as attributes of VersionInformation.
		/// </summary>
		private string	DtmName;
		private string	DtmVendor;
		/// <summary>
		/// ManufacturerId, DeviceTypeId and SubDeviceType must not be null. GetDeviceTypeInfo reads
		/// their Length, and an empty value only leaves the attribute out.
		/// </summary>
		private string	ManufacturerId;
		private string	DeviceTypeId;
		private string	SubDeviceType ; 
		/// <summary>
		/// Null means no DeviceIcon element is written. CopyDeviceTypeInfo fills it only while it
		/// is still null.
		/// </summary>
		private string _strIconPath;
		/// <summary>
		/// Starts as an empty string, so the Length check in GetDeviceTypeInfo also works when
		/// AddGSDFile is never called.
		/// </summary>
		private string	_strGSDInfo = ""; 

		private ArrayList   	SuppLanguages;
		/// <summary>
		/// Each entry is a string[3]: category GUID, category name, and "required", "supported" or
		/// an empty string meaning both.
		/// </summary>
		private ArrayList   	BusCategories;
		private DTMACCESS	 	Access ; 
		private string		 	Version ; 
		private DateTime		Date ; 

		/*
		<DtmDeviceType readAccess="0" writeAccess="0">
			<VersionInformation name="" vendor="" version="" date=""/>
			<SupportedLanguages>
				<LanguageId languageId=""/>
			</SupportedLanguages>
			<BusCategories>
				<BusCategory busCategory="" busCategoryName="">
					<CommunicationTypeEntry communicationType="required|supported"/>
				</BusCategory>
			</BusCategories>
			<DeviceIcon path=""/>
		</DtmDeviceType>
		*/

		/// <summary>
		/// Constructor.<br/>
		/// References require at least one supported language and at least one bus category.
		/// </summary>
		/// <param name="name">Device name</param>
		/// <param name="vendor">Device vendor</param>
		/// <param name="manufacturerId">Device ManufacturerId</param>
		/// <param name="deviceTypeId">Device DeviceTypeId</param>
		/// <param name="subDeviceType">Device SubDeviceType</param>
		/// <param name="access">DTM can be generic for all devices or dedicated only for one device of one manufacturer ...</param>
		/// <param name="version">Standard version of this instance</param>
		/// <param name="date">Date of version</param>
        
		public DeviceTypeInfo (string name, string vendor, string manufacturerId, string deviceTypeId, string subDeviceType, 
            DTMACCESS access, string version, DateTime date)
		{
            DtmName = name;
            DtmVendor = vendor;
            ManufacturerId = manufacturerId;
            DeviceTypeId = deviceTypeId;
            SubDeviceType = subDeviceType;
            Access = access;
            Version = version;
            Date = date;
            // Both lists start empty and nothing in the constructor fills them. Without
            // AddLanguage or AddBusCategory, the catalog gets empty SupportedLanguages and
            // BusCategories elements.
            SuppLanguages = new ArrayList();
            BusCategories = new ArrayList();
		}

        /// <summary>
        /// Copy Constructor<br/>
        /// Copy add informations into this, without allow overwrite the Version, date, Vendor information.
        /// </summary>
        /// <param name="devInfo"></param>
		internal void CopyDeviceTypeInfo(DeviceTypeInfo devInfo)
		{
            // Appends without the duplicate check of AddLanguage, so a language present in both
            // objects is listed twice.
            foreach(string strLang in devInfo.SuppLanguages)
                SuppLanguages.Add(strLang); 
            // The same string[] instances are added, not copies, so both objects refer to the same
            // category arrays.
            foreach(string[] saBusCat in devInfo.BusCategories)
                BusCategories.Add(saBusCat); 
            // The icon and vendor are taken from devInfo only when unset here. Name, version,
            // date, access and the ids are never copied.
            if(_strIconPath == null )
                _strIconPath = devInfo._strIconPath;
            if(DtmVendor == null)
                DtmVendor = devInfo.DtmVendor; 
		}
		
		/// <summary>
		/// Add a supported language to the language array. Unsupported languages are skipped silently.
		/// </summary>
        ///<param name="eLangId">LANGUAGE_ID eLangId, eg: LANGUAGE_ID.ENGLISH, which is Int id.</param>
		/// <returns>Success of registering a new language</returns>
		public bool AddLanguage (LANGUAGE_ID eLangId)
		{
            // Stores the enum's integer value as a decimal string, for example a member with value
            // 7 becomes "7". It shares the duplicate check with the string overload.
            return(AddLanguage(Convert.ToString((int)(eLangId))));
		}

        /// <summary>
        /// Set the language id for the device Usable for the manufacturer specific language packs<br />
        /// that are not part of the FDT spec
        /// </summary>
        /// <param name="strLangId"></param>
        /// <returns>Success of registering a new language</returns>
        public bool AddLanguage(string strLangId)
        {
            bool retVal = false;

            // Uses ordinal, case-sensitive string equality. A repeated id returns false and leaves
            // the list unchanged.
            if (!SuppLanguages.Contains(strLangId))
            {
                SuppLanguages.Add(strLangId);
                retVal = true;
            }

            return retVal;
        }


		/// <summary>
		/// Add a bus category to the category array. Any type of supported category is supported. Unknown categories are accepted as strings.
		/// </summary>
		/// <param name="Guid">Category identifier guid</param>
		/// <param name="Name">Category name</param>
		/// <param name="CommType"><see cref="CommType"/>communication type of thins category</param>
		/// <returns>Success of registering a new category</returns>
		public bool AddBusCategory (string Guid, string Name, COMMTYPE CommType) 
		{
			// Index layout is 0 for the GUID, 1 for the name and 2 for the communication type.
			// GetDeviceTypeInfo reads these positions.
			string[] category = new string[3];
			category[0] = Guid ; 
			category[1] = Name ; 
			switch( CommType )
			{
				case COMMTYPE.REQUIRED:
					category[2] = "required"; 
					break;
				case COMMTYPE.SUPPORTED:
					category[2] = "supported";
					break;
				// BOTH and any unlisted value are stored as an empty string, which
				// GetDeviceTypeInfo expands into a required entry and a supported entry.
				case COMMTYPE.BOTH:
				default:
					category[2] = "";
					break;
			}
			// There is no duplicate check, so the same category added twice is written twice. The
			// method always returns true.
			BusCategories.Add (category); 
			return true; 
		}

		/// <summary>
		/// Overload with enumerated bus categories.
		/// </summary>
		/// <param name="Category"></param>
		/// <param name="CommType"><see cref="CommType"/>communication type of thins category</param>
		/// <returns>Success of registering a new category</returns>
		public bool AddBusCategory ( BUSCATEGORIES Category, COMMTYPE CommType) 
		{
			// BaseFunctions maps the enum to the GUID and description that the string overload
			// expects.
			return AddBusCategory ( BaseFunctions.GetCategoryGUID (Category), BaseFunctions.GetCategoryDescription (Category),  CommType); 
		}


        /// <summary>
        /// Adds the Path of the Icon and calls the function to read the file an store it without link.
        /// required for DTM registration
        /// </summary>
        /// <param name="strIconPath">Path of the Icon file</param>
        public void SetIcon(string strIconPath)
        {
            // The path is stored as given and the file is not checked. Passing null removes the
            // DeviceIcon element from the output.
            _strIconPath = strIconPath;
        }

        /// <summary>
        /// Optional may be used for installing
        /// </summary>
        /// <param name="strGSDFilePath"></param>
        public void AddGSDFile(string strGSDFilePath)
        {
            // A missing file resets any earlier GSD text to empty, so the attribute is written
            // empty.
            if (File.Exists(strGSDFilePath))
            {
                StreamReader myFile = new StreamReader(strGSDFilePath);
                // The whole file is kept as one string and later becomes the value of the
                // deviceTypeInformation attribute.
                _strGSDInfo = myFile.ReadToEnd();
                myFile.Close();	
            }
            else
            {
              _strGSDInfo = "";
            }
        }

        /// <summary>
        /// Method is called by the registry and returns all device type information <br />
        /// (only self created and maintained infos)
        /// </summary>
        internal void GetDeviceTypeInfo(XmlDocument xmlDoc, XmlElement xmlParent)
		{  
			XmlElement xmlNewChild;
			XmlElement xmlRootNode;
            XmlElement xmlTemp;
            

            //create the heading devicetype info
			string strString = Date.ToString("yyyy-MM-dd");

            
            //create the main Element
            xmlNewChild = xmlDoc.CreateElement("fdt", "DtmDeviceType", "x-schema:FDTDataTypesSchema.xml");

			//set access and write flags
			if( Access == DTMACCESS.READONLY || Access == DTMACCESS.READWRITE )
				xmlNewChild.SetAttribute ("readAccess", "1");
			else
				xmlNewChild.SetAttribute ("readAccess", "0");
			if( Access == DTMACCESS.WRITEONLY || Access == DTMACCESS.READWRITE )
				xmlNewChild.SetAttribute ("writeAccess", "1");
			else
				xmlNewChild.SetAttribute ("writeAccess", "0");

            //Create the GSD info if necessary  create here because Indexrules "only attributes first"
            if (_strGSDInfo.Length > 0)
            {
                // Prepend moves this attribute in front of readAccess and writeAccess, which were
                // set earlier.
                XmlAttribute xmlAttTemp1 = xmlDoc.CreateAttribute("deviceTypeInformation");
                xmlNewChild.Attributes.Prepend(xmlAttTemp1);
                // Setting InnerText on an attribute sets its value. Markup characters in the GSD
                // text are escaped when the document is written.
                xmlAttTemp1.InnerText = _strGSDInfo;
            }
            else
            {
                //** no text child creation**
                xmlNewChild.SetAttribute("deviceTypeInformation", "");
            }


            //If c# UID Guids are used
            if (ManufacturerId.Length > 0) 
                xmlNewChild.SetAttribute ("manufacturerId",ManufacturerId);
			// An empty id leaves its attribute out. A null id throws before the element is
			// appended.
			if (DeviceTypeId.Length > 0) 
                xmlNewChild.SetAttribute ("deviceTypeId", DeviceTypeId);
			if (SubDeviceType.Length > 0) 
                xmlNewChild.SetAttribute ("subDeviceType", SubDeviceType);

			
            //Append it the target element
            xmlRootNode = (XmlElement)xmlParent.AppendChild (xmlNewChild); 










            //create the version info level-----------------------------------
		    xmlNewChild = xmlDoc.CreateElement("fdt", "VersionInformation", "x-schema:FDTDataTypesSchema.xml");

			xmlNewChild.SetAttribute ("name", DtmName);
			xmlNewChild.SetAttribute ("vendor", DtmVendor);
			xmlNewChild.SetAttribute ("version", Version);
			xmlNewChild.SetAttribute ("date", strString);
			xmlRootNode.AppendChild (xmlNewChild); 










            //Create the SupportLanguages level---------------------------------------
            xmlNewChild = xmlDoc.CreateElement("fdt", "SupportedLanguages", "x-schema:FDTDataTypesSchema.xml");
			// xmlParent is reused as the current container from here on. The caller's parent is
			// not needed after the append above.
			xmlParent = (XmlElement)xmlRootNode.AppendChild (xmlNewChild);
			foreach( string strLang in SuppLanguages) 
			{
                xmlNewChild = xmlDoc.CreateElement("fdt", "LanguageId", "x-schema:FDTDataTypesSchema.xml");
				xmlNewChild.SetAttribute ("languageId", strLang);
				xmlParent.AppendChild (xmlNewChild);
			}

            //Create the BusCategories level---------------------------------------
            xmlNewChild = xmlDoc.CreateElement("fdt", "BusCategories", "x-schema:FDTDataTypesSchema.xml");           
			xmlParent = (XmlElement)xmlRootNode.AppendChild (xmlNewChild);
			foreach( string[] saBusCat in BusCategories) 
			{
                xmlNewChild = xmlDoc.CreateElement("fdt", "BusCategory", "x-schema:FDTDataTypesSchema.xml");
				xmlNewChild.SetAttribute ("busCategory", saBusCat[0]);
				xmlNewChild.SetAttribute ("busCategoryName", saBusCat[1]);

                //Create CommunicationTypeEntry level---
                xmlTemp = xmlDoc.CreateElement("fdt", "CommunicationTypeEntry", "x-schema:FDTDataTypesSchema.xml");
				// An empty type expands into two CommunicationTypeEntry children, first required
				// and then supported. A non-empty type gives exactly one child.
				if( saBusCat[2] != "" )
				    xmlTemp.SetAttribute ("communicationType", saBusCat[2]);
				else 
				{
					xmlTemp.SetAttribute ("communicationType", "required");
					// The required entry is appended here because xmlTemp is then replaced by the
					// supported entry, which the append below adds.
					xmlNewChild.AppendChild (xmlTemp);
					xmlTemp = xmlDoc.CreateElement("fdt", "CommunicationTypeEntry", "x-schema:FDTDataTypesSchema.xml");
					xmlTemp.SetAttribute ("communicationType", "supported");
				}
				xmlNewChild.AppendChild (xmlTemp);
				xmlParent.AppendChild (xmlNewChild); 
			}

			//Create icon path level---------------------------------
			if ( _strIconPath != null )
            {
                xmlNewChild = xmlDoc.CreateElement("fdt", "DeviceIcon", "x-schema:FDTDataTypesSchema.xml");
                xmlNewChild.SetAttribute("path", _strIconPath);
                xmlRootNode.AppendChild(xmlNewChild); 
            }
        }
	}
}
