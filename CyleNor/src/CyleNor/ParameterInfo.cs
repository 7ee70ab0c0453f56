/*
 * Collects a DTM's descriptive data (name, vendor, access, version, date, languages, bus
 * categories, icon, addresses) and serializes it in GetParameterInfo into an FDT parameter XML
 * string. Initialize must succeed first: the add methods return false and GetParameterInfo returns
 * an empty string until it has. The host module supplies the channel names, the export mode and
 * the device variables written under the DtmDevice element, and the internal setters feed the
 * storage and dataset states that become root attributes.
 */
using System;
using System.Collections;
using System.Xml;
using CWBaseDefinitions;
namespace CyleNor
{
	/// <summary>
	/// Provides methods to control the layout of the DTM dialogs
	/// </summary>
	public class ParameterInfo 
	{
		internal ParameterInfo(CWBaseDTM DTMModule)
		{
			_DTMModule = DTMModule;
		}

		/// <summary>
		/// Initialize a ParameterInfo-object
		/// The method returns false, if the objects is allready initialized
		/// </summary>
		/// <param name="name">Name of the DTM</param>
		/// <param name="vendor">Vendor of the DTM</param>
		/// <param name="access">Access-type of the DTM</param>
		/// <param name="version">Version of this DTM</param>
		/// <param name="date">Product release date</param>
		public bool Initialize(string name, 
			string vendor, 
			DTMACCESS access, 
			string version,
			DateTime date)
		{
			bool bRet = false;
			// Only the first call takes effect; later calls leave every value unchanged and return
			// false, so languages and bus categories added so far are kept.
			if (_IsInitialized == false)
			{
				// The FDT version strings are fixed here, so FdtMajorVersion and FdtMinorVersion
				// stay null until Initialize runs.
				m_FdtMajorVersion = "1";
				m_FdtMinorVersion = "2";
				_DtmName = name;
				_DtmVendor = vendor;
				_Access = access;
				_Version = version;
				_Date = date;
				_SuppLanguages = new ArrayList();
				_BusCategories = new ArrayList();
				_IsInitialized = true;
				bRet = true;
			}
			return bRet;
		}

		/// <summary>
		/// Set an Icon for the DTM
		/// </summary>
		/// <param name="strIconPath">Icon path</param>
		public void SetIcon(string strIconPath)
		{
			_strIconPath = strIconPath;
		}

		/// <summary>
		/// Add support for a language
		/// </summary>
		/// <param name="eLangId">The language to support</param>
		public bool AddLanguage(LANGUAGE_ID eLangId)
		{
			bool bRet = false;
			if (_IsInitialized == true)
			{
				// The enum is stored as its decimal integer text, for example a value of 7 becomes
				// "7"; both overloads share one list, so adding "7" as a string afterwards is
				// rejected as a duplicate.
				if (_SuppLanguages.Contains(((int)eLangId).ToString().Trim()) == false)
				{
					_SuppLanguages.Add(((int)eLangId).ToString().Trim());
					bRet = true;
				}
			}
			return bRet;
		}

		/// <summary>
		/// Add support for a language
		/// </summary>
		/// <param name="eLangId">The language to support</param>
		public bool AddLanguage(string eLangId)
		{
			bool bRet = false;
			if (_IsInitialized == true)
			{
				// The string is stored exactly as given, without trimming, so " 7" and "7" count
				// as different entries.
				if (_SuppLanguages.Contains(eLangId) == false)
				{
					_SuppLanguages.Add(eLangId);
					bRet = true;
				}
			}
			return bRet;
		}

		/// <summary>
		/// Add a Buscategory for this DTM
		/// </summary>
		public bool AddBusCategory(string Guid, string Name, COMMTYPE CommType)
		{
			bool bRet = false;
			if (_IsInitialized == true)
			{
				// Each entry is a three-string array of GUID, name and communication type; there
				// is no duplicate check, so adding a category twice writes it twice.
				string[] strCat = new string[3];
				strCat[0]=Guid;
				strCat[1]=Name;
				switch(CommType)
				{
					case COMMTYPE.REQUIRED:
						strCat[2]="required";
						break;
					case COMMTYPE.SUPPORTED:
						strCat[2]="supported";
						break;
					// An empty type marks both directions; GetParameterInfo expands it into one
					// required and one supported CommunicationTypeEntry.
					case COMMTYPE.BOTH:
					default:
						strCat[2]="";
						break;
				}
				_BusCategories.Add(strCat);
				bRet = true;
			}
			return bRet;
		}

		/// <summary>
		/// Add a Buscategory for this DTM
		/// </summary>
		public bool AddBusCategory(BUSCATEGORIES Category, COMMTYPE CommType)
		{
			// The GUID and description come from the shared lookups, and the result follows the
			// string overload, including false before Initialize.
			return AddBusCategory(BaseFunctions.GetCategoryGUID(Category), 
				BaseFunctions.GetCategoryDescription(Category), 
				CommType);
		
		}

		/// <summary>
		/// SetAddress is deprecated and only used if dialog version 0.2 is used.
		/// Sets the address to newAddress
		/// </summary>
		public void SetAddress(string newAddress)
		{
			_Address=newAddress;
		}

		/// <summary>
		/// Sets the the Profibus Address and the Profibus Busmaster.
		/// </summary>
		public void SetPBInfo(string newAddress, string busMasterConfPart)
		{
			// These values are written only when neither SetAddress nor the user-defined bus is in
			// use; see the bus information branch in GetParameterInfo.
			_PBAddress=newAddress;
			_PBBusMasterConfPart=busMasterConfPart;
		}

		/// <summary>
		/// Gets the state of the parameterdataset
		/// </summary>
		public STORAGE_STATE StorageState
		{
			get{return _enStorageState;}
		}

		private STORAGE_STATE _enStorageState;
		/// <summary>
		/// Internal write-only counterpart of StorageState, so only this assembly can change the
		/// state reported to the host.
		/// </summary>
		internal STORAGE_STATE SetStorageState 
		{
			set{_enStorageState = value;}
		}

		/// <summary>
		/// Gets the state of the DTM dataset
		/// </summary>
		public DATASET_STATE DataSetState
		{
			get{return _enDataSetState;}
		}

		private DATASET_STATE _enDataSetState;
		internal DATASET_STATE SetDataSetState 
		{
			set{_enDataSetState = value;}
		}

		/// <summary>
		/// Create an Xml string, which holds all GUI relevant information
		/// </summary>
		public string GetParameterInfo()
		{
			string sRet = "";
			if (_IsInitialized == false)
				return sRet;

			// The date is written as a four-digit year, two-digit month and two-digit day joined
			// by hyphens.
			string strDate = _Date.ToString("yyyy-MM-dd");

			XmlElement root;
			XmlElement busCatEle;
			XmlElement elem;
			XmlElement elemChildren;
			XmlDocument doc = new XmlDocument();
			XmlDeclaration xmldecl;
			xmldecl = doc.CreateXmlDeclaration("1.0", "", "");
			doc.AppendChild(xmldecl);
			root = doc.CreateElement("FDT");
			// set standard attributes
			root.SetAttribute("xmlns", "x-schema:DTMParameterSchema.xml");
			root.SetAttribute("xmlns:fdt", "x-schema:FDTDataTypesSchema.xml");
			// Any storage state other than TRANSIENT is written as persistent.
			if (StorageState == STORAGE_STATE.TRANSIENT)
				root.SetAttribute("storageState", "x-schema:FDTDataTypesSchema.xml", "transient");
			else
				root.SetAttribute("storageState", "x-schema:FDTDataTypesSchema.xml", "persistent");
			// States other than the four listed add no dataSetState attribute.
			switch(DataSetState)
			{
				case DATASET_STATE.DEFAULT:
					root.SetAttribute("dataSetState", "x-schema:FDTDataTypesSchema.xml", "default");
					break;
				case DATASET_STATE.VALID_MODIFIED:
					root.SetAttribute("dataSetState", "x-schema:FDTDataTypesSchema.xml", "validModified");
					break;
				case DATASET_STATE.INVALID_MODIFIED:
					root.SetAttribute("dataSetState", "x-schema:FDTDataTypesSchema.xml", "invalidModified");
					break;
				case DATASET_STATE.ALL_DATA_LOADED:
					root.SetAttribute("dataSetState", "x-schema:FDTDataTypesSchema.xml", "allDataLoaded");
					break;
			}
			doc.AppendChild(root);

			// DTM Device Type information
			elem = doc.CreateElement("fdt", "DtmDeviceType", "x-schema:FDTDataTypesSchema.xml");
			// Set Access
			if (_Access == DTMACCESS.READONLY || _Access == DTMACCESS.READWRITE)
				elem.SetAttribute("readAccess", "1");
			else
				elem.SetAttribute("readAccess", "0");
			// READWRITE sets both flags to 1, READONLY gives read 1 and write 0, WRITEONLY the
			// reverse; any other value gives 0 for both.
			if (_Access == DTMACCESS.WRITEONLY || _Access == DTMACCESS.READWRITE)
				elem.SetAttribute("writeAccess", "1");
			else
				elem.SetAttribute("writeAccess", "0");
			elem.SetAttribute("deviceTypeInformation", _DtmName);
			// busCatEle holds the DtmDeviceType element; version, languages, bus categories and
			// icon are all appended under it.
			busCatEle = (XmlElement)root.AppendChild(elem);

			// Add Versioninformation itself
			elem = doc.CreateElement("fdt", "VersionInformation", "x-schema:FDTDataTypesSchema.xml");
			elem.SetAttribute("name", _DtmName);
			elem.SetAttribute("vendor", _DtmVendor);
			elem.SetAttribute("version", _Version);
			elem.SetAttribute("date", strDate);
			busCatEle.AppendChild(elem);

			// Add Language config information
			elem = doc.CreateElement("fdt", "SupportedLanguages", "x-schema:FDTDataTypesSchema.xml");
			elemChildren = (XmlElement)busCatEle.AppendChild(elem);
			foreach(string strLanguage in _SuppLanguages)
			{
				elem = doc.CreateElement("fdt", "LanguageId", "x-schema:FDTDataTypesSchema.xml");
				elem.SetAttribute("languageId", strLanguage);
				elemChildren.AppendChild(elem);
			}

			// Add Buscat config information
			elem = doc.CreateElement("fdt", "BusCategories", "x-schema:FDTDataTypesSchema.xml");
			elemChildren= (XmlElement)busCatEle.AppendChild(elem);
			foreach(string[] strCat in _BusCategories)
			{
				elem = doc.CreateElement("fdt", "BusCategory", "x-schema:FDTDataTypesSchema.xml");
				elem.SetAttribute("busCategory", strCat[0]);
				elem.SetAttribute("busCategoryName", strCat[1]);
				
				XmlElement commEntry = doc.CreateElement("fdt", "CommunicationTypeEntry", "x-schema:FDTDataTypesSchema.xml");
				// A fixed type yields one entry; the empty type appends a required entry inside
				// this branch and then a supported one after it, so the category gets two entries.
				if(strCat[2] != "")
				{
					// we have a special one:
					commEntry.SetAttribute("communicationType", strCat[2]);
				}
				else
				{
					commEntry.SetAttribute("communicationType", "required");
					elem.AppendChild(commEntry);

					commEntry = doc.CreateElement("fdt", "CommunicationTypeEntry", "x-schema:FDTDataTypesSchema.xml");
					commEntry.SetAttribute("communicationType", "supported");
				}
				elem.AppendChild(commEntry);
				elemChildren.AppendChild(elem);
			}

			// The icon element is written only after SetIcon has been called with a non-null path.
			if (_strIconPath != null)
			{
				elem = doc.CreateElement("fdt", "DeviceIcon", "x-schema:FDTDataTypesSchema.xml");
				elem.SetAttribute("path", _strIconPath);
				busCatEle.AppendChild(elem);
			}

			// DTM Device config information
			elem = doc.CreateElement("DtmDevice");
			elem.SetAttribute("tag", "x-schema:FDTDataTypesSchema.xml", _DtmTag);
			{
				// Set Channel References
				string[] channelNames = null;
				if (_DTMModule.DTMHasChannels())
				{
					// When the module reports channels it must be a CWCommDTM, or the cast throws;
					// a null or empty name array writes no ChannelReferences element.
					CWCommDTM commDTM = (CWCommDTM)_DTMModule;
					commDTM.GetChannelNames(ref channelNames);
					if( channelNames != null && channelNames.GetLength(0) > 0)
					{
						elemChildren = doc.CreateElement("fdt", "ChannelReferences", "x-schema:FDTDataTypesSchema.xml");
						foreach(string channelName in channelNames)
						{
							XmlElement chanRef = doc.CreateElement("fdt", "ChannelReference", "x-schema:FDTDataTypesSchema.xml");
							chanRef.SetAttribute("idref", channelName);
							elemChildren.AppendChild(chanRef);
						}
						elem.AppendChild(elemChildren);
					}
				}

				// Set address depending on dialog version
				if (_Address != null || m_bUseUserBus)
				{
					// A user-defined bus wins over SetAddress and both win over SetPBInfo, so at
					// most one BusInformation element is written.
					if (m_bUseUserBus == false)
					{
						// Version 0.2
						elemChildren = doc.CreateElement("BusInformation");
						XmlElement elemChildren2;
						elemChildren2 = doc.CreateElement("SlaveAddress");
						elemChildren2.SetAttribute("slaveAddress", _Address);
						elemChildren.AppendChild(elemChildren2);
						elem.AppendChild(elemChildren);
					}
					else
					{
						elemChildren = doc.CreateElement("BusInformation");
						XmlElement elemChildren2;
						elemChildren2 = doc.CreateElement("UserDefinedBus");
						// InnerXml parses the stored text as XML, so UserDefinedBus must hold a
						// well-formed fragment or XmlDocument throws here.
						elemChildren2.InnerXml = m_UserDefinedBus;
						elemChildren.AppendChild(elemChildren2);
						elem.AppendChild(elemChildren);
					}
				}
				else
					if (_PBAddress != null)
				{
					// Version >= 0.3
					elemChildren = doc.CreateElement("BusInformation");
					XmlElement elemChildren2;
					elemChildren2 = doc.CreateElement("MasterSlaveBus");
					elemChildren2.SetAttribute("busAddress", _PBAddress);
					elemChildren2.SetAttribute("busMasterConfigurationPart", _PBBusMasterConfPart);
					elemChildren.AppendChild(elemChildren2);
					elem.AppendChild(elemChildren);
				}

				// Export Device variables
				if (_DTMModule.BOModule.ExportVariables(doc, elem, _DTMModule.Configuration.ExportMode) == true)			
					root.AppendChild(elem);

				// The DtmDevice element reached the root only if ExportVariables returned true;
				// otherwise the string holds just the device type part.
				sRet = doc.InnerXml;
			}
			return sRet;
		}
		/// <summary>
		/// Chooses between the UserDefinedBus XML and the SetAddress slave address when
		/// GetParameterInfo builds the bus information.
		/// </summary>
		bool m_bUseUserBus = false;
		public string UserDefinedBus
		{
			get
			{
				return m_UserDefinedBus;
			}
			set
			{
				m_UserDefinedBus = value;
			}
		}
		public bool UseUserDefinedBus
		{
			get
			{
				return m_bUseUserBus;
			}
			set
			{
				m_bUseUserBus = value;
			}
		}

		string m_UserDefinedBus = "";
		string m_FdtMajorVersion, m_FdtMinorVersion;
		string _DtmName, _DtmVendor, _DtmTag;
		DTMACCESS _Access;
		string _Version;
		DateTime _Date;
		ArrayList _SuppLanguages; 
		ArrayList _BusCategories;
		string _Address;
		string _PBAddress;
		string _PBBusMasterConfPart;
		bool _IsInitialized;
		CWBaseDTM _DTMModule;
		string _Description = "";
		string _strIconPath;
		public string FdtMajorVersion
		{
			get{return m_FdtMajorVersion;}
		}

		public string FdtMinorVersion
		{
			get{return m_FdtMinorVersion;}
		}

		public string Vendor
		{
			get
			{
				return _DtmVendor;
			}
		}

		public string Tag
		{
			get
			{
				return _DtmTag;
			}
			set
			{
				_DtmTag = value;
			}
		}

		public string Version
		{
			get
			{
				return _Version;
			}
		}

		public string Description
		{
			get
			{
				return _Description;
			}
			set
			{
				_Description=value;
			}
		}

		public DateTime Date
		{
			get
			{
				return _Date;
			}
		}
		internal bool IsInitialized
		{
			get{return _IsInitialized;}
		}
	}
}
