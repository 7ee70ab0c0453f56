namespace Norvatec.DeviceDtm.CDSDtm
{
    /// <summary>The DTM's names of its business-object variables (<see cref="VAR"/>) where it reads and writes them by id.</summary>
    internal static class PERS_INTERN
    {
        public const int PARNAME = (int)VAR.Tagname;
        public const int PARADRESS = (int)VAR.PBAddress;
        public const int PERSISTDATA = (int)VAR.CDSData;
        public const int PARDATA = (int)VAR.CDSSDLData;
        public const int DEVDOC = (int)VAR.CDSDocumentation;
        public const int DEVICEPATH = (int)VAR.ChangeIndicator;
        public const int DOWNLOADSUPPORTED = (int)VAR.DownloadSupported;
        public const int DOWNLOADINFO = (int)VAR.DownloadSupportedCaption;
    }
}
