/*
 * Runs the station's online operations (connect, disconnect, identify, upload and download)
 * against the controller through the head DTM's RK512 proxy. Run lets one operation through at a
 * time via _operationRunning, queues it on the thread pool and always reports its end. The Core
 * methods do the controller I/O on that pool thread and hand every change to the model or status
 * to the UI thread through OnUi, which waits and rethrows any exception from the UI side. Upload
 * and download connect around themselves when the station is offline. Identify and upload rebuild
 * the module list from the controller's CPU registers, and download writes each module's blocks
 * followed by a CRC-32 checksum that later connects compare with the project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using log4net;
using Norvatec.SyteVo.FSStation.Station.Online;
using SolsaTra.PrivateInterfaces.Fdt;
using SolsaTra.PrivateInterfaces.Module.Factory;
using SolsaTra.V1.Module.Configuration;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1.Module.Online;
using SolsaTra.V1.Module.Versions;
using SolsaTra.V1.PlausibilityCheck;
using SolsaTra.V1.RK512;
using SolsaTra.V1.Station.Fdt;
using SolsaTra.V1.Station.Fdt.ModuleList;
using SolsaTra.V1.Station.Fdt.Online;
using SolsaTra.V1.Station.Online;
using TypeCode = SolsaTra.V1.Module.ModuleType.TypeCode;

namespace Norvatec.SyteVo.FSStation.Station.Fdt
{
    /// <summary>
    /// Online operations over the head DTM's RK512 communication proxy. Each runs on the thread pool, framed by
    /// the interceptor's Starting/Ended pair, and ends with exactly one OnlineOperationFinished; model changes
    /// and the calls back into the head DTM run on the UI thread. The CPU is sub-address 0 at the head's bus
    /// address, each module its module address.
    /// </summary>
    public sealed partial class SafetyStation : IOnlineOperations
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(SafetyStation));

        /// <summary>
        /// The periodic status monitor: it is stopped while modules disconnect or blocks are
        /// written, and restarted with the UI context.
        /// </summary>
        private readonly OnlineMonitor _monitor = new OnlineMonitor();
        private IRK512CommunicationProxy _commProxy;
        /// <summary>
        /// The head's bus address as returned by the proxy's Connect; later operations reuse it,
        /// and disconnecting does not reset it.
        /// </summary>
        private int _headCommunicationAddress;
        /// <summary>
        /// 0 when idle and 1 while an operation runs; it is an int so that Interlocked and Volatile
        /// can switch it across threads.
        /// </summary>
        private int _operationRunning;
        /// <summary>
        /// The CPU register set read at connect or upload; download writes the new checksum through
        /// it.
        /// </summary>
        private CpuRegisterInterface _connectedCpu;

        public event EventHandler<OnlineOperationProgressEventArgs> OnlineOperationProgress;
        public event EventHandler<OnlineOperationFinishedEventArgs> OnlineOperationFinished;

        public int HeadCommunicationAddress
        {
            get { return _headCommunicationAddress; }
        }

        public void SetCommProxy(IRK512CommunicationProxy commProxy)
        {
            // A null proxy makes IsOperationPossible refuse every operation, and the port name is
            // then left as it was.
            _commProxy = commProxy;
            if (commProxy != null)
            {
                _status.CommunicationPortName = commProxy.PortName;
            }
            OnFdtFunctionsChanged();
        }

        public bool IsOperationPossible(OnlineOperationType type)
        {
            // Read without a lock; Run repeats the check atomically with CompareExchange.
            bool idle = Volatile.Read(ref _operationRunning) == 0;
            bool online = !_status.OnlineState.IsOffline;
            switch (type)
            {
                case OnlineOperationType.Connect:
                    // Connect works only from offline and Disconnect only from online. Upload,
                    // download and identify work in either state because they connect for
                    // themselves when offline. Any other type gives false.
                    return _commProxy != null && !online && idle;
                case OnlineOperationType.Disconnect:
                    return _commProxy != null && online && idle;
                case OnlineOperationType.Upload:
                case OnlineOperationType.Download:
                case OnlineOperationType.Identify:
                    return _commProxy != null && idle;
            }
            return false;
        }

        public void Connect()
        {
            Run(OnlineOperationType.Connect, calls => ConnectCore(calls, true));
        }

        /// <summary>Connect without comparing the controller's module list and checksum with the project.</summary>
        public void ConnectAsPartOfScan()
        {
            Run(OnlineOperationType.Connect, calls => ConnectCore(calls, false));
        }

        public void Disconnect()
        {
            Run(OnlineOperationType.Disconnect, DisconnectCore);
        }

        public void Download()
        {
            Run(OnlineOperationType.Download, calls => WhileConnected(calls, DownloadCore));
        }

        public void Upload()
        {
            Run(OnlineOperationType.Upload, calls => WhileConnected(calls, UploadCore));
        }

        /// <summary>Runs an upload or download online: an offline station connects for it and disconnects afterwards.</summary>
        private void WhileConnected(ProxyCalls calls, Action<ProxyCalls> operation)
        {
            // Captured before connecting, so only a connection made here is closed again, even
            // when the operation throws.
            bool connectedHere = _status.OnlineState.IsOffline;
            if (connectedHere)
            {
                // Connecting without comparing marks the CRC valid and sets system online before
                // the operation runs.
                ConnectCore(calls, false);
            }
            try
            {
                operation(calls);
            }
            finally
            {
                if (connectedHere)
                {
                    DisconnectCore(calls);
                }
            }
        }

        public void Identify()
        {
            Run(OnlineOperationType.Identify, IdentifyCore);
        }

        private void Run(OnlineOperationType type, Action<ProxyCalls> operation)
        {
            // A refused call still raises OnlineOperationFinished with false, synchronously on the
            // caller's thread. CompareExchange makes admission atomic, so of two racing calls only
            // one moves the flag from 0 to 1.
            if (!IsOperationPossible(type) || Interlocked.CompareExchange(ref _operationRunning, 1, 0) != 0)
            {
                OnOnlineOperationFinished(type, false);
                return;
            }
            var calls = new ProxyCalls(_commProxy);
            // The running flag reaches the status on the UI thread before the work is queued.
            OnUi(() => SetOperationRunning(true));
            ThreadPool.QueueUserWorkItem(state =>
            {
                bool successful = false;
                RaiseOnlineOperationInterception(new OnlineOperationInterceptorEventArgs(type, OnlineOperationInterceptionKind.Starting, false));
                try
                {
                    OnOnlineOperationProgress(type, 0);
                    operation(calls);
                    successful = true;
                }
                catch (Exception ex)
                {
                    // Failures are logged and not rethrown; callers see them only as successful
                    // being false.
                    _log.Error(string.Format("{0} of the station failed: {1}", type, ex.Message), ex);
                }
                finally
                {
                    // Order matters here: the interceptor hears Ended, then the flag is cleared
                    // and the UI updated, and only then is Finished raised, so Finished handlers
                    // can start the next operation.
                    RaiseOnlineOperationInterception(new OnlineOperationInterceptorEventArgs(type, OnlineOperationInterceptionKind.Ended, !successful));
                    Volatile.Write(ref _operationRunning, 0);
                    OnUi(() => SetOperationRunning(false));
                    OnOnlineOperationFinished(type, successful);
                }
            });
        }

        private void ConnectCore(ProxyCalls calls, bool compareWithProject)
        {
            // Connect returns the head's bus address for the station's EFI address.
            int address = calls.Connect(_status.EfiAddress);
            try
            {
                CpuRegisterInterface cpu = ReadCpu(calls, address);
                // A controller with a different CPU type is refused before any state changes.
                if (!cpu.TypeCode.Equals(_cpu.Type.TypeCode))
                {
                    throw new OnlineOperationException(string.Format("The controller's CPU ({0}) is not the project's CPU.", cpu.TypeCode));
                }
                OnOnlineOperationProgress(OnlineOperationType.Connect, 50);
                // All state changes happen in one UI call and within one status transaction.
                OnUi(() =>
                {
                    _headCommunicationAddress = address;
                    _connectedCpu = cpu;
                    using (_status.BeginChangeTransaction())
                    {
                        SetHeadStatus(cpu);
                        // Example: a project checksum equal to the controller's OverallCrc marks
                        // the configuration CRC valid; a scan connect skips the comparison and
                        // marks it valid.
                        _status.IsConfigCrcValid = !compareWithProject || _status.ConfigChecksum == cpu.OverallCrc;
                        // A scan connect is always system online; otherwise ComparedOnlineState
                        // chooses between system online and head online.
                        _status.OnlineState = compareWithProject ? ComparedOnlineState(cpu) : OnlineState.Offline.SetSystemOnline();
                    }
                    // ConnectModules runs after the state has changed, since it does nothing while
                    // offline.
                    ConnectModules();
                });
            }
            catch
            {
                // Any failure after the proxy connected, including one thrown on the UI thread,
                // closes the link before rethrowing.
                calls.Disconnect();
                throw;
            }
        }

        private void DisconnectCore(ProxyCalls calls)
        {
            // Modules and the monitor stop before the link closes.
            OnUi(DisconnectModules);
            try
            {
                calls.Disconnect();
            }
            finally
            {
                // The station goes offline even when the proxy's Disconnect throws.
                OnUi(() => _status.OnlineState = _status.OnlineState.SetOffline());
            }
        }

        /// <summary>Reads the controller's CPU and module list and makes them the station's (connecting for it when offline).</summary>
        private void IdentifyCore(ProxyCalls calls)
        {
            bool connectedHere = _status.OnlineState.IsOffline;
            // When online, the existing head address is reused; when offline, the proxy connects
            // just for this read and the finally closes it again.
            int address = connectedHere ? calls.Connect(_status.EfiAddress) : _headCommunicationAddress;
            try
            {
                CpuRegisterInterface cpu = ReadCpu(calls, address);
                var found = ReadModuleList(calls, address, cpu.ModuleList);
                OnOnlineOperationProgress(OnlineOperationType.Identify, 50);
                OnUi(() =>
                {
                    _headCommunicationAddress = address;
                    // Modules disconnect before RebuildCml may dispose them. ConnectModules
                    // reconnects them afterwards only if the station is online.
                    DisconnectModules();
                    RebuildCml(cpu, found);
                    SyncTopology();
                    ConnectModules();
                });
            }
            finally
            {
                if (connectedHere)
                {
                    calls.Disconnect();
                }
            }
        }

        /// <summary>Rebuilds the module list from the controller and loads each module's device blocks.</summary>
        private void UploadCore(ProxyCalls calls)
        {
            int address = _headCommunicationAddress;
            OnUi(DisconnectModules);
            try
            {
                CpuRegisterInterface cpu = ReadCpu(calls, address);
                var found = ReadModuleList(calls, address, cpu.ModuleList);
                var data = new List<KeyValuePair<IModule, IModuleData>>();
                OnUi(() =>
                {
                    // Each slot's type and saved data are captured before RebuildCml may replace
                    // modules.
                    var previous = _modules.Select(m => new { m.Type, Data = SaveModuleData(m) }).ToList();
                    RebuildCml(cpu, found);
                    for (int slot = 0; slot < _modules.Count; slot++)
                    {
                        // The rebuilt module's saved data serves as a template, because its blocks
                        // have the sizes to read.
                        IModuleData template = SaveModuleData(_modules[slot]);
                        if (template != null)
                        {
                            // A slot whose type is unchanged keeps its previous UI configuration,
                            // while its device blocks come from the controller.
                            if (slot < previous.Count && previous[slot].Type == _modules[slot].Type && previous[slot].Data != null)
                            {
                                template.Configuration.UIConfiguration = previous[slot].Data.Configuration.UIConfiguration;
                            }
                            data.Add(new KeyValuePair<IModule, IModuleData>(_modules[slot], template));
                        }
                    }
                });
                for (int i = 0; i < data.Count; i++)
                {
                    foreach (BlockConfiguration block in DeviceBlocks(data[i].Value))
                    {
                        // Each block is read at the module's address with the template's length,
                        // and the read bytes replace the template's.
                        block.BinaryData = calls.Read(address, data[i].Key.ModuleAddress, block.BlockNumber, block.BlockOffset, block.BinaryData.Length);
                    }
                    // Progress leaves a share for the final step: with three modules it reports
                    // 25, 50 and 75.
                    OnOnlineOperationProgress(OnlineOperationType.Upload, 100 * (i + 1) / (data.Count + 1));
                }
                OnUi(() =>
                {
                    var context = new LoadContext();
                    foreach (KeyValuePair<IModule, IModuleData> module in data)
                    {
                        // Configurations are loaded only after every read has succeeded.
                        GetModuleService<IModuleConfiguration<IModuleData>>(module.Key).LoadConfiguration(context, module.Value);
                    }
                    SyncTopology();
                    using (_status.BeginChangeTransaction())
                    {
                        _connectedCpu = cpu;
                        SetHeadStatus(cpu);
                        // The controller's checksum becomes the project's, so a later connect that
                        // compares finds them equal.
                        _status.ConfigChecksum = cpu.OverallCrc;
                        _status.IsConfigCrcValid = true;
                        _status.OnlineState = ComparedOnlineState(cpu);
                    }
                });
            }
            finally
            {
                // Modules reconnect even after a failure.
                OnUi(ConnectModules);
            }
        }

        /// <summary>
        /// Writes each module's device configuration blocks, once every module's plausibility check passes, and
        /// then the configuration checksum (CRC-32 over the module list and the blocks written) into the CPU.
        /// </summary>
        private void DownloadCore(ProxyCalls calls)
        {
            int address = _headCommunicationAddress;
            var data = new List<KeyValuePair<IModule, IModuleData>>();
            var moduleList = new CpuRegisterInterface();
            OnUi(() =>
            {
                // Every module's plausibility check runs on the UI thread. Each invalid result
                // contributes its description, or its report XML when the description is null.
                string[] invalid = _modules.Select(GetModuleService<IPlausibilityCheck>).Where(c => c != null)
                    .SelectMany(c => c.CheckPlausibility(new PlausibilityOptions(false)).GetInvalidResults()).Select(r => r.Description ?? r.ReportXml).ToArray();
                if (invalid.Length > 0)
                {
                    // Thrown on the UI thread and rethrown by OnUi on the pool thread, so nothing
                    // is written to the controller.
                    throw new OnlineOperationException("The configuration is not plausible: " + string.Join(" ", invalid));
                }
                data.AddRange(_modules.Select(m => new KeyValuePair<IModule, IModuleData>(m, SaveModuleData(m))).Where(d => d.Value != null));
                // This register object holds only the project's module list; the bytes of its
                // SystemMem register seed the checksum.
                moduleList.ModuleList = CmlTypeCodes();
            });
            // The monitor stays stopped while blocks are written, and the finally restarts it even
            // after a failure.
            _monitor.Stop();
            try
            {
                // The checksum is chained: module list first, then every block in write order,
                // with each Crc32 call continuing the previous one. Reordering modules or blocks
                // changes the result.
                uint crc = Crc32(0, moduleList.SystemMem.CurrentBinaryData);
                for (int i = 0; i < data.Count; i++)
                {
                    foreach (BlockConfiguration block in DeviceBlocks(data[i].Value))
                    {
                        calls.Write(address, data[i].Key.ModuleAddress, block.BlockNumber, block.BlockOffset, block.BinaryData);
                        crc = Crc32(crc, block.BinaryData);
                    }
                    OnOnlineOperationProgress(OnlineOperationType.Download, 100 * (i + 1) / (data.Count + 1));
                }
                // This is the register set read at connect; only its CRC register is written, and
                // only after all blocks.
                CpuRegisterInterface cpu = _connectedCpu;
                cpu.OverallCrc = crc;
                cpu.Write(cpu.Crc);
                OnUi(() =>
                {
                    using (_status.BeginChangeTransaction())
                    {
                        // The project checksum and the device checksum both become the CRC just
                        // written.
                        _status.ConfigChecksum = _status.DeviceChecksum = crc;
                        _status.IsConfigCrcValid = true;
                    }
                });
            }
            finally
            {
                _monitor.Start(_uiContext);
            }
        }

        private static CpuRegisterInterface ReadCpu(ProxyCalls calls, int address)
        {
            var cpu = new CpuRegisterInterface { CommunicationProxy = calls.Proxy, DeviceAddress = address };
            // All registers the station uses are read in a single Read call.
            cpu.Read(cpu.TypeKey, cpu.SwRelease, cpu.SerialNumber, cpu.HwRelease, cpu.Crc, cpu.SystemMem);
            return cpu;
        }

        /// <summary>The known module types of the module list with their firmware (module block 11).</summary>
        private IList<KeyValuePair<IModuleType, FirmwareVersion>> ReadModuleList(ProxyCalls calls, int address, TypeCode[] moduleList)
        {
            // For each listed module, four bytes at offset 0 of block 11 are read and turned into
            // its firmware version.
            return ListedModules(moduleList).Select(m => new KeyValuePair<IModuleType, FirmwareVersion>(m.Value,
                CpuRegisterInterface.ModuleFirmwareVersion(calls.Read(address, m.Key, 11, 0, 4)))).ToList();
        }

        /// <summary>The module types of a system module list by module address, gateways (13, 14) first; unknown types are left out.</summary>
        private IEnumerable<KeyValuePair<int, IModuleType>> ListedModules(TypeCode[] moduleList)
        {
            // Addresses 13 and 14 come first, then 1..12. Addresses past the end of the
            // controller's list, or holding an undefined type code, are skipped. Because gateways
            // come first, the rebuilt list puts them in the first slots.
            foreach (int address in new[] { 13, 14 }.Concat(Enumerable.Range(1, MaxXtModules)).Where(a => a < moduleList.Length && moduleList[a].IsDefined))
            {
                // Head types are excluded from the search.
                IModuleType type = _moduleTypes.FindFirstModuleType(t => t.FdtCatalogInfo != null && !t.FdtCatalogInfo.IsHead && t.TypeCode.Equals(moduleList[address]));
                if (type == null)
                {
                    _log.WarnFormat("The module type {0} at module address {1} is not known; it is left out.", moduleList[address], address);
                    continue;
                }
                yield return new KeyValuePair<int, IModuleType>(address, type);
            }
        }

        /// <summary>
        /// Makes the modules (and the CPU, if the controller holds another) the controller's. The modules from the
        /// first slot whose type differs from the controller's on are replaced, their DTMs removed from the head DTM
        /// first; the modules before it (the same types, so at the same module addresses) stay with their DTMs and
        /// data. The CPU's DTM address is set anew if the CPU changes. The EFI chains are not in the controller's
        /// module list and stay.
        /// </summary>
        private void RebuildCml(CpuRegisterInterface cpu, IList<KeyValuePair<IModuleType, FirmwareVersion>> found)
        {
            int kept = 0;
            // Counts the matching prefix: project [A, B, C] against controller [A, B, D, E] keeps
            // 2.
            while (kept < _modules.Count && kept < found.Count && _modules[kept].Type == found[kept].Key)
            {
                kept++;
            }
            var moduleList = GetDtmInterface<IDtmModuleList>();
            if (moduleList != null)
            {
                // Head DTM addresses are slot + 1, so the loop runs from Count down to kept + 1.
                // In the example it removes only address 3, which is backplane slot 2. Working
                // from the top keeps the lower addresses unchanged while the loop runs.
                for (int slot = _modules.Count; slot > kept; slot--)
                {
                    moduleList.RemoveDtm(DtmAddresses.GetModuleAddress(slot));
                }
            }
            foreach (IModule module in _modules.Skip(kept))
            {
                module.Dispose();
            }
            // The replaced modules are disposed and dropped; the kept ones keep their DTMs and
            // data.
            _modules.RemoveRange(kept, _modules.Count - kept);
            // The CPU is replaced only when there is none or the controller's type code differs.
            if (_cpu == null || !cpu.TypeCode.Equals(_cpu.Type.TypeCode))
            {
                IModuleType type = _moduleTypes.FindFirstModuleType(t => t.FdtCatalogInfo != null && t.FdtCatalogInfo.IsHead && t.TypeCode.Equals(cpu.TypeCode));
                if (type == null)
                {
                    throw new OnlineOperationException(string.Format("The controller's CPU ({0}) is not known.", cpu.TypeCode));
                }
                var factory = (ICpuModuleFactory)_moduleTypes.FindFirstModuleFactories(f => f.ModuleTypes.Contains(type));
                // The scan factory builds the CPU from the block contents read from the
                // controller; SetCpu also empties the EFI chains.
                SetCpu(factory.CreateModuleForScan(type, cpu.BlockContents));
                if (moduleList != null)
                {
                    // The head DTM gets the new CPU's DTM at address 0.
                    moduleList.InsertDtm(new InsertDtmInfo(DtmAddresses.GetModuleAddress(0), type.FdtCatalogInfo.FdtName));
                }
            }
            SetHeadStatus(cpu);
            // New modules take the revision matching the firmware read from the controller;
            // OnCmlChanged then renumbers addresses and marks the station dirty.
            _modules.AddRange(found.Skip(kept).Select(m => CreateModule(m.Key, m.Value)));
            OnCmlChanged();
        }

        private void SetHeadStatus(CpuRegisterInterface cpu)
        {
            using (_status.BeginChangeTransaction())
            {
                _status.HeadFirmwareVersion = cpu.FirmwareVersion;
                _status.HeadSerialNumber = cpu.SerialNumberValue;
                _status.DeviceChecksum = cpu.OverallCrc;
            }
        }

        private void SetOperationRunning(bool running)
        {
            _status.IsOperationRunning = running;
            OnFdtFunctionsChanged();
        }

        /// <summary>System online if the controller holds the project's modules at their addresses, else head online.</summary>
        private OnlineState ComparedOnlineState(CpuRegisterInterface cpu)
        {
            // The whole arrays are compared element by element, undefined entries included, so a
            // module extra or missing on either side gives head online.
            return CmlTypeCodes().SequenceEqual(cpu.ModuleList) ? OnlineState.Offline.SetSystemOnline() : OnlineState.Offline.SetHeadOnline();
        }

        /// <summary>The project's module list: type codes by module address (0 = CPU).</summary>
        private TypeCode[] CmlTypeCodes()
        {
            // Entries without a module stay Undefined. Each module's type code goes at its module
            // address, the CPU's at its own address.
            var typeCodes = Enumerable.Repeat(TypeCode.Undefined, CpuRegisterInterface.ModuleListLength).ToArray();
            foreach (IModule module in AllModules())
            {
                typeCodes[module.ModuleAddress] = module.Type.TypeCode;
            }
            return typeCodes;
        }

        /// <summary>The modules go online with the station (they read their status with each monitor tick).</summary>
        private void ConnectModules()
        {
            // An offline station leaves its modules disconnected.
            if (_status.OnlineState.IsOffline)
            {
                return;
            }
            foreach (IModule module in _modules)
            {
                var operations = GetModuleService<IBackplaneOnlineOperations>(module);
                if (operations != null)
                {
                    // Each module gets the shared proxy and the head's bus address.
                    operations.Connect(_commProxy, _headCommunicationAddress);
                }
            }
            _monitor.Start(_uiContext);
        }

        private void DisconnectModules()
        {
            // The monitor stops first, before the modules disconnect.
            _monitor.Stop();
            foreach (IModule module in _modules)
            {
                var operations = GetModuleService<IBackplaneOnlineOperations>(module);
                if (operations != null)
                {
                    operations.Disconnect();
                }
            }
        }

        private static IModuleData SaveModuleData(IModule module)
        {
            var configuration = GetModuleService<IModuleConfiguration<IModuleData>>(module);
            // Null for modules without a configuration service; upload and download skip those.
            return configuration == null ? null : configuration.SaveConfiguration();
        }

        private static IEnumerable<BlockConfiguration> DeviceBlocks(IModuleData data)
        {
            ModuleDataConfiguration configuration = data.Configuration;
            // Block order is gateway part 1, gateway part 2, then XT; missing parts or block lists
            // are skipped. The download checksum depends on this order.
            return new[] { configuration.GatewayPart1Configuration, configuration.GatewayPart2Configuration, configuration.XTConfiguration }
                .Where(c => c != null && c.Blocks != null).SelectMany(c => c.Blocks);
        }

        private static uint Crc32(uint crc, byte[] data)
        {
            // This is the reflected CRC-32 with polynomial 0xEDB88320, inverted at start and end.
            // Passing in a previous result therefore continues one checksum over several arrays,
            // and Crc32(0, data) gives the plain CRC-32 of data.
            crc = ~crc;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                {
                    // (uint)-(int)(crc & 1) is all ones when the low bit is set and zero
                    // otherwise, so the polynomial is XORed in only when a 1 is shifted out.
                    crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
                }
            }
            return ~crc;
        }

        /// <summary>Runs the action on the UI thread and passes its exception on.</summary>
        private void OnUi(Action action)
        {
            Exception error = null;
            // Send blocks until the action has run on the UI context.
            _uiContext.Send(state =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            }, null);
            if (error != null)
            {
                // Capture keeps the original stack trace when the exception is rethrown on the
                // calling thread.
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        private void OnOnlineOperationProgress(OnlineOperationType type, int percentage)
        {
            // Progress and Finished are raised on the calling thread, which for Run's work is the
            // pool thread and not the UI thread.
            var handler = OnlineOperationProgress;
            if (handler != null)
            {
                handler(this, new OnlineOperationProgressEventArgs(type, percentage, null));
            }
        }

        private void OnOnlineOperationFinished(OnlineOperationType type, bool successful)
        {
            var handler = OnlineOperationFinished;
            if (handler != null)
            {
                handler(this, new OnlineOperationFinishedEventArgs(type, successful));
            }
        }
    }
}
