using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SolsaTra.V1.Module.FdtCatalog;
using SolsaTra.V1.Module.ModuleType;

namespace SolsaTra.V1.Implementations.Module.FdtCatalog
{
    /// <summary>One catalogue entry (a Module element of the catalogue).</summary>
    internal sealed class FdtCatalogInfo : IFdtCatalogInfo
    {
        private readonly XElement _module;

        public FdtCatalogInfo(XElement module, IList<int> supportedLanguages)
        {
            _module = module;
            Id = (string)module.Attribute("Id");
            FdtName = (string)module.Attribute("FdtName");
            Version = (string)module.Attribute("Version");
            Icon = (string)module.Attribute("Icon");
            IsHead = (bool?)module.Attribute("IsHead") ?? false;
            AsUninitialized = (bool?)module.Attribute("AsUninitialized") ?? false;
            IsSupported = (bool?)module.Attribute("IsSupported") ?? true;
            BusCategories = module.Elements("BusCategory").Select(e => (IFdtCatalogBusCategory)new FdtCatalogBusCategory(e)).ToList();
            Channels = module.Elements("Channel").Select(e => (IFdtCatalogChannel)new FdtCatalogChannel(e)).ToList();
            SupportedLanguages = supportedLanguages;
        }

        public bool AsUninitialized { get; }
        public IList<IFdtCatalogBusCategory> BusCategories { get; }
        public IList<IFdtCatalogChannel> Channels { get; }
        public string FdtName { get; }
        public string Icon { get; }
        public string Id { get; }
        public bool IsHead { get; }
        public bool IsSupported { get; }
        public IList<int> SupportedLanguages { get; }
        public string Version { get; }

        public bool SupportsRevision(ModuleRevision revision)
        {
            return FdtCatalogLoader.SupportsRevision(_module, revision);
        }
    }

    internal sealed class FdtCatalogBusCategory : IFdtCatalogBusCategory
    {
        public FdtCatalogBusCategory(XElement busCategory)
        {
            Guid = (string)busCategory.Attribute("Guid");
            Name = (string)busCategory.Attribute("Name");
            CommunicationType = (CommunicationType)Enum.Parse(typeof(CommunicationType), (string)busCategory.Attribute("CommunicationType"));
        }

        public CommunicationType CommunicationType { get; }
        public string Guid { get; }
        public string Name { get; }
    }

    internal sealed class FdtCatalogChannel : IFdtCatalogChannel
    {
        public FdtCatalogChannel(XElement channel)
        {
            Name = (string)channel.Attribute("Name");
            BusCategory = (string)channel.Attribute("BusCategory");
            IsBackplane = (bool?)channel.Attribute("IsBackplane") ?? false;
        }

        public string BusCategory { get; }
        public bool IsBackplane { get; }
        public string Name { get; }
    }
}
