using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using SolsaTra.V1.Station.Cab;
using SolsaTra.V1.Station.UI;

namespace Norvatec.SyteVo.FSStation.Station.UI
{
    /// <summary>
    /// The routing view: a drop-down of the routing items that the modules add to the UI extension site
    /// <see cref="StationUIExtensionSites.RoutingViewToolbarDropDown"/>, and the routing UI of the chosen item.
    /// The site lives in the first window that shows the view, until that window is released.
    /// </summary>
    public sealed class RoutingView : UserControl
    {
        private const string SiteName = StationUIExtensionSites.RoutingViewToolbarDropDown;

        private readonly WorkItem _wi;
        private readonly ToolStripDropDownButton _items = new ToolStripDropDownButton();
        private readonly Panel _host = new Panel { Dock = DockStyle.Fill };
        private readonly bool _ownsSite;
        private IRoutingViewToolbarDropDownItem _selected;

        public RoutingView(WorkItem stationWorkItem)
        {
            _wi = stationWorkItem;
            Dock = DockStyle.Fill;
            var toolBar = new ToolStrip();
            toolBar.Items.Add(_items);
            Controls.Add(_host);
            Controls.Add(toolBar);
            _items.DropDownItemClicked += (sender, e) => ShowItem(e.ClickedItem);
            _ownsSite = !_wi.UIExtensionSites.Contains(SiteName);
            if (_ownsSite)
            {
                _wi.UIExtensionSites.RegisterSite(SiteName, _items.DropDown);
                _wi.EventTopics[GlobalCabEvents.RegisteredUIExtensionSite].Fire(this, new RegisterUIExtensionSiteEventArgs(true, SiteName), null, PublicationScope.Global);
            }
        }

        public Control ShownUI
        {
            get { return _host.Controls.Count == 0 ? null : _host.Controls[0]; }
        }

        /// <summary>Shows the routing UI of the item (the item itself or its Tag is the routing item).</summary>
        public void ShowItem(ToolStripItem item)
        {
            if (_selected != null)
            {
                _selected.IsUIVisibleChanged -= Selected_IsUIVisibleChanged;
            }
            _selected = item as IRoutingViewToolbarDropDownItem ?? item.Tag as IRoutingViewToolbarDropDownItem;
            _items.Text = item.Text;
            if (_selected != null)
            {
                _selected.IsUIVisibleChanged += Selected_IsUIVisibleChanged;
            }
            ShowSelected();
        }

        internal void Localize()
        {
            if (_selected == null)
            {
                _items.Text = StationWindow.GetText("cl0RoutingSelect");
            }
        }

        /// <summary>Takes the module's routing UI out (the module owns it) and gives the site up.</summary>
        internal void Release()
        {
            _host.Controls.Clear();
            if (_selected != null)
            {
                _selected.IsUIVisibleChanged -= Selected_IsUIVisibleChanged;
            }
            if (_ownsSite)
            {
                _wi.EventTopics[GlobalCabEvents.UnregisteringUIExtensionSite].Fire(this, new RegisterUIExtensionSiteEventArgs(false, SiteName), null, PublicationScope.Global);
                _wi.UIExtensionSites.UnregisterSite(SiteName);
                _items.DropDownItems.Clear();
            }
        }

        private void ShowSelected()
        {
            _host.Controls.Clear();
            Control ui = _selected == null ? null : _selected.RoutingUI;
            if (ui != null)
            {
                ui.Dock = DockStyle.Fill;
                _host.Controls.Add(ui);
            }
        }

        private void Selected_IsUIVisibleChanged(object sender, EventArgs e)
        {
            ShowSelected();
        }
    }
}
