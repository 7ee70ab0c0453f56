using System.Collections.Generic;

namespace FSModuleManager
{
    /// <summary>
    /// A class which provides module types.
    /// </summary>
    public interface IFdtModuleTypeProvider
    {
        /// <summary>
        /// Gets the module types provided by the module type provider.
        /// </summary>
        /// <value>The module types.</value>
        IEnumerable<IFdtModuleType> ModuleTypes { get; }
    }
}
