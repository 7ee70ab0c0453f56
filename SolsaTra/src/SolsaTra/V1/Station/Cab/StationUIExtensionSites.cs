namespace SolsaTra.V1.Station.Cab
{
    /// <summary>
    /// Names of UI extension sites; plugins register by these exact strings, so the values must not
    /// change.
    /// </summary>
    public static class StationUIExtensionSites
    {
        /// <summary>
        /// The site located in the toolbar for the HC
        /// view on top of the station view.
        ///
        /// IEvent data is a string that contains the site name.
        /// </summary>
        public const string ConfigurationAreaToolbar = "StationUIExtensionSites.ConfigurationAreaToolbar";

        /// <summary>
        /// The site located in the drop down menu of routing view.
        ///
        /// IEvent data is a string that contains the site name.
        /// </summary>
        public const string RoutingViewToolbarDropDown = "StationUIExtensionSites.RoutingViewToolbarDropDown";

        /// <summary>
        /// The station view located in the toolbar.
        ///
        /// IEvent data is a string that contains the site name.
        /// </summary>
        public const string StationViewToolbar = "StationUIExtensionSites.StationViewToolbar";
    }
}
