/*
 * Hosts one station window: a toolbar of view buttons above a panel that shows one of four views.
 * All four views are built once in the constructor and kept in _views, so switching keeps their
 * state. ShowView swaps the panel content, checks the matching button, refreshes the report and
 * raises StationUI's changing and changed events around the switch. Language changes relabel the
 * buttons and views, and the LockUI topic sets the hardware view's lock; Release undoes both
 * subscriptions and releases the hardware and routing views.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.EventBroker;
using Norvatec.SyteVo.FSStation.Station.Fdt;
using Norvatec.SyteVo.FSStation.Station.Resources;
using SolsaTra.V1.Station.Cab;
using SolsaTra.V1.Station.Status;
using SolsaTra.V1.Station.UI;

namespace Norvatec.SyteVo.FSStation.Station.UI
{
    /// <summary>The station window: a view bar (hardware, routing, tag names, report) over the active view.</summary>
    public sealed class StationWindow : UserControl
    {
        /// <summary>
        /// One view button is made per key, and Localize looks up each button's text id here by its
        /// Tag, so a view without an entry gets no button.
        /// </summary>
        private static readonly Dictionary<StationView, string> ViewTextIds = new Dictionary<StationView, string>
        {
            { StationView.HardwareConfiguration, "cl0StationViewHardware" },
            { StationView.Routing, "cl0StationViewRouting" },
            { StationView.TagNameManager, "cl0StationViewTagNames" },
            { StationView.Reporting, "cl0StationViewReport" }
        };

        private readonly SafetyStation _station;
        private readonly StationUI _stationUI;
        private readonly ToolStrip _viewBar = new ToolStrip();
        private readonly Panel _viewHost = new Panel { Dock = DockStyle.Fill };
        private readonly Dictionary<StationView, Control> _views = new Dictionary<StationView, Control>();

        public StationWindow(SafetyStation station, StationUI stationUI)
        {
            _station = station;
            _stationUI = stationUI;
            Hardware = new HardwareConfigurationView(station);
            Routing = new RoutingView(station.WI);
            Report = new ReportView(station);
            _views.Add(StationView.HardwareConfiguration, Hardware);
            _views.Add(StationView.Routing, Routing);
            _views.Add(StationView.TagNameManager, TagNameManagerView.CreateTagNameManagerView(station.WI));
            _views.Add(StationView.Reporting, Report);
            foreach (StationView view in ViewTextIds.Keys)
            {
                // A per-iteration copy, so each button's lambda keeps its own view even where
                // foreach shares one variable across iterations.
                StationView shown = view;
                var button = new ToolStripButton { Tag = view };
                button.Click += (sender, e) => ShowView(shown);
                _viewBar.Items.Add(button);
            }
            // The host is added before the toolbar, so the toolbar claims the top edge and the
            // filling host gets the rest.
            Controls.Add(_viewHost);
            Controls.Add(_viewBar);
            MinimumSize = new Size(640, 400);
            // Runs after the views exist, because it also localizes the hardware and routing
            // views.
            Localize();
            // Sets the initial lock from the station status; OnLockUI keeps it current afterwards.
            Hardware.IsLocked = !station.QueryFdtInterface<IStationStatus>().CanEditConfiguration;
            ResourceHelper.ResourcePackage.LanguageChanged += ResourcePackage_LanguageChanged;
            // Subscribes the public OnLockUI by name, handled on the publisher's thread; Release
            // removes it by the same name, so renaming the method breaks both.
            station.WI.EventTopics[GlobalCabEvents.LockUI].AddSubscription(this, "OnLockUI", station.WI, ThreadOption.Publisher);
            ShowView(StationView.HardwareConfiguration);
        }

        public HardwareConfigurationView Hardware { get; private set; }
        public RoutingView Routing { get; private set; }
        public ReportView Report { get; private set; }
        public StationView ActiveView { get; private set; }

        internal static string GetText(string id)
        {
            return ResourceHelper.ResourcePackage.GetString(id);
        }

        /// <summary>Shows the view (none if it is not built), raising the station UI's view change events.</summary>
        public void ShowView(StationView view)
        {
            // The same arguments, old and new view, go to both events; on the first call the old
            // view is ActiveView's default value.
            var e = new ActiveViewChangeEventArgs(ActiveView, view);
            _stationUI.OnActiveViewChange(e, false);
            _viewHost.Controls.Clear();
            Control control;
            // A view with no entry, such as None, leaves the panel empty, yet the events still
            // fire and ActiveView still changes.
            if (_views.TryGetValue(view, out control))
            {
                _viewHost.Controls.Add(control);
            }
            if (view == StationView.Reporting)
            {
                // Rebuilt on every showing, so the report reflects the station at that moment.
                Report.Reload();
            }
            foreach (ToolStripButton button in _viewBar.Items)
            {
                button.Checked = (StationView)button.Tag == view;
            }
            ActiveView = view;
            _stationUI.OnActiveViewChange(e, true);
        }

        /// <summary>The station's LockUI topic: editing is locked while the station is read-only or busy.</summary>
        public void OnLockUI(object sender, LockUIEventArgs e)
        {
            Hardware.IsLocked = e.IsLocked;
        }

        /// <summary>Detaches the window from the station; the views that others own are taken out of it.</summary>
        internal void Release()
        {
            ResourceHelper.ResourcePackage.LanguageChanged -= ResourcePackage_LanguageChanged;
            _station.WI.EventTopics[GlobalCabEvents.LockUI].RemoveSubscription(this, "OnLockUI");
            Hardware.Release();
            Routing.Release();
        }

        private void Localize()
        {
            foreach (ToolStripButton button in _viewBar.Items)
            {
                button.Text = GetText(ViewTextIds[(StationView)button.Tag]);
            }
            Hardware.Localize();
            Routing.Localize();
        }

        private void ResourcePackage_LanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }
    }
}
