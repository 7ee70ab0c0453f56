namespace SolsaTra.V1.RK512
{
    using SolsaTra.V1.Report;

    /// <summary>
    ///   All devices can access and analyse the RK512 network without being an active part of it.
    ///   Nevertheless these devices/pc-tools are regarded as RK512 masters.
    /// </summary>
    /// <remarks>
    ///   Interface for accessing RK512 communication from station plugins.
    /// </remarks>
    public interface IRK512CommunicationProxy
    {
        /// <summary>
        /// The name of the port that is used
        /// </summary>
        string PortName { get; }

        /// <summary>
        /// Tells whether this proxy talks RK512 over a serial line or over TCP/IP.
        /// </summary>
        PortType PortType { get; }

        /// <summary>
        /// Abort current transaction.
        /// </summary>
        void Abort();

        /// <summary>
        ///   Connect a station.
        /// </summary>
        /// <param name="finishedCallback">Called when transaction is finished.</param>
        /// <param name = "timeout">Timeout in [ms] for this transaction.</param>
        /// <param name = "busAddress">Bus address to connect to</param>
        /// <param name = "efiConnector">EFI bus connector; 11-14 for external EFI inside station</param>
        bool ConnectRequest(ConnectFinishedCallback finishedCallback, int timeout, int busAddress, int efiConnector);

        /// <summary>
        ///   Connect a gateway accessed via proxy gateway.
        /// </summary>
        /// <param name="finishedCallback">Called when transaction is finished.</param>
        /// <param name = "timeout">Timeout in [ms] for this transaction.</param>
        /// <param name = "efiConnector">EFI bus connector; x70-x7F for gateway, or x=self to use current proxy</param>
        bool ConnectRequest(ConnectFinishedCallback finishedCallback, int timeout, int efiConnector);

        /// <summary>
        ///   Disconnect a device.
        /// </summary>
        /// <param name="finishedCallback">Called when transaction is finished.</param>
        /// <param name = "timeout">Timeout in [ms] for this transaction.</param>
        /// <param name = "efiConnector">EFI bus connector, index for gateway or default value</param>
        bool DisconnectRequest(TransactionFinishedCallback finishedCallback, int timeout, int efiConnector);

        /// <summary>
        ///   Scan channels available at device.
        /// </summary>
        /// <param name="finishedCallback">Called when transaction is finished.</param>
        /// <param name="createChildCallback">Called for each found child channel of the type.</param>
        /// <param name = "timeout">Timeout in [ms] for this transaction.</param>
        /// <param name = "efiConnector">EFI bus connector, index for gateway or default value</param>
        bool ChannelScanRequest(
            ChannelScanFinishedCallback finishedCallback,
            ChannelScanCreateChildCallback createChildCallback,
            int timeout,
            int efiConnector,
            int parentAddress);

        /// <summary>
        ///   Write a data block with irg protocol.
        /// </summary>
        /// <param name="writeCallback">Called when the tx packet byte array is requested.</param>
        /// <param name="finishedCallback">Called when transaction is finished.</param>
        /// <param name = "timeout">Timeout in [ms] for this transaction.</param>
        /// <param name = "busAddress">RK512 bus address to read from</param>
        /// <param name = "subAddress">Rk512 sub-address (point address, 0-255)</param>
        /// <param name="blockId">Resource ID in remote IRG EPROM</param>
        /// <param name="offset">Offset from start of resource</param>
        /// <param name = "efiConnector">EFI bus connector, index for gateway or default value</param>
        /// <param name="channel">Specifies the channel that shall receive the block data.</param>
        /// <param name="blockData">Raw data of block to write, as stream of bytes</param>
        bool WriteDataBlock(
            WriteRITransactionFinishedCallback writeCallback,
            TransactionFinishedCallback finishedCallback,
            int timeout,
            int busAddress, 
            int subAddress, 
            int blockId,
            int offset,
            int efiConnector,
            DeviceChannel channel, 
            byte[] blockData);

        /// <summary>
        ///   Read a data block with irg protocol.
        /// </summary>
        /// <remark> blocks can be read larger than an RK512 telegram.
        ///   In that case read more than one bus event to read a whole block</remark>
        /// <param name="readCallback">Called when the received data has arrived and shall be handled.</param>
        /// <param name="finishedCallback">Called when transaction is finished.</param>
        /// <param name = "timeout">Timeout in [ms] for this transaction.</param>
        /// <param name = "busAddress">RK512 bus address to read from</param>
        /// <param name="subAddress">RK512 sub-address (point address, 0-255)</param>
        /// <param name="blockId">Resource ID in remote IRG EPROM.
        ///   Can be found in EDS file of device. Normally only visu block is needed.</param>
        /// <param name = "efiConnector">EFI bus connector, index for gateway or default value</param>
        /// <param name="channel">Specifies the channel that shall receive the block data.</param>
        /// <param name="offset">Offset from start of resource</param>
        /// <param name="expectedBytes">If different to zero: Expected binary bytes of which data shall be received at maximum.
        ///   No more data than expectedBytes are handled.</param>
        bool ReadDataBlock(
            ReadRITransactionFinishedCallback readCallback,
            TransactionFinishedCallback finishedCallback,
            int timeout,
            int busAddress,
            int subAddress, 
            int blockId,
            int efiConnector,
            DeviceChannel channel, 
            int offset, 
            int expectedBytes);

        /// <summary>
        ///   Write RK512 Token (Reserve, free or release).
        /// </summary>
        /// <param name = "writeCallback">Called when the tx packet byte array is requested.</param>
        /// <param name = "finishedCallback">Called when transaction is finished.</param>
        /// <param name = "tokenDirection">Direction of token function</param>
        /// <param name = "timeout">Timeout in [ms] for this transaction.</param>
        /// <param name = "efiConnector">EFI bus connector (gateway can be used as not connected RK512 station too)</param>
        bool WriteToken(
            WriteRITransactionFinishedCallback writeCallback,
            TransactionFinishedCallback finishedCallback,
            TokenDirection tokenDirection,
            int timeout,
            int efiConnector);
    }
}
