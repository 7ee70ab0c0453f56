/*
 * Extends the module factory with creating a module of a given type from scanned byte blocks keyed
 * by int.
 */
using System.Collections.Generic;
using SolsaTra.V1.Module.Factory;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.Module.ModuleType;

namespace SolsaTra.PrivateInterfaces.Module.Factory
{
    public interface ICpuModuleFactory : IModuleFactory
    {
        IModule CreateModuleForScan(IModuleType type, IDictionary<int, byte[]> scannedBlockContents);
    }
}
