/*
 * Stands in for an RK512 communication proxy in the register interface tests. Only block reads and
 * writes do anything: both call their callbacks synchronously and then return true, so the code
 * under test has the answer before the call returns. Connect, disconnect, scan and token requests
 * return false.
 */
using System.Collections.Generic;
using SolsaTra.V1.RK512;

namespace FSRegisterInterface.Tests
{
    /// <summary>Answers block reads/writes at once from a table of blocks (test double).</summary>
    internal sealed class FakeProxy : IRK512CommunicationProxy
    {
        public readonly Dictionary<int, byte[]> Blocks = new Dictionary<int, byte[]>();
        /// <summary>
        /// Error code passed to both callbacks when a block id is not in Blocks.
        /// </summary>
        public const int NoSuchBlock = 17;

        public string PortName => "fake";
        public PortType PortType => PortType.RK512Serial;
        public void Abort() { }
        public bool ConnectRequest(ConnectFinishedCallback f, int t, int b, int e) => false;
        public bool ConnectRequest(ConnectFinishedCallback f, int t, int e) => false;
        public bool DisconnectRequest(TransactionFinishedCallback f, int t, int e) => false;
        public bool ChannelScanRequest(ChannelScanFinishedCallback f, ChannelScanCreateChildCallback c, int t, int e, int p) => false;
        public bool WriteToken(WriteRITransactionFinishedCallback w, TransactionFinishedCallback f, TokenDirection d, int t, int e) => false;

        public bool ReadDataBlock(ReadRITransactionFinishedCallback readCallback, TransactionFinishedCallback finishedCallback,
            int timeout, int busAddress, int subAddress, int blockId, int efiConnector, DeviceChannel channel, int offset, int expectedBytes)
        {
            byte[] data;
            // A missing block gives null data and NoSuchBlock to both callbacks. Bus address,
            // offset and expected length are ignored, so the whole stored array is returned.
            var error = Blocks.TryGetValue(blockId, out data) ? 0 : NoSuchBlock;
            readCallback(data, error);
            finishedCallback(error);
            return true;
        }

        public bool WriteDataBlock(WriteRITransactionFinishedCallback writeCallback, TransactionFinishedCallback finishedCallback,
            int timeout, int busAddress, int subAddress, int blockId, int offset, int efiConnector, DeviceChannel channel, byte[] blockData)
        {
            // Stores the given array itself, replacing any earlier block with that id, and always
            // reports error 0.
            Blocks[blockId] = blockData;
            writeCallback(0);
            finishedCallback(0);
            return true;
        }
    }
}
