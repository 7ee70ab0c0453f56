/*
 * Maps a transmission-speed code reported by the device to the text shown in the gateway page's
 * status label. Codes 0 through 4 and 0xFFFF each map to a localized resource string, and any
 * other value falls back to its decimal text.
 */
using Norvatec.SyteVo.FSModule.Gccl.Properties;
using Norvatec.SyteVo.Misc.Utils;
namespace Norvatec.SyteVo.FSModule.Gccl.ConfigPages
{
    internal static class BaudrateHelper
    {
        public const int Baudrate10000Kbps = 0x4;

        public const int Baudrate5000Kbps = 0x3;

        public const int Baudrate2500Kbps = 0x2;

        public const int Baudrate625Kbps = 0x1;

        public const int Baudrate156Kbps = 0x0;

        /// <summary>
        /// Sentinel outside the 0–4 speed-code range, checked separately from the rate codes.
        /// </summary>
        public const int WaitingForMaster = 0xFFFF;

        public static string GetDisplayBaudrate(int baudrate)
        {
            if (baudrate == Baudrate10000Kbps)
            {
                return ResourceHelper.cl0GcclBaudrate10Mbps;
            }
            if (baudrate == Baudrate5000Kbps)
            {
                return ResourceHelper.cl0GcclBaudrate5Mbps;
            }
            if (baudrate == Baudrate2500Kbps)
            {
                return ResourceHelper.cl0GcclBaudrate2dot5Mbps;
            }
            if (baudrate == Baudrate625Kbps)
            {
                return ResourceHelper.cl0GcclBaudrate625kbps;
            }
            if (baudrate == Baudrate156Kbps)
            {
                return ResourceHelper.cl0GcclBaudrate156kbps;
            }
            if (baudrate == WaitingForMaster)
            {
                return ResourceHelper.cl0GcclBaudrateWaitingForMaster;
            }

            // Unknown codes are shown as plain decimal text, so 7 displays as "7" instead of
            // failing.
            return baudrate.ToString();
        }
    }
}
