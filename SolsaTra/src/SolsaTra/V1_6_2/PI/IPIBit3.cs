/*
 * Extends IPIBit2 with a PIBitType that tells diagnose, standard and safety bits apart.
 */
using SolsaTra.V1.PI;
using SolsaTra.V1_3_2.PI;

namespace SolsaTra.V1_6_2.PI
{
    public interface IPIBit3 : IPIBit2
    {
        PIBitType BitType { get; }
    }
}
