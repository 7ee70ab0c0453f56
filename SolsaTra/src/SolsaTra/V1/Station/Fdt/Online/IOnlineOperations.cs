using System;
using SolsaTra.V1.RK512;

namespace SolsaTra.V1.Station.Fdt.Online
{
    /// <summary>
    /// Provides handling of communication with head
    /// </summary>
    public interface IOnlineOperations 
    {
        /// <summary>
        /// The communication address of the head.
        /// </summary>
        int HeadCommunicationAddress { get; }

        /// <summary>
        ///   Report if the client plugins can start an online operation specified
        /// </summary>
        /// <param name = "type"></param>
        /// <returns>True if the specified operation is possible, 
        ///   otherwise false.
        /// </returns>
        bool IsOperationPossible(OnlineOperationType type);

        /// <summary>
        /// Sets the RK512 proxy used by the operations below; set it before calling Connect.
        /// </summary>
        void SetCommProxy(IRK512CommunicationProxy commProxy);
        void Connect();
        /// <summary>
        /// Connect variant used while a network scan is running.
        /// </summary>
        void ConnectAsPartOfScan();
        void Disconnect();
        void Download();
        void Upload();
        void Identify();


        /// <summary>
        /// Progress and completion are reported through these events, not through return values.
        /// </summary>
        event EventHandler<OnlineOperationProgressEventArgs> OnlineOperationProgress;
        event EventHandler<OnlineOperationFinishedEventArgs> OnlineOperationFinished;
    }
}
