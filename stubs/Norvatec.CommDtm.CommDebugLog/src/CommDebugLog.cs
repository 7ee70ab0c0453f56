// Stand-in for the COM interop of the CDS comm debug log server (a COM type library, not available here):
// the 3 types the scanner device handlers (024) use. Messages go to System.Diagnostics.Trace.
using System.Diagnostics;

namespace Norvatec.CommDtm.CommDebugLog
{
    public enum TLogType
    {
        ltDebug,
        Info,
        Error,
    }

    public interface ICDSCommDebugLog
    {
        void DebugOutBuffer(TLogType logType, string msg, int blockNr, int destination, int offset, string buffer, int isDataFrom, byte inBound);
    }

    public class CDSCommDebugLogClass : ICDSCommDebugLog
    {
        public void DebugOutBuffer(TLogType logType, string msg, int blockNr, int destination, int offset, string buffer, int isDataFrom, byte inBound)
        {
            Trace.WriteLine($"{logType}: {msg}{(string.IsNullOrEmpty(buffer) ? "" : $" [block {blockNr}, dest {destination}, offset {offset}: {buffer}]")}");
        }
    }
}
