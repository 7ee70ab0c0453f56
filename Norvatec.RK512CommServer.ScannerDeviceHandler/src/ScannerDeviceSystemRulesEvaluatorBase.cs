using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvatec.CommDtm.RK512CommServer.Interfaces.DeviceScan;
using Norvatec.RK512CommServer.ScannerDeviceHandler.Evaluation;
using Norvatec.RK512CommServer.ScannerDeviceHandler.Resources;
using Norvatec.RK512CommServer.ScannerDeviceHandler.S3HDevice;
using Norvatec.RK512CommServer.ScannerDeviceHandler.S3TDevice;

namespace Norvatec.RK512CommServer.ScannerDeviceHandler
{
    internal class ScannerDeviceSystemRulesEvaluatorBase
    {
        private readonly List<EvaluateCallback> _evaluationFunctions = new List<EvaluateCallback>();

        private readonly SystemConfiguration _systemConfig;
        private ConfigKind? _parentConfigFormat;

        internal ScannerDeviceSystemRulesEvaluatorBase(ConfigKind? parentConfigFormat, SystemConfiguration systemConfig)
        {
            _parentConfigFormat = parentConfigFormat;

            _systemConfig = systemConfig;
            AddEvaluateCallback(CheckForIncompatibleHardwareConfig);

            if (SystemConfig.IsStandaloneSystem)
            {
                AddEvaluateCallback(CheckForInvalidStandaloneConfig);
            }
            else if (!_parentConfigFormat.HasValue)
            {
                // no guest (parent) is connected
                AddEvaluateCallback(CheckForHostGuestCompatibility);
                AddEvaluateCallback(CheckForHostGuestConfigFormatCompatibility);
                AddEvaluateCallback(CheckForDevicesWithSingleSupportedConfigFormat);
                AddEvaluateCallback(CheckForAllDevicesWithInvalidConfig);
                AddEvaluateCallback(CheckForOneDeviceInCompatibilityMode);
                AddEvaluateCallback(CheckForValidConfigs);
                AddEvaluateCallback(CheckForValidAndInvalidConfigs);
            }
            else
            {
                // a guest (parent) is connected and the guest is looked at
                AddEvaluateCallback(EvaluateForGuest);
            }
        }

        /// <summary>
        /// Gets the system configuration to evaluate
        /// </summary>
        protected internal SystemConfiguration SystemConfig
        {
            get { return _systemConfig; }
        }

        public EvaluationResult Evaluate()
        {
            EvaluationResult result = EvaluationResult.NotHandled;
            foreach (var evaluate in _evaluationFunctions)
            {
                result = evaluate();
                if (result.WasHandled)
                {
                    break;
                }
            }

            CheckForGuestDeviceWithBridge(result);
            return result;
        }

        private void CheckForGuestDeviceWithBridge(EvaluationResult result)
        {
            //... 16-Bit doesn't matter
            if (result.ResultConfigFormat == ConfigKind.Conf16)
            {
                return;
            }

            //... no guest => no clarification needed
            if (SystemConfig.Guest == null)
            {
                return;
            }

            //... guest was not scanned => no clarification needed
            if (SystemConfig.ScannedDevice != SystemConfig.Guest)
            {
                return;
            }

            //... there is a bridge => no clarification needed
            if (SystemConfig.Guest.BridgeDetected)
            {
                return;
            }

            //... now show message that the guest device has no jumper!!!
            ShowMessage(ResourceHelper.GetString("cl0GuestDeviceWithoutJumperWasDetected"), String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Question);
        }

        protected void AddEvaluateCallback(EvaluateCallback evaluateCallback)
        {
            _evaluationFunctions.Add(evaluateCallback);
        }

        internal virtual EvaluationResult CheckForHostGuestCompatibility()
        {
            if (!SystemConfig.Host.IsS3HDevice)
            {
                // no Master system
                return EvaluationResult.NotHandled;
            }

            if (!SystemConfig.Guest.IsS3TDevice)
            {
                // correct master/ guest system
                return EvaluationResult.NotHandled;
            }
            throw new RK512ScanException(ResourceHelper.GetString("cl0InvalidScannerDeviceSystemDetected"));
        }

        internal EvaluationResult CheckForHostGuestConfigFormatCompatibility()
        {
            IList<ConfigKind> compatibilityMode = DeviceState.CombineSupportedConfigFormats(SystemConfig.Host, SystemConfig.Guest);
            if (compatibilityMode.Count > 0)
            {
                return EvaluationResult.NotHandled;
            }
            throw new RK512ScanException(ResourceHelper.GetString("cl0InvalidScannerDeviceSystemDetected"));
        }

        internal EvaluationResult CheckForInvalidStandaloneConfig()
        {
            if (!SystemConfig.ScannedDevice.SupportsConfigFormat(SystemConfig.ScannedDevice.ConfigFormat))
            {
                // use highest supported config format
                return EvaluationResult.Handled(SystemConfig.ScannedDevice.HighestSupportedConfigFormat);
            }
            if (!SystemConfig.ScannedDevice.ConfigValid)
            {
                // use highest supported config format
                return EvaluationResult.Handled(SystemConfig.ScannedDevice.HighestSupportedConfigFormat);
            }
            // use this config format
            return EvaluationResult.Handled(SystemConfig.ScannedDevice.ConfigFormat);
        }

        internal EvaluationResult CheckForDevicesWithSingleSupportedConfigFormat()
        {
            if (SystemConfig.Host.SupportsOnly(ConfigKind.Conf16) || SystemConfig.Guest.SupportsOnly(ConfigKind.Conf16))
            {
                return EvaluationResult.Handled(ConfigKind.Conf16);
            }
            if (SystemConfig.Host.SupportsOnly(ConfigKind.Conf32) || SystemConfig.Guest.SupportsOnly(ConfigKind.Conf32))
            {
                return EvaluationResult.Handled(ConfigKind.Conf32);
            }
            return EvaluationResult.NotHandled;
        }

        internal EvaluationResult CheckForAllDevicesWithInvalidConfig()
        {
            if (SystemConfig.ScannedDevice.ConfigValid || SystemConfig.OtherDevice.ConfigValid)
            {
                return EvaluationResult.NotHandled;
            }
            // both configs are invalid, use highest supported config format
            IList<ConfigKind> supportedConfigFormats = DeviceState.CombineSupportedConfigFormats(SystemConfig.ScannedDevice, SystemConfig.OtherDevice);
            return EvaluationResult.Handled(supportedConfigFormats[supportedConfigFormats.Count - 1]);
        }

        protected static bool IsCompatibilityMode(DeviceState deviceState)
        {
            return deviceState.ConfigValid && deviceState.ConfigFormat == ConfigKind.Conf16 && deviceState.SupportsConfigFormat(ConfigKind.Conf32);
        }

        /// <summary>
        /// Check whether a user decission between 16Bit and 32Bit is needed.
        /// </summary>
        /// <returns>True, if 16Bit and 32Bit is supported.</returns>
        /// <remarks>It is not possible to decide this way in compatmode to 16Bit where the other device has not valid config</remarks>
        protected static bool IsCompatibilityModeUserDecisionNeeded(DeviceState device1, DeviceState device2)
        {
            if (!IsCompatibilityMode(device1) && !IsCompatibilityMode(device2))
            {
                return false;
            }
            return IsCompatibilityMode(device1) ? !device2.ConfigValid || device2.ConfigFormat == ConfigKind.Conf32 : IsCompatibilityMode(device2) && (!device1.ConfigValid || device1.ConfigFormat == ConfigKind.Conf32);
        }

        public event ShowMessageDelegate ShowMessage;

        internal EvaluationResult CheckForOneDeviceInCompatibilityMode()
        {
            if (IsCompatibilityModeUserDecisionNeeded(SystemConfig.ScannedDevice, SystemConfig.OtherDevice) || IsCompatibilityModeUserDecisionNeeded(SystemConfig.OtherDevice, SystemConfig.ScannedDevice))
            {
                // user dialog
                var use16Bit = ShowMessage(ResourceHelper.GetString("cl0OneScannerDeviceIsInCompatibilityMode"), string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                var format = use16Bit ? ConfigKind.Conf16 : ConfigKind.Conf32;
                return EvaluationResult.Handled(format);
            }
            return EvaluationResult.NotHandled;
        }

        /// <summary>
        /// Evaluates the configuration of the detected host and guest device
        /// </summary>
        internal EvaluationResult CheckForValidConfigs()
        {
            bool configValid = SystemConfig.ScannedDevice.ConfigValid && SystemConfig.OtherDevice.ConfigValid;
            if (!configValid)
            {
                return EvaluationResult.NotHandled;
            }
            if (SystemConfig.ScannedDevice.ConfigFormat != SystemConfig.OtherDevice.ConfigFormat)
            {
                return EvaluationResult.NotHandled;
            }

            return EvaluationResult.Handled(SystemConfig.ScannedDevice.ConfigFormat);
        }

        internal EvaluationResult CheckForValidAndInvalidConfigs()
        {
            DeviceState validConfigDevice = null;
            DeviceState invalidConfigDevice = null;

            //... get valid config info
            if (SystemConfig.ScannedDevice.ConfigValid)
            {
                validConfigDevice = SystemConfig.ScannedDevice;
            }
            else
            {
                invalidConfigDevice = SystemConfig.ScannedDevice;
            }

            if (SystemConfig.OtherDevice.ConfigValid)
            {
                validConfigDevice = SystemConfig.OtherDevice;
            }
            else
            {
                invalidConfigDevice = SystemConfig.OtherDevice;
            }

            if (validConfigDevice == null || invalidConfigDevice == null)
            {
                return EvaluationResult.NotHandled;
            }

            //... use the working config format only if the device with the invalid config supports it
            if (!invalidConfigDevice.SupportsConfigFormat(validConfigDevice.ConfigFormat))
            {
                return EvaluationResult.NotHandled;
            }
            else
            {
                return EvaluationResult.Handled(validConfigDevice.ConfigFormat);
            }
        }

        internal EvaluationResult EvaluateForGuest()
        {
            /* Issue console compatibility
             * Standard S3000 consoles are not able to communicate with nodes that are not available, but configured. Therefore, S3T devices with enabled PLC comm.
             * communication cannot connect to S3000 consoles any more. They always scan successfully SD0 and then show the finish screen. 
             * Furthermore, it is important that every S3T device shall keep backward compatibility to 16Bit, so only copy the config format if the device supports it 
             * to keep the previous behavior with standard consoles.
             */

            if (SystemConfig.ScannedDevice.SupportsConfigFormat((ConfigKind) _parentConfigFormat))
            {
                return EvaluationResult.Handled((ConfigKind) _parentConfigFormat);
            }
            return EvaluationResult.NotHandled;
        }

        internal virtual EvaluationResult CheckForIncompatibleHardwareConfig()
        {
            return EvaluationResult.NotHandled;
        }
    }
}
