using Microsoft.Practices.CompositeUI;

namespace SolsaTra.V1.Implementations.Station.Cab
{
    /// <summary>A module built on a work item; the station calls Initialize with its root work item on each module it creates.</summary>
    public interface ICabModule
    {
        WorkItem WI { get; }

        void Initialize(WorkItem stationWorkItem);
    }
}
