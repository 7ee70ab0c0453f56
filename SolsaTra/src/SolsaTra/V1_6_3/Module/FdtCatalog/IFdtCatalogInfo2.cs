/*
 * Adds a nullable PreferredRevision, so it may be absent.
 */
using SolsaTra.V1.Module.FdtCatalog;

namespace SolsaTra.V1_6_3.Module.FdtCatalog
{
    public interface IFdtCatalogInfo2 : IFdtCatalogInfo
    {
        int? PreferredRevision { get; }
    }
}
