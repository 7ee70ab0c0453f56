/*
 * Declares station services for FlexiLoop: building an edit command for an element, and creating
 * elements by type ID with or without a given connect ID. It also derives a sub-element connect ID
 * and updates an element's tag name.
 */
using SolsaTra.V1.Element;
using SolsaTra.V1.Misc;
using SolsaTra.V1_6_1.Station.Element;

namespace SolsaTra.PrivateInterfaces.Station.FlexiLoop
{
    public interface IFlexiLoopStation
    {
        ICommand CreateEditElementCommand(IElement elem, ISubElement clickedSubElement, ConfigDialogMode mode, string flexiLoopAddress);
        IElement CreateElement(int typeId);
        IElement CreateElementWithConnectID(int typeId, short elementConnectID);
        int GetSubElementConnectID(short elementConnectID, int subElementIndex);
        void UpdateFlexiLoopElementTagName(IElement flexiLoopElement, string newTagName);
    }
}
