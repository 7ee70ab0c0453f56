/*
 * Extends head online operations with CPU steps such as connecting, uploading, changing a password
 * and identifying FlexiLoop or FlexiLine elements. Several of these take an isPartOfScan flag or
 * an untyped progress object. MemoryPlugState lists the three answers that ReadMemoryPlugState can
 * return.
 */
using System.Collections.Generic;
using SolsaTra.V1.Module.Online;
using SolsaTra.V1.RK512;

namespace SolsaTra.PrivateInterfaces.Module
{
    public interface ICpuOnlineOperations2 : IHeadOnlineOperations
    {
        void Connect(bool isPartOfScan, IRK512CommunicationProxy commProxy);

        MemoryPlugState ReadMemoryPlugState(bool uploadFromHardware);

        /// <summary>
        /// Progress is typed as object, so the interface does not fix what kind of progress object
        /// an implementation accepts.
        /// </summary>
        void CheckSdlConfigurationBeforeDownload(object progress);

        void Upload(bool isPartOfScan, object progress);

        void ChangePassword(LoginLevel level, string newPassword);

        IList<IdentifiedFlexiLoopElement> IdentifyFlexiLoop(bool uploadFromHardware, object progress);

        IdentifiedFlexiLineElement IdentifyFlexiLine(bool uploadFromHardware, object progress);

        bool NeedsLoginBeforeUpload();
    }

    public enum MemoryPlugState
    {
        /// <summary>
        /// Memory plugged is not supported.
        /// </summary>
        NotSupported,

        /// <summary>
        /// Memory plugged contains no configuration.
        /// </summary>
        Empty,

        /// <summary>
        /// Memory plugged contains a configuration.
        /// </summary>
        ContainsConfig
    }
}
