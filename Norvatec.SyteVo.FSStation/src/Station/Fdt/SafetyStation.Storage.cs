/*
 * Builds the station's CPU and modules in one of three ways: from a head type name, from blocks
 * read off a scanned device, or from a saved string. It also writes them back to that string.
 * Saving packs the head record, one record per module, the chains, the process image tag names and
 * the status settings into a StationData, binary-serialises it and returns Base64. Loading
 * reverses this: it rebuilds each module from its type, hands back its configuration data with one
 * LoadContext shared by all modules, and then raises StationLoaded with that context. SyncTopology
 * runs after a scan and after children load, giving a head-DTM child to each station part that has
 * none and reporting their tag names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SolsaTra.PrivateInterfaces.Fdt;
using SolsaTra.PrivateInterfaces.Fdt.Persistence;
using SolsaTra.PrivateInterfaces.Module.Factory;
using SolsaTra.V1.Module.Atab;
using SolsaTra.V1.Module.Configuration;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1.Module.Online;
using SolsaTra.V1.Implementations.PI;
using SolsaTra.V1.Module.Versions;
using SolsaTra.V1.PI;
using SolsaTra.V1.PlausibilityCheck;
using SolsaTra.V1.Station.Fdt;
using SolsaTra.V1.Station.Fdt.ModuleList;
using SolsaTra.V1.Station.Fdt.Persistence;
using SolsaTra.V1.Station.FlexiLink;
using SolsaTra.V1_4_1.Station.FlexiLink;

namespace Norvatec.SyteVo.FSStation.Station.Fdt
{
    /// <summary>
    /// Creation and persistence. The station string is the Base64 text of the binary-serialised
    /// <see cref="StationData"/>; each module's own configuration travels inside it as its IModuleData.
    /// </summary>
    public sealed partial class SafetyStation : IStationStorage2, IProjectImport
    {
        /// <summary>
        /// Passed as the FDT name, this selects the head type flagged AsUninitialized rather than a
        /// type matched by FdtName (see FindHeadType).
        /// </summary>
        public const string UninitializedFdtName = "Uninitialized";

        /// <summary>
        /// One module as saved: the FdtName needed to find its type again, its firmware and tag
        /// name, and the opaque data its configuration service saved. Data is null when the module
        /// has no such service.
        /// </summary>
        [Serializable]
        internal sealed class ModuleRecord
        {
            public string FdtName;
            public FirmwareVersion FirmwareVersion;
            public string UserTagName;
            public IModuleData Data;
        }

        /// <summary>
        /// The whole serialised station. BinaryFormatter needs [Serializable] on it and on
        /// ModuleRecord, and every object stored in these fields must be serialisable too, or
        /// SaveInstance throws.
        /// </summary>
        [Serializable]
        internal sealed class StationData
        {
            public ModuleRecord Head;
            public int HeadCommunicationAddress;
            public FlexiLinkLetter Letter;
            public FlexiLinkMode FlexiLinkMode;
            public EfiBaudrate Baudrate;
            /// <summary>
            /// Nullable, so a station saved without a configuration checksum restores null rather
            /// than zero.
            /// </summary>
            public long? ConfigChecksum;
            public List<ModuleRecord> Modules = new List<ModuleRecord>();
            /// <summary>
            /// Keyed by chain name; a device's index in its list is its depth, which SyncTopology
            /// uses in its DTM address.
            /// </summary>
            public Dictionary<string, List<SdlDevice>> Chains = new Dictionary<string, List<SdlDevice>>();
            /// <summary>The process image's byte and bit tag names, by their location.</summary>
            public Dictionary<string, string> PITagNames = new Dictionary<string, string>();
        }

        /// <summary>
        /// One instance per LoadInstance call, shared by the head and every module's
        /// LoadConfiguration so that they collect plausibility results and exchange objects through
        /// Store; StationLoaded hands it on afterwards.
        /// </summary>
        private sealed class LoadContext : ILoadContext
        {
            private readonly PlausibilityOptions _options = new PlausibilityOptions(true);
            private readonly PlausibilityResultCollection _results = new PlausibilityResultCollection();
            private readonly IDictionary<object, object> _store = new Dictionary<object, object>();

            public PlausibilityOptions PlausibilityOptions { get { return _options; } }
            public PlausibilityResultCollection PlausibilityResults { get { return _results; } }
            public IDictionary<object, object> Store { get { return _store; } }
        }

        public event EventHandler<StationLoadedEventArgs> StationLoaded;

        /// <summary>Creates the CPU of the head type with that device name ("Uninitialized": the head type itself).</summary>
        public void CreateInstance(string fdtName, FirmwareVersion firmwareVersion)
        {
            IModuleType type = FindHeadType(fdtName);
            if (type == null)
            {
                throw new ArgumentException(string.Format("There is no head module type '{0}'.", fdtName), "fdtName");
            }
            // The version is also kept in the status, because SaveInstance saves that value, not
            // the CPU's, as the head's firmware version.
            SetCpu(CreateModule(type, firmwareVersion));
            _status.HeadFirmwareVersion = firmwareVersion;
            // A new CPU marks the project dirty and raises IsDirtyChanged(true).
            SetDirty();
        }

        /// <summary>
        /// Creates the CPU and the modules from the scanned blocks (6 type key, 10 serial number, 12 hardware and
        /// 22 software release, 32 CRCs, 33 module list); the DTMs follow on the UI thread.
        /// </summary>
        public void CreateInstance(ScanInstanceArgs args)
        {
            // Wraps the raw block contents so that typed values such as the type code, serial
            // number, CRC and module list can be read.
            var blocks = new Online.CpuRegisterInterface(args.BlockContents);
            // The type code read from the device wins; the FDT name is used only when no head type
            // has that code.
            IModuleType type = _moduleTypes.FindFirstModuleType(t => t.FdtCatalogInfo != null && t.FdtCatalogInfo.IsHead && t.TypeCode.Equals(blocks.TypeCode))
                ?? FindHeadType(args.FdtName);
            if (type == null)
            {
                throw new ArgumentException(string.Format("There is no head module type '{0}'.", args.FdtName), "args");
            }
            // The factory is cast to ICpuModuleFactory for its CreateModuleForScan, so a head
            // type's factory must implement it, otherwise InvalidCastException.
            var factory = (ICpuModuleFactory)_moduleTypes.FindFirstModuleFactories(f => f.ModuleTypes.Contains(type));
            SetCpu(factory.CreateModuleForScan(type, args.BlockContents));
            // Unlike the other CreateInstance, the firmware version comes from the scanned CPU
            // itself.
            _status.HeadFirmwareVersion = _cpu.FirmwareVersion;
            // Each value is taken only if its block was read; a missing block leaves the earlier
            // status value and, for the module list, adds no modules.
            if (args.BlockContents.ContainsKey(blocks.SerialNumber.BlockNr))
            {
                _status.HeadSerialNumber = blocks.SerialNumberValue;
            }
            if (args.BlockContents.ContainsKey(blocks.Crc.BlockNr))
            {
                _status.DeviceChecksum = blocks.OverallCrc;
            }
            if (args.BlockContents.ContainsKey(blocks.SystemMem.BlockNr))
            {
                // Modules are created in list order with no firmware version, and that order
                // becomes slot order: the first listed module is slot 1 in SyncTopology.
                _modules.AddRange(ListedModules(blocks.ModuleList).Select(m => CreateModule(m.Value, null)).ToList());
            }
            OnCmlChanged();
            // DTM insertion is posted to the context captured in the constructor, so it runs
            // asynchronously, on the thread pool when no context was current.
            _uiContext.Post(state => SyncTopology(), null);
        }

        public void ResetInstance()
        {
            // Disposes and drops every module and empties each chain but keeps the chain keys and
            // the CPU, so VerifyDataSet stays true.
            foreach (IModule module in _modules)
            {
                module.Dispose();
            }
            _modules.Clear();
            foreach (List<SdlDevice> chain in _chains.Values)
            {
                chain.Clear();
            }
            OnCmlChanged();
        }

        public bool VerifyDataSet()
        {
            // A data set counts as valid once a CPU exists, whether it was created, scanned or
            // loaded.
            return _cpu != null;
        }

        public void LoadInstance(string data)
        {
            StationData stationData;
            try
            {
                // Base64 errors (FormatException) and a wrong root type (InvalidCastException) are
                // wrapped into SerializationException; a SerializationException from the formatter
                // passes through unchanged.
                using (var stream = new MemoryStream(Convert.FromBase64String(data)))
                {
                    stationData = (StationData)new BinaryFormatter().Deserialize(stream);
                }
            }
            catch (Exception ex) when (!(ex is SerializationException))
            {
                throw new SerializationException("The station data cannot be read.", ex);
            }

            var context = new LoadContext();
            // The head is loaded first, with the same context the modules use afterwards.
            SetCpu(LoadModule(stationData.Head, context));
            _status.HeadFirmwareVersion = stationData.Head.FirmwareVersion;
            _headCommunicationAddress = stationData.HeadCommunicationAddress;
            _status.ConfigChecksum = stationData.ConfigChecksum;
            // A letter given at creation wins; the saved letter fills in only when the current one
            // is Unknown.
            if (_status.Letter == FlexiLinkLetter.Unknown)
            {
                _status.Letter = stationData.Letter;
            }
            _status.FlexiLinkMode = stationData.FlexiLinkMode;
            _status.Baudrate = stationData.Baudrate;
            // Modules are appended in their saved order, so slots match the saved station; an
            // unknown FdtName makes LoadModule throw SerializationException.
            _modules.AddRange(stationData.Modules.Select(record => LoadModule(record, context)));
            foreach (KeyValuePair<string, List<SdlDevice>> chain in stationData.Chains)
            {
                // Saved chains replace chains with the same key; chains found only in the station
                // keep their devices.
                _chains[chain.Key] = chain.Value;
            }
            AssignModuleAddresses();
            LoadPITagNames(stationData.PITagNames);
            // The flag is cleared directly, so unlike ResetDirty no IsDirtyChanged(false) is
            // raised.
            _isDirty = false;
            var handler = StationLoaded;
            if (handler != null)
            {
                handler(this, new StationLoadedEventArgs(context));
            }
        }

        public void LoadInstance(string data, VersionValue targetBrandlabel)
        {
            LoadInstance(data);
            _cpu.Type.TypeCode.Version = targetBrandlabel;
        }

        public string SaveInstance()
        {
            // Chains is stored by reference, so the live lists are what gets serialised.
            var stationData = new StationData
            {
                Head = SaveModule(_cpu),
                HeadCommunicationAddress = _headCommunicationAddress,
                Letter = _status.Letter,
                FlexiLinkMode = _status.FlexiLinkMode,
                Baudrate = _status.Baudrate,
                ConfigChecksum = _status.ConfigChecksum,
                Modules = _modules.Select(SaveModule).ToList(),
                Chains = _chains,
                PITagNames = SavePITagNames()
            };
            // Overrides the module's own version from SaveModule with the status value, which
            // CreateInstance and LoadInstance set.
            stationData.Head.FirmwareVersion = _status.HeadFirmwareVersion;
            string data;
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, stationData);
                data = Convert.ToBase64String(stream.ToArray());
            }
            // Clears the station flag and raises IsDirtyChanged(false); IsDirty can still be true
            // through modules that report themselves modified.
            ResetDirty();
            return data;
        }

        /// <summary>
        /// Keys are the Location text of bytes and bits. A byte's name is kept only for editable
        /// bytes, even when empty; a bit's name is kept only when it is non-empty. An editable byte
        /// with two named bits gives three entries.
        /// </summary>
        private Dictionary<string, string> SavePITagNames()
        {
            var tagNames = new Dictionary<string, string>();
            foreach (PIByte piByte in _processImage.Groups.SelectMany(g => g.Bytes).OfType<PIByte>())
            {
                var editableByte = piByte as IEditablePIByte;
                if (editableByte != null)
                {
                    tagNames[piByte.Location.ToString()] = editableByte.TagName;
                }
                foreach (PIBit bit in piByte.Bits.Where(b => !string.IsNullOrEmpty(b.UserTagName)))
                {
                    tagNames[bit.Location.ToString()] = bit.UserTagName;
                }
            }
            return tagNames;
        }

        private void LoadPITagNames(IDictionary<string, string> tagNames)
        {
            string tagName;
            // Only locations found both in the saved map and in the current process image are
            // restored; entries on either side without a match are skipped.
            foreach (PIByte piByte in _processImage.Groups.SelectMany(g => g.Bytes).OfType<PIByte>())
            {
                var editableByte = piByte as IEditablePIByte;
                if (editableByte != null && tagNames.TryGetValue(piByte.Location.ToString(), out tagName))
                {
                    editableByte.TagName = tagName;
                }
                // Bits missing from the map keep their current user tag name rather than being
                // cleared.
                foreach (PIBit bit in piByte.Bits.Where(b => tagNames.ContainsKey(b.Location.ToString())))
                {
                    bit.UserTagName = tagNames[bit.Location.ToString()];
                }
            }
        }

        /// <summary>The topology is complete: the DTMs that the station holds but the frame lacks are inserted.</summary>
        public void AfterChildrenLoaded()
        {
            SyncTopology();
        }

        /// <summary>
        /// Returns the first head type whose FdtName matches, or for UninitializedFdtName the first
        /// head type flagged AsUninitialized, and null when there is none.
        /// </summary>
        private IModuleType FindHeadType(string fdtName)
        {
            return _moduleTypes.FindFirstModuleType(t => t.FdtCatalogInfo != null && t.FdtCatalogInfo.IsHead
                && (t.FdtCatalogInfo.FdtName == fdtName || fdtName == UninitializedFdtName && t.FdtCatalogInfo.AsUninitialized));
        }

        private IModule LoadModule(ModuleRecord record, ILoadContext context)
        {
            // Head types are tried first so that the CPU record resolves; any other name goes
            // through FindModuleType.
            IModuleType type = FindHeadType(record.FdtName) ?? FindModuleType(record.FdtName);
            if (type == null)
            {
                throw new SerializationException(string.Format("The station holds a module of the unknown type '{0}'.", record.FdtName));
            }
            IModule module = CreateModule(type, record.FirmwareVersion);
            module.TagName.UserTagName = record.UserTagName;
            var configuration = GetModuleService<IModuleConfiguration<IModuleData>>(module);
            // A module with no configuration service, or a record saved without data, keeps the
            // configuration CreateModule gave it.
            if (configuration != null && record.Data != null)
            {
                configuration.LoadConfiguration(context, record.Data);
            }
            return module;
        }

        private static ModuleRecord SaveModule(IModule module)
        {
            // Data is null when the module has no IModuleConfiguration<IModuleData> service;
            // LoadModule then skips loading.
            var configuration = GetModuleService<IModuleConfiguration<IModuleData>>(module);
            return new ModuleRecord
            {
                FdtName = module.Type.FdtCatalogInfo.FdtName,
                FirmwareVersion = module.FirmwareVersion,
                UserTagName = module.TagName.UserTagName,
                Data = configuration == null ? null : configuration.SaveConfiguration()
            };
        }

        /// <summary>
        /// Brings the DTM topology in line with the station: the CPU and every module and chained device that
        /// has no DTM yet is inserted through the head DTM.
        /// </summary>
        private void SyncTopology()
        {
            // Without the module list interface registered by the DTM, or without a CPU, the call
            // does nothing.
            var moduleList = GetDtmInterface<IDtmModuleList>();
            if (moduleList == null || _cpu == null)
            {
                return;
            }
            var tagNames = new Dictionary<DtmAddress, string>();
            // Address 0 is the CPU; the module at list index i sits in slot i+1, so _modules[0]
            // gets module address 1.
            var cpuAddress = DtmAddresses.GetModuleAddress(0);
            // An empty child DTM id means no DTM is at that address yet; addresses that already
            // have one are left alone.
            if (string.IsNullOrEmpty(moduleList.GetChildDtm(cpuAddress)))
            {
                // The CPU gets no entry in tagNames, unlike modules and chain devices.
                moduleList.InsertDtm(new InsertDtmInfo(cpuAddress, _cpu.Type.FdtCatalogInfo.FdtName));
            }
            for (int slot = 0; slot < _modules.Count; slot++)
            {
                var address = DtmAddresses.GetModuleAddress(slot + 1);
                if (string.IsNullOrEmpty(moduleList.GetChildDtm(address)))
                {
                    moduleList.InsertDtm(new InsertDtmInfo(address, _modules[slot].Type.FdtCatalogInfo.FdtName));
                    tagNames[address] = _modules[slot].TagName.UserTagName;
                }
            }
            foreach (KeyValuePair<string, List<SdlDevice>> chain in _chains)
            {
                for (int depth = 0; depth < chain.Value.Count; depth++)
                {
                    // A chain device's address is its chain key plus its list index, so the third
                    // device of a chain gets depth 2.
                    var address = new DtmAddress(chain.Key, depth);
                    if (string.IsNullOrEmpty(moduleList.GetChildDtm(address)))
                    {
                        moduleList.InsertDtm(new InsertDtmInfo(address, chain.Value[depth].FdtName));
                        tagNames[address] = chain.Value[depth].TagName;
                    }
                }
            }
            // Called once for every DTM inserted in this pass, even when the map is empty.
            OnTagNamesChanged(tagNames);
        }
    }
}
