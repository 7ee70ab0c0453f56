using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Win32;
using System.Diagnostics;
using System.Linq;

namespace FSModuleManager
{
    /// <summary>
    /// Utility class for the discovery of FDT Module Types.
    /// </summary>
    /// <example language="C#">
    /// using System;
    ///	using System.Collections.Generic;
    ///	using System.Linq;
    ///	using System.Text;
    ///	using FSModuleManager;
    /// 
    ///	namespace MyNamespace
    ///	{
    ///		// Implements IModuleTypeFilter to demonstrate a naive filter that
    ///		// excludes all Module Types associated with a certain Bus Category.
    ///		class BusCategoryFilter : IModuleTypeFilter
    ///		{
    /// 
    ///			private readonly string _busCategoryToBeExcluded;
    /// 
    ///			public BusCategoryFilter(string busCategoryToBeExcluded)
    ///			{
    ///				_busCategoryToBeExcluded = busCategoryToBeExcluded;
    ///			}
    /// 
    ///			#region IModuleTypeFilter Member
    /// 
    ///			public bool SatisfiesFilter(IFdtModuleType moduleType)
    ///			{
    /// 
    ///				return !moduleType.RequiredBusCategories
    ///										.Contains(_busCategoryToBeExcluded);
    ///			}
    /// 
    ///			#endregion
    /// 
    ///		}
    /// 
    ///		// Uses the ModuleManager and the BusCategoryFilter example to find
    ///		// all suitable Module Types and to register them with the registry.
    ///		// Implements IRegistrationStrategy to demonstrate naive decisions regarding
    ///		// the registration of a certain Module Type.
    ///		public sealed class RegistrationStrategy : IRegistrationStrategy
    ///		{
    ///     
    ///				#region IRegistrationStrategy Members
    /// 
    ///				public void FindModuleAssemblies(IList<string> result)
    ///				{
    /// 
    ///					result.Add(@"C:\MyModuleAssembly.dll");
    ///					result.Add(@"C:\PathNumberOne\MyOtherModuleAssembly.dll");
    ///				}
    /// 
    ///				public bool CancelRegistration(IFdtModuleType moduleType)
    ///				{
    /// 
    ///					return moduleType.FdtCatalogInfo == null;
    ///				}
    /// 
    ///				#endregion
    ///		}
    /// 
    ///		// How to use the ModuleManager utility class to find Module Types and
    ///		// register them for later usage.
    ///		class UsageExample
    ///		{
    ///			static void Main(string[] args)
    ///			{
    /// 
    ///				// Find Module Types based on the BusCategoryFilter.
    ///				List<IFdtModuleType> moduleTypes = new List<IFdtModuleType>(
    ///					ModuleManager.GetModuleTypes(
    ///						new BusCategoryFilter("ModbusSerial"))
    ///					);
    /// 
    ///				// Register Module Types with the registry.
    ///				ModuleManager.RegisterModuleTypes(new RegistrationStrategy());
    ///			}
    ///		}
    ///	}
    /// </example>
    public static class ModuleManager
    {
        private const string CodebaseRegistryValue = "CodeBase";
        private const string CompatibleSolsaTraVersionsValue = "CompatibleSolsaTraVersions";
        private const string IsHeadValue = "IsHead";
        private const string ModulesRegistryPath = @"Software\ALRATO\Modules";

        /// <summary>
        /// Event to receive log messages. Other than by hooking into this event
        /// there are no ways to receive log messages from ModuleManager.
        /// </summary>
        public static event Action<string> WriteTraceMessage;

        /// <summary>
        /// Finds the module types satisfying the given filter criteria.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>Returns the module types satisfying the given filter criteria.</returns>
        public static IList<IFdtModuleType> GetModuleTypes(IModuleTypeFilter filter)
        {
            // Find and load the assemblies based on the module registry.
            var moduleAssemblies = LoadModuleAssemblies(filter);

            // Search the module assemblies for module types.
            var moduleTypes = new List<IFdtModuleType>();
            foreach (Assembly assembly in moduleAssemblies) {
                try {
                    ScanAssemblyForModuleTypes(moduleTypes, assembly, filter);
                } catch (Exception err) {
                    Trace(string.Format("Couldn't scan assembly '{0}' for module types.",
                                        assembly), err);
                }
            }
            
            return moduleTypes;
        }

        private static IEnumerable<string> GetModuleAssemblyCodeBases(IModuleTypeFilter filter)
        {
            var result = new List<string>();

            using (RegistryKey keyModules = TryOpenSubKey(Registry.LocalMachine,
                                                            ModulesRegistryPath))
            {
                if (keyModules == null) {
                    return result;
                }

                // Enumerate the bus category keys.
                string[] subKeys = keyModules.GetSubKeyNames();
                foreach (string requiredBusCategory in subKeys) {
                    // Fetch all assemblies that satisify the filter param.
                    GetModuleAssemblyCodeBases(result, keyModules, 
                                               requiredBusCategory, filter);
                }
                return result;
            }
        }

        private static void GetModuleAssemblyCodeBases(ICollection<string> result,
                                                       RegistryKey keyModules,
                                                       string requiredBusCategory, 
                                                       IModuleTypeFilter filter)
        {
            using (RegistryKey keyBusCategory = TryOpenSubKey(keyModules,
                                                                requiredBusCategory))
            {
                if (keyBusCategory == null) {
                    return;
                }

                // Enumerate the module registration keys.
                string[] subKeys = keyBusCategory.GetSubKeyNames();
                foreach (string s in subKeys) {
                    RegistryKey keyModule = TryOpenSubKey(keyBusCategory, s);
                    try {
                        if (keyModule == null) {
                            continue;
                        }
                        

                        // Collect the module's assembly path.
                        string codeBase = keyModule.GetValue(CodebaseRegistryValue) as string;

                        // Additional module properties.
                        // Get the compatible SolsaTra Version.
                        string compatibleSolsaTraVersions = keyModule.GetValue(CompatibleSolsaTraVersionsValue) as string;

                        string[] compatibleSolsaTraVersionsArray;
                        if (compatibleSolsaTraVersions != null) {
                            compatibleSolsaTraVersionsArray =
                                compatibleSolsaTraVersions.Split(new string[] {","},
                                    StringSplitOptions.RemoveEmptyEntries);
                        } else {
                            compatibleSolsaTraVersionsArray = new string[0];
                        }

                        // Get the IsHead property.
                        object isHeadString = keyModule.GetValue(IsHeadValue, 0);
                        bool isHead = 1.Equals(isHeadString);

                        // Collect only one module's assembly path, even if there are
                        // multiple registrations with the same code base.
                        if (!result.Contains(codeBase) && 
                            filter.SatisfiesFilter(requiredBusCategory, codeBase,
                                compatibleSolsaTraVersionsArray, isHead))
                        {
                            result.Add(codeBase);
                        }
                    } finally {
                        if (keyModule != null) {
                            ((IDisposable)keyModule).Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the module assemblies which refer to DTMs that satisfy the given
        /// filter criteria.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>Returns the assemblies.</returns>
        public static IList<Assembly> LoadModuleAssemblies(IModuleTypeFilter filter)
        {
            if (filter == null) {
                throw new ArgumentNullException("filter");
            }

            var codeBasis = GetModuleAssemblyCodeBases(filter);
            if (codeBasis == null) {
                Trace("codeBasis must not be null.");
                return new List<Assembly>();
            }

            return codeBasis.Select<string, Assembly>(TryLoadAssembly)
                            .Where(assembly => assembly != null)
                            .ToList();
        }

        private static void ScanAssemblyForAllModuleTypes(List<IFdtModuleType> result,
                                                          Assembly assembly)
        {
            // All ModuleTypeProvider are discovered.
            var moduleTypeProviders = new List<IFdtModuleTypeProvider>();
            ScanAssemblyForModuleTypeProviders(moduleTypeProviders, assembly);

            // For all ModuleTypes, the moduleType/provider is added, if the moduleType is valid.
            //
            // SelectMany needs a selector that really returns IEnumerable<>.
            // That's why instead a query expression (select from where), the lambda expression
            // API is used and thus selectors must/should return IEnumerable<>.
            var moduleTypes = moduleTypeProviders
                //Sequence of one ModuleTypes sequence per provider.
                .SelectMany(moduleTypeProvider => moduleTypeProvider.ModuleTypes,
					        (moduleTypeProvider, moduleType) => 
                                new { moduleTypeProvider, moduleType })
                .Where(q => q.moduleType != null)
                .Select(q => q.moduleType);

            result.AddRange(moduleTypes);
        }

        private static void ScanAssemblyForModuleTypes(List<IFdtModuleType> result,
                                                        Assembly assembly, 
                                                        IModuleTypeFilter filter)
        {
            // All module types are fetched.
            var allModuleTypes = new List<IFdtModuleType>();
            ScanAssemblyForAllModuleTypes(allModuleTypes, assembly);

            // The module types are checked against the filter.
            var moduleTypes = allModuleTypes.Where<IFdtModuleType>(filter.SatisfiesFilter);
            result.AddRange(moduleTypes);
        }

        private static void ScanAssemblyForModuleTypeProviders(ICollection<IFdtModuleTypeProvider> result, 
                                                               Assembly assembly)
        {
            // All types are to be inspected, but the instantiation and module
            // type discovery should be protected.

            foreach (Type type in assembly.GetExportedTypes()) {
                IFdtModuleTypeProvider moduleTypeProvider = TryInstantiateModuleTypeProvider(type);
                if (moduleTypeProvider != null) {
                    result.Add(moduleTypeProvider);
                }
            }
        }

        private static IFdtModuleTypeProvider TryInstantiateModuleTypeProvider(Type type)
        {
            try {
                // Quick sort out bad candidates based on the interface 
                // implementation.
                Type[] foundInterfaces = type.FindInterfaces(
                    (currentInterface, filterCriteria) => currentInterface == typeof(IFdtModuleTypeProvider),
                    null);

                // Type must implement an IFdtModuleTypeProvider.
                if (foundInterfaces.Length == 0) {
                    return null;
                }

                // Type must be a non generic type.
                if (type.IsGenericTypeDefinition) {
                    return null;
                }

                // Type must not be value type.
                if (type.IsValueType) {
                    return null;
                }

                // Type must have (accessible) default ctor.
                ConstructorInfo ctor = type.GetConstructor(new Type[0]);
                if (ctor == null) {
                    return null;
                }

                // Instantiate.
                object instance = Activator.CreateInstance(type);
                return (IFdtModuleTypeProvider) instance;
            } catch (Exception err) {
                // It is not expected that any code should throw, because all
                // types are checked with the above rules. Instantiation exceptions
                // are expected to be fatal in applications, but are ignored here and
                // were traced by intention.
                Trace(string.Format("Couldn't create IFdtModuleTypeProvider for type {0}.",
                                 type), err);
                return null;
            }
        }

        /// <summary>
        /// Registers all module types in the specified registration strategy.
        /// </summary>
        /// <param name="strategy">The registration strategy.</param>
        /// <exception cref="ArgumentNullException"><paramref name="strategy" /> is null.</exception>
        public static void RegisterModuleTypes(IRegistrationStrategy strategy)
        {
            try
            {
                RegisterUnregisterModuleTypes(strategy, true);
            }
            catch (Exception err)
            {
                Trace("An error occured while registering the module types.", err);
                throw;
            }
        }

        /// <summary>
        /// Unregisters all module types in the specified registration strategy.
        /// </summary>
        /// <param name="strategy">The registration strategy.</param>
        /// <exception cref="ArgumentNullException"><paramref name="strategy" /> is null.</exception>
        public static void UnregisterModuleTypes(IRegistrationStrategy strategy)
        {
            try
            {
                RegisterUnregisterModuleTypes(strategy, false);
            }
            catch (Exception err) {
                Trace("An error occured while unregistering the module types.", err);
                throw;
            }
        }

        private static void RegisterUnregisterModuleTypes(IRegistrationStrategy strategy,
                                                          bool register)
        {
            if (strategy == null) {
                throw new ArgumentNullException("strategy");
            }

            // Find module assemblies.
            var moduleAssemblies = new List<string>();
            strategy.FindModuleAssemblies(moduleAssemblies);

            // Enumerate all module assemblies.
            foreach (string moduleAssembly in moduleAssemblies) {
                TryRegisterUnregisterModuleTypes(strategy, moduleAssembly, 
                                                 register);
            }
        }

        private static void TryRegisterUnregisterModuleTypes(IRegistrationStrategy strategy, 
                                                             string moduleAssembly, 
                                                             bool register)
        {
            try {
                // Load the assembly.
                Assembly assembly = TryLoadAssembly(moduleAssembly);
                if (assembly == null) {
                    return;
                }

                // Find all module types.
                var moduleTypes = new List<IFdtModuleType>();
                ScanAssemblyForAllModuleTypes(moduleTypes, assembly);

                // Enumerate all module types and register them.
                foreach (var moduleType in moduleTypes) {
                    TryRegisterUnregisterModuleTypes(strategy, register, 
                                                     assembly, moduleType);
                }
            } catch (Exception err) {
                Trace(string.Format("Couldn't register module types of assembly '{0}'.",
                                    moduleAssembly),
                                    err);
            }
        }

        private static void TryRegisterUnregisterModuleTypes(IRegistrationStrategy strategy, 
                                                             bool register,
                                                             Assembly assembly, 
                                                             IFdtModuleType moduleType)
        {
            try {
                // Check the module type.
                if (moduleType == null) {
                    return;
                }

                // Sort out module types missing a registration key...
                if (string.IsNullOrEmpty(moduleType.RegistrationKey)) {
                    return;
                }

                // ...as well as module types missing required bus categories.
                if (moduleType.RequiredBusCategories == null || 
                    moduleType.RequiredBusCategories.Count == 0) {
                    return;
                }

                // Ask strategy if the module type is to be registered.
                if (strategy.CancelRegistration(moduleType)) {
                    return;
                }
                
                // Register/unregister the module type.
                if (register) {
                    RegisterModuleType(assembly.Location, moduleType);
                } else {
                    UnregisterModuleType(moduleType);
                }
            } catch (Exception err) {
                Trace(string.Format("Couldn't register module type '{0}'.",
                                    moduleType),
                                    err);
            }
        }

        private static void RegisterModuleType(string assemblyPath, IFdtModuleType moduleType)
        {
            // Write registry entry for this module type.
            foreach (string requiredBusCategory in moduleType.RequiredBusCategories) {
                string subKey = string.Format(@"{0}\{1}\{2}", ModulesRegistryPath,
                                              requiredBusCategory,
                                              moduleType.RegistrationKey);
                using (RegistryKey key = TryCreateSubKey(Registry.LocalMachine, subKey)) {
                    if (key != null) {
						key.SetValue(CodebaseRegistryValue, assemblyPath);

                        // Register additional properties
						// Get the compatible SolsaTra versions.
						string compatibleSolsaTraVersions =
							GetCompatibleSolsaTraVersions(moduleType);
						key.SetValue(CompatibleSolsaTraVersionsValue, 
									 compatibleSolsaTraVersions);

                    	// Get the IsHead property.
                    	key.SetValue(IsHeadValue, moduleType.IsHead ? 1 : 0, RegistryValueKind.DWord);
					}
                }
            }
        }

        private static void UnregisterModuleType(IFdtModuleType moduleType)
        {
            // Delete registry entry for this module type.
            foreach (string requiredBusCategory in moduleType.RequiredBusCategories) {
                string subKey = string.Format(@"{0}\{1}\{2}", ModulesRegistryPath,
                                              requiredBusCategory,
                                              moduleType.RegistrationKey);
                Registry.LocalMachine.DeleteSubKey(subKey, false);
            }
        }

		private static string GetCompatibleSolsaTraVersions(IFdtModuleType moduleType)
		{
			if (moduleType.CompatibleSolsaTraVersions == null) {
				return String.Empty;
			}
			return  String.Join(",", new List<String>(moduleType.CompatibleSolsaTraVersions).ToArray()) ??
					String.Empty;			
		}

        private static RegistryKey TryCreateSubKey(RegistryKey key, string subKey)
        {
            if (key == null) {
                return null;
            }
            try {
                return key.CreateSubKey(subKey);
            /* Known exceptions in desktop CLR 3.5: */
            } catch (ArgumentException) {
                return null;
            // The parent key was disposed in the last minute.
            } catch (ObjectDisposedException) {
                return null;
            /* Other known exceptions: */
            } catch (System.IO.IOException) {
                return null;
            } catch (UnauthorizedAccessException err) {
                Trace(string.Format("Couldn't create registry subkey {0} (Access denied).", subKey), err);
                return null;
            } catch (System.Security.SecurityException err) {
                Trace(string.Format("Couldn't create registry subkey {0} (Access denied).", subKey), err);
                return null;
            /* Unexpected exceptions: */
            } catch (Exception err) {
                Trace(string.Format("Couldn't create registry subkey {0} (Unexpected exception!).", subKey), err);
                return null;
            }
        }

        private static Assembly TryLoadAssembly(string codeBase)
        {
            try {
                return Assembly.LoadFrom(codeBase);
            /* Known exceptions in desktop CLR 3.5: */
            // Was the code base an empty string or null?
            } catch (ArgumentException) {
                return null;
            // Was the code base not existent?
            } catch (System.IO.FileNotFoundException) {
                return null;
            } catch (System.IO.FileLoadException) {
                return null;
            // Was the file not an assembly (= manifest) or native image?
            } catch (BadImageFormatException) {
                return null;
            } catch (System.Security.SecurityException) { 
                return null;
            /* Unexpected exceptions: */
            } catch (Exception err) {
                Trace(string.Format("Couldn't load assembly from {0} (Unexpected exception!).", codeBase), err);
                return null;
            }
        }

        private static RegistryKey TryOpenSubKey(RegistryKey key, string subKey)
        {
            if (key == null) {
                return null;
            }
            try {
                return key.OpenSubKey(subKey);
            /* Known exceptions in desktop CLR 3.5: */
            } catch (ArgumentException) {
                return null;
            // The parent key was disposed in the last minute.
            } catch (ObjectDisposedException) {
                return null;
            } catch (System.Security.SecurityException) {
                return null;
            /* Unexpected exceptions: */
            } catch (Exception err) {
                Trace(string.Format("Couldn't open registry subkey {0} (Unexpected exception!).", subKey), err);
                return null;
            }
        }

        private static void Trace(string message, Exception err)
        {
            message += Environment.NewLine;
            message += err;
            Trace(message);
        }

        private static void Trace(string message)
        {
            // Traces to its own debug channel.
            System.Diagnostics.Trace.WriteLine(message);
            // Prints to the adapter.
            var lh = WriteTraceMessage;
            if (lh != null) {
                lh(message);
            }
        }
    }
}
