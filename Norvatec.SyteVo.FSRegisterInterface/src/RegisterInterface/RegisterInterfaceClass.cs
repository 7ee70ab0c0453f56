/*
 * Keeps the blocks, which add themselves through AddBlock, and the addressing and proxy used by
 * every transfer. ReadBlock and WriteBlock each start one asynchronous proxy request, then block
 * the calling thread on a ManualResetEvent until the finish callback sets it or the timeout
 * passes. They return 0 on success, a negative constant below for a local failure, or the error
 * the proxy reports. BlockClass.Read and Write update DeviceBinaryData only when the result is 0.
 */
using System.Collections.Generic;
using System.Threading;
using SolsaTra.V1.RK512;

namespace Norvatec.SyteVo.FSRegisterInterface.RegisterInterface
{
    /// <summary>
    /// Holds the blocks of a register interface and transfers them to and from a device through an
    /// <see cref="IRK512CommunicationProxy"/> (blocking until the proxy reports the end of the transaction).
    /// </summary>
    public abstract class RegisterInterfaceClass
    {
        /// <summary>No communication proxy set.</summary>
        public const int ErrorNoProxy = -1;

        /// <summary>The proxy did not accept the request.</summary>
        public const int ErrorRequestRefused = -2;

        /// <summary>No answer within the timeout.</summary>
        public const int ErrorTimeout = -3;

        /// <summary>
        /// Holds the blocks in the order they were constructed, which is also the order ReadBlocks
        /// visits them.
        /// </summary>
        private readonly List<BlockClass> _blocks = new List<BlockClass>();

        protected RegisterInterfaceClass()
        {
            // 1000 ms is used by every transfer whose own timeout is zero or less.
            StandardTimeout = 1000;
            Channel = DeviceChannel.ChannelA;
        }

        /// <summary>Timeout in ms for block transfers that name none.</summary>
        public int StandardTimeout { get; set; }

        public IRK512CommunicationProxy CommunicationProxy { get; set; }

        /// <summary>RK512 bus address of the device.</summary>
        public int DeviceAddress { get; set; }

        /// <summary>RK512 sub-address (point address) of the device.</summary>
        public int SubAddress { get; set; }

        public int EfiConnector { get; set; }

        public DeviceChannel Channel { get; set; }

        public IList<BlockClass> Blocks
        {
            get { return _blocks.AsReadOnly(); }
        }

        internal void AddBlock(BlockClass aBlock)
        {
            _blocks.Add(aBlock);
        }

        internal int ReadBlock(BlockClass aBlock, int aTimeout, out byte[] aData)
        {
            aData = null;
            // Read once into a local, so the null check and the request use the same proxy.
            var proxy = CommunicationProxy;
            if (proxy == null)
            {
                return ErrorNoProxy;
            }

            byte[] received = null;
            var error = 0;
            using (var done = new ManualResetEvent(false))
            {
                // The data callback stores the bytes and its error. The finish callback keeps its
                // own code only when no error is set yet, so the first nonzero error wins, and
                // then releases the wait.
                ReadRITransactionFinishedCallback onRead = (data, errorCode) =>
                {
                    received = data;
                    error = errorCode;
                };
                TransactionFinishedCallback onFinished = errorCode =>
                {
                    if (error == 0)
                    {
                        error = errorCode;
                    }
                    done.Set();
                };
                // For example, aTimeout 0 with StandardTimeout 1000 gives 1000 ms, passed both to
                // the proxy and to the wait.
                var timeout = aTimeout > 0 ? aTimeout : StandardTimeout;
                // Asks for aBlock.ByteSize bytes of block BlockNr at the configured addresses.
                if (!proxy.ReadDataBlock(onRead, onFinished, timeout, DeviceAddress, SubAddress, aBlock.BlockNr,
                        EfiConnector, Channel, 0, aBlock.ByteSize))
                {
                    return ErrorRequestRefused;
                }
                if (!done.WaitOne(timeout))
                {
                    // On timeout aData stays null, even if the data callback has already run.
                    return ErrorTimeout;
                }
            }
            // This is null if the proxy finished without calling the data callback; the error is
            // returned all the same.
            aData = received;
            return error;
        }

        internal int WriteBlock(BlockClass aBlock, byte[] aData, int aTimeout)
        {
            var proxy = CommunicationProxy;
            if (proxy == null)
            {
                return ErrorNoProxy;
            }

            var error = 0;
            using (var done = new ManualResetEvent(false))
            {
                // No data comes back. Only the write error and the finish error are combined,
                // first nonzero kept.
                WriteRITransactionFinishedCallback onWritten = errorCode => error = errorCode;
                TransactionFinishedCallback onFinished = errorCode =>
                {
                    if (error == 0)
                    {
                        error = errorCode;
                    }
                    done.Set();
                };
                var timeout = aTimeout > 0 ? aTimeout : StandardTimeout;
                if (!proxy.WriteDataBlock(onWritten, onFinished, timeout, DeviceAddress, SubAddress, aBlock.BlockNr, 0,
                        EfiConnector, Channel, aData))
                {
                    return ErrorRequestRefused;
                }
                if (!done.WaitOne(timeout))
                {
                    return ErrorTimeout;
                }
            }
            // This is 0 only if neither callback reported an error.
            return error;
        }
    }
}
