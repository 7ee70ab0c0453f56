/*
 * Lets a module report the boolean value of one alarm bit-mask bit, chosen by position.
 */
namespace SolsaTra.V1_4_0.Module.Diagnostics
{
    public interface IModuleWithAlarmBitMask
    {
        bool GetAlarmBitMaskValue(int bitPosition);
    }
}
