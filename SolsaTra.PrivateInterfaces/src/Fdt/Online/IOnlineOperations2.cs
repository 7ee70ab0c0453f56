/*
 * Extends the online operations with a combined connect and scan driven by ScanInstanceArgs.
 */
using SolsaTra.PrivateInterfaces.Fdt.Persistence;
using SolsaTra.V1.Station.Fdt.Online;

namespace SolsaTra.PrivateInterfaces.Fdt.Online
{
    public interface IOnlineOperations2 : IOnlineOperations
    {
        void ConnectAndScan(ScanInstanceArgs args);
    }
}
