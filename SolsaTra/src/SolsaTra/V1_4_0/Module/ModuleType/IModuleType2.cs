/*
 * Extends a module type with a test of whether a given firmware version counts as a future one.
 */
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1.Module.Versions;

namespace SolsaTra.V1_4_0.Module.ModuleType
{
    public interface IModuleType2 : IModuleType
    {
        bool IsFutureFirmwareVersion(FirmwareVersion firmwareVersion);
    }
}
