/*
 * Defines a module's configuration as text: an import string is validated into plausibility
 * results, export yields a string, and import takes the string plus sub-element ID mappings and
 * reports success as a bool.
 */
using SolsaTra.V1.Module.Head;
using SolsaTra.V1.PlausibilityCheck;

namespace SolsaTra.V1_4_0.Module.Configuration
{
    public interface IImportExportModule
    {
        PlausibilityResultCollection ValidateImportConfig(string configuration);
        string Export();
        bool Import(string configuration, ConnectIdMappingCollection subElementIdMappings);
    }
}
