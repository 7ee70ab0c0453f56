using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using SolsaTra.V1.Module.FdtCatalog;
using SolsaTra.V1.Module.ModuleType;

namespace SolsaTra.V1.Implementations.Module.FdtCatalog
{
    /// <summary>
    /// Reads the FDT catalogue of a module assembly, its embedded resource "FdtCatalog.xml":
    /// <c>FdtCatalog/Module</c> (Id, FdtName, Version, Icon, IsHead, AsUninitialized, IsSupported, Revisions,
    /// ModuleType, TypeKeyVersion) with <c>BusCategory</c> (Guid, Name, CommunicationType), <c>Channel</c>
    /// (Name, BusCategory, IsBackplane) and <c>Variant</c> (Name, For, Revisions) elements.
    /// "Revisions" lists revision numbers ("1,2"); without it every revision is meant.
    /// </summary>
    public class FdtCatalogLoader
    {
        private readonly List<IFdtCatalogInfo> _catalogInfos = new List<IFdtCatalogInfo>();

        /// <summary>Loads the catalogue; the cultures (of the module's resources) are its supported languages.</summary>
        public bool TryLoadConfig(Assembly assembly, IEnumerable<CultureInfo> cultures)
        {
            XDocument catalog = LoadCatalog(assembly);
            if (catalog == null)
            {
                return false;
            }
            List<int> languages = cultures.Select(c => c.LCID).ToList();
            _catalogInfos.AddRange(catalog.Root.Elements("Module").Select(m => new FdtCatalogInfo(m, languages)));
            return true;
        }

        public IFdtCatalogInfo FindCatalogInfo(string id)
        {
            return _catalogInfos.FirstOrDefault(c => c.Id == id);
        }

        internal static XDocument LoadCatalog(Assembly assembly)
        {
            string name = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("FdtCatalog.xml"));
            if (name == null)
            {
                return null;
            }
            using (Stream stream = assembly.GetManifestResourceStream(name))
            {
                return XDocument.Load(stream);
            }
        }

        internal static bool SupportsRevision(XElement element, ModuleRevision revision)
        {
            string revisions = (string)element.Attribute("Revisions");
            return revisions == null || revisions.Split(',').Select(int.Parse).Contains(revision.RevisionNumber);
        }
    }
}
