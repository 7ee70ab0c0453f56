using SolsaTra.V1.Station.Configuration;

namespace SolsaTra.V1_6SP1
{
    public interface IStationConfiguration2 : IStationConfiguration
    {
        /// <summary>
        /// This is called when the StationEditor detects an invalid element during the load of an ARSC file or during upload from the station.
        /// </summary>
        void OnInvalidElementDetectedDuringLoadOrUpload();
    }
}
