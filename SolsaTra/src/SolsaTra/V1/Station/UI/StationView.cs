/*
 * Numbers the views one after another from None = 0 to FlexiLinkNetwork = 11, with the three
 * FlexiLink views last.
 */
namespace SolsaTra.V1.Station.UI
{
    /// <summary>
    ///   Determines station's view to activate.
    /// </summary>
    public enum StationView
    {
        None = 0,
        Diagnostics,
        HardwareConfiguration,
        LogicEditor,
        Reporting,
        Routing,
        Visualization,
        DataRecorder,
        TagNameManager,
        FlexiLinkOverview,
        FlexiLinkProcessImage,
        FlexiLinkNetwork
    }
}
