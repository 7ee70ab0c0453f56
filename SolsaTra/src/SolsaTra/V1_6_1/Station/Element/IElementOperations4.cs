/*
 * Adds a command to edit an element in a given ConfigDialogMode with the clicked sub-element
 * passed along, a command to reload elements, and an event raised when element operations finish.
 */
using SolsaTra.V1.Element;
using SolsaTra.V1.Misc;
using SolsaTra.V1_3_2.Station;
using SolsaTra.V1_5_0.Station.Element;
using System;

namespace SolsaTra.V1_6_1.Station.Element
{
    public interface IElementOperations4 : IElementOperations3
    {
        ICommand CreateEditElementCommand(IElement elem, ISubElement clickedSubElement, ConfigDialogMode mode);
        ICommand CreateReloadElementsCommand();
        event EventHandler<ElementOperationsFinishedEventArgs> ElementOperationsFinished;
    }
}
