using System;
using SolsaTra.V1.Module.Faceplate;

namespace SolsaTra.V1.Station.Online
{
    /// <summary>
    /// Event arguments that must be used for events that are fired when the ui of the online-monitor has a tick.
    /// </summary>
    public class OnlineMonitorUITickEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the tick as passed. ToString forwards to it and throws when it is null.
        /// </summary>
        private readonly IOnlineMonitorTick _tick;

        public IOnlineMonitorTick Tick
        {
            get { return _tick; }
        }

        public OnlineMonitorUITickEventArgs(IOnlineMonitorTick tick)
        {
            _tick = tick;
        }

        #region Overrides of Object

        public override string ToString()
        {
            return _tick.ToString();
        }

        #endregion
    }
}
