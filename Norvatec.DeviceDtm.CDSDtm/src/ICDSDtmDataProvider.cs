using FDTCDSModuleWrapperInterface;

namespace Norvatec.DeviceDtm.CDSDtm
{
    #region ICDSDtmDataProvider interface
    /// <summary>
    /// Defines all elements that must be visible through | accessible by X.
    /// </summary>
    internal interface ICDSDtmDataProvider
    {
        /// <summary>
        /// Get the instance of the IFDTCDSModule2Wrapper implementation business logic.
        /// </summary>
        ICDSBusinessObject CDSBusinessObject { get; }
    }
    #endregion
}
