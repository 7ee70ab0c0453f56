/*
 * Describes the S3T device type to the scan framework: its type info and name, which children may
 * sit below it on the scanner bus, and a factory for its scan handler. The scan handler receives
 * this handler's DeviceTypeInfo, so the device type written into scan results comes from here.
 */
using System.Collections.Generic;
using Norvatec.CommDtm.RK512CommServer.Interfaces.DeviceScan;

namespace Norvatec.RK512CommServer.ScannerDeviceHandler.S3TDevice
{
    /// <summary>
    /// Device handler for S3T-Device.
    /// </summary>
    internal sealed class S3TDeviceHandler : ScannerDeviceHandler
    {
        /// <summary>
        /// Yields children only when the parent is at the host bus address; any other parent gives
        /// an empty sequence. A parent with the Conf32 sub device type gets three guest-address
        /// children: S3T and S3H in Conf32, plus S3H Mini. Any other sub device type gets S3T and
        /// S3H in Conf16. Because this is an iterator, none of these checks run until the result is
        /// enumerated.
        /// </summary>
        public override IEnumerable<DeviceInfo> GetAllowedChildren(DeviceInfo parentDevice)
        {
            // Map the allowed children according to the passed parent.
            if (parentDevice.BusAddress == ScannerBusAddress.HostBusAddress)
            {
                if (parentDevice.SubDeviceType == ScannerDeviceConstants.S3TConf32SubDeviceType)
                {
                    yield return new DeviceInfo(ScannerBusAddress.GuestBusAddress, ScannerDeviceConstants.S3TDeviceType, ScannerDeviceConstants.S3TConf32SubDeviceType, ScannerDeviceConstants.S3TTopologyNodeType);
                    yield return new DeviceInfo(ScannerBusAddress.GuestBusAddress, ScannerDeviceConstants.S3HDeviceType, ScannerDeviceConstants.S3HConf32SubDeviceType, ScannerDeviceConstants.S3HTopologyNodeType);
                    yield return new DeviceInfo(ScannerBusAddress.GuestBusAddress, ScannerDeviceConstants.S3HMiniDeviceType, ScannerDeviceConstants.S3HMiniSubDeviceType, ScannerDeviceConstants.S3HMiniTopologyNodeType);
                    yield break;
                }

                yield return new DeviceInfo(ScannerBusAddress.GuestBusAddress, ScannerDeviceConstants.S3TDeviceType, ScannerDeviceConstants.S3TConf16SubDeviceType, ScannerDeviceConstants.S3TTopologyNodeType);
                yield return new DeviceInfo(ScannerBusAddress.GuestBusAddress, ScannerDeviceConstants.S3HDeviceType, ScannerDeviceConstants.S3HConf16SubDeviceType, ScannerDeviceConstants.S3HTopologyNodeType);
                yield break;
            }
        }

        /// <summary>
        /// A new instance is built on every access, with the S3T device type, 0 and the S3T
        /// topology node type.
        /// </summary>
        public override DeviceTypeInfo DeviceTypeInfo
        {
            get { return new DeviceTypeInfo(ScannerDeviceConstants.S3TDeviceType, 
                0, ScannerDeviceConstants.S3TTopologyNodeType); }
        }

        public override string DeviceName
        {
            get { return ScannerDeviceConstants.S3TDeviceType; }
        }

        public override IDeviceScanHandler CreateScanHandler(IScanDeviceArgs args)
        {
            return new S3TDeviceScanHandler(args, DeviceTypeInfo);
        }
    }
}
