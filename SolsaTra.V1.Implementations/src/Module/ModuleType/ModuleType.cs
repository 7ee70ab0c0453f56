using System.Collections.Generic;
using System.Linq;
using SolsaTra.V1.Implementations.Element;
using SolsaTra.V1.Module.FdtCatalog;
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1.Module.Versions;
using SolsaTra.V1_9_0.Module.ModuleVariant;

namespace SolsaTra.V1.Implementations.Module.ModuleType
{
    /// <summary>Base of the module types: type data set by the derived type over a fixed list of revisions.</summary>
    public abstract class ModuleType : IModuleType
    {
        private readonly List<ModuleRevision> _revisions;
        private readonly TypeCode _typeCode = new TypeCode();

        protected ModuleType(IEnumerable<ModuleRevision> revisions)
        {
            _revisions = revisions.OrderBy(r => r.RevisionNumber).ToList();
        }

        public ModuleClassification Classification { get; protected set; }

        public IFdtCatalogInfo FdtCatalogInfo { get; set; }

        public ToolVersion ToolVersion { get; protected set; }

        public TypeCode TypeCode
        {
            get { return _typeCode; }
        }

        public IModuleUIInfo UIInfo { get; protected set; }

        public LocalizableBomInfo BomInfo { get; protected set; }

        public IList<IModuleVariantInfo> ModuleVariants { get; set; }

        /// <summary>All revisions; the types know no revision that is kept from FlexiLink stations.</summary>
        public IEnumerable<ModuleRevision> GetRevisions(bool forFlexiLink)
        {
            return _revisions;
        }

        public ModuleRevision GetHighestRevision(bool forFlexiLink)
        {
            return GetRevisions(forFlexiLink).LastOrDefault() ?? ModuleRevision.Undefined;
        }

        /// <summary>The highest revision whose minimum firmware the firmware reaches.</summary>
        public ModuleRevision GetRevision(FirmwareVersion firmwareVersion)
        {
            return _revisions.LastOrDefault(r => r.MinFirmwareVersion == null || r.MinFirmwareVersion <= firmwareVersion)
                ?? ModuleRevision.Undefined;
        }

        /// <summary>The type's own revision with the number of the given one.</summary>
        public ModuleRevision GetRevision(ModuleRevision revision)
        {
            return _revisions.FirstOrDefault(r => r == revision) ?? ModuleRevision.Undefined;
        }

        public bool SupportsRevision(ModuleRevision revision)
        {
            return _revisions.Contains(revision);
        }

        public IModuleVariantInfo GetModuleVariantInfo(string moduleVariant, ModuleRevision revision)
        {
            return ModuleVariants == null ? null
                : ModuleVariants.FirstOrDefault(v => v.Name == moduleVariant && v.SupportsRevision(revision));
        }
    }
}
