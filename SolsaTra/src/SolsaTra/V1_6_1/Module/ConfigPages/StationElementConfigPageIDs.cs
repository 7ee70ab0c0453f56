namespace SolsaTra.V1_6_1.Module.ConfigPages
{
    /// <summary>
    /// Additional IDs for <see cref="IModuleConfigPage.ID"/> for <see cref="V1.Element.IStationElement"/> config sheets.
    /// </summary>
    public static class StationElementConfigPageIDs
    {
        /// <summary>
        /// The module supports the V1.ChannelParameter.IChannelParameter interface.
        /// </summary>
        public static readonly string ParameterPage = "StationElementConfigPageIDs.ParameterPage";
        /// <summary>
        /// The module supports the V1.Bom.IBomContainer interface.
        /// The <see cref="IModuleConfigPage.MarkPageForPrint"/> is also supported.
        /// </summary>
        public static readonly string BomPage = "StationElementConfigPageIDs.BomPage";
        /// <summary>
        /// The page is supposed to show the summary graphics data set by <see cref="V1.Element.IChannelStats.SummaryGraphData"/>.
        /// </summary>
        public static readonly string SummaryPage = "StationElementConfigPageIDs.SummaryPage";
    }
}
