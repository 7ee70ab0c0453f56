/*
 * Adds read-only status on whether an import is in progress and which online operation is active,
 * as a nullable value.
 */
using SolsaTra.V1.Station.Fdt.Online;
using SolsaTra.V1_4_1.Station.Status;

namespace SolsaTra.V1_5_0.Station.Status
{
    public interface IStationStatus5 : IStationStatus4
    {
        bool ImportInProgress { get; }
        OnlineOperationType? ActiveOnlineOperation { get; }
    }
}
