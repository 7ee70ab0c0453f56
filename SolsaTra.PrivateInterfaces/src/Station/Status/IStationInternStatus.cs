using SolsaTra.V1_5_0.Station.Status;

namespace SolsaTra.PrivateInterfaces.Station.Status
{
    /// <summary>
    /// Inherits from IStationStatus5 to provide status variables that are only used internally and not passed on.
    /// </summary>
    public interface IStationInternStatus : IStationStatus5
    {
        string DmlDisplayToolVersion
        {
            get;
            set;
        }
    }
}
