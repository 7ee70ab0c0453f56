/*
 * LED display states: off, on, warning, error and CircleLinear.
 */
namespace SolsaTra.V1_6_1.Module.Online
{
    public enum LedStyle
    {
        Off,
        On,
        Warning,
        Error,
        CircleLinear
    }
}
