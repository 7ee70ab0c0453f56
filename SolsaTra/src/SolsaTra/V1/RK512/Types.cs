// ReSharper disable InconsistentNaming
namespace SolsaTra.V1.RK512
{
    /// <summary>
    /// Raised once for each child channel found during a channel scan; xmlParameter describes that
    /// child.
    /// </summary>
    public delegate void ChannelScanCreateChildCallback(int efiConnector, string deviceType, string xmlParameter);

    /// <summary>
    /// Raised once at the end of a channel scan with the overall result.
    /// </summary>
    public delegate void ChannelScanFinishedCallback(bool result);

    /// <summary>
    /// Hands back the bus address and sub-address that were actually connected, together with an
    /// error code.
    /// </summary>
    public delegate void ConnectFinishedCallback(int errorCode, int busAddress, int subAddress);

    /// <summary>
    /// Carries the bytes read and an error code for a read transaction.
    /// </summary>
    public delegate void ReadRITransactionFinishedCallback(byte[] binaryData, int errorCode);

    /// <summary>
    /// Raised when a transaction completes, with its error code.
    /// </summary>
    public delegate void TransactionFinishedCallback(int errorCode);

    /// <summary>
    /// Raised when a write transaction completes, with its error code.
    /// </summary>
    public delegate void WriteRITransactionFinishedCallback(int errorCode);

    /// <summary>
    /// The numeric values are explicit, so they stay fixed if members are reordered.
    /// </summary>
    public enum PortType
    {
        /// <summary>
        /// Communication port using RK512 serial.
        /// </summary>
        RK512Serial = 0,

        /// <summary>
        /// Communication port using RK512 over Ethernet.
        /// </summary>
        RK512TcpIp = 1
        
    }

    /// <summary>
    /// Identifies which kind of transaction a response belongs to; CommError is for a communication
    /// failure rather than a reply.
    /// </summary>
    public enum ResponseType
    {
        Abort,
        Connect,
        Disconnect,
        Read,
        Write,
        Token,
        ChannelScan,
        CommError
    }

    /// <summary>
    /// Token operation sent by WriteToken; values are fixed at 0 to 2.
    /// </summary>
    public enum TokenDirection
    {
        Reserve = 0,
        Free = 1,
        Release = 2
    }

    /// <summary>
    /// Channel selector values are spaced 32 apart (0, 32, 64, 96), so two channels never share a
    /// value.
    /// </summary>
    public enum DeviceChannel
    {
        ChannelA = 0,
        ChannelB = 32,
        ChannelAB = 64,

        /// <summary>
        /// This belongs to the channel 'label'.
        /// </summary>
        /// <remarks>
        /// With this value data is written/read to/from data field 2 of returned telegram, 
        /// without adressing any device channel.
        /// </remarks>
        /// <example>
        ///   E.g. channel label is used for blinking of gateway or saving data.
        /// </example>
        ChannelNone = 96
    }
}
