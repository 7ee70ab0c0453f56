/*
 * Runs an RK512 line behind the comm server interfaces. Post queues callers' requests, and a
 * single background thread runs them one at a time and reports results through the events. _sync
 * guards the open transport and the table of communication references, each of which maps to a bus
 * address. Connecting opens the line on demand and hands out a reference. Transactions then read
 * and write blocks over the transport at that reference's bus address. A scan walks the bus
 * addresses with the device handlers, creates a child for each device found and descends into that
 * device's allowed children. Lock counts nest and are checked only by StartFunctionCall.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Jigfdt.Fdt100;
using Norvatec.CommDtm.RK512CommServer.Common;
using Norvatec.CommDtm.RK512CommServer.FlexiLink;
using Norvatec.CommDtm.RK512CommServer.Interfaces;
using Norvatec.CommDtm.RK512CommServer.Interfaces.Descriptions;
using Norvatec.CommDtm.RK512CommServer.Interfaces.DeviceScan;
using Norvatec.RK512CommServer.Common;
using Norvatec.RK512CommServer.ScannerDeviceHandler;
using RK512DeviceSimulator;
using SolsaTra.V1.Station.FlexiLink;

namespace Norvatec.CommDtm.RK512CommServer
{
    /// <summary>
    /// The RK512 comm server of the comm DTM: the line to the RK512 controller, the communication references of the
    /// child DTMs, the bus scan with the device handler plug-ins and the functions with their panels. Requests are
    /// queued and run one after the other on the server's own thread; their answers come through the events.
    /// Message formats: <see cref="RK512Xml"/>.
    /// </summary>
    public class RK512CommServer : IRK512CommServer, IRK512CommServerUIConnector, IServiceProvider, IDisposable
    {
        /// <summary>The port name that reaches the simulated RK512 controller (stubs/RK512DeviceSimulator).</summary>
        public const string SimulatorPortName = "SIM";

        /// <summary>The port name that reaches the simulated line to a FlexiLink network.</summary>
        public const string SimulatorFlexiLinkPortName = "SIMFLEXILINK";

        /// <summary>Highest RK512 bus address a scan of the whole bus visits.</summary>
        public const int MaxBusAddress = 31;

        private readonly object _sync = new object();
        /// <summary>
        /// The work queue for the thread started in the constructor. Dispose closes it, and after
        /// that Post throws.
        /// </summary>
        private readonly BlockingCollection<Action> _requests = new BlockingCollection<Action>();
        /// <summary>
        /// Open communication references, each mapped to the bus address given at connect. The
        /// table is read and written only under _sync.
        /// </summary>
        private readonly Dictionary<string, int> _connections = new Dictionary<string, int>();
        /// <summary>
        /// StartFunctionCall can start only SCAN. PortSettings has a UI and is reached through
        /// CreatePresentationObject.
        /// </summary>
        private readonly List<FunctionInfo> _functions = new List<FunctionInfo>
        {
            new FunctionInfo(FunctionCode.SCAN, "Scan", false, false),
            new FunctionInfo(FunctionCode.PortSettings, "fdtOfflineParameterize", true, true),
        };
        private readonly IDeviceHandlerFactory[] _handlerFactories = { new ScannerDeviceHandlerFactory(), new StationDevice.StationDeviceHandlerFactory() };
        private readonly FlexiLinkNetwork _flexiLinkNetwork;
        private IRK512Transport _transport;
        /// <summary>
        /// Nesting depth of Lock. Unlock never takes it below zero.
        /// </summary>
        private int _lockCount;
        private string _systemTag = "";
        private CultureInfo _culture = CultureInfo.CurrentUICulture;

        public RK512CommServer(IFlexiLinkOperations flexiLinkOperations)
        {
            FlexiLinkOperations = flexiLinkOperations;
            _flexiLinkNetwork = new FlexiLinkNetwork(this);
            // A background thread, so it does not keep the process alive. It runs every posted
            // request in order.
            new Thread(RunRequests) { IsBackground = true, Name = "RK512CommServer" }.Start();
        }

        public event OnCloseCommunicationDelegate OnCloseCommunication;
        public event OnFunctionCallFinishedDelegate OnFunctionCallFinished;
        public event CreateChildDelegate CreateChild;
        public event OnProgressDelegate OnProgress;
        public event OnErrorDelegate OnError;
        public event OnFunctionChangeDelegate OnFunctionChange;
        public event OnResponseDelegate OnConnectResponse;
        public event OnResponseDelegate OnDisconnectResponse;
        public event OnResponseDelegate OnTransactionResponse;
        public event OnAbortDelegate OnAbort;
        public event ConfigurationChangedDelegate ConfigurationChanged;

        public IFlexiLinkOperations FlexiLinkOperations { get; }

        public string PortName { get; private set; } = "COM1";

        public int LastBaudRate { get; private set; } = 9600;

        public int AuxBaudRate { get; private set; } = 9600;

        public bool IsOpen => _transport != null;

        public bool IsLocked => Volatile.Read(ref _lockCount) > 0;

        public bool Initialize(string dtmDeviceName, string systemTag, bool runningUnderStandardFrame)
        {
            // A null tag is stored as an empty string. The tag is passed as the system tag of
            // every child that a scan creates.
            _systemTag = systemTag ?? "";
            return true;
        }

        public void SetLanguage(int lcid)
        {
            _culture = new CultureInfo(lcid);
        }

        #region Configuration

        public string GetConfiguration()
        {
            return new XElement("RK512Configuration", new XAttribute("portName", PortName),
                new XAttribute("lastBaudRate", LastBaudRate), new XAttribute("auxBaudRate", AuxBaudRate)).ToString();
        }

        /// <summary>Takes &lt;RK512Configuration portName lastBaudRate auxBaudRate/&gt;; it applies at the next opening of the line.</summary>
        public bool SetConfiguration(string xml)
        {
            var configuration = RK512Xml.Find(xml, "RK512Configuration");
            if (configuration == null)
                return false;
            // Each missing attribute keeps its current value. Unlike ChangeSettings, this raises
            // no ConfigurationChanged, so an open settings panel keeps showing the old values.
            PortName = (string)configuration.Attribute("portName") ?? PortName;
            LastBaudRate = RK512Xml.Int(configuration, "lastBaudRate", LastBaudRate);
            AuxBaudRate = RK512Xml.Int(configuration, "auxBaudRate", AuxBaudRate);
            return true;
        }

        /// <summary>Settings changed in the port settings panel.</summary>
        internal void ChangeSettings(string portName, int lastBaudRate, int auxBaudRate)
        {
            PortName = portName;
            LastBaudRate = lastBaudRate;
            AuxBaudRate = auxBaudRate;
            // Raised on the caller's thread, which for the panel is the UI thread. The panel's
            // ShowSettings then refills the controls.
            ConfigurationChanged?.Invoke();
        }

        #endregion

        #region Line

        /// <summary>Opens the line, at the last baud rate or else at the auxiliary one (which then becomes the last).</summary>
        public bool OpenCommunication()
        {
            string error = null;
            bool baudRateChanged = false;
            lock (_sync)
            {
                // If the line is already open, nothing is tried and the call succeeds.
                if (_transport == null)
                {
                    var transport = CreateTransport(PortName);
                    // Open is tried at the last baud rate and then at the auxiliary one; the first
                    // that succeeds is taken, and 0 means neither did. Example: last is 9600,
                    // auxiliary is 19200 and the controller answers only at 19200. Then baudRate
                    // is 19200, LastBaudRate becomes 19200 and ConfigurationChanged follows.
                    int baudRate = transport == null ? 0 : new[] { LastBaudRate, AuxBaudRate }.FirstOrDefault(transport.Open);
                    if (transport == null)
                    {
                        error = $"Port '{PortName}' has no RK512 line in this build; port '{SimulatorPortName}' reaches the simulated controller.";
                    }
                    else if (baudRate == 0)
                    {
                        transport.Dispose();
                        error = $"The RK512 controller at port '{PortName}' does not answer at {LastBaudRate} or {AuxBaudRate} baud.";
                    }
                    else
                    {
                        _transport = transport;
                        baudRateChanged = baudRate != LastBaudRate;
                        LastBaudRate = baudRate;
                        // Posts a read of the FlexiLink network block. When OpenCommunication is
                        // called from a posted request, that read runs after the current request
                        // finishes.
                        _flexiLinkNetwork.Scan();
                    }
                }
            }
            // The events are raised after the lock is released, so their handlers run without
            // _sync held.
            if (error != null)
                OnError?.Invoke(error);
            if (baudRateChanged)
                ConfigurationChanged?.Invoke();
            return error == null;
        }

        /// <summary>Closes the line; every open communication reference ends with OnAbort.</summary>
        public bool CloseCommunication()
        {
            IRK512Transport transport;
            List<string> references;
            lock (_sync)
            {
                // The transport and the references are taken out under the lock, then disposed and
                // announced outside it. This runs on the caller's thread, not through the queue.
                transport = _transport;
                _transport = null;
                references = _connections.Keys.ToList();
                _connections.Clear();
            }
            transport?.Dispose();
            // Drops the FlexiLink network, so IsAvailable is false until the next opening scans it
            // again.
            _flexiLinkNetwork.Reset();
            foreach (var reference in references)
                OnAbort?.Invoke(reference);
            OnCloseCommunication?.Invoke();
            return true;
        }

        /// <summary>The transport seam: the port name picks the line.</summary>
        private static IRK512Transport CreateTransport(string portName)
        {
            // A serial RK512 (3964R) line for COMn ports is not part of this build.
            if (string.Equals(portName, SimulatorFlexiLinkPortName, StringComparison.OrdinalIgnoreCase))
                return new SimulatedRK512Controller(true);
            return string.Equals(portName, SimulatorPortName, StringComparison.OrdinalIgnoreCase) ? new SimulatedRK512Controller() : null;
        }

        /// <summary>
        /// Any use on a closed line throws RK512Exception. Transactions turn it into an error
        /// response, and the FlexiLink scan turns it into a reset.
        /// </summary>
        internal IRK512Transport Transport => _transport ?? throw new RK512Exception("The RK512 line is not open.");

        #endregion

        #region Communication references

        public bool ConnectRequest(RK512CommServerChannel channel, IFdtCommunicationEvents callback, string invokeId, string xml)
        {
            var request = RK512Xml.Find(xml, "ConnectRequest");
            if (request == null)
                return false;
            // A missing busAddress defaults to 0. The call only checks the XML; the reply comes
            // later through OnConnectResponse.
            int busAddress = RK512Xml.Int(request, "busAddress", 0);
            Post(() =>
            {
                // Opens the line on demand. On failure, the response carries an empty reference
                // and an error text.
                if (!OpenCommunication())
                {
                    OnConnectResponse?.Invoke(invokeId, RK512Xml.Response("ConnectResponse", "", "The RK512 line cannot be opened."));
                    return;
                }
                // A new GUID in braces format identifies the reference in every later request.
                var reference = Guid.NewGuid().ToString("B");
                lock (_sync)
                    _connections[reference] = busAddress;
                OnConnectResponse?.Invoke(invokeId, RK512Xml.Response("ConnectResponse", reference, null, new XAttribute("busAddress", busAddress)));
            });
            return true;
        }

        public bool DisconnectRequest(RK512CommServerChannel channel, string invokeId, string xml)
        {
            // GetReference already rejects unknown references, so false means the XML named no
            // open reference.
            var reference = GetReference(xml);
            if (reference == null)
                return false;
            Post(() =>
            {
                lock (_sync)
                {
                    // Abort or CloseCommunication may have ended the reference since the call; in
                    // that case no response is sent.
                    if (!_connections.Remove(reference))
                        return;
                }
                OnDisconnectResponse?.Invoke(invokeId, RK512Xml.Response("DisconnectResponse", reference, null));
            });
            return true;
        }

        /// <summary>Ends the communication reference at once; its queued requests get no answer.</summary>
        public void Abort(string xml)
        {
            var reference = GetReference(xml);
            if (reference != null)
            {
                lock (_sync)
                    _connections.Remove(reference);
            }
        }

        public bool TransactionRequest(RK512CommServerChannel channel, string invokeId, string xml)
        {
            var request = RK512Xml.Find(xml, "TransactionRequest");
            var reference = GetReference(xml);
            if (request == null || reference == null)
                return false;
            Post(() =>
            {
                int busAddress;
                lock (_sync)
                {
                    // The reference is looked up when the request runs, not when it was posted, so
                    // a reference closed in between gets no response.
                    if (!_connections.TryGetValue(reference, out busAddress))
                        return;
                }
                var done = new List<XElement>();
                string error = null;
                try
                {
                    // Operations run in document order. The first exception stops the rest, and
                    // the response carries its message together with the results of the operations
                    // that had completed.
                    foreach (var operation in request.Elements())
                        done.Add(Run(operation, busAddress));
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                OnTransactionResponse?.Invoke(invokeId, RK512Xml.Response("TransactionResponse", reference, error, done));
            });
            return true;
        }

        private XElement Run(XElement operation, int defaultBusAddress)
        {
            // An operation may name its own bus address; otherwise the connection's address is
            // used. blockId defaults to -1 and length to 0.
            int busAddress = RK512Xml.Int(operation, "busAddress", defaultBusAddress);
            int subAddress = RK512Xml.Int(operation, "subAddress", 0);
            int blockId = RK512Xml.Int(operation, "blockId", -1);
            int offset = RK512Xml.Int(operation, "offset", 0);
            // The result repeats the operation's name in the RK512Xml.Comm namespace, with the
            // resolved addressing. ReadBlock adds the read data as hex.
            var result = new XElement(RK512Xml.Comm + operation.Name.LocalName, new XAttribute("busAddress", busAddress),
                new XAttribute("subAddress", subAddress), new XAttribute("blockId", blockId), new XAttribute("offset", offset));
            switch (operation.Name.LocalName)
            {
                case "ReadBlock":
                    result.Add(new XAttribute("blockData", RK512Xml.ToHex(Transport.ReadBlock(busAddress, subAddress, blockId, offset, RK512Xml.Int(operation, "length", 0)))));
                    return result;
                case "WriteBlock":
                    Transport.WriteBlock(busAddress, subAddress, blockId, offset, RK512Xml.FromHex((string)operation.Attribute("blockData") ?? ""));
                    return result;
                default:
                    // Any other operation name ends the transaction here; the operations already
                    // done stay in the response.
                    throw new RK512Exception($"Unknown transaction '{operation.Name.LocalName}'.");
            }
        }

        /// <summary>The request's communicationReference (first one in the XML), if it is one of the open ones.</summary>
        private string GetReference(string xml)
        {
            // Takes the first communicationReference attribute in document order. The result is
            // null when Find yields no element or the XML holds no such attribute.
            var reference = (string)RK512Xml.Find(xml, null)?.DescendantsAndSelf().Attributes("communicationReference").FirstOrDefault();
            lock (_sync)
                return reference != null && _connections.ContainsKey(reference) ? reference : null;
        }

        #endregion

        #region Scan

        /// <summary>
        /// Scans address <paramref name="address"/> (0: every bus address up to <see cref="MaxBusAddress"/>) with the device
        /// handlers. Each device found becomes a child (CreateChild with the scan XML), then the addresses of its allowed
        /// children are scanned with it as the parent. A device that breaks the handler's rules is reported by OnError.
        /// OnFunctionCallFinished ends every request once: success unless an error occurred or a single address was empty.
        /// </summary>
        public bool ScanRequest(RK512CommServerChannel channel, string channelName, int address, FunctionCode functionCode, string invokeId)
        {
            // Always accepted. The outcome arrives through OnFunctionCallFinished, which the
            // finally block raises even if a handler throws; the exception then reaches OnError
            // through RunRequests.
            Post(() =>
            {
                bool success = false;
                try
                {
                    // Messages built by the handlers on this thread use the language set by
                    // SetLanguage.
                    Thread.CurrentThread.CurrentUICulture = _culture;
                    if (OpenCommunication())
                    {
                        // The handler lists are created afresh for each scan and tried in
                        // ascending Order.
                        var handlers = _handlerFactories.SelectMany(f => f.CreateHandlers()).OrderBy(h => h.Order).ToList();
                        var found = new HashSet<int>();
                        success = true;
                        // Address 0 visits 1 to MaxBusAddress; any other value visits only that
                        // address. Addresses already found as children of an earlier device are
                        // skipped.
                        foreach (int busAddress in address == 0 ? Enumerable.Range(1, MaxBusAddress) : new[] { address })
                        {
                            if (found.Contains(busAddress))
                                continue;
                            // The percentage uses integer math: bus address 15 gives 100 * 15 / 31
                            // = 48.
                            OnProgress?.Invoke($"Scanning bus address {busAddress}", (short)(100 * busAddress / MaxBusAddress), true);
                            success &= ScanAddress(handlers, channelName, busAddress, null, found);
                        }
                        // For a single address, finding no device counts as failure; for the whole
                        // bus it does not.
                        success &= address == 0 || found.Contains(address);
                        OnProgress?.Invoke("", 100, false);
                    }
                }
                finally
                {
                    OnFunctionCallFinished?.Invoke(functionCode, invokeId, success);
                }
            });
            return true;
        }

        private bool ScanAddress(IList<IDeviceHandler> handlers, string channelName, int busAddress, DeviceInfo? parent, HashSet<int> found)
        {
            // The handlers that accept the address are tried in order. The first one that returns
            // a result decides the device, and a null result passes on to the next handler.
            foreach (var handler in handlers.Where(h => h.SupportsBusAddress((byte)busAddress)))
            {
                ScanResult result;
                try
                {
                    result = handler.CreateScanHandler(new ScanDeviceArgs(this, busAddress, parent)).Scan();
                }
                catch (RK512Exception e)
                {
                    // A bus error ends this address without trying the remaining handlers and
                    // marks the scan as failed.
                    OnError?.Invoke(e.Message);
                    return false;
                }
                if (result == null)
                    continue;

                // The address is marked found before its children are scanned. A child at the same
                // address, or one reached again deeper down, is therefore not scanned twice, and
                // this bounds the recursion.
                found.Add(busAddress);
                CreateChild?.Invoke(_systemTag, channelName, result.DeviceInfo.DeviceType, RK512Xml.ScanResult(result));
                bool success = true;
                // Allowed children are grouped by bus address. The found check runs lazily as each
                // group is reached, so addresses found while scanning an earlier group are
                // skipped.
                foreach (var children in handler.GetAllowedChildren(result.DeviceInfo).GroupBy(c => (int)c.BusAddress).Where(g => !found.Contains(g.Key)))
                {
                    var types = children.Select(c => c.DeviceType).ToList();
                    // Only handlers whose device type is among the types allowed at that address
                    // take part. If there are none, the address counts as empty.
                    success &= ScanAddress(handlers.Where(h => types.Contains(h.DeviceTypeInfo.DeviceType)).ToList(), channelName, children.Key, result.DeviceInfo, found);
                }
                return success;
            }
            // No handler produced a device, so the address is empty, which is not a failure here.
            return true;
        }

        private sealed class ScanDeviceArgs : IScanDeviceArgs
        {
            private readonly RK512CommServer _server;

            public ScanDeviceArgs(RK512CommServer server, int busAddress, DeviceInfo? parentDevice)
            {
                _server = server;
                BusAddress = busAddress;
                ParentDevice = parentDevice;
            }

            public int BusAddress { get; }

            public DeviceInfo? ParentDevice { get; }

            /// <summary>
            /// Reads at the given bus address, always with sub-address 0, using the block's id,
            /// offset and length in words.
            /// </summary>
            public byte[] ReadBlock(BlockDescription block, int busAddress)
                => _server.Transport.ReadBlock(busAddress, 0, block.BlockId, block.Offset, block.LengthWords);

            public DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
                => MessageBox.Show(text, caption, buttons, icon);
        }

        #endregion

        #region Lock

        /// <summary>Nests; any thread may release it. While locked no function starts.</summary>
        public void Lock()
        {
            Interlocked.Increment(ref _lockCount);
        }

        public void Unlock()
        {
            // A compare-and-swap loop: the decrement is written only if no other thread changed
            // the count in the meantime. At zero, an extra Unlock is ignored.
            int count;
            do
            {
                count = Volatile.Read(ref _lockCount);
                if (count == 0)
                    return;
            } while (Interlocked.CompareExchange(ref _lockCount, count - 1, count) != count);
        }

        #endregion

        #region Functions and presentation objects

        public IList<IRK512CommServerDtmFunctionInfo> GetFunctions() => _functions.Cast<IRK512CommServerDtmFunctionInfo>().ToList();

        public void SetEnabled(FunctionCode functionCode, bool enabled)
        {
            // OnFunctionChange is raised only when the flag actually changes. An unknown code is
            // ignored.
            var function = _functions.FirstOrDefault(f => f.FunctionId == functionCode);
            if (function != null && function.Enabled != enabled)
            {
                function.Enabled = enabled;
                OnFunctionChange?.Invoke();
            }
        }

        /// <summary>Starts a function without a UI (the scan of the RK512 bus); ends with OnFunctionCallFinished.</summary>
        public bool StartFunctionCall(FunctionCode functionCode, string invokeId)
        {
            var function = _functions.FirstOrDefault(f => f.FunctionId == functionCode);
            // Of the listed functions, only SCAN passes the HasUI check. It then scans the whole
            // bus (address 0).
            if (function == null || !function.Enabled || function.HasUI || IsLocked)
                return false;
            return ScanRequest(RK512CommServerChannel.RK512, "RK512", 0, functionCode, invokeId);
        }

        public IRK512CommServerPresentationObject CreatePresentationObject(FunctionCode functionCode)
        {
            // Only the port settings function has a panel; every other code yields null.
            return functionCode == FunctionCode.PortSettings ? new PortSettingsControl(this) : null;
        }

        public void ReleasePresentationObject(IRK512CommServerPresentationObject presentationObject)
        {
            (presentationObject as PortSettingsControl)?.Release();
        }

        private sealed class FunctionInfo : IRK512CommServerDtmFunctionInfo
        {
            public FunctionInfo(FunctionCode functionId, string label, bool isStandardFunction, bool hasUI)
            {
                FunctionId = functionId;
                Label = label;
                IsStandardFunction = isStandardFunction;
                HasUI = hasUI;
            }

            public bool IsStandardFunction { get; }

            public string Label { get; }

            public FunctionCode FunctionId { get; }

            public bool Enabled { get; set; } = true;

            public bool HasUI { get; }
        }

        #endregion

        /// <summary>
        /// Only IFlexiLinkNetwork is served; any other type yields null.
        /// </summary>
        public object GetService(Type serviceType) => serviceType == typeof(IFlexiLinkNetwork) ? _flexiLinkNetwork : null;

        /// <summary>Queues a request for the server's thread.</summary>
        internal void Post(Action request) => _requests.Add(request);

        private void RunRequests()
        {
            // Blocks until a request arrives. The loop ends once Dispose has closed the queue and
            // every queued request has run.
            foreach (var request in _requests.GetConsumingEnumerable())
            {
                try
                {
                    request();
                }
                catch (Exception e)
                {
                    // An exception from one request is reported, and the thread goes on with the
                    // next one.
                    OnError?.Invoke(e.Message);
                }
            }
        }

        public void Dispose()
        {
            // Stops the queue from taking new requests. Unlike CloseCommunication, the references
            // are dropped without OnAbort or OnCloseCommunication.
            _requests.CompleteAdding();
            lock (_sync)
            {
                _transport?.Dispose();
                _transport = null;
                _connections.Clear();
            }
        }
    }
}
