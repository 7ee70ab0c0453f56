/*
 * Wraps the FDT container's topology interface for one DTM module. It creates, deletes, moves and
 * queries child and parent devices by system tag, and hands out device objects through a
 * reference-counted table so that repeated requests for the same tag share one loaded instance.
 * Most calls do nothing and return an empty or false result when the container does not implement
 * IFdtTopology. XML replies from the topology are read with XPath to pull out system tags and bus
 * categories. Each device object returned by GetDtmForSystemTag should be paired with a
 * ReleaseDtmForSystemTag, and Release must come last, because it empties and nulls the table that
 * the lookup methods lock on.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections;

using Jigfdt.Fdt100;
using CWBaseDefinitions;

namespace CyleNor
{
	#region PacTopology
	public class PacTopology 
	{
		#region Member Variables
		/// <summary>
		/// Stays null when the container passed to the constructor does not implement IFdtTopology;
		/// it is checked before every topology call except the one in GetDtmInfoList.
		/// </summary>
		private IFdtTopology		_FdtTopology;
		private CWBaseDTM			_DTMModule;

		/// <summary>
		/// Maps a system tag string to a LinkedDTM holding the shared device object and the number
		/// of outstanding GetDtmForSystemTag results for it; every read and write happens under its
		/// SyncRoot lock.
		/// </summary>
		private Hashtable			_LinkedDTMs;

		#endregion

		#region Construction/Destruction

		/// <summary>
		/// Constructor
		/// </summary>
		internal PacTopology(CWBaseDTM DTMModule, IFdtContainer pContainer)
		{
			if(pContainer is IFdtTopology)
				_FdtTopology = (IFdtTopology)pContainer;

			_DTMModule		= DTMModule;
			_LinkedDTMs		= new Hashtable();
		}

		/// <summary>
		/// Release
		/// </summary>
		internal void Release()
		{
			Hashtable linkedDTMs = null;

			lock(_LinkedDTMs.SyncRoot)
			{
				// Enumerating a clone keeps the loop valid if the release call re-enters and
				// removes entries from _LinkedDTMs, which the reentrant lock would allow on the
				// same thread.
				linkedDTMs = (Hashtable)_LinkedDTMs.Clone();
				foreach(DictionaryEntry de in linkedDTMs)
				{
					LinkedDTM linkedDTM = (LinkedDTM)de.Value;
					try
					{
						// Forces the count to 1, the value at which ReleaseDtmForSystemTag
						// performs the real release instead of only decrementing, so that every
						// held reference is dropped in one call.
						linkedDTM.ReferenceCount = 1;
						_DTMModule.Topology.ReleaseDtmForSystemTag((string)de.Key);
					}
					catch(Exception e)
					{
						_DTMModule.Tracer.Exception(TRACE_MODULE.GENERICBASE, e);
					}
					// Drops the device reference even when the release threw, so the entry no
					// longer keeps the object alive.
					linkedDTM.DTM = null;
				}

				linkedDTMs.Clear();
				linkedDTMs = null;
				_LinkedDTMs.Clear();
				_LinkedDTMs = null;
			}

			_FdtTopology = null;
			_DTMModule = null;
		}
		#endregion

		#region Public Methods, Properties

		/// <summary>
		/// Create Child
		/// </summary>
		public string CreateChild(DeviceTypeInfo devInfo, string ChannelPath)
		{
			string SystemTag = "";
			if(_FdtTopology!=null)
			{
				try
				{
					// Builds a document with an XML declaration and an FDT root carrying the three
					// schema namespace declarations; devInfo then appends the device type
					// description under that root before the whole text is sent.
					XmlDocument xmlDoc = new XmlDocument();
					XmlDeclaration xmlDec = xmlDoc.CreateXmlDeclaration("1.0", "", "");
					xmlDoc.AppendChild(xmlDec);

					XmlElement element = xmlDoc.CreateElement("FDT");
					// This namespace declaration is required by DTMAccess!
					element.SetAttribute("xmlns", "x-schema:DTMInitSchema.xml");
					element.SetAttribute("xmlns:fdt", "x-schema:FDTDataTypesSchema.xml");
					element.SetAttribute("xmlns:dtminfo", "x-schema:DTMInformationSchema.xml");

					XmlElement docelem = (XmlElement) xmlDoc.AppendChild(element);
					devInfo.GetDeviceTypeInfo(xmlDoc, docelem);

					// The topology returns the new child's system tag; on any exception the traced
					// failure leaves the result as "".
					SystemTag = _FdtTopology.CreateChild(xmlDoc.InnerXml, ChannelPath);
				}
				catch(Exception e)
				{
					_DTMModule.Tracer.Exception(TRACE_MODULE.FDT, e);
				}
			}

			return SystemTag;
		}

		/// <summary>
		/// Create Child
		/// </summary>
		public string CreateChild(string devInfo, string ChannelPath)
		{
			string SystemTag = "";
			if(_FdtTopology!=null)
			{
				try
				{
					SystemTag = _FdtTopology.CreateChild(devInfo, ChannelPath);
				}
				catch(Exception e)
				{
					_DTMModule.Tracer.Exception(TRACE_MODULE.FDT, e);
				}
			}

			return SystemTag;
		}

		/// <summary>
		/// Delete Child
		/// </summary>
		public bool DeleteChild(string DTMSystemTag, string ChannelPath)
		{
			bool result = false;
			if (_FdtTopology != null)
			{
				try
				{
					result = _FdtTopology.DeleteChild(DTMSystemTag, ChannelPath);
				}
				catch (Exception e)
				{
					// Here the exception is swallowed without tracing and false is returned;
					// MoveChild below does the same.
					string err = e.Message;
				}
			}
			return result;
		}

		/// <summary>
		/// Move Child
		/// </summary>
		public bool MoveChild(string SystemTag, string DestinationPath)
		{
			bool result = false;
			if(_FdtTopology!=null)
			{
				try
				{
					result = _FdtTopology.MoveChild(SystemTag, DestinationPath);
				}
				catch(Exception e)
				{
					string err = e.Message;
				}
			}
			return result;
		}

		/// <summary>
		/// GetParentNodes
		/// </summary>
		public bool GetParentNodes(string SystemTag, ref string PrimaryParent, ref string[] SystemTagList)
		{
			bool result = false;
			string xml = null;
			if(_FdtTopology!=null)
			{
				try
				{
					xml = _FdtTopology.GetParentNodes(SystemTag);
				}
				catch(Exception e)
				{
					_DTMModule.Tracer.Exception(TRACE_MODULE.GENERICBASE, e);
				}
				// The result is true as soon as the topology answered, even if the reply lists no
				// parents; if neither query below matches, PrimaryParent keeps whatever value the
				// caller passed in.
				if(xml!=null)
				{
					result = true;
					XmlSeeker xSeeker = new XmlSeeker(xml);
					XmlNode parentNode = xSeeker.SelectSingleNode("//x:FDT/x:DtmParentList/x:DtmPrimaryParentSystemTag/@systemTag");
					if(parentNode!=null)
						PrimaryParent = parentNode.Value;
					else
					{
						// Fallback when no primary parent is marked, for example with parents A
						// and B listed and none marked primary, PrimaryParent becomes A and
						// SystemTagList becomes {A, B}.
						parentNode = xSeeker.SelectSingleNode("//x:FDT/x:DtmParentList/x:DtmSystemTagList/x:DtmSystemTag[1]/@systemTag");
						if(parentNode!=null)
							PrimaryParent = parentNode.Value;
					}
					XmlNodeList parentNodes = xSeeker.SelectNodes("//x:FDT/x:DtmParentList/x:DtmSystemTagList/x:DtmSystemTag/@systemTag");
					SystemTagList = new string[parentNodes.Count];
					for(int i = 0; i < parentNodes.Count; i++)
						SystemTagList[i] = parentNodes[i].Value;
				}
			}
			return result;
		}
		
		/// <summary>
		/// GetChildNodes
		/// </summary>
		public bool GetChildNodes(string SystemTag, string ChannelPath, ref string[] SystemTagList)
		{
			bool result = false;
			string xml = null;
			if(_FdtTopology!=null)
			{
				try
				{
					xml = _FdtTopology.GetChildNodes(SystemTag, ChannelPath);
				}
				catch(Exception e)
				{
					_DTMModule.Tracer.Exception(TRACE_MODULE.GENERICBASE, e);
				}
				if(xml!=null)
				{
					result = true;

					XmlDocument xDoc = new XmlDocument();
					xDoc.LoadXml(xml);

					XmlNamespaceManager xNSMgr = new XmlNamespaceManager(xDoc.NameTable);
					// Registers the prefixes used by the document so the x: prefix in the query
					// below can be resolved.
					CWBaseDefinitions.BaseFunctions.InitializeXMLNSManager(ref xNSMgr, xDoc.DocumentElement);

					XmlNodeList childNodes = xDoc.SelectNodes("//x:FDT/x:DtmChildList/x:DtmSystemTagList/x:DtmSystemTag", xNSMgr);		

					SystemTagList = new string[childNodes.Count];
					int i = 0;
					foreach (XmlElement el in childNodes)
					{
						// GetAttribute yields "" for a child entry without a systemTag attribute,
						// so the array always has one slot per DtmSystemTag element.
						SystemTagList[i] = el.GetAttribute("systemTag");
						i++;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns a shared, reference-counted device object for the tag, or null when there is no
		/// topology or loading fails.
		/// </summary>
		public IDtm GetDtmForSystemTag(string systemTag)
		{
			IDtm pDTM = null;
			if(_FdtTopology!=null)
			{
				lock(_LinkedDTMs.SyncRoot)
				{
					// we might have already connected to this device
					if(_LinkedDTMs.Contains(systemTag))
					{
						LinkedDTM linkedDTM = (LinkedDTM)_LinkedDTMs[systemTag];
						linkedDTM.ReferenceCount++;
						pDTM = linkedDTM.DTM;
					}
				}

				// there was a problem with the device relations used for CFG services:
				// if the device is loaded the first time the condition inside the "lock" -- block
				// will not be true and with a = we would overwrite the object!
				if(pDTM==null)
				{
					// we have never connected to this device
					try
					{
						// The load runs outside the lock, so other tags can be looked up or
						// released while it runs; that is why the table is checked again below.
						pDTM = _FdtTopology.GetDtmForSystemTag(systemTag);
					}
					catch(Exception e)
					{
						_DTMModule.Tracer.Exception(TRACE_MODULE.GENERICBASE, e);
					}

					if(pDTM!=null)
					{
						lock(_LinkedDTMs.SyncRoot)
						{
							// check whether the device has been loaded from another thread
							// in the meantime.

							if(_LinkedDTMs.Contains(systemTag))
							{
								// the device is already loaded so we don't need this other
								// instance any more
								try
								{
									// The loser of that race hands back its own load and takes a
									// reference on the stored entry, and returns the instance in
									// the table.
									_FdtTopology.ReleaseDtmForSystemTag(systemTag);
								}
								catch(Exception e)
								{
									_DTMModule.Tracer.Exception(TRACE_MODULE.GENERICBASE, e);
								}
								// Example: two threads ask for tag T at once and both miss the
								// table; the first to lock adds T with count 1, and the second
								// releases its own load, raises the count to 2 and returns the
								// first thread's object.
								LinkedDTM dtm = (LinkedDTM)_LinkedDTMs[systemTag];
								dtm.ReferenceCount++;
								pDTM = dtm.DTM;
							}
							else
							{
								// add this device to linked devices
								_LinkedDTMs.Add(systemTag, new LinkedDTM(pDTM));
							}
						}
					}
				}
			}

			return pDTM;
		}


		/// <summary>
		/// Returns false for a tag that is not in the table, without calling the topology. With a
		/// count above 1 it only decrements and returns true. At 1 it performs the topology
		/// release, whose result is returned, and removes the entry.
		/// </summary>
		public bool ReleaseDtmForSystemTag(string systemTag)
		{
			bool result = false;
			if(_FdtTopology!=null)
			{
				lock(_LinkedDTMs.SyncRoot)
				{
					if(_LinkedDTMs.Contains(systemTag))
					{
						LinkedDTM lDTM = (LinkedDTM)_LinkedDTMs[systemTag];
						if(lDTM.ReferenceCount==1)
						{
							try
							{
								result = _FdtTopology.ReleaseDtmForSystemTag(systemTag);
							}
							catch(Exception e)
							{
								_DTMModule.Tracer.Exception(TRACE_MODULE.GENERICBASE, e);
							}
							lDTM.DTM = null;
							_LinkedDTMs.Remove(systemTag);
						}
						else
						{
							lDTM.ReferenceCount--;
							result = true;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Checks the primary parent of this module's own system tag; an empty parent tag means
		/// none was found, and false is returned.
		/// </summary>
		public bool DTMParentSupportsProtocol(string strProtocolId, bool bAsSupported)
		{
			bool bReturn = false;

			string strDTMSystemTag = "";
			string[] strSystemTagList = null;
			GetParentNodes( _DTMModule.SystemTag, ref strDTMSystemTag, ref strSystemTagList);
			if (strDTMSystemTag!="")
			{
				bReturn = DTMSupportsProtocol( strDTMSystemTag, strProtocolId, bAsSupported );
			}

			return bReturn;
		}

		public bool DTMSupportsProtocol( string strDtmSystemTag, string strProtocolId, bool bAsSupported )
		{
			bool bReturn = false;

			if(_FdtTopology != null)
			{
				IDtmParameter pDtmParameter = null;

				try
				{
					// Loads the device directly from the topology, bypassing the shared table, so
					// it is released directly at the end of this method.
					IDtm temp = _FdtTopology.GetDtmForSystemTag( strDtmSystemTag );
					if ( temp is IDtmParameter )
					{
						pDtmParameter = (IDtmParameter)temp;
					}
					else if ( temp != null )
					{
						_FdtTopology.ReleaseDtmForSystemTag( strDtmSystemTag );
					}
				}
				catch(Exception e)
				{
					_DTMModule.Tracer.Exception(TRACE_MODULE.GENERICBASE, e);
				}
				
				// Returning here skips the release at the end; this happens only when no device
				// object is held, since one without parameters was already released above.
				if ( pDtmParameter == null )
				{
					//The issue here is that way too often there is no dtm parent. 
					return false;
				}

				try
				{
					XmlSeeker xSeeker = new XmlSeeker( pDtmParameter.GetParameters( "FDT" ) );
					XmlNodeList busCategoryNodes = xSeeker.SelectNodes("//x:FDT/fdt:DtmDeviceType/fdt:BusCategories/fdt:BusCategory");

					// Both sides are upper-cased, so "profibus" matches a busCategory of
					// "PROFIBUS".
					strProtocolId = strProtocolId.ToUpper();

					foreach( XmlNode busCategoryNode in busCategoryNodes )
					{
						XmlNode busCategoryAttribute = busCategoryNode.Attributes.GetNamedItem("busCategory");
						// SelectSingleNode returns the first communicationType found in document
						// order among all BusCategory elements that carry this busCategory value.
						XmlNode communicationTypeAttribute = xSeeker.SelectSingleNode("//x:FDT/fdt:DtmDeviceType/fdt:BusCategories/fdt:BusCategory" + 
							"[@busCategory='" + busCategoryAttribute.InnerText + "']/fdt:CommunicationTypeEntry/@communicationType"); /*communicationType="required"*/
						if ( busCategoryAttribute.Value.ToUpper() == strProtocolId )
						{
							if ( communicationTypeAttribute != null )
							{
								// Example: with bAsSupported true, a matching category whose
								// communicationType is "supported" returns true at once, while
								// "required" does not count.
								if ( ( bAsSupported && communicationTypeAttribute.Value == "supported" ) ||
									( !bAsSupported && communicationTypeAttribute.Value == "required" ) )
								{
									bReturn = true;
									break;
								}
							}
							else
							{
								// A matching category without a communication type entry counts as
								// support, but the loop goes on without breaking.
								bReturn = true;
							}
						}
					}
				}
				catch(Exception e)
				{
					_DTMModule.Tracer.Exception(TRACE_MODULE.GENERICBASE, e);
				}

				try
				{
					_FdtTopology.ReleaseDtmForSystemTag( strDtmSystemTag );
				}
				catch(Exception e)
				{
					_DTMModule.Tracer.Exception(TRACE_MODULE.GENERICBASE, e);
				}
			}

			return bReturn;
		}
		
		/// <summary>
		/// Gets a list of all DTMs known to the Fieldbus Application
		/// </summary>
		/// <returns>an XML document containing all DTMs</returns>
		public string GetDtmInfoList()
		{
			string xml = "";
			try
			{
				// This call is not guarded by a null check; if _FdtTopology is null, the exception
				// is traced and "" is returned.
				xml = _FdtTopology.GetDtmInfoList();
			}
			catch(Exception e)
			{
				_DTMModule.Tracer.Exception(TRACE_MODULE.FDT, e);
			}
			return xml;
		}
		#endregion


		#region LinkedDTM
		/// <summary>
		/// One entry per system tag in _LinkedDTMs, pairing the shared device object with its
		/// number of outstanding holders.
		/// </summary>
		private class LinkedDTM
		{
			private int					_iReferenceCount;
			private IDtm				_pDTM;

			public int ReferenceCount
			{
				get {return _iReferenceCount;}
				set {_iReferenceCount = value;}
			}

			public IDtm DTM
			{
				get {return _pDTM;}
				set {_pDTM = value;}
			}

			public LinkedDTM(IDtm pDTM)
			{
				// Starts at 1 because an entry is created only for the caller whose load produced
				// the object.
				_iReferenceCount	= 1;
				_pDTM				= pDTM;
			}
		}
		#endregion
	}
	#endregion

}
