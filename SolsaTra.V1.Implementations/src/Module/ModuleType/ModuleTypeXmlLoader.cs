using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using SolsaTra.V1.Implementations.Module.FdtCatalog;
using SolsaTra.V1.Module.Atab;

namespace SolsaTra.V1.Implementations.Module.ModuleType
{
    /// <summary>Reads module type data from the catalogue of a module assembly (see <see cref="FdtCatalogLoader"/>).</summary>
    public static class ModuleTypeXmlLoader
    {
        /// <summary>The TypeKeyVersion of the catalogue's Module element with the module type.</summary>
        /// <exception cref="InvalidOperationException">The assembly has no catalogue or no such entry.</exception>
        public static VersionValue GetTypeKeyVersion(Assembly assembly, ModuleTypeValue moduleType)
        {
            XDocument catalog = FdtCatalogLoader.LoadCatalog(assembly);
            if (catalog == null)
            {
                throw new InvalidOperationException("No module type catalogue in " + assembly.FullName);
            }
            XElement module = catalog.Root.Elements("Module").First(m =>
                m.Attribute("ModuleType") != null
                && (ModuleTypeValue)Enum.Parse(typeof(ModuleTypeValue), (string)m.Attribute("ModuleType")) == moduleType);
            return (VersionValue)Enum.Parse(typeof(VersionValue), (string)module.Attribute("TypeKeyVersion"));
        }
    }
}
