using System;
using System.Windows.Forms;

namespace SolsaTra.V1.Station.UI
{
    /// <summary>
    /// The event arguments that must be used for events that create the routing UI.
    /// </summary>
    public class CreateUIEventArgs : EventArgs
    {
        /// <summary>
        /// Starts null. A handler that builds the routing UI stores it here, so null after raising
        /// means none was created.
        /// </summary>
        private Control _routingUI;

        /// <summary>
        /// Get's or sets the routing UI that's been created.
        /// </summary> 
        public Control RoutingUI
        {
            get { return _routingUI; }
            set { _routingUI = value; }
        }

        #region Overrides of Object

        public override string ToString()
        {
            return RoutingUI == null ? "UI not created" : "UI created";
        }

        #endregion
    }
}
