/*
 * Extends IProcessImageBit with a single read-only HideInTnm flag.
 */
using SolsaTra.V1.PI;

namespace SolsaTra.V1_3_2.PI
{
    public interface IPIBit2 : IProcessImageBit
    {
        bool HideInTnm { get; }
    }
}
