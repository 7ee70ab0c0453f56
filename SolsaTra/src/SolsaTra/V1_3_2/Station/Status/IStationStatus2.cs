/*
 * Extends station status with a settable memory-exhausted flag and a matching message text.
 */
using SolsaTra.V1.Station.Status;

namespace SolsaTra.V1_3_2.Station.Status
{
    public interface IStationStatus2 : IStationStatus
    {
        bool IsMemoryExhausted { get; set; }
        string MemoryExhaustedMessage { get; set; }
    }
}
