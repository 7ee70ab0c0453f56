/*
 * Rules evaluator for S3H devices that adds no rules of its own, so the base class's check list
 * runs unchanged for the given parent format and configuration.
 */
using Norvatec.RK512CommServer.ScannerDeviceHandler.Evaluation;
using Norvatec.RK512CommServer.ScannerDeviceHandler.Resources;

namespace Norvatec.RK512CommServer.ScannerDeviceHandler.S3HDevice
{
    internal sealed class S3HDeviceSystemRulesEvaluator : ScannerDeviceSystemRulesEvaluatorBase
    {
        public S3HDeviceSystemRulesEvaluator(ConfigKind? parentConfigFormat, SystemConfiguration systemConfig)
            : base(parentConfigFormat, systemConfig)
        {
        }
    }
}
