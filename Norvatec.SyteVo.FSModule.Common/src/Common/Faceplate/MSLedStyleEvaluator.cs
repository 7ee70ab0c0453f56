using SolsaTra.V1.Module.Faceplate;
using SolsaTra.V1_6_1.Module.Online;

namespace Norvatec.SyteVo.FSModule.Common.Faceplate
{
    /// <summary>
    /// Shows a two-colour LED (red and green element) from the states the device reports in its LED
    /// monitor block: 0 = off, 1 = flashing in the alternate phase, 2 = flashing in the synchronous phase,
    /// 3 = on. Red and green lit together show orange.
    /// </summary>
    public static class MSLedStyleEvaluator
    {
        public const int Off = 0;
        public const int Alternate = 1;
        public const int Synchronous = 2;
        public const int On = 3;

        public static LedStyle Evaluate(int red, int green, IOnlineMonitorTick tick)
        {
            var phase = tick == null || tick.Is1HzOn;
            var redLit = IsLit(red, phase);
            var greenLit = IsLit(green, phase);

            if (redLit && greenLit)
            {
                return LedStyle.Warning;
            }
            if (redLit)
            {
                return LedStyle.Error;
            }
            return greenLit ? LedStyle.On : LedStyle.Off;
        }

        /// <summary>Whether an LED element in the given state is lit in the given flashing phase.</summary>
        public static bool IsLit(int state, bool phase)
        {
            return state == On || (state == Synchronous && phase) || (state == Alternate && !phase);
        }
    }
}
