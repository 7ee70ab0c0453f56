/*
 * Keeps a gateway's tool strip item in the station routing view's toolbar drop-down in step with
 * that site's registration. AddUIExtension stores the strategy and adds the item at once if the
 * site exists; otherwise the registration event adds it later. Unregistering the site or tearing
 * down the gateway removes the item and has the strategy dispose the routing control, which
 * RoutingUI creates again on its next access.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;
using Norvatec.SyteVo.FSModule.Gateway.Common.Routing;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.Station.Cab;
using SolsaTra.V1.Station.UI;

namespace Norvatec.SyteVo.FSModule.Common.Routing
{
    /// <summary>
    /// Puts a gateway's routing item into the station's routing view: while the view's site
    /// <see cref="StationUIExtensionSites.RoutingViewToolbarDropDown"/> is registered it holds the strategy's
    /// tool strip item, whose Tag is this routing item; its UI (the strategy's routing control) is made on first show.
    /// </summary>
    public class RoutingToolbarUIExtension : IRoutingViewToolbarDropDownItem, IBuilderAware
    {
        private const string SiteName = StationUIExtensionSites.RoutingViewToolbarDropDown;

        private GWRoutingConfigurationUIExtensionStrategy _strategy;
        private ToolStripItem _item;
        private Control _routingUI;

        [ServiceDependency]
        public WorkItem WI { get; set; }

        /// <summary>
        /// Both events have empty accessors, so handlers are dropped and nothing is ever raised.
        /// </summary>
        public event EventHandler<CreateUIEventArgs> CreateUI { add { } remove { } }

        public event EventHandler IsUIVisibleChanged { add { } remove { } }

        public Control RoutingUI
        {
            // AddUIExtension must have run first, because the strategy makes the control.
            get { return _routingUI ?? (_routingUI = _strategy.CreateRoutingUI()); }
        }

        public bool IsUIVisible
        {
            get { return true; }
        }

        public void AddUIExtension(GWRoutingConfigurationUIExtensionStrategy strategy, IModule module)
        {
            _strategy = strategy;
            if (WI.UIExtensionSites.Contains(SiteName))
            {
                AddItem();
            }
        }

        [EventSubscription(GlobalCabEvents.RegisteredUIExtensionSite)]
        public void OnRegisteredUIExtensionSite(object sender, RegisterUIExtensionSiteEventArgs e)
        {
            // The strategy check keeps a site registered before AddUIExtension from getting an
            // item with no strategy behind it.
            if (e.UIExtensionSite == SiteName && _strategy != null)
            {
                AddItem();
            }
        }

        [EventSubscription(GlobalCabEvents.UnregisteringUIExtensionSite)]
        public void OnUnregisteringUIExtensionSite(object sender, RegisterUIExtensionSiteEventArgs e)
        {
            if (e.UIExtensionSite == SiteName)
            {
                RemoveItem();
            }
        }

        public void OnBuiltUp(string id)
        {
        }

        /// <summary>The gateway is removed: its item leaves the routing view.</summary>
        public void OnTearingDown()
        {
            if (WI.UIExtensionSites.Contains(SiteName))
            {
                RemoveItem();
            }
        }

        private void AddItem()
        {
            _item = _strategy.CreateSpecificToolStripItem();
            // Tag holds this object, so the item leads back to its routing item.
            _item.Tag = this;
            WI.UIExtensionSites[SiteName].Add(_item);
        }

        private void RemoveItem()
        {
            // The null checks make removal repeatable; for example, after the site is
            // unregistered, tearing down the gateway removes nothing twice.
            if (_item != null)
            {
                WI.UIExtensionSites[SiteName].Remove(_item);
                _item = null;
            }
            if (_routingUI != null)
            {
                // The field is cleared before DisposeUI, so a later RoutingUI access builds a
                // fresh control.
                _routingUI = null;
                _strategy.DisposeUI();
            }
        }
    }
}
