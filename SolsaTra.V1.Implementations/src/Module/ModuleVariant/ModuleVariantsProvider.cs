using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SolsaTra.V1.Implementations.Module.FdtCatalog;
using SolsaTra.V1.Module.Atab;
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1_9_0.Module.ModuleVariant;

namespace SolsaTra.V1.Implementations.Module.ModuleVariant
{
    /// <summary>
    /// Reads the variants of a module type: the Variant elements of its catalogue entry (in the catalogue of the
    /// type's assembly, see <see cref="FdtCatalogLoader"/>) whose "For" names the module type value.
    /// </summary>
    public class ModuleVariantsProvider
    {
        public IList<IModuleVariantInfo> GetModuleVariantsInfo(ModuleTypeValue moduleTypeValue, IModuleType moduleType)
        {
            XDocument catalog = FdtCatalogLoader.LoadCatalog(moduleType.GetType().Assembly);
            return catalog.Root.Elements("Module")
                .Where(m => (string)m.Attribute("Id") == moduleType.FdtCatalogInfo.Id)
                .Elements("Variant")
                .Where(v => (ModuleTypeValue)Enum.Parse(typeof(ModuleTypeValue), (string)v.Attribute("For")) == moduleTypeValue)
                .Select(v => (IModuleVariantInfo)new ModuleVariantInfo(v))
                .ToList();
        }

        private sealed class ModuleVariantInfo : IModuleVariantInfo
        {
            private readonly XElement _variant;

            public ModuleVariantInfo(XElement variant)
            {
                _variant = variant;
            }

            public string Name
            {
                get { return (string)_variant.Attribute("Name"); }
            }

            public bool SupportsRevision(ModuleRevision revision)
            {
                return FdtCatalogLoader.SupportsRevision(_variant, revision);
            }
        }
    }
}
