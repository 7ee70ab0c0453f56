/*
 * Turns the station's RK512 calls into FDT communication XML and matches the asynchronous
 * responses back to their callbacks. Each outgoing request is stored in _pending under a fresh
 * invoke id with a one-shot timer before the handler gets it. A response event, a timeout or an
 * abort then takes the entry out once and runs either its response action or its failure action.
 * Connect must succeed first, because Disconnect and every block transaction use the communication
 * reference it stores. Child DTM requests get references of their own and are forwarded over the
 * proxy's reference, with the references swapped both ways.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Jigfdt.Fdt100;
using Norvatec.RK512Utilities;
using Norvatec.SyteVo.FSRegisterInterface.CommProxyInterface;
using SolsaTra.V1.RK512;

namespace Norvatec.SyteVo.FSRegisterInterface.RK512SerialCommProxy
{
    /// <summary>
    /// The station's RK512 access through the FDT communication of the head DTM: requests become RK512
    /// communication XML (x-schema:RK512CommunicationSchema.xml) sent through the handler's IFdtCommunication
    /// to the RK512 communication DTM; its responses come back through IFdtCommunicationEvents.
    /// </summary>
    /// <remarks>
    /// XML as the RK512 comm server reads it: ConnectRequest [busAddress] → ConnectResponse communicationReference;
    /// DisconnectRequest communicationReference; TransactionRequest communicationReference with ReadBlock/WriteBlock
    /// (busAddress subAddress blockId offset [length] [blockData]; offset and length count 16-bit words, blockData is
    /// uppercase hex). A response with an error attribute failed. The proxy holds one connection; the requests of
    /// child DTMs on the head's channels (IChannelCommunication) get references of their own and run over it.
    /// Callbacks run on the thread that delivers the response (or a timer thread on timeout).
    /// </remarks>
    public class RK512SerialCommunicationProxy : IRK512CommunicationProxy, IFdtCommunicationEvents
    {
        /// <summary>
        /// Success code passed to the finished callbacks.
        /// </summary>
        public const int ErrorNone = 0;

        /// <summary>The comm server or the device answered with an error (see <see cref="LastError"/>).</summary>
        public const int ErrorDevice = 1;

        /// <summary>
        /// Reported when the request's timer fires before any response arrives.
        /// </summary>
        public const int ErrorTimeout = 2;

        /// <summary>The request was aborted, or the communication reference ended.</summary>
        public const int ErrorAborted = 3;

        /// <summary>
        /// Milliseconds allowed for a forwarded child transaction whose request carries no timeout
        /// attribute.
        /// </summary>
        private const int ChildTransactionTimeout = 10000;
        private static readonly XNamespace Comm = "x-schema:RK512CommunicationSchema.xml";

        /// <summary>
        /// The handler must implement IFdtCommunication; the cast in the constructor throws
        /// otherwise.
        /// </summary>
        private readonly IFdtCommunication _communication;
        /// <summary>
        /// Null when the handler does not implement IChannelCommunication; child requests are then
        /// never subscribed.
        /// </summary>
        private readonly IChannelCommunication _channels;
        private readonly string _protocolId;
        private readonly string _deviceName;
        private readonly object _sync = new object();
        /// <summary>
        /// Requests still waiting for a response, keyed by invoke id; guarded by _sync.
        /// </summary>
        private readonly Dictionary<string, Pending> _pending = new Dictionary<string, Pending>();
        /// <summary>
        /// References handed out to child DTMs; a child transaction is forwarded only if its
        /// reference is in this set.
        /// </summary>
        private readonly HashSet<string> _childReferences = new HashSet<string>();
        /// <summary>
        /// The proxy's own connection, set by a successful connect response and cleared by
        /// disconnect or a matching OnAbort; null means not connected.
        /// </summary>
        private string _communicationReference;

        public RK512SerialCommunicationProxy(object handler, string protocolId, string deviceName)
        {
            _communication = (IFdtCommunication)handler;
            _channels = handler as IChannelCommunication;
            _protocolId = protocolId;
            _deviceName = deviceName;
            if (_channels != null)
            {
                // Child requests are served only while the proxy has its own connection, because
                // they run over it.
                _channels.OnConnectRequest += HandleChildConnectRequest;
                _channels.OnDisconnectRequest += HandleChildDisconnectRequest;
                _channels.OnTransactionRequest += HandleChildTransactionRequest;
            }
        }

        public string PortName
        {
            get { return _deviceName; }
        }

        public PortType PortType
        {
            get { return PortType.RK512Serial; }
        }

        /// <summary>Error text of the last failed request.</summary>
        public string LastError { get; private set; }

        #region IRK512CommunicationProxy

        /// <summary>Ends every pending request with <see cref="ErrorAborted"/>; late responses are ignored.</summary>
        public void Abort()
        {
            FailAll(ErrorAborted);
        }

        public bool ConnectRequest(ConnectFinishedCallback finishedCallback, int timeout, int busAddress, int efiConnector)
        {
            return Connect(finishedCallback, timeout, new XAttribute("busAddress", busAddress));
        }

        public bool ConnectRequest(ConnectFinishedCallback finishedCallback, int timeout, int efiConnector)
        {
            return Connect(finishedCallback, timeout, null);
        }

        public bool DisconnectRequest(TransactionFinishedCallback finishedCallback, int timeout, int efiConnector)
        {
            // Read once so the check and the request use the same value even if another thread
            // clears the field.
            var reference = _communicationReference;
            if (reference == null)
            {
                return false;
            }
            var request = Frame(new XElement(Comm + "DisconnectRequest", new XAttribute("communicationReference", reference)));
            return Send(timeout, request, (id, xml) => _communication.DisconnectRequest(id, xml),
                response =>
                {
                    // Any disconnect response clears the reference before the error is reported; a
                    // timeout or abort leaves it set.
                    _communicationReference = null;
                    finishedCallback(ErrorOf(response));
                },
                error => finishedCallback(error));
        }

        /// <summary>Not offered: the RK512 comm server has no channel scan in its communication XML (scans run as its SCAN function).</summary>
        public bool ChannelScanRequest(ChannelScanFinishedCallback finishedCallback, ChannelScanCreateChildCallback createChildCallback,
            int timeout, int efiConnector, int parentAddress)
        {
            return false;
        }

        public bool WriteDataBlock(WriteRITransactionFinishedCallback writeCallback, TransactionFinishedCallback finishedCallback,
            int timeout, int busAddress, int subAddress, int blockId, int offset, int efiConnector, DeviceChannel channel, byte[] blockData)
        {
            var operation = Operation("WriteBlock", busAddress, subAddress, blockId, offset);
            // The bytes go out as uppercase hex in the blockData attribute.
            operation.Add(new XAttribute("blockData", RK512XmlCoder.Array2BlockData(blockData)));
            return Transaction(timeout, operation,
                response =>
                {
                    var error = ErrorOf(response);
                    writeCallback(error);
                    finishedCallback(error);
                },
                error =>
                {
                    writeCallback(error);
                    finishedCallback(error);
                });
        }

        public bool ReadDataBlock(ReadRITransactionFinishedCallback readCallback, TransactionFinishedCallback finishedCallback,
            int timeout, int busAddress, int subAddress, int blockId, int efiConnector, DeviceChannel channel, int offset, int expectedBytes)
        {
            var operation = Operation("ReadBlock", busAddress, subAddress, blockId, offset);
            // Length counts 16-bit words and rounds up: 5 expected bytes ask for (5+1)/2 = 3
            // words, which is 6 bytes.
            operation.Add(new XAttribute("length", (expectedBytes + 1) / 2));
            return Transaction(timeout, operation,
                response =>
                {
                    var error = ErrorOf(response);
                    byte[] data = null;
                    if (error == ErrorNone)
                    {
                        data = RK512XmlCoder.BlockData2Array((string)Find(response, "ReadBlock")?.Attribute("blockData"));
                        // Cuts the rounded-up reply back to the bytes asked for, so 6 returned
                        // bytes become 5. This is skipped when expectedBytes is 0 or less.
                        if (expectedBytes > 0 && data.Length > expectedBytes)
                        {
                            Array.Resize(ref data, expectedBytes);
                        }
                    }
                    // On error the data stays null.
                    readCallback(data, error);
                    finishedCallback(error);
                },
                error =>
                {
                    readCallback(null, error);
                    finishedCallback(error);
                });
        }

        /// <summary>Not offered: the RK512 comm server has no token transaction in its communication XML.</summary>
        public bool WriteToken(WriteRITransactionFinishedCallback writeCallback, TransactionFinishedCallback finishedCallback,
            TokenDirection tokenDirection, int timeout, int efiConnector)
        {
            return false;
        }

        #endregion

        #region IFdtCommunicationEvents

        public void OnAbort(string communicationReference)
        {
            // Only an abort of the proxy's own reference matters; it also fails pending child
            // transactions, since they share the connection.
            if (communicationReference == _communicationReference)
            {
                _communicationReference = null;
                FailAll(ErrorAborted);
            }
        }

        public void OnConnectResponse(string invokeId, string response)
        {
            // Unknown or already finished invoke ids are ignored, so late responses after a
            // timeout or abort are dropped.
            Complete(invokeId, response);
        }

        public void OnDisconnectResponse(string invokeId, string response)
        {
            Complete(invokeId, response);
        }

        public void OnTransactionResponse(string invokeId, string response)
        {
            Complete(invokeId, response);
        }

        #endregion

        #region Child DTM requests

        private bool HandleChildConnectRequest(string invokeId, string protocolId, string channelName, string request)
        {
            if (_communicationReference == null)
            {
                return false;
            }
            // Each child gets a new GUID reference, distinct from the proxy's own.
            var reference = NewId();
            lock (_sync)
            {
                _childReferences.Add(reference);
            }
            var response = Frame(new XElement(Comm + "ConnectResponse", new XAttribute("communicationReference", reference)));
            // The response is queued on the thread pool, so the child receives it after this
            // handler has returned true.
            ThreadPool.QueueUserWorkItem(_ => _channels.ConnectResponse(invokeId, response));
            return true;
        }

        private bool HandleChildDisconnectRequest(string invokeId, string request)
        {
            var reference = ReferenceOf(request);
            lock (_sync)
            {
                // A missing or unknown reference is refused. Removing it never touches the proxy's
                // own connection.
                if (reference == null || !_childReferences.Remove(reference))
                {
                    return false;
                }
            }
            var response = Frame(new XElement(Comm + "DisconnectResponse", new XAttribute("communicationReference", reference)));
            ThreadPool.QueueUserWorkItem(_ => _channels.DisconnectResponse(invokeId, response));
            return true;
        }

        private bool HandleChildTransactionRequest(string invokeId, string request)
        {
            var childReference = ReferenceOf(request);
            // The proxy's reference replaces the child's in the forwarded XML. The child's
            // reference goes back into the response before it returns.
            var reference = _communicationReference;
            lock (_sync)
            {
                if (reference == null || childReference == null || !_childReferences.Contains(childReference))
                {
                    return false;
                }
            }
            // A timeout attribute on the child's TransactionRequest wins; otherwise 10000 ms
            // applies.
            var timeout = (int?)Find(request, "TransactionRequest")?.Attribute("timeout") ?? ChildTransactionTimeout;
            return Send(timeout, SetReference(request, reference), (id, xml) => _communication.TransactionRequest(id, xml),
                response => _channels.TransactionResponse(invokeId, SetReference(response, childReference)),
                error => _channels.TransactionResponse(invokeId, Frame(new XElement(Comm + "TransactionResponse",
                    new XAttribute("communicationReference", childReference), new XAttribute("error", LastError ?? "")))));
        }

        #endregion

        private bool Connect(ConnectFinishedCallback finishedCallback, int timeout, XAttribute busAddress)
        {
            // When there is no bus address, the XAttribute is null and XElement skips it, so the
            // request carries only the timeout.
            var request = Frame(new XElement(Comm + "ConnectRequest", busAddress, new XAttribute("timeout", timeout)));
            return Send(timeout, request, (id, xml) => _communication.ConnectRequest(this, id, _protocolId, xml),
                response =>
                {
                    var connectResponse = Find(response, "ConnectResponse");
                    var reference = (string)connectResponse?.Attribute("communicationReference");
                    // The address comes from the response if it has one, otherwise from the
                    // request, otherwise 0.
                    var address = (int?)connectResponse?.Attribute("busAddress") ?? (int?)busAddress ?? 0;
                    var error = ErrorOf(response);
                    // A response without an error but with no reference counts as a device error,
                    // so the proxy never marks itself connected without a reference.
                    if (error == ErrorNone && string.IsNullOrEmpty(reference))
                    {
                        error = ErrorDevice;
                        LastError = "The connect response carries no communication reference.";
                    }
                    if (error == ErrorNone)
                    {
                        _communicationReference = reference;
                    }
                    finishedCallback(error, address, 0);
                },
                error => finishedCallback(error, (int?)busAddress ?? 0, 0));
        }

        /// <summary>
        /// Returns false without sending when no connection exists; the callbacks then never run.
        /// </summary>
        private bool Transaction(int timeout, XElement operation, Action<string> onResponse, Action<int> onFailure)
        {
            var reference = _communicationReference;
            if (reference == null)
            {
                return false;
            }
            var request = Frame(new XElement(Comm + "TransactionRequest", new XAttribute("communicationReference", reference), operation));
            return Send(timeout, request, (id, xml) => _communication.TransactionRequest(id, xml), onResponse, onFailure);
        }

        /// <summary>Sends a request under a new invoke id; the response or a timeout ends it.</summary>
        private bool Send(int timeout, string request, Func<string, string, bool> send, Action<string> onResponse, Action<int> onFailure)
        {
            var invokeId = NewId();
            var pending = new Pending(onResponse, onFailure);
            lock (_sync)
            {
                // The entry is registered before sending, so a response delivered during the send
                // call still finds it.
                _pending[invokeId] = pending;
            }
            // A timeout of 0 or less arms no timer, so the request waits for a response or an
            // abort.
            pending.Timer = new Timer(_ => Fail(invokeId, ErrorTimeout, "No response within " + timeout + " ms."), null,
                timeout > 0 ? timeout : Timeout.Infinite, Timeout.Infinite);
            // When the handler refuses the request, the entry and timer are removed. The method
            // returns false and no callback runs.
            if (send(invokeId, request))
            {
                return true;
            }
            lock (_sync)
            {
                _pending.Remove(invokeId);
            }
            pending.Timer.Dispose();
            return false;
        }

        /// <summary>
        /// Removing the entry under the lock lets only one of response, timeout and abort claim a
        /// request.
        /// </summary>
        private Pending Take(string invokeId)
        {
            Pending pending;
            lock (_sync)
            {
                if (!_pending.TryGetValue(invokeId, out pending))
                {
                    return null;
                }
                _pending.Remove(invokeId);
            }
            // The timer can still be null if FailAll takes the entry before Send has assigned it.
            pending.Timer?.Dispose();
            return pending;
        }

        private void Complete(string invokeId, string response)
        {
            Take(invokeId)?.OnResponse(response);
        }

        private void Fail(string invokeId, int error, string text)
        {
            var pending = Take(invokeId);
            if (pending != null)
            {
                // LastError is set before the failure action runs, so callbacks can read it.
                LastError = text;
                pending.OnFailure(error);
            }
        }

        private void FailAll(int error)
        {
            List<string> invokeIds;
            lock (_sync)
            {
                // The keys are copied under the lock, and the failures run outside it. Requests
                // added after the copy are not failed.
                invokeIds = _pending.Keys.ToList();
            }
            foreach (var invokeId in invokeIds)
            {
                Fail(invokeId, error, "Aborted.");
            }
        }

        private int ErrorOf(string response)
        {
            // The first error attribute anywhere in the response, root included, decides: its text
            // goes to LastError.
            var error = Find(response, null)?.DescendantsAndSelf().Attributes("error").FirstOrDefault();
            if (error == null)
            {
                return ErrorNone;
            }
            LastError = error.Value;
            return ErrorDevice;
        }

        private static XElement Operation(string name, int busAddress, int subAddress, int blockId, int offset)
        {
            return new XElement(Comm + name, new XAttribute("busAddress", busAddress), new XAttribute("subAddress", subAddress),
                new XAttribute("blockId", blockId), new XAttribute("offset", offset));
        }

        private static string Frame(XElement content)
        {
            // Wraps the content in an FDT root that declares the fdt namespace, serialized on one
            // line without formatting.
            return new XElement(Comm + "FDT", new XAttribute(XNamespace.Xmlns + "fdt", "x-schema:FDTDataTypesSchema.xml"), content)
                .ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>The first element of that local name (null: the root), or null if there is none or the XML does not parse.</summary>
        private static XElement Find(string xml, string localName)
        {
            // Only XmlException is caught, so malformed XML yields null.
            try
            {
                var root = XDocument.Parse(xml).Root;
                // DescendantsAndSelf lets the root itself match the local name.
                return localName == null ? root : root?.DescendantsAndSelf().FirstOrDefault(e => e.Name.LocalName == localName);
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }

        private static string ReferenceOf(string xml)
        {
            return (string)Find(xml, null)?.DescendantsAndSelf().Attributes("communicationReference").FirstOrDefault();
        }

        private static string SetReference(string xml, string reference)
        {
            var document = XDocument.Parse(xml);
            // Every communicationReference attribute in the document is replaced, the root
            // included.
            foreach (var attribute in document.Descendants().Attributes("communicationReference"))
            {
                attribute.Value = reference;
            }
            return document.ToString(SaveOptions.DisableFormatting);
        }

        private static string NewId()
        {
            // Lowercase GUID text, used both for invoke ids and for child references.
            return Guid.NewGuid().ToString().ToLowerInvariant();
        }

        /// <summary>
        /// One waiting request: its two completion actions and the timer that fails it on timeout.
        /// </summary>
        private sealed class Pending
        {
            public Pending(Action<string> onResponse, Action<int> onFailure)
            {
                OnResponse = onResponse;
                OnFailure = onFailure;
            }

            public Action<string> OnResponse { get; }
            public Action<int> OnFailure { get; }
            public Timer Timer { get; set; }
        }
    }
}
