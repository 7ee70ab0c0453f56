/*
 * Extends IImportExportModule with a method that returns a ConnectIdMappingCollection of PI bit ID
 * mappings.
 */
using SolsaTra.V1.Module.Configuration;
using SolsaTra.V1.Module.Head;
using SolsaTra.V1_4_0.Module.Configuration;

namespace SolsaTra.V1_5_0.Module.Configuration
{
    public interface IImportExportModule2 : IImportExportModule
    {
        ConnectIdMappingCollection GetPIBitIDMappings();
    }
}
