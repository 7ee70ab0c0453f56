/*
 * Forwards log messages to a debug log server object that is created on first use and shared by
 * every caller. Both entry points take the same lock, so creating the server and each write run
 * one at a time. If creating the server throws, logging is switched off without notice for the
 * rest of the process.
 */
using Norvatec.CommDtm.CommDebugLog;

namespace Norvatec.RK512CommServer.ScannerDeviceHandler
{
    public static class CommDebugLogAccess
    {
        private static readonly object _locker = new object();
        private static ICDSCommDebugLog _debugServer;
        private static bool _checked;

        /// <summary>
        /// The creation is tried only once. After the first call _checked stays true, so a failed
        /// construction is never retried and every later call returns false.
        /// </summary>
        private static bool CheckInstance()
        {
            if (!_checked)
            {
                if (_debugServer == null)
                {
                    try
                    {
                        _debugServer = new CDSCommDebugLogClass();
                    }
                    catch
                    {
                        _debugServer = null;
                    }
                }

                _checked = true;
            }

            return (_debugServer != null);
        }

        /// <summary>
        /// Debug messages pass through unchanged. Any other log type gets the prefix, so "Timeout"
        /// becomes "S3000:Timeout".
        /// </summary>
        private static string AddPrefix(TLogType aLogType, string aMessage)
        {
            if (aLogType == TLogType.ltDebug)
                return aMessage;

            return "S3000:" + aMessage;
        }

        public static void DebugOut(TLogType logType, string message)
        {
            lock (_locker)
            {
                if (CheckInstance())
                {
                    // A plain message goes through the buffer call with zero block, destination
                    // and offset values and an empty buffer.
                    _debugServer.DebugOutBuffer(logType, AddPrefix(logType, message), 0, 0, 0, string.Empty, 0, 0);
                }
            }
        }

        public static void DebugOutBuffer(TLogType logType, string message, int blockNr, int destination, int offset, string buffer, int isDataFrom, byte inBound)
        {
            lock (_locker)
            {
                if (CheckInstance())
                {
                    // Unlike DebugOut, this passes the message on without the prefix.
                    _debugServer.DebugOutBuffer(logType, message, blockNr, destination, offset, buffer, isDataFrom,
                                                inBound);
                }
            }
        }
    }
}
