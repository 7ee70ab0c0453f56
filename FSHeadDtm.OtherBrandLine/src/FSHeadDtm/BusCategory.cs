/*
 * Holds one bus entry: an id string, a display name and a communication type, all set once by the
 * constructor and exposed read-only.
 */
using CyleNor;

namespace FSHeadDtm
{
	/// <summary>
	/// Class to collect ChannelCommunication descriptions.
	/// </summary>
	/// <exclude/>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class BusCategory
	{
		private string m_BusGuid = "";
		private string m_BusName = "";
		private CWBaseDefinitions.COMMTYPE m_CommType = CWBaseDefinitions.COMMTYPE.COMMTYPE_UNKNOWN;

		/// <summary>
		/// Values are stored as given, with no check; a null guid or name replaces the empty-string
		/// defaults.
		/// </summary>
		public BusCategory(string guid, string name, CWBaseDefinitions.COMMTYPE commtype)
		{
			m_BusGuid = guid;
			m_BusName = name;
			m_CommType = commtype;
		}

		public string BusGuid
		{
			get {return this.m_BusGuid; }
		}

		public string BusName
		{
			get {return this.m_BusName; }
		}

		public CWBaseDefinitions.COMMTYPE CommType
		{
			get {return this.m_CommType; }
		}
	}
}
