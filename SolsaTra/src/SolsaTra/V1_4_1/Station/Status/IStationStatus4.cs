/*
 * Adds to station status a settable EfiBaudrate, the same enum that FlexiLink operations use.
 */
using SolsaTra.V1_4_0.Station.Status;
using SolsaTra.V1_4_1.Station.FlexiLink;

namespace SolsaTra.V1_4_1.Station.Status
{
    public interface IStationStatus4 : IStationStatus3
    {
        EfiBaudrate Baudrate { get; set; }
    }
}
