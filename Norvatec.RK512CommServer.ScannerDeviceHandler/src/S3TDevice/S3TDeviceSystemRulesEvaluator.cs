/*
 * Adds a hardware check for S3T devices: the scanned device must support the config format it
 * currently reports, otherwise the scan stops with a head/IO-module incompatibility error.
 */
using System.Windows.Forms;

using Norvatec.CommDtm.RK512CommServer.Interfaces.DeviceScan;
using Norvatec.RK512CommServer.ScannerDeviceHandler.Evaluation;
using Norvatec.RK512CommServer.ScannerDeviceHandler.Resources;

namespace Norvatec.RK512CommServer.ScannerDeviceHandler.S3TDevice
{
    internal class S3TDeviceSystemRulesEvaluator : ScannerDeviceSystemRulesEvaluatorBase
    {
        internal S3TDeviceSystemRulesEvaluator(ConfigKind? parentConfigFormat, SystemConfiguration systemConfig)
            : base(parentConfigFormat, systemConfig)
        {
        }

        internal override EvaluationResult CheckForIncompatibleHardwareConfig()
        {
            // The base constructor registers this check first, so the throw below ends Evaluate
            // before any format rule runs.
            if (SystemConfig.ScannedDevice.SupportsConfigFormat(SystemConfig.ScannedDevice.ConfigFormat))
            {
                //... everything ok
                return base.CheckForIncompatibleHardwareConfig();
            }

            throw new RK512ScanException(ResourceHelper.GetString("cl0ScannerHeadAndIOModuleAreNotCompatible"));
        }
    }
}
