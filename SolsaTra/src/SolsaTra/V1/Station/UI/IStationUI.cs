using System;
using System.Windows.Forms;
using SolsaTra.V1.Misc;

namespace SolsaTra.V1.Station.UI
{
    public interface IStationUI
    {
        /// <summary>
        /// Queries the station view which currently is active.
        /// </summary>
        StationView ActiveView { get; }
        /// <summary>
        /// Activates a view
        /// </summary>
        /// <param name="view">The view to activate. Specify StationView.None for none.</param>
        /// <remarks>
        /// Call ActivateView with StationView.None if no view shall be shown.
        /// </remarks>
        void Activate(StationView view);

        /// <summary>
        /// Activates a routing view
        /// </summary>
        /// <param name="item">The routing item to activate.</param>
        void ActivateRoutingItem(ToolStripItem item);

        /// <summary>
        /// Creates a new project settings page each time it is called.
        /// </summary>
        IProjectSettingsUI CreateProjectSettingsUI();

        /// <summary>
        /// ActiveViewChanging is raised before the view switches, ActiveViewChanged after.
        /// </summary>
        event EventHandler<ActiveViewChangeEventArgs> ActiveViewChanging;
        event EventHandler<ActiveViewChangeEventArgs> ActiveViewChanged;
    }
}
