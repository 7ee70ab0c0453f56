/*
 * Extends IEditablePIByte with a read-only flag telling whether the tag name can be edited.
 */
using SolsaTra.V1.PI;

namespace SolsaTra.V1_3_2.PI
{
    public interface IEditablePIByte2 : IEditablePIByte
    {
        bool IsTagNameEditable { get; }
    }
}
