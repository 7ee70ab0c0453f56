using System;
using System.Linq;
using FSModuleManager;

namespace SolsaTra.V1.Implementations.ModuleManager
{
    /// <summary>
    /// Registers the module types of the directory that require one of <see cref="NeededRequiredBusCategories"/>
    /// (compared without case).
    /// </summary>
    public class RequiredBusCategoryRegistrationStrategy : DirectoryRegistrationStrategy
    {
        public string[] NeededRequiredBusCategories { get; set; }

        public override bool CancelRegistration(IFdtModuleType moduleType)
        {
            return !moduleType.RequiredBusCategories.Any(c => NeededRequiredBusCategories.Contains(c, StringComparer.OrdinalIgnoreCase));
        }
    }
}
