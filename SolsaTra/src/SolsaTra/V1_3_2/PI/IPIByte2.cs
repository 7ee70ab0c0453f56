/*
 * Extends IProcessImageByte with a sort index that is nullable, so a byte may carry none.
 */
#region using

using SolsaTra.V1.PI;

#endregion

namespace SolsaTra.V1_3_2.PI
{
    public interface IPIByte2 : IProcessImageByte
    {
        int? SortIndex { get; }
    }
}
