namespace SolsaTra.V1_5_0.Station.UI
{
    /// <summary>What the station shows of a station page.</summary>
    public class StationPageUIInfo
    {
        public string Title { get; set; }
    }
}
