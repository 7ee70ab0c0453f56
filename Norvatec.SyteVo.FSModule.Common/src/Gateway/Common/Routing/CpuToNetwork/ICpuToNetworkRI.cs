/*
 * The CPU to network routing registers of a gateway: routings keyed by gateway offset, the
 * device's compacted routing list indexed by optimization offset, the Tx update interval, and
 * changes of source offset and type.
 */
using System.Collections.Generic;
using SolsaTra.V1.Module.Gateway;
using SolsaTra.V1.PI;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.Routing.CpuToNetwork
{
    /// <summary>
    /// Routing registers of a gateway for the direction CPU to network.
    /// </summary>
    public interface ICpuToNetworkRI
    {
        /// <summary>
        /// GWCpuToNetworkRouter always passes the gateway's output source type.
        /// </summary>
        void RouteByte(ByteLocation cpuByte, int gatewayBasedOffset, SourceType gatewaySourceType);

        void UnrouteByte(int gatewayBasedOffset);

        ByteLocation? GetRoutedPIByte(int gatewayBasedOffset);

        /// <summary>
        /// GWCpuToNetworkRouter fills indices 0, 1, 2 and onward for routed bytes in offset order.
        /// With routed offsets 3 and 7, index 0 gets 3 and index 1 gets 7, then
        /// RemoveRemainingDeviceRoutings(2) is called.
        /// </summary>
        void SetupDeviceRouting(int optimizationBasedOffset, int gatewayBasedOffset);

        void RemoveDeviceRouting(int gatewayBasedOffset);

        void RemoveRemainingDeviceRoutings(int startOptimizationBasedOffset);

        RoutingInfo GetDeviceRouting(int optimizationBasedOffset);

        IEnumerable<RoutingInfo> DeviceRoutings { get; }

        void SetTxUpdateInterval(int updateInterval);

        int GetTxUpdateInterval();

        void MoveSourceOffset(int currentSrcOffset, int newSrcOffset);

        void OnSourceTypeChanged(SourceType newSourceType);
    }
}
