using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Norvatec.SyteVo.FSModule.Common.Diagnostics;
using Norvatec.SyteVo.FSModule.Gateway.Common.Module;
using Norvatec.SyteVo.FSModule.Gateway.Common.RI;
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;
using SolsaTra.V1.Module.Gateway;
using SolsaTra.V1.Module.Online;
using SolsaTra.V1.RK512;
using SolsaTra.V1.Station.Online;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.Online
{
    /// <summary>
    /// The online monitor of a connected gateway: on each tick of the station's monitor (timer thread) it reads
    /// the device's status; on each UI tick it tells <see cref="UITick"/> (the pages showing the status).
    /// </summary>
    public class GWOnlineMonitor : IBuilderAware
    {
        [ServiceDependency]
        public IOnlineStation OnlineStation { get; set; }

        [ServiceDependency]
        public GWModuleState ModuleState { get; set; }

        [ServiceDependency]
        public WorkItem WI { get; set; }

        public event EventHandler UITick;

        public void OnBuiltUp(string id)
        {
            OnlineStation.OnlineMonitorTick += OnlineStation_OnlineMonitorTick;
            OnlineStation.OnlineMonitorUITick += OnlineStation_OnlineMonitorUITick;
        }

        public void OnTearingDown()
        {
            OnlineStation.OnlineMonitorTick -= OnlineStation_OnlineMonitorTick;
            OnlineStation.OnlineMonitorUITick -= OnlineStation_OnlineMonitorUITick;
        }

        protected virtual void OnOnlineMonitorTick(OnlineMonitorTickEventArgs e)
        {
            WI.Services.Get<IStatusBitReader>().ReadStatusBits();
        }

        private void OnlineStation_OnlineMonitorTick(object sender, OnlineMonitorTickEventArgs e)
        {
            if (ModuleState.Connected)
            {
                OnOnlineMonitorTick(e);
            }
        }

        private void OnlineStation_OnlineMonitorUITick(object sender, OnlineMonitorUITickEventArgs e)
        {
            if (ModuleState.Connected)
            {
                Misc.Utils.EventHelper.Fire(UITick, this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Connects the gateway with the station: its register interface talks to the device through the head's
    /// proxy (bus address of the head, sub-address = module address) and reads the device's identity.
    /// </summary>
    public class GWOnlineOperations : IBackplaneOnlineOperations
    {
        [ServiceDependency]
        public IGatewayRIRevision1 RI { get; set; }

        [ServiceDependency]
        public IGatewayModule Gateway { get; set; }

        [ServiceDependency]
        public GWModuleState ModuleState { get; set; }

        public void Connect(IRK512CommunicationProxy commProxy, int headCommunicationAddress)
        {
            RI.CommunicationProxy = commProxy;
            RI.SetDeviceAddress(headCommunicationAddress, Gateway.ModuleAddress);
            RI.SetCommunicationState(CommunicationState.Online);
            RI.ReadFirmwareVersion();
            RI.ReadHardwareVersion();
            RI.ReadSerialNumber();
            ModuleState.Connected = true;
        }

        public void Disconnect()
        {
            ModuleState.Connected = false;
            RI.SetCommunicationState(CommunicationState.Offline);
            RI.CommunicationProxy = null;
            RI.ClearLeds();
        }
    }
}
