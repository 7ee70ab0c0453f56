/*
 * Holds a bus's GUID string, name and communication type, all set in the constructor and read-only
 * afterwards, so the serial default is always overwritten.
 */
using System.Runtime.InteropServices;

namespace Norvatec.DeviceDtm.CDSDtm
{
    [ComVisible(false)]
    public class BusCategory
    {
        private string m_BusGuid = "";
        private string m_BusName = "";
        private CWBaseDefinitions.COMMTYPE m_CommType = CWBaseDefinitions.COMMTYPE.COMMTYPE_SERIAL;


        public BusCategory(string guid, string name, CWBaseDefinitions.COMMTYPE commtype)
        {
            this.m_BusGuid = guid;
            this.m_BusName = name;
            this.m_CommType = commtype;
        }

        public string BusGuid
        {
            get { return this.m_BusGuid; }
        }

        public string BusName
        {
            get { return this.m_BusName; }
        }

        public CWBaseDefinitions.COMMTYPE CommType
        {
            get { return this.m_CommType; }
        }

    }
}
