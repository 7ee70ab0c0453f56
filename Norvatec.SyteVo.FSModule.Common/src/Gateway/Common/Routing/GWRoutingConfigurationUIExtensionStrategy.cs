using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Norvatec.SyteVo.FSModule.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSModule.Common.Routing.NetworkToCpu;
using Norvatec.SyteVo.FSModule.G485Module.Properties;
using Norvatec.SyteVo.FSRouting.UI.Common;
using Norvatec.SyteVo.Misc.ConfigDialog;
using Norvatec.SyteVo.Misc.Utils;
using SolsaTra.V1.Module.Gateway;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.Routing
{
    /// <summary>
    /// The UI of a gateway's routing configuration: its toolbar item and its routing control, which holds
    /// the routing pages and the gateway's configuration page.
    /// </summary>
    public abstract class GWRoutingConfigurationUIExtensionStrategy : IBuilderAware, IDisposable
    {
        private RoutingControl _routingControl;

        [ServiceDependency]
        public IGatewayModule Gateway { get; set; }

        [ServiceDependency]
        public ResourceHelper Resources { get; set; }

        [ServiceDependency]
        public CpuToNetworkContext CpuToNetworkContext { get; set; }

        [ServiceDependency]
        public NetworkToCpuContext NetworkToCpuContext { get; set; }

        public virtual void OnBuiltUp(string id)
        {
        }

        public virtual void OnTearingDown()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public abstract ToolStripItem CreateSpecificToolStripItem();

        public void ActivateRoutingItem()
        {
            ActivateRoutingItemCore();
        }

        /// <summary>The routing control for the station's routing view; the gateway's page is saved whenever a page is left.</summary>
        public Control CreateRoutingUI()
        {
            _routingControl = OnCreateRoutingControl();
            LoadGatewayConfigPage();
            _routingControl.PageLeft += (sender, e) => SaveGatewayConfigPage(true, new SaveConfigurationContext());
            return _routingControl;
        }

        /// <summary>
        /// Shows the routing control in a dialog; the gateway's configuration page is saved when it is left (so the
        /// routing pages follow it, as in the routing view) and on OK. The routing view's control, once made, is the
        /// dialog's too, as it stands (its page is not loaded again, which would drop its pending choices), and goes back
        /// to the view afterwards, so that one gateway page is served.
        /// </summary>
        public DialogResult ShowConfigDialog(IWin32Window owner)
        {
            Control view = _routingControl == null ? null : _routingControl.Parent;
            bool ownControl = _routingControl == null;
            EventHandler pageLeft = (sender, e) => SaveGatewayConfigPage(true, new SaveConfigurationContext());
            try
            {
                if (ownControl)
                {
                    _routingControl = OnCreateRoutingControl();
                    _routingControl.PageLeft += pageLeft;
                    LoadGatewayConfigPage();
                }
                using (var dialog = new Form { Text = Gateway.UIInfo.Title, ClientSize = new Size(900, 480), StartPosition = FormStartPosition.CenterParent })
                {
                    var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
                    var cancel = new Button { Text = Resources.cl0Cancel, DialogResult = DialogResult.Cancel };
                    var ok = new Button { Text = Resources.cl0Ok, DialogResult = DialogResult.OK };
                    buttons.Controls.AddRange(new Control[] { cancel, ok });
                    _routingControl.Dock = DockStyle.Fill;
                    dialog.Controls.AddRange(new Control[] { _routingControl, buttons });
                    dialog.AcceptButton = ok;
                    dialog.CancelButton = cancel;
                    DialogResult result = dialog.ShowDialog(owner);
                    _routingControl.PageLeft -= pageLeft;
                    if (result == DialogResult.OK)
                    {
                        SaveGatewayConfigPage(true, new SaveConfigurationContext());
                    }
                    dialog.Controls.Remove(_routingControl);
                    if (view != null)
                    {
                        view.Controls.Add(_routingControl);
                    }
                    return result;
                }
            }
            finally
            {
                if (ownControl)
                {
                    DisposeUI();
                }
            }
        }

        public virtual void DisposeUI()
        {
            MemberDisposer.Dispose(ref _routingControl);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeUI();
            }
        }

        protected abstract void ActivateRoutingItemCore();

        protected virtual RoutingControl OnCreateRoutingControl()
        {
            CpuToNetworkFBByteProvider cpuToNetworkBytes = CpuToNetworkContext.ByteProvider;
            return new RoutingControl(
                new RoutingPage(cpuToNetworkBytes, CpuToNetworkContext.BitProvider, cpuToNetworkBytes.GetRoutableBytes()),
                new RoutingPage(NetworkToCpuContext.ByteProvider, NetworkToCpuContext.BitProvider, null));
        }

        protected abstract void SaveGatewayConfigPage(bool updateProcessImage, SaveConfigurationContext context);

        protected abstract void LoadGatewayConfigPage();
    }
}
