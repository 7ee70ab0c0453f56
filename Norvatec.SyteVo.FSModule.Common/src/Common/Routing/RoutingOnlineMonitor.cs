using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using SolsaTra.V1.Module.Gateway;
using SolsaTra.V1.Module.Routing;
using SolsaTra.V1.Station.Online;

namespace Norvatec.SyteVo.FSModule.Common.Routing
{
    /// <summary>Watches the routed bytes of the gateway: on each tick of the station's online monitor it asks the head for their values.</summary>
    public class RoutingOnlineMonitor : IBuilderAware
    {
        [ServiceDependency]
        public IOnlineStation OnlineStation { get; set; }

        [ServiceDependency]
        public IGatewaySupportingHead Head { get; set; }

        [ServiceDependency]
        public IGatewayModule Gateway { get; set; }

        /// <summary>The values last read; null if the head has none.</summary>
        public RoutingOnlineMonitorData CpuToNetworkData { get; private set; }

        public RoutingOnlineMonitorData NetworkToCpuData { get; private set; }

        public void OnBuiltUp(string id)
        {
            OnlineStation.OnlineMonitorTick += OnlineStation_OnlineMonitorTick;
        }

        public void OnTearingDown()
        {
            OnlineStation.OnlineMonitorTick -= OnlineStation_OnlineMonitorTick;
        }

        private void OnlineStation_OnlineMonitorTick(object sender, OnlineMonitorTickEventArgs e)
        {
            CpuToNetworkData = Head.ReadOnlineMonitorData(Gateway, true);
            NetworkToCpuData = Head.ReadOnlineMonitorData(Gateway, false);
        }
    }
}
