using System;
using System.Collections.Generic;

namespace FSModuleManager
{
    /// <summary>
    /// A strategy for registration of modules in the registry.
    /// </summary>
    /// <example language="C#">
    /// using System;
    /// using System.Collections.Generic;
    /// using System.Linq;
    /// using System.Text;
    /// using FSModuleManager;
	///	
    /// namespace MyNamespace
    /// {
    ///     // Demonstrates a naive strategy that searches specific assemblies only
    ///     // for module types and cancels the registration of module types of a
    ///     // certain category.
    ///     public sealed class RegistrationStrategy : IRegistrationStrategy
    ///     {
    ///     
    ///         #region IRegistrationStrategy Members
    /// 
    ///         public void FindModuleAssemblies(IList<string> result)
    ///         {
    ///             result.Add(@"C:\MyModuleAssembly.dll");
    ///             result.Add(@"C:\PathNumberOne\MyOtherModuleAssembly.dll");
    ///         }
    /// 
    ///         public bool CancelRegistration(IFdtModuleType moduleType)
    ///         {
    ///             return moduleType.RequiredBusCategories.Contains("ModbusSerial");
    ///         }
    /// 
    ///         #endregion
    ///    }
	///	}
    /// </example>
    public interface IRegistrationStrategy
    {
        /// <summary>
        /// Finds the module assemblies.
        /// </summary>
        /// <param name="result">The module assemblies list.</param>
        void FindModuleAssemblies(IList<string> result);

        /// <summary>
        /// Determines whether registration of the specified module type shall be canceled.
        /// </summary>
        /// <param name="moduleType">The module type.</param>
        /// <returns>True if registration has to be cancelled.</returns>
        bool CancelRegistration(IFdtModuleType moduleType);
	}
}
