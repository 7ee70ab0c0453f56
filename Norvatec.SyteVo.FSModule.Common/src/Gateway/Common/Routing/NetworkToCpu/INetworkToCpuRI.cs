namespace Norvatec.SyteVo.FSModule.Gateway.Common.Routing.NetworkToCpu
{
    /// <summary>
    /// Routing registers of a gateway for the direction network to CPU.
    /// </summary>
    public interface INetworkToCpuRI
    {
        void SetupNetworkToCpuRouting(int optimizationBasedOffset, int gatewayBasedOffset);

        void RemoveRemainingNetworkToCpuRoutings(int startOptimizationBasedOffset);

        void SetRxUpdateInterval(int updateInterval);

        int GetRxUpdateInterval();
    }
}
