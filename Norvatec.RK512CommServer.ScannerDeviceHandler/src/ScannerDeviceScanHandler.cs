/*
 * Base scan handler for the scanner family. Scan reads the device state at the scanned bus address
 * and at its other address, asks the subclass whether it supports that configuration, and runs the
 * subclass's rules evaluator. Only if evaluation handled the configuration does it let the
 * subclass build a result and read extra blocks. A device state needs the event, type-key and
 * software-release blocks, read in that order; a missing system-devices block only means that no
 * bridge was detected. Each failure along the way is logged and ends the scan with null.
 */
using Norvatec.CommDtm.CommDebugLog;
using Norvatec.CommDtm.RK512CommServer.Interfaces;
using Norvatec.CommDtm.RK512CommServer.Interfaces.Descriptions;
using Norvatec.CommDtm.RK512CommServer.Interfaces.DeviceScan;
using Norvatec.RK512CommServer.ScannerDeviceHandler.Evaluation;
using Norvatec.RK512CommServer.ScannerDeviceHandler.RI;


using Block = Norvatec.CommDtm.RK512CommServer.Interfaces.Descriptions.BlockDescription;


namespace Norvatec.RK512CommServer.ScannerDeviceHandler
{
	/// <summary>
	/// Device scanner for the ScannerDeviceHandler family.
	/// </summary>
	internal abstract class ScannerDeviceScanHandler : BaseDeviceScanHandler
	{
		#region Init


		/// <summary>
		/// The type info is kept for log messages and is passed on by subclasses to their results
		/// and evaluators.
		/// </summary>
		protected ScannerDeviceScanHandler(IScanDeviceArgs args, DeviceTypeInfo deviceTypeInfo) : base(args) => _deviceTypeInfo = deviceTypeInfo;


		#endregion


		#region Properties


		public DeviceTypeInfo DeviceTypeInfo => _deviceTypeInfo;


		#endregion


		#region Overrides


		/// <summary>
		/// A null return means no supported device was found at this address. A null from
		/// CreateScanResult is passed through without reading any blocks.
		/// </summary>
		public override ScanResult Scan()
		{
			var config = ReadSystemConfiguration();

			if (config == null)
			{
				CommDebugLogAccess.DebugOut(TLogType.Info, $"No scanner device found on bus address {ScannedBusAddress}.");
				return null;
			}

			if (!IsSupportedConfiguration(config))
			{
				CommDebugLogAccess.DebugOut(TLogType.Info, $"System configuration isn't supported by scan handler {DeviceTypeInfo}.");
				return null;
			}

			var evaluationResult = EvaluateConfiguration(config);

			if (!evaluationResult.WasHandled)
			{
				CommDebugLogAccess.DebugOut(TLogType.Info, $"System configuration wasn't evaluated by scan handler {DeviceTypeInfo}.");
				return null;
			}

			CommDebugLogAccess.DebugOut(TLogType.Info, $"Evaluation result {evaluationResult}.");

			var scanResult = CreateScanResult(config, evaluationResult);

			if (scanResult != null)
			{
				CommDebugLogAccess.DebugOut(TLogType.Info, $"Scan result {scanResult}.");

				// Blocks are read only after the result exists, so that subclasses can store them
				// in it.
				ReadDeviceBlocks(scanResult);
			}

			return scanResult;
		}


		#endregion

		#region Configuration


		public abstract bool IsSupportedConfiguration(SystemConfiguration systemConfiguration);


		public abstract ScanResult CreateScanResult(SystemConfiguration config, EvaluationResult evaluationResult);


		public abstract void ReadDeviceBlocks(ScanResult result);


		#endregion


		#region System configuration reading


		private SystemConfiguration ReadSystemConfiguration()
		{
			// An invalid address yields null, which Scan logs as no device found.
			var busAddress = (ScannerBusAddress)ScannedBusAddress;

			if (!busAddress.IsValid)
			{
				return null;
			}

			var scannedDeviceState = ReadDeviceState(busAddress);

			if (scannedDeviceState == null)
			{
				return null;
			}

			// The other address may return a null state; the configuration is built either way, so
			// only the scanned address has to answer.
			var otherDeviceState = ReadDeviceState(busAddress.OtherAddress);

			var result = new SystemConfiguration(this, scannedDeviceState, otherDeviceState);

			return result;
		}


		/// <summary>
		/// Returns null as soon as any of the three required blocks reads as null. An
		/// RK512Exception from any read, including the fallback read of block 22, is logged as an
		/// error and also becomes null.
		/// </summary>
		private DeviceState ReadDeviceState(ScannerBusAddress busAddress)
		{
			try
			{
				var eventBlock = ReadEventBlock(busAddress);

				if (eventBlock == null)
				{
					return null;
				}

				var typeKeyBlock = ReadTypeKeyBlock(busAddress);

				if (typeKeyBlock == null)
				{
					return null;
				}

				// The software release block only confirms that the device answers; its contents
				// are not stored in the state.
				var softwareBlock = ReadSoftwareReleaseBlock(busAddress);

				if (softwareBlock == null)
				{
					return null;
				}

				var systemDevicesBlock = ReadSystemDevicesBlock(busAddress);

				// Without the system-devices block the state is still built, with bridge detection
				// set to false.
				if (systemDevicesBlock == null)
				{
					return new DeviceState(typeKeyBlock, eventBlock, false);
				}

				var success = new DeviceState(typeKeyBlock, eventBlock, systemDevicesBlock.BridgeDetected);

				return success;
			}
			catch (RK512Exception ex)
			{
				CommDebugLogAccess.DebugOut(TLogType.Error, $"Couldn't determine device state on bus address {busAddress}: {ex.Message}.");
			}

			return null;
		}


		private SystemDevicesBlock ReadSystemDevicesBlock(ScannerBusAddress busAddress)
		{
			var bytes = OnReadBlock(Block13SystemDevices, (int)busAddress);

			if (bytes == null)
			{
				return null;
			}

			var result = new SystemDevicesBlock(bytes);

			return result;
		}


		private EventBlock ReadEventBlock(ScannerBusAddress busAddress)
		{
			var bytes = OnReadBlock(Block3, (int)busAddress);

			if (bytes == null)
			{
				return null;
			}

			var eventBlock = new EventBlock(bytes);

			return eventBlock;
		}


		private TypeKeyBlock ReadTypeKeyBlock(ScannerBusAddress busAddress)
		{
			var bytes = OnReadBlock(Block9, (int)busAddress);

			if (bytes == null)
			{
				return null;
			}

			var result = new TypeKeyBlock(bytes);

			return result;
		}


		/// <summary>
		/// First tries the longer S300 form of block 22 (second argument 12), then falls back to
		/// the shorter form (10). An RK512Exception or a null from the first read both lead to the
		/// fallback. Exceptions from the fallback read propagate to ReadDeviceState.
		/// </summary>
		private SoftwareReleaseBlock ReadSoftwareReleaseBlock(ScannerBusAddress busAddress)
		{
			byte[] bytes = null;

			try
			{
				// the S300 has a special longer block
				bytes = OnReadBlock(Block22S3T, (int)busAddress);
			}
			catch (RK512Exception)
			{
				// we knowingly try to read a non-exisiting block here. We don't want to log that exception at
				// debug level here, because it just confuses users.
			}

			if (bytes != null)
			{
				return new SoftwareReleaseBlock(bytes);
			}

			// read the normal 22 block, because the s3h has only a short block
			bytes = OnReadBlock(Block22S3H, (int)busAddress);

			if (bytes == null)
			{
				return null;
			}

			var result = new SoftwareReleaseBlock(bytes);

			return result;
		}


		#endregion


		#region System rules evaluation


		protected ConfigKind? DetermineParentConfigFormat()
		{
			// A parent configuration format exists only when a parent is known and sits on the
			// host bus address; it is then derived from the parent's DeviceInfo.
			if (!ParentDevice.HasValue || (ParentDevice.Value.BusAddress != ScannerBusAddress.HostBusAddress))
			{
				// no parent, or not connected to bus address 7; therefore, no configuration format
				return null;
			}

			return TypeKeyBlock.GetConfigFormat(ParentDevice.Value);
		}


		public virtual EvaluationResult EvaluateConfiguration(SystemConfiguration config)
		{
			var parentConfigFormat = DetermineParentConfigFormat();
			var ruleEvaluator = CreateDeviceSystemRulesEvaluator(parentConfigFormat, config);

			// The finally block unsubscribes even if Evaluate throws, so the evaluator never keeps
			// a reference to this handler.
			ruleEvaluator.ShowMessage += OnShowMessage;

			try
			{
				return ruleEvaluator.Evaluate();
			}
			finally
			{
				ruleEvaluator.ShowMessage -= OnShowMessage;
			}
		}


		protected abstract ScannerDeviceSystemRulesEvaluatorBase CreateDeviceSystemRulesEvaluator(ConfigKind? parentConfigFormat, SystemConfiguration config);


		#endregion


		#region Retrieveable blocks


		/// <summary>
		/// These blocks serve only the configuration reads above. Block22S3H and Block22S3T share
		/// block number 22 but differ in their second and last arguments.
		/// </summary>
		private static readonly Block Block3 = new Block(3, 1, DataAccessChannel.None, DataAccessChannel.Control, 0);
		private static readonly Block Block9 = new Block(9, 4, DataAccessChannel.None, DataAccessChannel.Control, 0);
		private static readonly Block Block22S3H = new Block(22, 10, DataAccessChannel.None, DataAccessChannel.Control, 6);
		private static readonly Block Block22S3T = new Block(22, 12, DataAccessChannel.None, DataAccessChannel.Control, 0);
		private static readonly Block Block13SystemDevices = new Block(13, 2, DataAccessChannel.None, DataAccessChannel.Control, 0);

		#endregion


		#region Fields


		private readonly DeviceTypeInfo _deviceTypeInfo;


		#endregion
	}
}
