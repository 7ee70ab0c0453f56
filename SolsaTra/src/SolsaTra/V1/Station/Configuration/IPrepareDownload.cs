using System;

using SolsaTra.V1.Module.Online;

namespace SolsaTra.V1.Station.Configuration
{
    /// <summary>
    /// Context in which modules are prepared for download,
    /// see IPrepareDownload.
    /// </summary>
    /// <remarks>
    /// Use these context types in SolsaTra.V1.Module.Head.IStationHeadData.PrepareDownload(...)
    /// for consistency.
    /// </remarks>
    public enum PrepareDownloadContext
    {
        /// <summary>
        /// Unknown is the default value, so an unset context falls back to it.
        /// </summary>
        Unknown,
        Save,
        Download,
        Connect,
        Identify,
        CalculateMemoryUsage,
        LeaveOnlineEditMode
    }

    /// <summary>
    /// Allows to prepare task downloading.
    /// </summary>
    public interface IPrepareDownload
    {
        /// <summary>
        /// Arguments for event BeforePrepareDownload.
        /// </summary>
        /// <remarks>
        /// See event BeforePrepareDownload for what does happen with modifications on this object.
        /// </remarks>
        event EventHandler<PrepareDownloadEventArgs> BeforePrepareDownload;

        /// <summary>
        /// Arguments for event AfterPrepareDownload.
        /// Also called 'Loading',
        /// </summary>
        /// <remarks>
        /// This event is only raised when VerifyDataSet succeeds.
        /// </remarks>
        event EventHandler<PrepareDownloadEventArgs> AfterPrepareDownload;
        /// <summary>
        /// Builds the module data for the given context. Implementations fire BeforePrepareDownload
        /// first, and fire AfterPrepareDownload only if VerifyDataSet succeeds.
        /// </summary>
        ModuleDataList PrepareDownload(PrepareDownloadContext context);
    }
}
