using System.Collections.Generic;
using SolsaTra.V1.Module.Atab;
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1_9_0.Module.ModuleVariant;

namespace SolsaTra.V1.Implementations.Module.ModuleVariant
{
    /// <summary>
    /// The variants of a module type beside its standard one. The FDT module catalogue names none, so a module
    /// type read from it has only its standard variant.
    /// </summary>
    public class ModuleVariantsProvider
    {
        public IList<IModuleVariantInfo> GetModuleVariantsInfo(ModuleTypeValue moduleTypeValue, IModuleType moduleType)
        {
            return new List<IModuleVariantInfo>();
        }
    }
}
