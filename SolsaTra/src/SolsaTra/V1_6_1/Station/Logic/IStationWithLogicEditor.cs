/*
 * Station contract that exposes its ILogicEditor with a change event, finds pages holding a bit,
 * and jumps to the logic editor with given bits selected on a page.
 */
using System.Collections.Generic;
using SolsaTra.V1.Module.Head;
using SolsaTra.V1_6_1.Module.Head;

namespace SolsaTra.V1_6_1.Station.Logic
{
    public interface IStationWithLogicEditor
    {
        ILogicEditor LogicEditor { get; }
        event System.EventHandler LogicEditorChanged;
        IList<LogicEditorPage> GetPagesWhereBitIsPlaced(int bitID);
        void JumpToLogicEditorAndSelectBits(string pageID, IList<int> bitsToSelect);
    }
}
