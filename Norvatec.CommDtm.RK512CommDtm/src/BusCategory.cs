/*
 * Holds a fixed description of a bus: an identifier string, a display name and a communication
 * type. The constructor sets all three, and the getters read them back.
 */
using CWBaseDefinitions;
using System.Runtime.InteropServices;

namespace Norvatec.CommDtm.RK512CommDtm
{
    [ComVisible(false)]
    public class BusCategory
    {
        readonly string m_BusGuid = "";
        readonly string m_BusName = "";
        /// <summary>
        /// SERIAL is only the field's initial value, because the constructor always overwrites it
        /// with its argument.
        /// </summary>
        readonly COMMTYPE m_CommType = COMMTYPE.SERIAL;

        public BusCategory(string guid, string name, COMMTYPE commtype)
        {
            m_BusGuid = guid;
            m_BusName = name;
            m_CommType = commtype;
        }

        public string BusGuid
        {
            get { return m_BusGuid; }
        }

        public string BusName
        {
            get { return m_BusName; }
        }

        public COMMTYPE CommType
        {
            get { return m_CommType; }
        }
    }
}
