using System.Collections.Generic;

using Norvatec.CommDtm.RK512CommServer.Interfaces.DeviceScan;

namespace Norvatec.RK512CommServer.ScannerDeviceHandler.S3TDevice
{
    /// <summary>An scanner device hanlder for S3000 ColdStore</summary>
    internal sealed class S3TColdStoreDeviceHandler : ScannerDeviceHandler
    {
        #region Methods

        /// <summary>Gets all children the scaner device can host</summary>
        /// <param name="parentDevice">The parent device</param>
        /// <returns></returns>
        public override IEnumerable<DeviceInfo> GetAllowedChildren(DeviceInfo parentDevice)
        {
            if (parentDevice.BusAddress == ScannerBusAddress.HostBusAddress)
            {
                if (parentDevice.SubDeviceType == (int) ConfigKind.Conf32)
                {
                    yield return new DeviceInfo(ScannerBusAddress.GuestBusAddress, "S3000 ColdStore", (int) ConfigKind.Conf32, "S3000ColdStore");
                }
                else
                {
                    yield return new DeviceInfo(ScannerBusAddress.GuestBusAddress, "S3000 ColdStore", (int) ConfigKind.Conf16, "S3000ColdStore");
                }
            }
        }

        #endregion

        /// <summary>
        /// Retrieves device type information about concrete device type handler
        /// </summary>
        public override DeviceTypeInfo DeviceTypeInfo
        {
            get { return new DeviceTypeInfo("S3000 ColdStore", 0, "S3000ColdStore"); }
        }

        public override string DeviceName
        {
            get { return "S3000 ColdStore"; }
        }

        /// <summary>
        /// Creates object for scanning device
        /// </summary>
        /// <returns>ScanHandler object as result of scanning</returns>
        public override IDeviceScanHandler CreateScanHandler(IScanDeviceArgs args)
        {
            return new S3TColdStoreDeviceScanHandler(args, DeviceTypeInfo);
        }
    }
}
