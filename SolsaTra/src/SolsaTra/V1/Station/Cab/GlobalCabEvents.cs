namespace SolsaTra.V1.Station.Cab
{
    /// <summary>
    /// Event topic names passed as strings. Subscribers match on the exact text, so renaming a
    /// value breaks every listener that uses it.
    /// </summary>
    public static class GlobalCabEvents
    {
        /// <summary>
        /// Event is raised when a UIExtensionSite was registered.
        /// IEvent data is a string that contains the site name.
        /// </summary>
        public const string RegisteredUIExtensionSite = "GlobalCabEvents.RegisteredUIExtensionSite";

        /// <summary>
        /// Event is raised when a UIExtensionSite is about to deregister.
        /// IEvent data is a string that contains the site name.
        /// </summary>
        public const string UnregisteringUIExtensionSite =
            "GlobalCabEvents.UnregisteringUIExtensionSite";

        /// <summary>
        /// Event is raised if the process image view in whether online mode or edit
        /// mode shall get activated.
        /// </summary>
        public const string ActivateFlexiLinkPIView = "GlobalCabEvents.ActivateFlexiLinkPIView";
        
        /// <summary>
        /// Event is raised if the user interface shall get locked or unlocked.
        /// </summary>
        public const string LockUI = "GlobalCabEvents.LockUI";

        /// <summary>
        /// Event is raised if the tagname manger shall pop up.
        /// IEvent data is a string that contains the site name.
        /// </summary>
        public const string ShowTagNameManager = "GlobalCabEvents.ShowTagNameManager";

        /// <summary>
        /// Event is raised if the head shall get started.
        /// IEvent data is a string that contains the site name.
        /// </summary>
        public const string RunHeadDevice = "GlobalCabEvents.RunHeadDevice";
    }
}
