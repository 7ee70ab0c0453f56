/*
 * Extends the FDT station with a work item whose type the caller chooses.
 */
namespace SolsaTra.V1.Station.Cab
{
    public interface ICabStation<TWorkItem> : Fdt.IStation
    {
        TWorkItem WI { get; }
    }
}
