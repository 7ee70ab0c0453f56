/*
 * Channel ids of the comm server; RK512Channel aliases RK512.
 */
namespace Norvatec.CommDtm.RK512CommServer.Common
{
    public enum RK512CommServerChannel
    {
        RK512 = 0,
        RK512Channel = RK512,
        FlexiLink = 1,
    }
}
