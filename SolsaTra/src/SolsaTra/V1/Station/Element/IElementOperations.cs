/*
 * Builds command objects for editing, saving, importing, exporting and deleting element templates,
 * and assigns connect ids to elements.
 */
using SolsaTra.V1.Element;
using SolsaTra.V1.Misc;

namespace SolsaTra.V1.Station.Element
{
    /// <summary>
    /// Element operations that create commands for edit actions.
    /// </summary>
    public interface IElementOperations
    {
        ICommand CreateEditElementCommand(IElement elem, ISubElement clickedSubElement);
        ICommand CreateEditElementTemplateCommand(int typeId);
        ICommand CreateSaveAsCustomElementTemplateCommand(IElement elem);
        ICommand CreateImportElementTemplateCommand();
        ICommand CreateExportElementTemplateCommand(int typeId);
        /// <summary>
        /// Exports a whole category rather than one type id; the flag tells whether it is a main
        /// category.
        /// </summary>
        ICommand CreateExportElementTemplateCommand(ICategoryUIInfo category, bool isMainCategory);

        ICommand CreateDeleteCustomElementTemplateCommand(int typeId);

        void GenerateAndAssignConnectIds(IElement elem);
        /// <summary>
        /// Unlike GenerateAndAssignConnectIds, the connect id comes from the caller, as a short.
        /// </summary>
        void ForceConnectIds(IElement elem, short connectId);
    }
}
