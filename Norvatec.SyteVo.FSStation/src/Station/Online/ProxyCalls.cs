/*
 * Turns the proxy's callback-based requests into blocking calls. Each method captures the error
 * and data reported by the callbacks in local variables. Call blocks on a ManualResetEvent that
 * the finished callback sets, and Check then turns a nonzero error into OnlineOperationException.
 * Timeout is passed to the proxy, while the local wait allows one second more.
 */
using System;
using System.Threading;
using SolsaTra.V1.RK512;

namespace Norvatec.SyteVo.FSStation.Station.Online
{
    /// <summary>A communication or device failure during an online operation.</summary>
    internal sealed class OnlineOperationException : Exception
    {
        public OnlineOperationException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Synchronous calls over the asynchronous RK512 communication proxy: each waits for the proxy's
    /// finished callback and throws <see cref="OnlineOperationException"/> on an error code, a refused
    /// request or a timeout (the proxy's transaction is aborted then).
    /// </summary>
    internal sealed class ProxyCalls
    {
        public const int Timeout = 5000;

        private readonly IRK512CommunicationProxy _proxy;

        public ProxyCalls(IRK512CommunicationProxy proxy)
        {
            _proxy = proxy;
        }

        public IRK512CommunicationProxy Proxy
        {
            get { return _proxy; }
        }

        /// <summary>
        /// Zero means success; for example, error 3 while connecting gives "Connecting failed
        /// (error 3).".
        /// </summary>
        public static void Check(int errorCode, string what)
        {
            if (errorCode != 0)
            {
                throw new OnlineOperationException(string.Format("{0} failed (error {1}).", what, errorCode));
            }
        }

        /// <summary>Connects the station at that bus address (null: the station on the line); returns the connected address.</summary>
        public int Connect(int? busAddress)
        {
            int error = 0, connected = 0;
            Call("Connecting", done =>
            {
                ConnectFinishedCallback finished = (e, bus, sub) => { error = e; connected = bus; done(); };
                // Without an address, the overload without a bus address is used, and the callback
                // reports which bus address was actually connected.
                return busAddress.HasValue ? _proxy.ConnectRequest(finished, Timeout, busAddress.Value, 0) : _proxy.ConnectRequest(finished, Timeout, 0);
            });
            Check(error, "Connecting");
            return connected;
        }

        public void Disconnect()
        {
            int error = 0;
            Call("Disconnecting", done => _proxy.DisconnectRequest(e => { error = e; done(); }, Timeout, 0));
            Check(error, "Disconnecting");
        }

        public byte[] Read(int busAddress, int subAddress, int blockId, int offset, int bytes)
        {
            byte[] data = null;
            int error = 0;
            string what = string.Format("Reading block {0} of module {1}", blockId, subAddress);
            // The first callback delivers the data and an error, and the second ends the
            // transaction. The second callback's error is kept only when the first reported none:
            // 0 then 7 gives 7, while 5 then 7 gives 5.
            Call(what, done => _proxy.ReadDataBlock((d, e) => { data = d; error = e; }, e => { error = error == 0 ? e : error; done(); },
                Timeout, busAddress, subAddress, blockId, 0, DeviceChannel.ChannelNone, offset, bytes));
            Check(error, what);
            return data;
        }

        public void Write(int busAddress, int subAddress, int blockId, int offset, byte[] data)
        {
            int error = 0;
            string what = string.Format("Writing block {0} of module {1}", blockId, subAddress);
            // Same two-callback pattern as Read, with the first callback's error taking
            // precedence.
            Call(what, done => _proxy.WriteDataBlock(e => error = e, e => { error = error == 0 ? e : error; done(); },
                Timeout, busAddress, subAddress, blockId, offset, 0, DeviceChannel.ChannelNone, data));
            Check(error, what);
        }

        private void Call(string what, Func<Action, bool> request)
        {
            var done = new ManualResetEvent(false);
            // The request returns false when the proxy refuses it; in that case nothing is waited
            // for.
            if (!request(() => done.Set()))
            {
                throw new OnlineOperationException(what + " was refused.");
            }
            // Waits 6000 ms, giving the proxy's own 5000 ms timeout a second to report through the
            // finished callback before the local wait gives up.
            if (!done.WaitOne(Timeout + 1000))
            {
                // The pending proxy transaction is aborted before throwing, so it is ended before
                // the caller's next call.
                _proxy.Abort();
                throw new OnlineOperationException(what + " timed out.");
            }
        }
    }
}
