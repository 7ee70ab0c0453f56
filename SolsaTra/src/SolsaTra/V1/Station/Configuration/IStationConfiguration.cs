using SolsaTra.V1.Module.Versions;

namespace SolsaTra.V1.Station.Configuration
{
    /// <summary>
    /// Tracks loading state and verification of the station configuration.
    /// </summary>
    public interface IStationConfiguration
    {
        /// <summary>
        /// True while a configuration is being loaded or uploaded.
        /// </summary>
        bool LoadingOrUploading { get; }

        /// <summary>
        /// Gets the tool instance which currently is loading the configuration.
        /// </summary>
        /// <remarks>
        /// The value is non-null only for the time of loading and resets to null
        /// after loading has finished (or aborted).
        /// </remarks>
        /// <value>The tool instance of the head which is loading.</value>
        ToolVersion? LoadingHeadToolVersion {get;}

        /// <summary>
        ///   Forces verifying the complete logic set.
        /// </summary>
        /// <remarks>
        ///   Call this function if the logic set became dirty and the client wants
        ///   to make sure that the logic set is still able to being verified.
        ///   (this is usually done, when verifying instance set failed and somehow
        ///   instances need refreshing)
        /// </remarks>
        void DropVerifyFlag();
    }
}
