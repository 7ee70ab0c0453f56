/*
 * Passes the number to StringHelper.Format with the X2 hexadecimal format string.
 */
using Norvatec.SyteVo.Misc.Utils;

namespace Norvatec.SyteVo.FSModule.Gccl.ConfigPages
{
    public static class FormatHelper
    {
        public static string FormatAsHex(int number)
        {
            return StringHelper.Format("{0:X2}", number);
        }
    }
}
