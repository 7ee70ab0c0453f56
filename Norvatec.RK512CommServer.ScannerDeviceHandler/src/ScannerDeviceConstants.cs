using Norvatec.CommDtm.RK512CommServer.Interfaces.Descriptions;

namespace Norvatec.RK512CommServer.ScannerDeviceHandler
{
    /// <summary>
    /// General constants fo scanner devices.
    /// </summary>
    internal static class ScannerDeviceConstants
    {
        #region S3T-Device
        
        /// <summary>
        /// Identifies a S3T conf 16 device by scan.
        /// </summary>
        public const int S3TConf16SubDeviceType = 1;   
        
        /// <summary>
        /// Identifies a S3T conf 32 device by scan.
        /// </summary>
        public const int S3TConf32SubDeviceType = 2;

        /// <summary>
        /// The ClassID of a S3T.
        /// </summary>
        public const string S3TClassId = "8EFD7E65-9A34-4EF0-B852-6FEA266CE83D";

        /// <summary>
        /// The DeviceType of a S3T-Device.
        /// </summary>
        public const string S3TDeviceType = "S3000";  
        
        /// <summary>
        /// The topology node type of a S3T.
        /// </summary>
        public const string S3TTopologyNodeType = "S3000";

        #endregion
        
        #region S3T-Device cold store

        /// <summary>
        /// The class Id of a S3T cold store device by topology.
        /// </summary>
        public const string S3TColdStoreClassId = "6BD6A278-A1DF-4B13-B447-99B55E671E26";

        /// <summary>
        /// The device type of a S3T cold store device.
        /// </summary>
        public const string S3TColdStoreDeviceType = "S3000 ColdStore";

        /// <summary>
        /// The topology node type of a S3T.
        /// </summary>
        public const string S3TColdStoreTopologyNodeType = "S3000ColdStore";
        
        #endregion

        #region S3H-Device
        
        /// <summary>
        /// The DeviceType of a S3H-Device.
        /// </summary>
        public const string S3HDeviceType = "S300";

        /// <summary>
        /// Identifies a S3H conf 16 device by scan.
        /// </summary>
        public const int S3HConf16SubDeviceType = 1;  
      
        /// <summary>
        /// Identifies a S3H conf 32 device by scan.
        /// </summary>
        public const int S3HConf32SubDeviceType = 2;

        /// <summary>
        /// The topology node type of a S3H.
        /// </summary>
        public const string S3HTopologyNodeType = "S300";

        /// <summary>
        /// The ClassID of a S3H.
        /// </summary>
        public const string S3HClassId = "E5295D98-CC3B-4DFD-A73D-FEC976A0B499";

        #endregion

        #region S3H-Mini-Device

        /// <summary>
        /// The DeviceType of a S3H-Mini-Device.
        /// </summary>
        public const string S3HMiniDeviceType = "S300 Mini";

        /// <summary>
        /// The S3H mini device is identified only by one sub device type.
        /// </summary>
        public const int S3HMiniSubDeviceType = 1;          

        /// <summary>
        /// The topology node type of a S3H Mini.
        /// </summary>
        public const string S3HMiniTopologyNodeType = "S300Mini";

        /// <summary>
        /// The ClassID by scanning of a S3H-Mini.
        /// </summary>
        public const string S3HMiniClassId = "AD4476B8-7496-4002-9DE8-DD5B322F0726";

        #endregion

        public static bool IsScannerDeviceType(string deviceType)
        {
            switch (deviceType)
            {
                case S3TDeviceType:
                case S3TColdStoreDeviceType:
                case S3HDeviceType:
                case S3HMiniDeviceType:
                    return true;
                default:
                    return false;
            }
        }
    }
}
