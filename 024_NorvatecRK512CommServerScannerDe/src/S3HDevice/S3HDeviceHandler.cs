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
			if ((parentDevice.BusAddress == 7))
			{
				yield return new DeviceInfo(8, parentDevice.DeviceType, parentDevice.SubDeviceType, DeviceName);

				if (parentDevice.SubDeviceType == 2)
				{
					yield return new DeviceInfo(8, "S300 Mini", 1, "S300Mini");
				}
			}
		}


		public override DeviceTypeInfo DeviceTypeInfo => new DeviceTypeInfo(DeviceName, 0, "S300");

		public override string DeviceName => "S300";


		public override IDeviceScanHandler CreateScanHandler(IScanDeviceArgs args) => new S3HDeviceScanHandler(args, DeviceTypeInfo);


		#endregion
	}
}
