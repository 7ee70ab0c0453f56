/*
 * Adapts a module type to the module manager's IFdtModuleType view. Most properties read straight
 * through to the wrapped type's catalogue info. The required and supported bus category lists are
 * filtered from that info's categories by communication type, freshly on each read. The compatible
 * versions are just the array handed to the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using FSModuleManager;
using SolsaTra.V1.Module.FdtCatalog;
using SolsaTra.V1.Module.ModuleType;

namespace SolsaTra.V1.Implementations.ModuleManager
{
    /// <summary>A module type as the module manager sees it: its catalogue entry and bus categories.</summary>
    public class FdtModuleType : IFdtModuleType
    {
        private readonly IModuleType _moduleType;
        private readonly string[] _compatibleSolsaTraVersions;

        public FdtModuleType(IModuleType moduleType, string[] compatibleSolsaTraVersions)
        {
            _moduleType = moduleType;
            _compatibleSolsaTraVersions = compatibleSolsaTraVersions;
        }

        public IModuleType ModuleType
        {
            get { return _moduleType; }
        }

        public object FdtCatalogInfo
        {
            get { return _moduleType.FdtCatalogInfo; }
        }

        /// <summary>
        /// The catalogue entry's Id is the key the type is registered under, so two types with the
        /// same Id collide.
        /// </summary>
        public string RegistrationKey
        {
            get { return _moduleType.FdtCatalogInfo.Id; }
        }

        /// <summary>
        /// Each read builds a new list, so changing the returned list doesn't touch the catalogue
        /// info.
        /// </summary>
        public IList<string> RequiredBusCategories
        {
            get { return GetBusCategories(CommunicationType.Required); }
        }

        public IList<string> SupportedBusCategories
        {
            get { return GetBusCategories(CommunicationType.Supported); }
        }

        public bool IsHead
        {
            get { return _moduleType.FdtCatalogInfo.IsHead; }
        }

        public IList<string> CompatibleSolsaTraVersions
        {
            get { return _compatibleSolsaTraVersions; }
        }

        /// <summary>The categories of the communication type; "Both" counts as required and as supported.</summary>
        private IList<string> GetBusCategories(CommunicationType communicationType)
        {
            // Flag test: a category is taken when its CommunicationType shares any bit with the
            // requested value, and its Guid string is returned in catalogue order.
            return _moduleType.FdtCatalogInfo.BusCategories
                .Where(c => (c.CommunicationType & communicationType) != 0)
                .Select(c => c.Guid)
                .ToList();
        }
    }
}
