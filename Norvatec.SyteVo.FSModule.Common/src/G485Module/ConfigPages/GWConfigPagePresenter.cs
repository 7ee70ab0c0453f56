using Microsoft.Practices.CompositeUI;
using Norvatec.SyteVo.FSModule.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSModule.Common.Routing.NetworkToCpu;
using Norvatec.SyteVo.Misc.ConfigDialog;
using SolsaTra.V1.Implementations.Station.Cab;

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
    /// configuration cannot be edited; it reads the device status while the station is online.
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

        public void LoadConfig()
        {
            LoadConfigCore();
        }

        public void SaveConfig(SaveConfigurationContext context)
        {
            SaveConfigCore();
        }

        protected abstract void OnControlInitialized();

        protected abstract void LoadConfigCore();

        protected abstract void SaveConfigCore();

        /// <summary>Called on each tick of the station's online monitor.</summary>
        protected virtual void OnOnlineMonitorTick()
        {
        }
    }
}
