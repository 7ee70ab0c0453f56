using System;
using System.Collections.Generic;

namespace FSModuleManager
{
    /// <summary>
    /// A module type discovered by a module type provider.
    /// </summary>
    public interface IFdtModuleType
    {
        /// <summary>
        /// Gets the catalog info.
        /// </summary>
        /// <value>The catalog info.</value>
        object FdtCatalogInfo { get; }
        
        /// <summary>
        /// Gets the registration key.
        /// </summary>
        /// <value>The registration key.</value>
        string RegistrationKey { get; }
        
        /// <summary>
        /// Gets the required bus categories.
        /// </summary>
        /// <value>The required bus categories.</value>
		IList<string> RequiredBusCategories { get; }
        
        /// <summary>
        /// Gets the supported bus categories.
        /// </summary>
        /// <value>The supported bus categories.</value>
		IList<string> SupportedBusCategories { get; }
        
        /// <summary>
        /// Gets a value indicating whether this instance is head.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is head; otherwise, <c>false</c>.
        /// </value>
        bool IsHead { get; }
        
        /// <summary>
        /// Gets the compatible SolsaTra versions.
        /// </summary>
        /// <value>The compatible SolsaTra versions.</value>
        /// <remarks>CAUTION: Semantically, we provide the list of versions of
        /// the SolsaTra assembly which the module type is compatible with.
        /// These are <b>NOT</b> the FDT interface versions.
        /// </remarks>
		IList<String> CompatibleSolsaTraVersions { get; }
    }
}
