using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvatec.SyteVo.Misc.ConfigDialog;

namespace Norvatec.SyteVo.FSRouting.UI.Common
{
    /// <summary>
    /// A gateway's routing pages (CPU to network, network to CPU) and the pages the gateway adds, one tab
    /// per navigation item; the last one added is shown.
    /// </summary>
    public class RoutingControl : UserControl
    {
        private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly Dictionary<TabPage, ConfigPageItem> _items = new Dictionary<TabPage, ConfigPageItem>();

        public RoutingControl(ConfigPage cpuToNetworkPage, ConfigPage networkToCpuPage)
        {
            Controls.Add(_tabs);
            CpuToNetworkItem = new ConfigPageItem(cpuToNetworkPage, null);
            NetworkToCpuItem = new ConfigPageItem(networkToCpuPage, null);
            AddNavigationItem(CpuToNetworkItem);
            AddNavigationItem(NetworkToCpuItem);
            _tabs.SelectedIndexChanged += (sender, e) => OnPageLeft();
        }

        /// <summary>A page was left: another tab was chosen, or the control was taken out of its view.</summary>
        public event EventHandler PageLeft;

        public ConfigPageItem CpuToNetworkItem { get; }
        public ConfigPageItem NetworkToCpuItem { get; }

        public void AddNavigationItem(ConfigPageItem item)
        {
            var tab = new TabPage();
            item.ConfigPage.Dock = DockStyle.Fill;
            tab.Controls.Add(item.ConfigPage);
            _items.Add(tab, item);
            _tabs.TabPages.Add(tab);
            _tabs.SelectedTab = tab;
        }

        /// <summary>The items get their titles (localised) after they are added: the tabs take them when shown.</summary>
        protected override void OnLoad(EventArgs e)
        {
            foreach (KeyValuePair<TabPage, ConfigPageItem> item in _items)
            {
                item.Key.Text = item.Value.Title;
            }
            base.OnLoad(e);
        }

        protected override void OnParentChanged(EventArgs e)
        {
            if (Parent == null)
            {
                OnPageLeft();
            }
            base.OnParentChanged(e);
        }

        private void OnPageLeft()
        {
            Misc.Utils.EventHelper.Fire(PageLeft, this, EventArgs.Empty);
        }
    }
}
