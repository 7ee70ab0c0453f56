using System;
using System.Collections.Generic;
using System.Linq;
using FSModuleManager;

namespace SolsaTra.V1.Implementations.ModuleManager
{
    /// <summary>
    /// Accepts the module types that require one of <see cref="NeededRequiredBusCategories"/>. Compared without
    /// case: the registry may return the category key names lower-cased.
    /// </summary>
    public class RequiredBusCategoryModuleTypeFilter : IModuleTypeFilter
    {
        public string[] NeededRequiredBusCategories { get; set; }

        public bool SatisfiesFilter(IFdtModuleType moduleType)
        {
            return moduleType.RequiredBusCategories.Any(IsNeeded);
        }

        public bool SatisfiesFilter(string requiredBusCategory, string codeBase, IList<string> compatibleSolsaTraVersions, bool isHead)
        {
            return IsNeeded(requiredBusCategory);
        }

        private bool IsNeeded(string busCategory)
        {
            return NeededRequiredBusCategories.Contains(busCategory, StringComparer.OrdinalIgnoreCase);
        }
    }
}
