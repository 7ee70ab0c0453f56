/*
 * Numeric identifiers from 1 to 11 that name the DTM's stored variables.
 */
namespace Norvatec.DeviceDtm.CDSDtm
{
    #region Variables
    internal enum VAR { DeviceName = 1, Tagname = 2, CDSData = 3, ChangeIndicator = 4, CDSScanParameter = 5, CDSCommunicationParentType = 6, CDSSDLData = 7,
          CDSDocumentation = 8, PBAddress = 9, DownloadSupported = 10, DownloadSupportedCaption = 11, };
    #endregion
}
