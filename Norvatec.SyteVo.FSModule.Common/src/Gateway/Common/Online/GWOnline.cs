using SolsaTra.V1.Module.Online;
using SolsaTra.V1.RK512;
using SolsaTra.V1.Station.Online;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.Online
{
    // The online parts of a gateway come with a later work item; built with the module, they do nothing yet.

    public class GWOnlineMonitor
    {
        protected virtual void OnOnlineMonitorTick(OnlineMonitorTickEventArgs e)
        {
        }
    }

    public class GWOnlineOperations : IBackplaneOnlineOperations
    {
        public void Connect(IRK512CommunicationProxy commProxy, int headCommunicationAddress)
        {
        }

        public void Disconnect()
        {
        }
    }
}
