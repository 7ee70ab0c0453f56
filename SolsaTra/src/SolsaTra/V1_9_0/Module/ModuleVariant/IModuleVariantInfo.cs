/*
 * Lets a module variant name itself and say which module revisions it supports.
 */
using SolsaTra.V1.Module.ModuleType;

namespace SolsaTra.V1_9_0.Module.ModuleVariant
{
    public interface IModuleVariantInfo
    {
        string Name { get; }

        bool SupportsRevision(ModuleRevision revision);
    }
}
