using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Norvatec.SyteVo.FSModule.Gateway.Common.Online;
using Norvatec.SyteVo.FSModule.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSModule.Common.Routing.NetworkToCpu;
using Norvatec.SyteVo.Misc.ConfigDialog;
using SolsaTra.V1.Implementations.Station.Cab;
using SolsaTra.V1.Station.Cab;

namespace Norvatec.SyteVo.FSModule.G485Module.ConfigPages
{
    /// <summary>The page a gateway adds to its routing configuration.</summary>
    public interface IGWConfigPage
    {
        object DataSource { get; set; }
        bool ReadOnly { get; set; }
        bool IsReadEnabled { get; set; }
        void UpdateOnlineDeviceStatus();
    }

    /// <summary>
    /// Loads and saves a gateway's configuration page. The page is read-only while the station's
    /// configuration cannot be edited; while the gateway is online it shows the device status with each UI
    /// tick of the gateway's online monitor.
    /// </summary>
    public abstract class GWConfigPagePresenter : StationComponent
    {
        private IGWConfigPage _control;

        [ServiceDependency]
        public CpuToNetworkContext CpuToNetworkContext { get; set; }

        [ServiceDependency]
        public NetworkToCpuContext NetworkToCpuContext { get; set; }

        public IGWConfigPage Control
        {
            get { return _control; }
            set
            {
                _control = value;
                if (_control != null)
                {
                    OnControlInitialized();
                    _control.ReadOnly = !StationStatus.CanEditConfiguration;
                    _control.IsReadEnabled = StationStatus.OnlineState.IsSystemOnline;
                }
            }
        }

        protected override void InitializeCore()
        {
            base.InitializeCore();
            WI.GetService<GWOnlineMonitor>().UITick += OnlineMonitor_UITick;
        }

        public override void OnTearingDown()
        {
            WI.GetService<GWOnlineMonitor>().UITick -= OnlineMonitor_UITick;
            base.OnTearingDown();
        }

        public void LoadConfig()
        {
            LoadConfigCore();
        }

        public void SaveConfig(SaveConfigurationContext context)
        {
            SaveConfigCore();
        }

        /// <summary>The station's LockUI topic: the page follows the station's lock, as the hardware view does.</summary>
        [EventSubscription(GlobalCabEvents.LockUI)]
        public void OnLockUI(object sender, LockUIEventArgs e)
        {
            if (IsShown)
            {
                _control.ReadOnly = e.IsLocked;
            }
        }

        protected abstract void OnControlInitialized();

        protected abstract void LoadConfigCore();

        protected abstract void SaveConfigCore();

        /// <summary>Called on each tick of the station's online monitor.</summary>
        protected virtual void OnOnlineMonitorTick()
        {
        }

        private bool IsShown
        {
            get
            {
                var page = _control as System.Windows.Forms.Control;
                return page != null && !page.IsDisposed;
            }
        }

        private void OnlineMonitor_UITick(object sender, EventArgs e)
        {
            if (IsShown)
            {
                _control.IsReadEnabled = StationStatus.OnlineState.IsSystemOnline;
                OnOnlineMonitorTick();
            }
        }
    }
}
