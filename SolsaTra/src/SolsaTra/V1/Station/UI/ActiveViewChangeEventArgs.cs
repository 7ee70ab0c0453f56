using System;

namespace SolsaTra.V1.Station.UI
{
    /// <summary>
    /// Event arguments that must be used for events fired when views change.
    /// </summary>
    public class ActiveViewChangeEventArgs : EventArgs
    {
        private readonly StationView _newView;
        private readonly StationView _previousView;

        /// <summary>
        /// Gets the new view that has just been activated.
        /// </summary>
        public StationView NewView
        {
            get { return _newView; }
        }

        /// <summary>
        /// Gets the view that has been the active view before.
        /// </summary>
        public StationView PreviousView
        {
            get { return _previousView; }
        }

        /// <summary>
        /// Previous view comes first, matching ToString. Swapping the arguments silently reverses
        /// the reported change, since both have the same type.
        /// </summary>
        public ActiveViewChangeEventArgs(StationView previousView, StationView newView)
        {
            _previousView = previousView;
            _newView = newView;
        }
        #region Overrides of Object

        public override string ToString()
        {
            return string.Format("Previous: {0}, New: {1}", PreviousView, NewView);
        }

        #endregion
    }
}
