/*
 * Extends IModuleType2 with a PreferredRevision property of type ModuleRevision.
 */
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1_4_0.Module.ModuleType;

namespace SolsaTra.V1_6_1.Module.ModuleType
{
    public interface IModuleTypeWithPreferredRevision : IModuleType2
    {
        ModuleRevision PreferredRevision { get; }
    }
}
