// Pieces of the Interop.LogOnManager type-library import that the other three files use and lack:
// the coclass interfaces LogOnManager and AF_LogOn, the event interface IAF_LogOnEvents_Event and
// the sink disconnect of the event provider, as a type-library import would have them.
// IAF_LogOnEvents_Event stays empty: the provider's add_X/remove_X methods cannot implement C#
// event declarations.
namespace Interop.LogOnManager {
    using System.Runtime.InteropServices;

    [ComImport]
    [Guid("BECCF9B7-814B-453A-9E19-661886EDE69D")]
    [CoClass(typeof(LogOnManagerClass))]
    public interface LogOnManager : ILogOnManager {
    }

    [ComImport]
    [Guid("51466E3C-64E9-4EC7-8283-99D2144CB7FE")]
    [CoClass(typeof(AF_LogOnClass))]
    public interface AF_LogOn : IAF_LogOn, IAF_LogOnEvents_Event {
    }

    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComEventInterface(typeof(IAF_LogOnEvents), typeof(IAF_LogOnEvents_EventProvider))]
    public interface IAF_LogOnEvents_Event {
    }

    internal sealed partial class IAF_LogOnEvents_EventProvider {

        ~IAF_LogOnEvents_EventProvider() {
            this.DisconnectSinks();
        }

        /// <summary>
        /// Unadvises every sink still connected and releases the connection point.
        /// </summary>
        private void DisconnectSinks() {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint != null)) {
                    foreach (IAF_LogOnEvents_SinkHelper sinkHelper in this.m_aEventSinkHelpers) {
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            catch (System.Exception) {
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
    }
}
