/*
 * Describes the S300 Mini device type: under a parent on the host bus address it offers a single
 * S300 Mini child on the guest address, and it creates the matching Mini scan handler.
 */
using System.Collections.Generic;
using Norvatec.CommDtm.RK512CommServer.Interfaces.DeviceScan;


namespace Norvatec.RK512CommServer.ScannerDeviceHandler.S3HDevice
{
	/// <summary>
	/// Handler that represents an S3H Mini device.
	/// </summary>
	internal sealed class S3HMiniDeviceHandler : ScannerDeviceHandler
	{
		#region Overrides


		public override IEnumerable<DeviceInfo> GetAllowedChildren(DeviceInfo parentDevice)
		{
			if ((parentDevice.BusAddress == ScannerBusAddress.HostBusAddress))
			{
				yield return new DeviceInfo(ScannerBusAddress.GuestBusAddress, DeviceName, 1, "S300Mini");
			}
		}


		public override DeviceTypeInfo DeviceTypeInfo => new DeviceTypeInfo(DeviceName, 0, "S300Mini");

		/// <summary>
		/// The display name contains a space, while the type info and the child entry use
		/// "S300Mini" without one.
		/// </summary>
		public override string DeviceName => "S300 Mini";


		public override IDeviceScanHandler CreateScanHandler(IScanDeviceArgs args) => new S3HMiniDeviceScanHandler(args, DeviceTypeInfo);


		#endregion
	}
}
