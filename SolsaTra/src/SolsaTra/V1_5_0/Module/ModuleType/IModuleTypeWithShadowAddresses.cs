/*
 * Extends a module type with a read-only count of shadow addresses.
 */
using SolsaTra.V1.Module.ModuleType;

namespace SolsaTra.V1_5_0.Module.ModuleType
{
    public interface IModuleTypeWithShadowAddresses : IModuleType
    {
        int ShadowAddressCount { get; }
    }
}
