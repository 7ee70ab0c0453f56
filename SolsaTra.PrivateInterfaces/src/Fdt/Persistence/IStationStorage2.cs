/*
 * Extends station storage with creating an instance from ScanInstanceArgs.
 */
using SolsaTra.V1.Station.Fdt.Persistence;

namespace SolsaTra.PrivateInterfaces.Fdt.Persistence
{
    public interface IStationStorage2 : IStationStorage
    {
        void CreateInstance(ScanInstanceArgs args);
    }
}
