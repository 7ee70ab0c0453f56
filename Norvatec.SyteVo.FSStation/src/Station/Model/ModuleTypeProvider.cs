/*
 * At construction, loads the module assemblies that the module manager returns for the given bus
 * categories. It creates one instance of each exported concrete module factory type that has a
 * public parameterless constructor, and keeps these instances for the provider's lifetime. The
 * find methods filter that fixed list, and module types are gathered again from each factory's
 * ModuleTypes on every call rather than cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FSModuleManager;
using SolsaTra.V1.Implementations.ModuleManager;
using SolsaTra.V1.Module.Factory;
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1.Station.Module;

namespace Norvatec.SyteVo.FSStation.Station.Model
{
    /// <summary>
    /// The module types and factories of the module assemblies registered for the station's bus categories
    /// (found through the module manager).
    /// </summary>
    public sealed class ModuleTypeProvider : IModuleTypeProvider
    {
        private readonly List<IModuleFactory> _factories = new List<IModuleFactory>();

        public ModuleTypeProvider(IEnumerable<string> busCategories)
        {
            // The categories are copied into an array once, so later changes to the passed
            // sequence have no effect; a null sequence throws here.
            var filter = new RequiredBusCategoryModuleTypeFilter { NeededRequiredBusCategories = busCategories.ToArray() };
            foreach (Assembly assembly in ModuleManager.LoadModuleAssemblies(filter))
            {
                foreach (Type type in assembly.GetExportedTypes())
                {
                    // IsAbstract is true for interfaces as well as abstract classes, so both are
                    // skipped. GetConstructor(Type.EmptyTypes) only finds a public parameterless
                    // constructor, so Activator.CreateInstance is never reached for a type lacking
                    // one.
                    if (typeof(IModuleFactory).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                    {
                        _factories.Add((IModuleFactory)Activator.CreateInstance(type));
                    }
                }
            }
        }

        public IList<IModuleType> FindModuleTypes(Predicate<IModuleType> predicate)
        {
            // Results keep factory order, and a module type listed by two factories appears twice.
            return _factories.SelectMany(f => f.ModuleTypes).Where(t => predicate(t)).ToList();
        }

        public IModuleType FindFirstModuleType(Predicate<IModuleType> predicate)
        {
            return FindModuleTypes(predicate).FirstOrDefault();
        }

        public IList<IModuleFactory> FindModuleFactories(Predicate<IModuleFactory> predicate)
        {
            return _factories.Where(f => predicate(f)).ToList();
        }

        public IModuleFactory FindFirstModuleFactories(Predicate<IModuleFactory> predicate)
        {
            return _factories.FirstOrDefault(f => predicate(f));
        }
    }
}
