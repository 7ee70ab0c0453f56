namespace Norvatec.RK512CommServer.Common
{
    /// <summary>
    /// FDT function ids of the RK512 comm server. The callers name the same value differently:
    /// the scan is SCAN (comm DTM), ScanTopology (RK512 channel), ScanFlexiLinkNetworkRequest (FlexiLink channel),
    /// ScanFlexNetwork and ScanRequest (older channels); Undefined is Identify.
    /// </summary>
    public enum FunctionCode
    {
        Undefined = 0,
        Identify = Undefined,

        SCAN = 1,
        ScanTopology = SCAN,
        ScanFlexiLinkNetworkRequest = SCAN,
        ScanFlexNetwork = SCAN,
        ScanRequest = SCAN,

        /// <summary>Port settings (standard function with a UI).</summary>
        PortSettings = 2,

        IRTMODUL = 3,

        /// <summary>FlexiLink overview (the FlexiLink channel opens it by this id).</summary>
        FlexiLinkOverview = 300,
    }
}
