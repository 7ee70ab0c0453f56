/*
 * Scan handler for S3H devices other than the mini variant. CreateScanResult builds a result with
 * a fixed class id and a DeviceInfo whose sub-device type records the evaluated format: 16-bit, or
 * 32-bit for anything else. ReadDeviceBlocks then reads a fixed list of blocks from the scanned
 * bus address. It depends on that DeviceInfo, so CreateScanResult has to run first. Rule
 * evaluation is handed to a new S3HDeviceSystemRulesEvaluator.
 */
using System.Linq;

using Norvatec.CommDtm.RK512CommServer.Interfaces.DeviceScan;
using Norvatec.CommDtm.RK512CommServer.Interfaces.Descriptions;
using Norvatec.RK512CommServer.ScannerDeviceHandler.Evaluation;

namespace Norvatec.RK512CommServer.ScannerDeviceHandler.S3HDevice
{
    /// <summary>Scan handler for S3H devices</summary>
    internal sealed class S3HDeviceScanHandler : ScannerDeviceScanHandler
    {
        #region Fields
        /// <summary>
        /// Each field's first argument matches the number in its name. Only Block21 has a nonzero
        /// last argument (6); every other field passes 0.
        /// </summary>
        private static readonly BlockDescription Block3 = new BlockDescription(3, 1, DataAccessChannel.Undefined, DataAccessChannel.Default, 0);
        private static readonly BlockDescription Block9 = new BlockDescription(9, 4, DataAccessChannel.Undefined, DataAccessChannel.Default, 0);
        private static readonly BlockDescription Block10 = new BlockDescription(10, 5, DataAccessChannel.Undefined, DataAccessChannel.Default, 0);
        private static readonly BlockDescription Block11 = new BlockDescription(11, 119, DataAccessChannel.Undefined, DataAccessChannel.Default, 0);
        private static readonly BlockDescription Block20 = new BlockDescription(20, 3, DataAccessChannel.Undefined, DataAccessChannel.Default, 0);
        private static readonly BlockDescription Block21 = new BlockDescription(21, 10, DataAccessChannel.Undefined, DataAccessChannel.Default, 6);
        private static readonly BlockDescription Block22 = new BlockDescription(22, 10, DataAccessChannel.Undefined, DataAccessChannel.Default, 0);
        private static readonly BlockDescription Block53 = new BlockDescription(53, 11, DataAccessChannel.Undefined, DataAccessChannel.Default, 0);
        private static readonly BlockDescription Block61 = new BlockDescription(61, 16, DataAccessChannel.Undefined, DataAccessChannel.Default, 0);
        private static readonly BlockDescription Block116 = new BlockDescription(116, 91, DataAccessChannel.Undefined, DataAccessChannel.Default, 0);
        #endregion

        #region Constructor
        /// <summary> Initializes S3HDeviceScanHandler instance. </summary>
        /// <param name="args">Scanned Device information</param>
        /// <param name="deviceTypeInfo">Identificator for concrete device handler</param>
        public S3HDeviceScanHandler(IScanDeviceArgs args, DeviceTypeInfo deviceTypeInfo)
            : base(args, deviceTypeInfo)
        {
        }
        #endregion

        #region Public methods (Overrides of DeviceScanHandler<ScannerScanResult>)

        public override bool IsSupportedConfiguration(SystemConfiguration systemConfiguration)
        {
            // Both flags are read from the scanned device, not from the host or guest, so a mini
            // S3H returns false even though IsS3HDevice is true.
            return systemConfiguration.ScannedDevice.IsS3HDevice && !systemConfiguration.ScannedDevice.IsS3HDeviceMini;
        }

        /// <summary>Creates ScanResuls object from System configuration</summary>
        /// <param name="config">Correct System configuration</param>
        /// <returns>Scan result object containing information about scanned device</returns>
        public override ScanResult CreateScanResult(SystemConfiguration config, EvaluationResult evaluationResult)
        {
            // Every result from this handler carries this same class id, whatever format was
            // evaluated.
            var result = new ScanResult { ClassId = "E5295D98-CC3B-4DFD-A73D-FEC976A0B499" };

            // Only Conf16 takes this branch; any other ResultConfigFormat ends up recorded as
            // Conf32.
            if (evaluationResult.ResultConfigFormat == ConfigKind.Conf16)
            {
                // The format is stored as an int, which ReadDeviceBlocks later compares against
                // (int) Conf32.
                result.DeviceInfo = new DeviceInfo((byte) config.ScannedBusAddress, base.DeviceTypeInfo.DeviceType,
                                                   (int) ConfigKind.Conf16, "S300");
            }
            else
            {
                result.DeviceInfo = new DeviceInfo((byte) config.ScannedBusAddress, base.DeviceTypeInfo.DeviceType,
                                                   (int) ConfigKind.Conf32, "S300");
            }
            return result;
        }

        /// <summary>Reads all device defined blocks into scan result</summary>
        /// <param name="result">Containeir for results.</param>
        public override void ReadDeviceBlocks(ScanResult result)
        {
            // Blocks 3, 9, 10, 11, 20, 21 and 22 are read whatever the format.
            ReadBlockIntoResult(result, Block3, ScannedBusAddress);
            ReadBlockIntoResult(result, Block9, ScannedBusAddress);
            ReadBlockIntoResult(result, Block10, ScannedBusAddress);
            ReadBlockIntoResult(result, Block11, ScannedBusAddress);
            ReadBlockIntoResult(result, Block20, ScannedBusAddress);
            ReadBlockIntoResult(result, Block21, ScannedBusAddress);
            ReadBlockIntoResult(result, Block22, ScannedBusAddress);

            // Blocks 53 and 61 are read only for 32-bit results. A Conf16 result reads 8 blocks in
            // total and a Conf32 result reads 10.
            if (result.DeviceInfo.SubDeviceType == (int) ConfigKind.Conf32)
            {
                ReadBlockIntoResult(result, Block53, ScannedBusAddress);
                ReadBlockIntoResult(result, Block61, ScannedBusAddress);
            }
            // Block 116 is read last in both cases, after any 32-bit-only blocks.
            ReadBlockIntoResult(result, Block116, ScannedBusAddress);
        }

        #endregion

        protected override ScannerDeviceSystemRulesEvaluatorBase CreateDeviceSystemRulesEvaluator(ConfigKind? parentConfigFormat, SystemConfiguration config)
        {
            // Each call builds a new evaluator, passing the parent format and configuration
            // through unchanged.
            return new S3HDeviceSystemRulesEvaluator(parentConfigFormat, config);
        }
    }
}
