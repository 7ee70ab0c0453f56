// Stand-in for the FDT 1.x interop type library (Jigfdt.Fdt100): plain interface
// declarations only, with the members this tree implements or calls, so that
// DTMs, a frame and tests can implement them in managed code.
using System.Collections;

namespace Jigfdt.Fdt100
{
    /// <summary>
    /// Unlike the interfaces of an imported type library, which carry [ComImport] and the library's
    /// own interface GUIDs, these declarations carry neither. A COM object of the real FDT 1.x
    /// library therefore cannot be cast to them, so only managed classes that implement them
    /// directly can stand behind them.
    /// </summary>
    public interface IDtm
    {
        bool Config(string userInfo);
        bool Environment(string systemTag, IFdtContainer container);
        string GetFunctions(string operationState);
        bool InitNew(string deviceType);
        bool InvokeFunctionRequest(string invokeId, string functionCall);
        bool PrepareToDelete();
        bool PrepareToRelease();
        bool PrepareToReleaseCommunication();
        bool PrivateDialogEnabled(bool enabled);
        bool ReleaseCommunication();
        bool SetCommunication(IFdtCommunication communication);
        bool SetLanguage(int languageId);
    }

    public interface IDtmParameter
    {
        string GetParameters(string parameterPath);
        bool SetParameters(string parameterPath, string xmlDocument);
    }

    public interface IDtmInformation
    {
        string GetInformation();
    }

    public interface IDtmActiveXInformation
    {
        string GetActiveXGuid(string functionCall);
        string GetActiveXProgId(string functionCall);
    }

    public interface IDtmDocumentation
    {
        string GetDocumentation(string functionCall);
    }

    public interface IDtmOnlineParameter
    {
        bool CancelAction(string invokeId);
        bool DownloadRequest(string invokeId, string parameterPath);
        bool UploadRequest(string invokeId, string parameterPath);
    }

    public interface IDtmChannel
    {
        IFdtChannelCollection GetChannels();
    }

    /// <summary>The DTM's user interface, created by the frame from the DTM's GetActiveXProgId.</summary>
    public interface IDtmActiveXControl
    {
        bool Init(string invokeId, string functionCall, IDtm dtm);
        bool PrepareToRelease();
    }

    public interface IDtmEvents
    {
        void OnApplicationClosed(string invokeId);
        void OnDownloadFinished(string invokeId, bool success);
        void OnErrorMessage(string systemTag, string errorMessage);
        void OnFunctionChanged(string systemTag);
        void OnInvokedFunctionFinished(string invokeId, bool success);
        void OnOnlineStateChanged(string systemTag, bool onlineState);
        void OnParameterChanged(string systemTag, string parameter);
        void OnPreparedToRelease(string systemTag);
        void OnPreparedToReleaseCommunication(string systemTag);
        void OnProgress(string systemTag, string title, short percent, bool show);
        void OnScanResponse(string invokeId, string response);
        void OnUploadFinished(string invokeId, bool success);
    }

    public interface IFdtEvents
    {
        void OnChildParameterChanged(string systemTag);
        void OnLockDataSet(string systemTag, string userName);
        void OnParameterChanged(string systemTag, string parameter);
        bool OnUnlockDataSet(string systemTag, string userName);
    }

    public interface IFdtCommunicationEvents
    {
        void OnAbort(string communicationReference);
        void OnConnectResponse(string invokeId, string response);
        void OnDisconnectResponse(string invokeId, string response);
        void OnTransactionResponse(string invokeId, string response);
    }

    public interface IFdtCommunication
    {
        void Abort(string communicationReference);
        bool ConnectRequest(IFdtCommunicationEvents callBack, string invokeId, string protocolId, string fieldbusFrame);
        bool DisconnectRequest(string invokeId, string fieldbusFrame);
        string GetSupportedProtocols();
        bool SequenceBegin(string fieldbusFrame);
        bool SequenceEnd(string fieldbusFrame);
        bool SequenceStart(string fieldbusFrame);
        bool TransactionRequest(string invokeId, string fieldbusFrame);
    }

    public interface IFdtChannelCollection
    {
        int Count { get; }
        /// <summary>Channel by name or by 1-based index.</summary>
        IFdtChannel get_Item(ref object pvarIndex);
        IEnumerator GetEnumerator();
    }

    public interface IFdtChannel
    {
        string GetChannelParameters(string parameterPath, string protocolId);
        string GetChannelPath();
        bool SetChannelParameters(string parameterPath, string protocolId, string xmlDocument);
    }

    public interface IFdtChannelSubTopology
    {
        void OnAddChild(string childSystemTag);
        void OnRemoveChild(string childSystemTag);
        bool ScanRequest(string invokeId);
        bool ValidateAddChild(string childSystemTag);
        bool ValidateRemoveChild(string childSystemTag);
    }

    public interface IFdtChannelActiveXInformation
    {
        string GetChannelActiveXGuid(string functionCall);
        string GetChannelActiveXProgId(string functionCall);
        string GetChannelFunctions(string operationState);
    }

    public interface IFdtFunctionBlockData
    {
        string GetFBInstanceData(string systemTag);
        bool SelectFBInstance(string systemTag);
    }

    public interface IFdtContainer
    {
        string GetXmlSchemaPath();
        bool LockDataSet(string systemTag);
        bool UnlockDataSet(string systemTag);
        bool SaveRequest(string systemTag);
    }

    public interface IFdtTopology
    {
        string CreateChild(string deviceTypeXml, string channelPath);
        bool DeleteChild(string systemTag, string channelPath);
        bool MoveChild(string systemTag, string destinationPath);
        string GetParentNodes(string systemTag);
        string GetChildNodes(string systemTag, string channelPath);
        IDtm GetDtmForSystemTag(string systemTag);
        bool ReleaseDtmForSystemTag(string systemTag);
        string GetDtmInfoList();
    }

    public interface IFdtDialog
    {
        string UserDialog(string systemTag, string dialogXml);
    }

    public interface IFdtActiveX
    {
        bool OpenActiveXControlRequest(string systemTag, string functionCall);
        bool CloseActiveXControlRequest(string invokeId);
    }
}
