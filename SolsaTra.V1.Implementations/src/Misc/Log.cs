/*
 * Creates three log4net loggers by name once, when the class is first used, and hands out the same
 * instances through read-only properties.
 */
using log4net;

namespace SolsaTra.V1.Implementations.Misc
{
    /// <summary>The named loggers of the station and its DTMs.</summary>
    public static class Log
    {
        /// <summary>
        /// log4net configuration must use these names to reach the loggers.
        /// </summary>
        private static readonly ILog _station = LogManager.GetLogger("Station");
        private static readonly ILog _headDtm = LogManager.GetLogger("HeadDtm");
        private static readonly ILog _moduleDtm = LogManager.GetLogger("ModuleDtm");

        public static ILog Station
        {
            get { return _station; }
        }

        public static ILog HeadDtm
        {
            get { return _headDtm; }
        }

        public static ILog ModuleDtm
        {
            get { return _moduleDtm; }
        }
    }
}
