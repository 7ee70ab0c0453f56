/*
 * Bundles a communication reference string with the FDT communication-events callback that goes
 * with it. Both are fixed at construction and exposed read-only.
 */
using Jigfdt.Fdt100;
using System.Runtime.InteropServices;

namespace Norvatec.CommDtm.RK512CommDtm
{
    [ComVisible(false)]
    public class ConnectInfo
    {
        readonly IFdtCommunicationEvents m_Callback;
        readonly string m_CommRef = "";

        public ConnectInfo(string commref, IFdtCommunicationEvents callback)
        {
            m_CommRef = commref;
            m_Callback = callback;
        }

        public string CommRef
        {
            get { return m_CommRef; }
        }

        public IFdtCommunicationEvents Callback
        {
            get { return m_Callback; }
        }
    }
}
