namespace Norvatec.SyteVo.FSRegisterInterface.CommProxyInterface
{
    /// <summary>A child DTM on a channel of the head asks to connect.</summary>
    public delegate bool OnConnectRequestDelegate(string invokeId, string protocolId, string channelName, string request);

    /// <summary>A child DTM on a channel of the head asks to disconnect.</summary>
    public delegate bool OnDisconnectRequestDelegate(string invokeId, string request);

    /// <summary>A child DTM on a channel of the head sends a transaction.</summary>
    public delegate bool OnTransactionRequestDelegate(string invokeId, string request);

    /// <summary>
    /// The head DTM's side of the channel communication: it raises the child DTMs' requests and takes the
    /// responses back to them.
    /// </summary>
    public interface IChannelCommunication
    {
        void ConnectResponse(string invokeId, string xmlResponse);

        void DisconnectResponse(string invokeId, string xmlResponse);

        void TransactionResponse(string invokeId, string xmlResponse);

        event OnConnectRequestDelegate OnConnectRequest;

        event OnDisconnectRequestDelegate OnDisconnectRequest;

        event OnTransactionRequestDelegate OnTransactionRequest;
    }
}
