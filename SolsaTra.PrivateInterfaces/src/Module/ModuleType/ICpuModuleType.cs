/*
 * Extends the module type with checking whether a given revision and module data are incompatible.
 */
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1.Module.Online;
using SolsaTra.V1_4_0.Module.ModuleType;

namespace SolsaTra.PrivateInterfaces.Module.ModuleType
{
    public interface ICpuModuleType : IModuleType2
    {
        bool IsIncompatibleModule(ModuleRevision revision, IModuleData moduleData);
    }
}
