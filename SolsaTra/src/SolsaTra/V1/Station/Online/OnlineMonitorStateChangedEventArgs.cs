using System;

namespace SolsaTra.V1.Station.Online
{
    /// <summary>
    /// This eventarg class provides information about a change of the online-monitor's state.
    /// </summary>
    public class OnlineMonitorStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Captured once at construction. Handlers that run after others may read a state that has
        /// since changed again.
        /// </summary>
        private readonly bool _running;

        /// <summary>
        /// Gets a flag whether or not the online-monitor now is running.
        /// 
        /// Clients should use online-monitor's <see cref="IOnlineMonitor.IsRunning"/>-property 
        /// as this eventargs may contain an outdated value.
        /// </summary>
        public bool Running
        {
            get { return _running; }
        }

        public OnlineMonitorStateChangedEventArgs(bool running)
        {
            _running = running;
        }

        #region Overrides of Object

        public override string ToString()
        {
            return Running == false ? "Stopped" : "Running";
        }

        #endregion
    }
}
