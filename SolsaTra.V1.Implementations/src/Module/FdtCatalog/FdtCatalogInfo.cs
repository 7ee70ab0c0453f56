/*
 * Turns one deserialized catalogue device into catalogue data. Name, version and icon are copied,
 * and bus categories and channels are wrapped. Supported languages come from the device or else
 * from the given culture list. A channel is marked as backplane by looking up its bus category
 * GUID among the device's own categories. Head, supported and uninitialised flags stay settable
 * for the module type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolsaTra.V1.Module.FdtCatalog;
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1.XmlObjects;

namespace SolsaTra.V1.Implementations.Module.FdtCatalog
{
    /// <summary>
    /// One catalogue entry (a Device of the catalogue). What the file does not hold, head or not, supported and
    /// uninitialised, the module type that loads the entry sets.
    /// </summary>
    public sealed class FdtCatalogInfo : IFdtCatalogInfo
    {
        private const string BackplaneBusCategoryName = "Backplane";

        public FdtCatalogInfo(FdtModuleCatalogDevice device, IList<int> cultureLanguages)
        {
            // The device name serves both as the lookup id and as the FDT name.
            Id = device.Name;
            FdtName = device.Name;
            Version = device.Version;
            Icon = device.Icon;
            IsSupported = true;
            // A device without bus categories gets an empty array, so the channel check below
            // finds no backplane instead of failing.
            var busCategories = device.BusCategories ?? new FdtModuleCatalogDeviceBusCategory[0];
            BusCategories = busCategories.Select(b => (IFdtCatalogBusCategory)new FdtCatalogBusCategory(b)).ToList();
            // GUID and name must match together. A category with the channel's GUID but another
            // name, or one named Backplane under another GUID, leaves the channel off the
            // backplane.
            Channels = (device.FdtChannels ?? new FdtModuleCatalogDeviceFdtChannel[0])
                .Select(c => (IFdtCatalogChannel)new FdtCatalogChannel(c, busCategories.Any(b => b.Guid == c.BusCategory && b.Name == BackplaneBusCategoryName)))
                .ToList();
            // An empty language list counts as none, so the device then takes the LCIDs of the
            // given cultures.
            SupportedLanguages = device.SupportedLanguages != null && device.SupportedLanguages.Length > 0
                ? device.SupportedLanguages.Select(l => l.Lcid).ToList()
                : cultureLanguages;
        }

        public bool AsUninitialized { get; set; }
        public IList<IFdtCatalogBusCategory> BusCategories { get; }
        public IList<IFdtCatalogChannel> Channels { get; }
        public string FdtName { get; }
        public string Icon { get; }
        public string Id { get; }
        public bool IsHead { get; set; }
        public bool IsSupported { get; set; }
        public IList<int> SupportedLanguages { get; }
        public string Version { get; }

        /// <summary>The catalogue names no revisions: every revision of the module type is meant.</summary>
        public bool SupportsRevision(ModuleRevision revision)
        {
            return true;
        }
    }

    internal sealed class FdtCatalogBusCategory : IFdtCatalogBusCategory
    {
        public FdtCatalogBusCategory(FdtModuleCatalogDeviceBusCategory busCategory)
        {
            Guid = busCategory.Guid;
            Name = busCategory.Name;
            // The text must name a CommunicationType member exactly, case included; otherwise
            // Enum.Parse throws and the entry is not built.
            CommunicationType = (CommunicationType)Enum.Parse(typeof(CommunicationType), busCategory.CommunicationType);
        }

        public CommunicationType CommunicationType { get; }
        public string Guid { get; }
        public string Name { get; }
    }

    /// <summary>A channel is the backplane when its bus category is the device's "Backplane" category.</summary>
    internal sealed class FdtCatalogChannel : IFdtCatalogChannel
    {
        public FdtCatalogChannel(FdtModuleCatalogDeviceFdtChannel channel, bool isBackplane)
        {
            Name = channel.Name;
            BusCategory = channel.BusCategory;
            IsBackplane = isBackplane;
        }

        public string BusCategory { get; }
        public bool IsBackplane { get; }
        public string Name { get; }
    }
}
