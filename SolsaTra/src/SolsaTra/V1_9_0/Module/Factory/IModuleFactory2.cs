using SolsaTra.V1.Module.Factory;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.Module.ModuleType;

namespace SolsaTra.V1_9_0.Module.Factory
{
    /// <summary>A module factory that creates modules of a variant.</summary>
    public interface IModuleFactory2 : IModuleFactory
    {
        IModule CreateModule(IModuleType moduleType, ModuleRevision revision, string moduleVariant);
    }
}
