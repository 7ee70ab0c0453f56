using System;
using System.Collections.Generic;
using System.Text;
using SolsaTra.V1.PI;

namespace SolsaTra.V1.Station.Online
{
    /// <summary>
    /// Event arguments that must be used for events that are fired when the online-monitor has a tick.
    /// </summary>
    public class OnlineMonitorTickEventArgs : EventArgs
    {
        /// <summary>
        /// Stored without copying. MustReadSourceType and ToString enumerate it on every call, so a
        /// null sequence makes both throw.
        /// </summary>
        private readonly IEnumerable<SourceType> _readBitsOfSourceTypes;
        private readonly int _tickCount;
        private readonly int _totalTickTime;

        /// <summary>
        /// Gets the total tick time in milliseconds.
        /// </summary>
        public int TotalTickTime
        {
            get { return _totalTickTime; }
        }

        /// <summary>
        /// Gets the total count of alle tics since the online-monitor started.
        /// </summary>
        public int TickCount
        {
            get { return _tickCount; }
        }

        /// <summary>
        /// Gets the SourceTypes that have to be read with this tic.
        /// 
        /// Other SourceTypes than those fromn this property will not be read during this tic.
        /// </summary>
        public IEnumerable<SourceType> ReadBitsOfSourceTypes
        {
            get { return _readBitsOfSourceTypes; }
        }

        /// <summary>
        /// Parameter order differs from field order: tick count, total tick time, then the source
        /// types.
        /// </summary>
        public OnlineMonitorTickEventArgs(int tickCount, int totalTickTime, IEnumerable<SourceType> readBitsOfSourceTypes)
        {
            _tickCount = tickCount;
            _readBitsOfSourceTypes = readBitsOfSourceTypes;
            _totalTickTime = totalTickTime;
        }

        /// <summary>
        /// Determines whether or not clients' event-handlers have to read and handle bits of the online-monitor's source-types.
        /// 
        /// This method only makes sense at events OnlineMonitor.Tick (before) and OnlineMonitor.AfterTick.
        /// </summary>
        public bool MustReadSourceType(SourceType sourceType)
        {
            // Linear search that returns at the first match. An empty sequence means no source
            // type is read this tick.
            foreach (SourceType readBitsOfSourceType in _readBitsOfSourceTypes)
                if (readBitsOfSourceType == sourceType)
                    return true;

            return false;
        }

        #region Overrides of Object

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();

            foreach (SourceType sourceType in _readBitsOfSourceTypes)
            {
                if (stringBuilder.Length > 0)
                    stringBuilder.Append(",");

                stringBuilder.Append(sourceType);
            }

            // Tick 5 with two types gives "Tick 5. SourceTypes: A,B".
            return string.Format("Tick {0}. SourceTypes: {1}", TickCount, stringBuilder);
        }

        #endregion
    }
}
