/*
 * Scan handlers for the S3T device in its normal and cold-store variants. IsSupportedConfiguration
 * decides which of the two applies to a scanned system configuration, and
 * CreateDeviceSystemRulesEvaluator supplies the matching rules evaluator. CreateScanResult turns
 * the evaluation's config format into a ScanResult with a class id and device info.
 * ReadDeviceBlocks then reads a list of blocks from the scanned bus address into that result. That
 * list depends on the sub device type that CreateScanResult chose, so CreateScanResult has to run
 * first.
 */
using Norvatec.CommDtm.RK512CommServer.Interfaces.DeviceScan;
using Norvatec.CommDtm.RK512CommServer.Interfaces.Descriptions;
using Norvatec.RK512CommServer.ScannerDeviceHandler.Evaluation;

namespace Norvatec.RK512CommServer.ScannerDeviceHandler.S3TDevice
{
    /// <summary>
    /// Scan handler for S3T-Device.
    /// </summary>
    internal class S3TDeviceScanHandler : ScannerDeviceScanHandler
    {
        /// <summary>
        /// These are the block descriptions read by ReadDeviceBlocks. The first constructor
        /// argument of each matches the number in the field name, and all instances share them as
        /// static fields.
        /// </summary>
        private static readonly BlockDescription Block3 = new BlockDescription
            (3, 1, DataAccessChannel.Any, DataAccessChannel.NoAccess, 0);

        private static readonly BlockDescription Block9 = new BlockDescription
            (9, 4, DataAccessChannel.Any, DataAccessChannel.NoAccess, 0);
        
        private static readonly BlockDescription Block10 = new BlockDescription
            (10, 5, DataAccessChannel.Any, DataAccessChannel.NoAccess, 0);
        
        private static readonly BlockDescription Block11 = new BlockDescription
            (11, 82, DataAccessChannel.Any, DataAccessChannel.NoAccess, 0);

        private static readonly BlockDescription Block13 = new BlockDescription
            (13, 2, DataAccessChannel.Any, DataAccessChannel.NoAccess, 0);
        
        private static readonly BlockDescription Block20 = new BlockDescription
            (20, 3, DataAccessChannel.Any, DataAccessChannel.NoAccess, 0);

        private static readonly BlockDescription Block22 = new BlockDescription
            (22, 12, DataAccessChannel.Any, DataAccessChannel.NoAccess, 0);

        private static readonly BlockDescription Block53 = new BlockDescription
            (53, 10, DataAccessChannel.Any, DataAccessChannel.NoAccess, 0);

        private static readonly BlockDescription Block61 = new BlockDescription
            (61, 30, DataAccessChannel.Any, DataAccessChannel.NoAccess, 0);
        
        private static readonly BlockDescription Block116 = new BlockDescription
            (116, 98, DataAccessChannel.Any, DataAccessChannel.NoAccess, 0);

        public S3TDeviceScanHandler(IScanDeviceArgs args, DeviceTypeInfo deviceTypeInfo)
            : base(args, deviceTypeInfo)
        {
        }

        /// <summary>
        /// Passes the parent's config format, which may be null, and the configuration straight to
        /// the S3T-specific evaluator.
        /// </summary>
        protected override ScannerDeviceSystemRulesEvaluatorBase CreateDeviceSystemRulesEvaluator(ConfigKind? parentConfigFormat, SystemConfiguration config)
        {
           return new S3TDeviceSystemRulesEvaluator(parentConfigFormat, config);
        }

        /// <summary>
        /// The cold-store subclass accepts exactly the cold-store devices, so for any configuration
        /// at most one of the two handlers returns true.
        /// </summary>
        public override bool IsSupportedConfiguration(SystemConfiguration systemConfiguration)
        {
            // cold-store device is handled in extra handler class
            return systemConfiguration.ScannedDevice.IsS3TDevice && !systemConfiguration.ScannedDevice.IsS3TColdStore;
        }

        /// <summary>
        /// Only Conf16 selects the Conf16 sub device type; Conf32 or any other format falls through
        /// to Conf32. The device type comes from the DeviceTypeInfo passed to the constructor,
        /// which is S3000 when S3TDeviceHandler creates this handler.
        /// </summary>
        public override ScanResult CreateScanResult(SystemConfiguration config, EvaluationResult evaluationResult)
        {
            var scanResult = new ScanResult {ClassId = ScannerDeviceConstants.S3TClassId};

            if (evaluationResult.ResultConfigFormat == ConfigKind.Conf16)
            {
                scanResult.DeviceInfo = new DeviceInfo((byte)config.ScannedBusAddress, DeviceTypeInfo.DeviceType,
                                            ScannerDeviceConstants.S3TConf16SubDeviceType, ScannerDeviceConstants.S3TTopologyNodeType);
            }
            else
            {
                scanResult.DeviceInfo = new DeviceInfo((byte)config.ScannedBusAddress, DeviceTypeInfo.DeviceType,
                                            ScannerDeviceConstants.S3TConf32SubDeviceType, ScannerDeviceConstants.S3TTopologyNodeType);
            }

            return scanResult;
        }

        /// <summary>
        /// Reads the blocks in ascending number order into result, from ScannedBusAddress. Blocks
        /// 53 and 61 are read only when result.DeviceInfo has the Conf32 sub device type, so
        /// DeviceInfo must already be set as CreateScanResult does; a Conf16 result skips them.
        /// </summary>
        public override void ReadDeviceBlocks(ScanResult result)
        {
            ReadBlockIntoResult(result, Block3, ScannedBusAddress);
            ReadBlockIntoResult(result, Block9, ScannedBusAddress);
            ReadBlockIntoResult(result, Block10, ScannedBusAddress);
            ReadBlockIntoResult(result, Block11, ScannedBusAddress);
            ReadBlockIntoResult(result, Block13, ScannedBusAddress);
            ReadBlockIntoResult(result, Block20, ScannedBusAddress);
            ReadBlockIntoResult(result, Block22, ScannedBusAddress);
            if (result.DeviceInfo.SubDeviceType == ScannerDeviceConstants.S3TConf32SubDeviceType)
            {
                ReadBlockIntoResult(result, Block53, ScannedBusAddress);
                ReadBlockIntoResult(result, Block61, ScannedBusAddress);
            }
            // This block is read for both config formats, after the Conf32-only blocks.
            ReadBlockIntoResult(result, Block116, ScannedBusAddress);
        }
    }

    /// <summary>
    /// Scan handler for S3T cold store.
    /// </summary>
    internal sealed class S3TColdStoreDeviceScanHandler : S3TDeviceScanHandler
    {
        /// <summary>
        /// These fields are separate from the base class's private ones but hold the same
        /// arguments. This class's ReadDeviceBlocks reads from them.
        /// </summary>
        private static readonly BlockDescription Block3 = new BlockDescription
            (3, 1, DataAccessChannel.Any, DataAccessChannel.NoAccess, 0);

        private static readonly BlockDescription Block9 = new BlockDescription
            (9, 4, DataAccessChannel.Any, DataAccessChannel.NoAccess, 0);

        private static readonly BlockDescription Block10 = new BlockDescription
            (10, 5, DataAccessChannel.Any, DataAccessChannel.NoAccess, 0);

        private static readonly BlockDescription Block11 = new BlockDescription
            (11, 82, DataAccessChannel.Any, DataAccessChannel.NoAccess, 0);

        private static readonly BlockDescription Block13 = new BlockDescription
            (13, 2, DataAccessChannel.Any, DataAccessChannel.NoAccess, 0);

        private static readonly BlockDescription Block20 = new BlockDescription
            (20, 3, DataAccessChannel.Any, DataAccessChannel.NoAccess, 0);

        private static readonly BlockDescription Block22 = new BlockDescription
            (22, 12, DataAccessChannel.Any, DataAccessChannel.NoAccess, 0);

        private static readonly BlockDescription Block53 = new BlockDescription
            (53, 10, DataAccessChannel.Any, DataAccessChannel.NoAccess, 0);

        private static readonly BlockDescription Block61 = new BlockDescription
            (61, 30, DataAccessChannel.Any, DataAccessChannel.NoAccess, 0);

        private static readonly BlockDescription Block116 = new BlockDescription
            (116, 98, DataAccessChannel.Any, DataAccessChannel.NoAccess, 0);

        public S3TColdStoreDeviceScanHandler(IScanDeviceArgs args, DeviceTypeInfo deviceTypeInfo)
            : base(args, deviceTypeInfo)
        {
        }

        /// <summary>
        /// Supplies the cold-store evaluator in place of the S3T one, with the same arguments.
        /// </summary>
        protected override ScannerDeviceSystemRulesEvaluatorBase CreateDeviceSystemRulesEvaluator(ConfigKind? parentConfigFormat, SystemConfiguration config)
        {
            return new S3TColdStoreDeviceSystemRulesEvaluator(parentConfigFormat, config);
        }
        /// <summary>
        /// Checks only the cold-store flag, not IsS3TDevice, and so complements the base check for
        /// S3T devices.
        /// </summary>
        public override bool IsSupportedConfiguration(SystemConfiguration systemConfiguration)
        {
            return systemConfiguration.ScannedDevice.IsS3TColdStore;
        }

        /// <summary>
        /// Uses the same Conf16-or-else-Conf32 choice as the base, but with the cold-store class id
        /// and the cold-store device type string as the last DeviceInfo argument. The second
        /// argument still comes from the constructor's DeviceTypeInfo.
        /// </summary>
        public override ScanResult CreateScanResult(SystemConfiguration config, EvaluationResult evaluationResult)
        {
            var scanResult = new ScanResult { ClassId = ScannerDeviceConstants.S3TColdStoreClassId };

            if (evaluationResult.ResultConfigFormat == ConfigKind.Conf16)
            {
                scanResult.DeviceInfo = new DeviceInfo((byte)config.ScannedBusAddress, DeviceTypeInfo.DeviceType,
                                            ScannerDeviceConstants.S3TConf16SubDeviceType, ScannerDeviceConstants.S3TColdStoreDeviceType);
            }
            else
            {
                scanResult.DeviceInfo = new DeviceInfo((byte)config.ScannedBusAddress, DeviceTypeInfo.DeviceType,
                                            ScannerDeviceConstants.S3TConf32SubDeviceType, ScannerDeviceConstants.S3TColdStoreDeviceType);
            }

            return scanResult;
        }

        /// <summary>
        /// Reads the same block sequence as the base, including the Conf32-only blocks 53 and 61,
        /// but from this class's own block fields.
        /// </summary>
        public override void ReadDeviceBlocks(ScanResult result)
        {
            ReadBlockIntoResult(result, Block3, ScannedBusAddress);
            ReadBlockIntoResult(result, Block9, ScannedBusAddress);
            ReadBlockIntoResult(result, Block10, ScannedBusAddress);
            ReadBlockIntoResult(result, Block11, ScannedBusAddress);
            ReadBlockIntoResult(result, Block13, ScannedBusAddress);
            ReadBlockIntoResult(result, Block20, ScannedBusAddress);
            ReadBlockIntoResult(result, Block22, ScannedBusAddress);
            if (result.DeviceInfo.SubDeviceType == ScannerDeviceConstants.S3TConf32SubDeviceType)
            {
                ReadBlockIntoResult(result, Block53, ScannedBusAddress);
                ReadBlockIntoResult(result, Block61, ScannedBusAddress);
            }
            ReadBlockIntoResult(result, Block116, ScannedBusAddress);
        }
    }
}
