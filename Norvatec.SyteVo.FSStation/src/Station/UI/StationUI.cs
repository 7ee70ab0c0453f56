/*
 * Tracks the open station windows and forwards view and routing requests to the active one, which
 * is the window last added or last entered. With no window, the requests do nothing and ActiveView
 * is None. StationWindow.ShowView raises the two view-change events through OnActiveViewChange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SolsaTra.V1.Station.UI;

namespace Norvatec.SyteVo.FSStation.Station.UI
{
    /// <summary>
    /// The station's UI service: it exists without a window and acts on the window last created or entered.
    /// </summary>
    public sealed class StationUI : IStationUI
    {
        private readonly List<StationWindow> _windows = new List<StationWindow>();

        public event EventHandler<ActiveViewChangeEventArgs> ActiveViewChanging;
        public event EventHandler<ActiveViewChangeEventArgs> ActiveViewChanged;

        public IList<StationWindow> Windows
        {
            get { return _windows; }
        }

        public StationWindow ActiveWindow { get; private set; }

        public StationView ActiveView
        {
            get { return ActiveWindow == null ? StationView.None : ActiveWindow.ActiveView; }
        }

        public void Activate(StationView view)
        {
            if (ActiveWindow != null)
            {
                ActiveWindow.ShowView(view);
            }
        }

        public void ActivateRoutingItem(ToolStripItem item)
        {
            if (ActiveWindow != null)
            {
                ActiveWindow.ShowView(StationView.Routing);
                ActiveWindow.Routing.ShowItem(item);
            }
        }

        public IProjectSettingsUI CreateProjectSettingsUI()
        {
            return null;
        }

        internal void Add(StationWindow window)
        {
            _windows.Add(window);
            window.Enter += Window_Enter;
            // A new window is active at once, before it gets focus; Enter updates the active
            // window afterwards.
            ActiveWindow = window;
        }

        internal void Remove(StationWindow window)
        {
            // Unsubscribed first so a removed window can no longer become active through Enter.
            window.Enter -= Window_Enter;
            _windows.Remove(window);
            if (ActiveWindow == window)
            {
                // Falls back to the most recently added window left: with [A, B, C] and C removed,
                // B becomes active; an empty list gives null.
                ActiveWindow = _windows.LastOrDefault();
            }
        }

        internal void OnActiveViewChange(ActiveViewChangeEventArgs e, bool changed)
        {
            // False picks ActiveViewChanging, true picks ActiveViewChanged.
            var handler = changed ? ActiveViewChanged : ActiveViewChanging;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void Window_Enter(object sender, EventArgs e)
        {
            ActiveWindow = (StationWindow)sender;
        }
    }
}
