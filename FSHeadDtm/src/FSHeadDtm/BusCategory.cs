using Jigfdt.Fdt100;
using System.Runtime.InteropServices;

namespace FSHeadDtm
{
    /// <summary>
    /// Bus Category enumeration. is channelCdtm
    /// </summary>
    [ComVisible(false)]
    public class BusCategory
    {
        private string m_BusGuid = "";
        private string m_BusName = "";
        private CWBaseDefinitions.COMMTYPE m_CommType=CWBaseDefinitions.COMMTYPE.tSerial;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="name"></param>
        public BusCategory(string guid, string name, CWBaseDefinitions.COMMTYPE commtype)
        {
            m_BusGuid = guid;
            m_BusName = name;
            m_CommType = commtype;
        }

        /// <summary>
        /// getter on the guid
        /// </summary>
        public string BusGuid
        {
            get
            {
                return m_BusGuid;
            }
        }

        /// <summary>
        /// getter on the name
        /// </summary>
        public string BusName
        {
            get
            {
                return m_BusName;
            }
        }

        public CWBaseDefinitions.COMMTYPE CommType
        {
            get
            {
                return m_CommType;
            }
        }
    }
}
