/*
 * Adds to station status a settable DmlToolVersion that may be null.
 */
using SolsaTra.V1_3_2.Station.Status;
using SolsaTra.V1.Module.Versions;

namespace SolsaTra.V1_4_0.Station.Status
{
    public interface IStationStatus3 : IStationStatus2
    {
        ToolVersion? DmlToolVersion { get; set; }
    }
}
