using System;
using System.Collections.Generic;

namespace FSModuleManager
{
    /// <summary>
    /// A filter which can be applied to module types.
    /// </summary>
    public interface IModuleTypeFilter
    {
        /// <summary>
        /// Checks whether the current module type satisfies the filter.
        /// </summary>
        /// <param name="moduleType">The module type.</param>
        /// <returns>True if the current module type is to be found.</returns>
        bool SatisfiesFilter(IFdtModuleType moduleType);

        /// <summary>
        /// Checks whether the current module assembly satisfies the filter.
        /// </summary>
        /// <param name="requiredBusCategory">The required Bus Category extracted 
        /// from registry.</param>
        /// <param name="codeBase">The module assembly extracted from registry.</param>
        /// <param name="compatibleSolsaTraVersions">The compatible SolsaTra Version extracted
        /// from registry</param>
        /// <param name="isHead">The IsHead Registry extracted from registry</param>
        /// <returns>True if the current module assembly is to be found.</returns>
        bool SatisfiesFilter(string requiredBusCategory, 
                            string codeBase,
                            IList<string> compatibleSolsaTraVersions,
                            bool isHead);
    }
}
