using SolsaTra.V1.Module.Factory;
using SolsaTra.V1.Module.ModuleType;
using System.Collections.Generic;

namespace SolsaTra.V1.Station.Module
{
    /// <summary>
    /// Interface to get access to loaded module types.
    /// </summary>
    /// <example>
    /// Use Find* methods like Find(IModuleType => IModuleType.Id == 42) for id search or throw an exception if type not found:
    /// <code>
    /// var type = moduleProvider.FindModuleTypes(type => type.Id == typeId);
    /// if (type.Count != 1)
    ///     throw new Exception(string.Format("({0}) moduletypes with id {1}.", type.Count, typeId));
    /// </code>
    /// </example>
    public interface IModuleTypeProvider
    {
        /// <summary>
        /// Looks for all IModuleTypes with respect to given predicate.
        /// </summary>
        /// <param name="predicate">Function to check module type against.</param>
        /// <returns>Provides all types with respect to given predicate</returns>
        /// <example>
        /// Look for module types with respect to their ModuleTypeId:
        /// <code>
        /// var types = moduleProvider.FindModuleTypes(type => type.ModuleTypeId == [addCMLType].Id);
        /// </code>
        /// </example>
        IList<IModuleType> FindModuleTypes(System.Predicate<IModuleType> predicate);
        /// <summary>
        /// Looks for first IModeleType with respect to given predicate.
        /// </summary>
        /// <param name="predicate">Function to check module type against.</param>
        /// <returns></returns>
        /// <example>
        /// Look for the first module type with respect to their ModuleTypeId:
        /// <code>
        /// var type = moduleProvider.FindFirstModuleType(type => type.ModuleTypeId == [addCMLType].Id);
        /// </code>
        /// </example>
        IModuleType FindFirstModuleType(System.Predicate<IModuleType> predicate);

        /// <summary>
        /// Finds every module factory that matches the predicate.
        /// </summary>
        IList<IModuleFactory> FindModuleFactories(System.Predicate<IModuleFactory> predicate);
        /// <summary>
        /// Returns the first factory that matches; despite the plural name it returns a single
        /// factory.
        /// </summary>
        IModuleFactory FindFirstModuleFactories(System.Predicate<IModuleFactory> predicate);
    }
}
