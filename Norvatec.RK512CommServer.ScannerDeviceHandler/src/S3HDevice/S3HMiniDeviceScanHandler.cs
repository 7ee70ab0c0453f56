/*
 * Scans for an S300 Mini. It accepts only configurations whose scanned device reports itself as a
 * Mini, checks them with the S3H rules evaluator, builds a scan result with a fixed class ID, and
 * then reads a fixed list of ten blocks into that result. The base class Scan calls these
 * overrides in that order, so ReadDeviceBlocks runs only after CreateScanResult has returned a
 * non-null result.
 */
using Norvatec.CommDtm.RK512CommServer.Interfaces;
using Norvatec.CommDtm.RK512CommServer.Interfaces.DeviceScan;
using Norvatec.CommDtm.RK512CommServer.Interfaces.Descriptions;
using Norvatec.RK512CommServer.ScannerDeviceHandler.Evaluation;


using Block = Norvatec.CommDtm.RK512CommServer.Interfaces.Descriptions.BlockDescription;


namespace Norvatec.RK512CommServer.ScannerDeviceHandler.S3HDevice
{
	/// <summary>
	/// Handles scanning for an S3H Mini device.
	/// </summary>
	internal sealed class S3HMiniDeviceScanHandler : ScannerDeviceScanHandler
	{
		#region Constructor


		public S3HMiniDeviceScanHandler(IScanDeviceArgs args, DeviceTypeInfo deviceTypeInfo)
		: base(args, deviceTypeInfo)
		{ }


		#endregion

		#region Overrides


		/// <summary>
		/// The base Scan calls this right after the system configuration is read; returning false
		/// ends the scan with null.
		/// </summary>
		public override bool IsSupportedConfiguration(SystemConfiguration systemConfiguration) => systemConfiguration.ScannedDevice.IsS3HDeviceMini;


		public override ScanResult CreateScanResult(SystemConfiguration config, EvaluationResult evaluationResult)
		{
			// The device info combines the scanned address, the type from this handler's type
			// info, sub-device type 1 and the "S300Mini" name, matching the child entry that the
			// device handlers offer.
			var scanResult = new ScanResult { ClassId = "AD4476B8-7496-4002-9DE8-DD5B322F0726", DeviceInfo = new DeviceInfo((byte)config.ScannedBusAddress, DeviceTypeInfo.DeviceType, 1, "S300Mini") };

			return scanResult;
		}


		public override void ReadDeviceBlocks(ScanResult result)
		{
			// Each block is read from the scanned bus address into the result, in ascending block
			// number.
			ReadBlockIntoResult(result, Block3, (int)ScannedBusAddress);
			ReadBlockIntoResult(result, Block9, (int)ScannedBusAddress);
			ReadBlockIntoResult(result, Block10, (int)ScannedBusAddress);
			ReadBlockIntoResult(result, Block11, (int)ScannedBusAddress);
			ReadBlockIntoResult(result, Block20, (int)ScannedBusAddress);
			ReadBlockIntoResult(result, Block21, (int)ScannedBusAddress);
			ReadBlockIntoResult(result, Block22, (int)ScannedBusAddress);
			ReadBlockIntoResult(result, Block53, (int)ScannedBusAddress);
			ReadBlockIntoResult(result, Block61, (int)ScannedBusAddress);
			ReadBlockIntoResult(result, Block116, (int)ScannedBusAddress);
		}


		protected override ScannerDeviceSystemRulesEvaluatorBase CreateDeviceSystemRulesEvaluator(ConfigKind? parentConfigFormat, SystemConfiguration config)
		{
			// The Mini reuses the S3H evaluator. It receives the parent's configuration format,
			// which is null without a host-address parent, and the configuration that was read.
			var evaluator = new S3HDeviceSystemRulesEvaluator(parentConfigFormat, config);
			return evaluator;
		}


		#endregion


		#region Retrieveable blocks


		/// <summary>
		/// Block3, Block9 and Block22 use the same first two arguments as the base class's private
		/// event, type-key and short software-release blocks, because those base definitions are
		/// not visible here.
		/// </summary>
		private static readonly Block Block3 = new Block(3, 1, DataAccessChannel.None, DataAccessChannel.Control, 0);
		private static readonly Block Block9 = new Block(9, 4, DataAccessChannel.None, DataAccessChannel.Control, 0);
		private static readonly Block Block10 = new Block(10, 5, DataAccessChannel.None, DataAccessChannel.Control, 0);
		private static readonly Block Block11 = new Block(11, 119, DataAccessChannel.None, DataAccessChannel.Control, 0);
		private static readonly Block Block20 = new Block(20, 3, DataAccessChannel.None, DataAccessChannel.Control, 0);
		private static readonly Block Block21 = new Block(21, 10, DataAccessChannel.None, DataAccessChannel.Control, 6);
		private static readonly Block Block22 = new Block(22, 10, DataAccessChannel.None, DataAccessChannel.Control, 0);
		private static readonly Block Block53 = new Block(53, 11, DataAccessChannel.None, DataAccessChannel.Control, 0);
		private static readonly Block Block61 = new Block(61, 16, DataAccessChannel.None, DataAccessChannel.Control, 0);
		private static readonly Block Block116 = new Block(116, 91, DataAccessChannel.None, DataAccessChannel.Control, 0);


		#endregion
	}
}
