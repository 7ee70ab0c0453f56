/*
 * Replaces the inherited host/guest check for ColdStore systems: the guest must itself be a
 * ColdStore device, or the scan fails with an invalid-system error.
 */
using System.Windows.Forms;

using Norvatec.CommDtm.RK512CommServer.Interfaces.DeviceScan;
using Norvatec.RK512CommServer.ScannerDeviceHandler.Evaluation;
using Norvatec.RK512CommServer.ScannerDeviceHandler.S3HDevice;
using Norvatec.RK512CommServer.ScannerDeviceHandler.Resources;

namespace Norvatec.RK512CommServer.ScannerDeviceHandler.S3TDevice
{
    internal sealed class S3TColdStoreDeviceSystemRulesEvaluator : S3TDeviceSystemRulesEvaluator
    {
        internal S3TColdStoreDeviceSystemRulesEvaluator(ConfigKind? parentConfigFormat, SystemConfiguration systemConfig)
            : base(parentConfigFormat, systemConfig)
        {
        }

        internal override EvaluationResult CheckForHostGuestCompatibility()
        {
            if (!SystemConfig.Guest.IsS3TColdStore)
            {
                throw new RK512ScanException(ResourceHelper.GetString("cl0InvalidScannerDeviceSystemDetected"));
            }
            // Returning NotHandled lets Evaluate move on to the next callback, so later rules
            // choose the format.
            return EvaluationResult.NotHandled;
        }
    }
}
