namespace SolsaTra.V1_5_0.Station.Configuration
{
    /// <summary>A text placeholder of a station configuration, filled in on import.</summary>
    public class TextPlaceholder
    {
        public string Title { get; set; }

        public string Description { get; set; }
    }
}
