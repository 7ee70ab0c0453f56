/*
 * Defines two contracts. One runs an import action and imports elements from module import infos,
 * returning infos on the imported sub-elements. The other collects text placeholders for export
 * and fills them back in during import.
 */
using System;
using System.Collections.Generic;
using SolsaTra.V1.Element;

namespace SolsaTra.V1_5_0.Station.Configuration
{
    public interface IConfigurationImport
    {
        void ExecuteImport(Action import);
        IList<ImportedSubElementInfo> ImportElements(IEnumerable<ModuleImportInfo> infos);
    }

    public interface IPlaceholderSupportingImportExport
    {
        IList<TextPlaceholder> GetPlaceholdersForExport();
        void FillPlaceholdersDuringImport(IEnumerable<TextPlaceholder> placeholders);
    }
}
