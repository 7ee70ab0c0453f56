using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using SolsaTra.V1.Module.FdtCatalog;
using SolsaTra.V1.XmlObjects;

namespace SolsaTra.V1.Implementations.Module.FdtCatalog
{
    /// <summary>
    /// Reads the FDT catalogue of a module assembly, its embedded resource "FdtCatalog.xml": an FdtModuleCatalog
    /// document, checked against its schema by <see cref="FdtModuleCatalogEntityFactory"/>. Each Device becomes
    /// one entry under its Name.
    /// </summary>
    public class FdtCatalogLoader
    {
        private readonly List<IFdtCatalogInfo> _catalogInfos = new List<IFdtCatalogInfo>();

        /// <summary>Loads the catalogue; the cultures (of the module's resources) are the supported languages of a device that lists none.</summary>
        /// <exception cref="System.Xml.Schema.XmlSchemaValidationException">The catalogue breaks its schema.</exception>
        public bool TryLoadConfig(Assembly assembly, IEnumerable<CultureInfo> cultures)
        {
            string name = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("FdtCatalog.xml"));
            if (name == null)
            {
                return false;
            }
            FdtModuleCatalog catalog;
            using (Stream stream = assembly.GetManifestResourceStream(name))
            {
                catalog = FdtModuleCatalogEntityFactory.Instance.Load(stream);
            }
            List<int> languages = cultures.Select(c => c.LCID).ToList();
            _catalogInfos.AddRange((catalog.Devices ?? new FdtModuleCatalogDevice[0]).Select(d => new FdtCatalogInfo(d, languages)));
            return true;
        }

        public IFdtCatalogInfo FindCatalogInfo(string id)
        {
            return _catalogInfos.FirstOrDefault(c => c.Id == id);
        }
    }
}
