/*
 * Lists bit IDs in use, finds pages holding a bit, jumps to a page with bits selected, and signals
 * changes to used bits.
 */
using System.Collections.Generic;

namespace SolsaTra.V1_6_1.Module.Head
{
    public interface ILogicEditorBitInformation
    {
        IList<int> UsedBitIDs { get; }
        IList<LogicEditorPage> GetPagesWhereBitIsPlaced(int bitID);
        void JumpToPage(string pageID, IList<int> bitsToSelect);
        event System.EventHandler UsedBitsChanged;
    }
}
