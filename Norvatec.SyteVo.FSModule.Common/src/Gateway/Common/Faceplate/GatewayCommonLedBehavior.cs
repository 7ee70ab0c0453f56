using Norvatec.SyteVo.FSModule.Common.Faceplate;
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;
using SolsaTra.V1.Module.Faceplate;
using SolsaTra.V1_6_1.Module.Online;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.Faceplate
{
    /// <summary>
    /// LED display rules shared by the gateways (LED states as in <see cref="MSLedStyleEvaluator"/>).
    /// </summary>
    public static class GatewayCommonLedBehavior
    {
        public static int GetLedValue(EnumParamClass ledState)
        {
            return (int)ledState.Value;
        }

        /// <summary>Power LED (green only): on when lit steadily, warning when flashing.</summary>
        public static LedStyle GetPowerLedStyleCore(int green)
        {
            switch (green)
            {
                case MSLedStyleEvaluator.Off:
                    return LedStyle.Off;
                case MSLedStyleEvaluator.On:
                    return LedStyle.On;
                default:
                    return LedStyle.Warning;
            }
        }

        /// <summary>Network LED: same colour rules as the module status LED.</summary>
        public static LedStyle GetNetLedStyleCore(int red, int green, IOnlineMonitorTick tick)
        {
            return MSLedStyleEvaluator.Evaluate(red, green, tick);
        }
    }
}
