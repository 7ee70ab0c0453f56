/*
 * Register interface for the device. It joins the gateway, device-register, CPU-to-network and
 * network-to-CPU interfaces, and adds the configured number of occupied stations with its minimum
 * and maximum. It also exposes a read of the online status block and the status values for device
 * address, station count and transmission speed.
 */
using Norvatec.SyteVo.FSModule.Gateway.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSModule.Gateway.Common.Routing.NetworkToCpu;
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;
using Norvatec.SyteVo.FSModule.Gateway.Common.RI;

namespace Norvatec.SyteVo.FSModule.Gccl.RI
{
    public interface IGcclModuleRIRevision1 : IGatewayRIRevision1, IDeviceRegisterInterface, ICpuToNetworkRI, INetworkToCpuRI
    {
        void PrepareDeviceConfigurationCCLink();
        int ConfigNumberOfOccupiedStations { get; set; }
        int ConfigNumberOfOccupiedStationsMin { get; }
        int ConfigNumberOfOccupiedStationsMax { get; }
        void ReadOnlineDeviceStatusBlock();
        int StatusDeviceAddress { get; }
        int StatusNumberOfOccupiedStations { get; }
        int StatusTransmissionSpeed { get; }
    }
}
