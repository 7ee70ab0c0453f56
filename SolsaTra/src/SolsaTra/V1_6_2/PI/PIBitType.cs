/*
 * Bit kinds; Diagnose comes first, so it is the default value.
 */
namespace SolsaTra.V1_6_2.PI
{
    public enum PIBitType
    {
        Diagnose,
        Standard,
        Safety,
    }
}
