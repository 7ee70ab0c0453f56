/*
 * Describes the S300 device type in the scanner family: the devices it allows under a parent, its
 * type info, and the scan handler that probes a bus address. Children are offered only when the
 * parent sits on the host bus address, and each child is placed on the guest address.
 */
using System.Collections.Generic;
using Norvatec.CommDtm.RK512CommServer.Interfaces.DeviceScan;


namespace Norvatec.RK512CommServer.ScannerDeviceHandler.S3HDevice
{
	/// <summary>
	/// Handler that represents an S3H device.
	/// </summary>
	internal sealed class S3HDeviceHandler : ScannerDeviceHandler
	{
		#region Overrides


		public override IEnumerable<DeviceInfo> GetAllowedChildren(DeviceInfo parentDevice)
		{
			if ((parentDevice.BusAddress == ScannerBusAddress.HostBusAddress))
			{
				yield return new DeviceInfo(ScannerBusAddress.GuestBusAddress, parentDevice.DeviceType, parentDevice.SubDeviceType, DeviceName);

				// A parent with sub-device type 2 also allows an S300 Mini child, so such a parent
				// yields two entries instead of one.
				if (parentDevice.SubDeviceType == 2)
				{
					yield return new DeviceInfo(ScannerBusAddress.GuestBusAddress, "S300 Mini", 1, "S300Mini");
				}
			}
		}


		public override DeviceTypeInfo DeviceTypeInfo => new DeviceTypeInfo(DeviceName, 0, "S300");

		public override string DeviceName => "S300";


		public override IDeviceScanHandler CreateScanHandler(IScanDeviceArgs args) => new S3HDeviceScanHandler(args, DeviceTypeInfo);


		#endregion
	}
}
