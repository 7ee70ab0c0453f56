/*
 * Keeps the station's module list, which holds an optional CPU, the backplane modules in slot
 * order and one device chain per non-backplane CPU channel, and serves it to the head DTM through
 * insert, remove, tag-name and parameter calls. Backplane edits go through OnCmlChanged, which
 * renumbers module addresses, raises CmlChanged and marks the station dirty; chain and tag-name
 * edits only mark it dirty. Tag names flow both ways: SetTagName writes a name from the head DTM
 * while _isSettingTagName holds back the echo, and changes made inside the station reach the head
 * DTM through TagNamesChanged. SetCpu must run before chains can take devices, because it creates
 * the chains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SolsaTra.PrivateInterfaces.Fdt;
using SolsaTra.V1.Implementations.Station.Cab;
using SolsaTra.V1.Module.Configuration;
using SolsaTra.V1.Module.FdtCatalog;
using SolsaTra.V1.Module.Gateway;
using SolsaTra.V1.Module.Head;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1.Module.Online;
using SolsaTra.V1.Module.Versions;
using SolsaTra.V1.Station.Cml;
using SolsaTra.V1.Station.Fdt;
using SolsaTra.V1.Station.Fdt.FdtParameters;
using SolsaTra.V1.Station.Fdt.ModuleList;

namespace Norvatec.SyteVo.FSStation.Station.Fdt
{
    /// <summary>
    /// The module list: the CPU, the backplane modules by slot (0-based; the DTMs' backplane address is
    /// the slot, the station's own calls back to the head use slot + 1 since 0 is the head itself), and
    /// the device chains of the EFI channels (address = depth in the chain).
    /// </summary>
    public sealed partial class SafetyStation : IStationModuleList, IStationCml, ITagNameExchange, IStationFdtParameters
    {
        /// <summary>
        /// HasRoomFor checks these limits; MaxXtModules also bounds the XT addresses 1..12 that
        /// AssignModuleAddresses hands out and ListedModules reads.
        /// </summary>
        public const int MaxGateways = 2;
        public const int MaxXtModules = 12;
        /// <summary>
        /// Gateways take this address plus their index, so the first gateway gets 13 and the second
        /// gets 14.
        /// </summary>
        private const byte FirstGatewayAddress = 13;

        /// <summary>
        /// Backplane modules in slot order; the list index is the DTM backplane address, and the
        /// head DTM sees each module at index + 1.
        /// </summary>
        private readonly List<IModule> _modules = new List<IModule>();
        /// <summary>
        /// EFI device chains keyed by channel name, where a device's index is its depth. Only
        /// channels created by SetCpu exist, so an insert into any other channel fails.
        /// </summary>
        private readonly Dictionary<string, List<SdlDevice>> _chains = new Dictionary<string, List<SdlDevice>>();
        private IModule _cpu;
        /// <summary>
        /// True only while SetTagName writes a module's tag name, so that ModuleTagName_Changed
        /// does not report the head DTM's own change back to it.
        /// </summary>
        private bool _isSettingTagName;

        [Serializable]
        internal sealed class SdlDevice
        {
            public string FdtName;
            public string TagName;
        }

        private IEnumerable<IModule> AllModules()
        {
            // When a CPU is set it comes first, so Cml and GetModules list it before the backplane
            // modules.
            return (_cpu == null ? Enumerable.Empty<IModule>() : new[] { _cpu }).Concat(_modules);
        }

        private static bool IsBackplane(string fdtChannel)
        {
            return fdtChannel == DtmAddresses.BackplaneFdtChannelName;
        }

        private IModuleType FindModuleType(string fdtName)
        {
            // Types without catalog info are skipped; the result is null when no catalog FDT name
            // matches.
            return _moduleTypes.FindFirstModuleType(t => t.FdtCatalogInfo != null && t.FdtCatalogInfo.FdtName == fdtName);
        }

        /// <summary>Creates a module of the type through the factory that offers it, in the station's work item.</summary>
        private IModule CreateModule(IModuleType type, FirmwareVersion firmwareVersion)
        {
            var factory = _moduleTypes.FindFirstModuleFactories(f => f.ModuleTypes.Contains(type));
            // A module inserted by hand has no firmware version and takes the highest revision; a
            // version read from the controller picks the revision that matches it.
            ModuleRevision revision = firmwareVersion != null ? type.GetRevision(firmwareVersion) : type.GetHighestRevision(false);
            IModule module = factory.CreateModule(type, revision);
            // The handler captures the module itself, not its slot, so ModuleTagName_Changed looks
            // up the current slot when the name changes.
            module.TagName.PropertyChanged += (sender, e) => ModuleTagName_Changed(module, e.PropertyName);
            var cabModule = module as ICabModule;
            if (cabModule != null)
            {
                // Only CAB modules get the station's work item; GetModuleService finds services
                // through that work item and returns null for modules without one.
                cabModule.Initialize(_wi);
            }
            return module;
        }

        /// <summary>Sets the CPU from a head module type, with empty EFI chains for its channels.</summary>
        private void SetCpu(IModule cpu)
        {
            if (_cpu != null)
            {
                // The previous CPU is disposed before it is replaced.
                _cpu.Dispose();
            }
            _cpu = cpu;
            // A CPU that already has a work item keeps it.
            if (cpu is ICabModule cabCpu && cabCpu.WI == null) cabCpu.Initialize(_wi);
            // Replacing the CPU drops every EFI chain along with its devices and tag names; each
            // non-backplane channel of the new CPU starts with an empty chain.
            _chains.Clear();
            foreach (IFdtCatalogChannel channel in cpu.Type.FdtCatalogInfo.Channels.Where(c => !c.IsBackplane))
            {
                _chains[channel.Name] = new List<SdlDevice>();
            }
        }

        /// <summary>System-bus addresses: CPU 0, XT modules 1..12 in slot order, gateways 13 and 14.</summary>
        private void AssignModuleAddresses()
        {
            // Example: modules [XT, gateway, XT, gateway] get addresses 1, 13, 2, 14, and the
            // gateways get GatewaySlot 1 and 2. The CPU's address is not touched here.
            byte xtAddress = 1;
            int gatewayIndex = 0;
            foreach (IModule module in _modules)
            {
                var gateway = module as IGatewayModule;
                if (gateway != null)
                {
                    gateway.Slot = (GatewaySlot)(gatewayIndex + 1);
                    module.ModuleAddress = (byte)(FirstGatewayAddress + gatewayIndex++);
                }
                else
                {
                    module.ModuleAddress = xtAddress++;
                }
            }
        }

        private void OnCmlChanged()
        {
            // Addresses are renumbered before CmlChanged is raised, so handlers already read the
            // new addresses.
            AssignModuleAddresses();
            var handler = CmlChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            SetDirty();
        }

        private static bool IsModuleModified(IModule module)
        {
            var configuration = GetModuleService<IModuleConfiguration<IModuleData>>(module);
            // A module without a configuration service counts as unmodified.
            return configuration != null && configuration.IsModified;
        }

        private static T GetModuleService<T>(IModule module) where T : class
        {
            var cabModule = module as ICabModule;
            // Null when the module is not a CAB module, has no work item yet, or offers no service
            // of type T.
            return cabModule == null || cabModule.WI == null ? null : cabModule.WI.Services.Get(typeof(T)) as T;
        }

        /// <summary>The backplane holds up to two gateways and twelve XT modules.</summary>
        private bool HasRoomFor(IModuleType type)
        {
            // Gateways and XT modules are counted separately: with two gateways present another
            // gateway is refused, while XT modules still fit until twelve are placed.
            return type.Classification == ModuleClassification.Gateway
                ? _modules.OfType<IGatewayModule>().Count() < MaxGateways
                : _modules.Count(m => !(m is IGatewayModule)) < MaxXtModules;
        }

        #region IStationModuleList

        public InsertDtmInfo AdjustInsertInfo(InsertDtmInfo insertInfo)
        {
            string channel = insertInfo.InsertAddress.FdtChannel;
            // Backplane positions are clamped to 0..count, so with three modules 7 becomes 3 (an
            // append) and -2 becomes 0. Any other channel gets address 0.
            int address = IsBackplane(channel) ? Math.Max(0, Math.Min(insertInfo.InsertAddress.ChannelAddress, _modules.Count)) : 0;
            return new InsertDtmInfo(new DtmAddress(channel, address), insertInfo.FdtName, insertInfo.XmlParameters);
        }

        public bool CanInsertDtm(InsertDtmInfo insertInfo)
        {
            if (!_status.CanEditConfiguration)
            {
                return false;
            }
            string channel = insertInfo.InsertAddress.FdtChannel;
            if (IsBackplane(channel))
            {
                IModuleType type = FindModuleType(insertInfo.FdtName);
                // Head types cannot sit on the backplane; unknown or unsupported types and a full
                // backplane are refused.
                return type != null && !type.FdtCatalogInfo.IsHead && type.FdtCatalogInfo.IsSupported && HasRoomFor(type);
            }
            List<SdlDevice> chain;
            // Chain devices can only be appended: the address must equal the current chain length,
            // and an unknown channel is refused.
            return _chains.TryGetValue(channel, out chain) && chain.Count == insertInfo.InsertAddress.ChannelAddress;
        }

        public void InsertDtm(InsertDtmInfo insertInfo)
        {
            string channel = insertInfo.InsertAddress.FdtChannel;
            int address = insertInfo.InsertAddress.ChannelAddress;
            if (IsBackplane(channel))
            {
                IModuleType type = FindModuleType(insertInfo.FdtName);
                // Inserting the type that already sits at that slot changes nothing, so a repeated
                // call from the head DTM is harmless.
                if (address < _modules.Count && _modules[address].Type == type)
                {
                    return;
                }
                // Type and room are checked again here, so InsertDtm does not depend on
                // CanInsertDtm having been called first.
                if (type == null || !HasRoomFor(type))
                {
                    throw new ModuleListException(string.Format("The backplane takes no further module of type '{0}'.", insertInfo.FdtName));
                }
                // An address beyond the end appends the module.
                _modules.Insert(Math.Min(address, _modules.Count), CreateModule(type, null));
                OnCmlChanged();
            }
            else
            {
                List<SdlDevice> chain;
                if (!_chains.TryGetValue(channel, out chain))
                {
                    throw new ModuleListException(string.Format("There is no channel '{0}'.", channel));
                }
                // A device with the same FDT name at that depth is kept as it is.
                if (address < chain.Count && chain[address].FdtName == insertInfo.FdtName)
                {
                    return;
                }
                // New chain devices have no tag name until SetTagName gives them one.
                chain.Insert(Math.Min(address, chain.Count), new SdlDevice { FdtName = insertInfo.FdtName });
                SetDirty();
            }
        }

        public bool CanRemoveDtm(DtmAddress dtmAddress)
        {
            List<SdlDevice> chain;
            // Backplane addresses are valid below the module count; chain addresses are valid
            // below the length of a known channel's chain.
            return _status.CanEditConfiguration && (IsBackplane(dtmAddress.FdtChannel)
                ? dtmAddress.ChannelAddress < _modules.Count
                : _chains.TryGetValue(dtmAddress.FdtChannel, out chain) && dtmAddress.ChannelAddress < chain.Count);
        }

        public void RemoveDtm(DtmAddress dtmAddress)
        {
            int address = dtmAddress.ChannelAddress;
            List<SdlDevice> chain;
            if (IsBackplane(dtmAddress.FdtChannel))
            {
                if (address < _modules.Count)
                {
                    IModule module = _modules[address];
                    // The module leaves the list before it is disposed, and OnCmlChanged then
                    // renumbers the remaining modules.
                    _modules.RemoveAt(address);
                    module.Dispose();
                    OnCmlChanged();
                }
            }
            else if (_chains.TryGetValue(dtmAddress.FdtChannel, out chain) && address < chain.Count)
            {
                // Removing a chain device also removes every device behind it: in a chain of four,
                // removing depth 1 leaves only depth 0.
                chain.RemoveRange(address, chain.Count - address);
                SetDirty();
            }
        }

        public bool CanMoveDtm(DtmAddress dtmAddress, DtmAddress newDtmAddress)
        {
            // Moves are never offered, and MoveDtm throws if it is called anyway.
            return false;
        }

        public void MoveDtm(DtmAddress dtmAddress, DtmAddress newDtmAddress)
        {
            throw new ModuleListException("Moving modules is not supported.");
        }

        #endregion

        #region IStationCml

        public event EventHandler CmlChanged;

        public IHeadModule Head
        {
            get { return null; }
        }

        public IList<IModule> Cml
        {
            // A new list is built on each get, so changing it does not change the station.
            get { return AllModules().ToList(); }
        }

        public IEnumerable<T> GetModules<T>() where T : class
        {
            return AllModules().OfType<T>();
        }

        public int? GetModuleBusAddress(IModule module)
        {
            // Null for a module that is neither the CPU nor on the backplane.
            return AllModules().Contains(module) ? module.ModuleAddress : (int?)null;
        }

        #endregion

        #region ITagNameExchange

        public event TagNamesChangedCallback TagNamesChanged;

        public string GetTagName(DtmAddress dtmAddress)
        {
            // The CPU address is checked first. Backplane addresses then index _modules directly
            // (with no + 1), and any other address is looked up in the chains.
            if (dtmAddress == DtmAddresses.CpuAddress)
            {
                return _cpu == null ? null : _cpu.TagName.UserTagName;
            }
            if (IsBackplane(dtmAddress.FdtChannel))
            {
                return dtmAddress.ChannelAddress < _modules.Count ? _modules[dtmAddress.ChannelAddress].TagName.UserTagName : null;
            }
            SdlDevice device = GetSdlDevice(dtmAddress);
            return device == null ? null : device.TagName;
        }

        public void SetTagName(DtmAddress dtmAddress, string tagName)
        {
            // The CPU and backplane modules are tried first; only when neither matches is the
            // address treated as a chain device.
            IModule module = dtmAddress == DtmAddresses.CpuAddress ? _cpu
                : IsBackplane(dtmAddress.FdtChannel) && dtmAddress.ChannelAddress < _modules.Count ? _modules[dtmAddress.ChannelAddress] : null;
            SdlDevice device = module == null ? GetSdlDevice(dtmAddress) : null;
            // An unchanged name is ignored, so the station is not marked dirty.
            if (module != null && module.TagName.UserTagName != tagName)
            {
                // The flag is set only around the write, and finally clears it even if a
                // PropertyChanged handler throws.
                _isSettingTagName = true;
                try
                {
                    module.TagName.UserTagName = tagName;
                }
                finally
                {
                    _isSettingTagName = false;
                }
                SetDirty();
            }
            else if (device != null && device.TagName != tagName)
            {
                device.TagName = tagName;
                SetDirty();
            }
        }

        /// <summary>Tells the head DTM of tag names changed inside the station (head addresses: backplane slot + 1).</summary>
        private void OnTagNamesChanged(IDictionary<DtmAddress, string> tagNames)
        {
            var handler = TagNamesChanged;
            // Nothing is sent for an empty set of names.
            if (handler != null && tagNames.Count > 0)
            {
                handler(tagNames);
            }
        }

        /// <summary>A module's tag name changed inside the station (views, tag name manager): the head DTM is told.</summary>
        private void ModuleTagName_Changed(IModule module, string propertyName)
        {
            int slot = _modules.IndexOf(module);
            // Ignored here: the head DTM's own writes, changes to other properties, and modules
            // that are neither the CPU nor still in the list.
            if (_isSettingTagName || propertyName != "UserTagName" || (module != _cpu && slot < 0))
            {
                return;
            }
            SetDirty();
            // Backplane slot 2 is reported to the head DTM as module address 3.
            DtmAddress address = module == _cpu ? DtmAddresses.CpuAddress : DtmAddresses.GetModuleAddress(slot + 1);
            OnTagNamesChanged(new Dictionary<DtmAddress, string> { { address, module.TagName.UserTagName } });
        }

        private SdlDevice GetSdlDevice(DtmAddress dtmAddress)
        {
            List<SdlDevice> chain;
            // Null for a null or unknown channel, or for a depth past the end of the chain.
            return dtmAddress.FdtChannel != null && _chains.TryGetValue(dtmAddress.FdtChannel, out chain) && dtmAddress.ChannelAddress < chain.Count
                ? chain[dtmAddress.ChannelAddress] : null;
        }

        #endregion

        #region IStationFdtParameters

        /// <summary>
        /// The station's exported variables: DeviceSpecificData (the head and its modules, as
        /// fdtName@moduleAddress), StationVersionInformation (tool version; CPU firmware) and
        /// FlexiLinkDeviceSpecificData (letter, mode, EFI address and baud rate).
        /// </summary>
        public string GetParameter(DtmAddress dtmAddress, string parameterName)
        {
            switch (parameterName)
            {
                case "DeviceSpecificData":
                    // Example: head "H" with module "A" at address 1 and module "G" at 13 gives
                    // <Station head="H"><Module>A@1</Module><Module>G@13</Module></Station>.
                    // Without a CPU the head attribute is empty.
                    var data = new StringBuilder("<Station head=\"").Append(_cpu == null ? string.Empty : _cpu.Type.FdtCatalogInfo.FdtName).Append("\">");
                    foreach (IModule module in _modules)
                    {
                        data.AppendFormat("<Module>{0}@{1}</Module>", module.Type.FdtCatalogInfo.FdtName, module.ModuleAddress);
                    }
                    return data.Append("</Station>").ToString();
                case "StationVersionInformation":
                    return string.Format("{0}; {1}", _status.ToolVersion, _status.HeadFirmwareVersion);
                case "FlexiLinkDeviceSpecificData":
                    return string.Format("<FlexiLink letter=\"{0}\" mode=\"{1}\" efiAddress=\"{2}\" baudrate=\"{3}\"/>",
                        _status.Letter, _status.FlexiLinkMode, _status.EfiAddress, _status.Baudrate);
            }
            // Any other parameter name gives null.
            return null;
        }

        public void OnParameterChanged(DtmAddress dtmAddress, string parameterName, string parameterValue)
        {
        }

        #endregion
    }
}
