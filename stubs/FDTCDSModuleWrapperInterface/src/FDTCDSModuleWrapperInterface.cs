// Stands in for the interop assembly of the CDS module server's type library (FDTCDSModuleWrapperInterface):
// the interfaces and enums the CDS DTM (010) uses, as plain declarations (no [ComImport]) so that the
// managed stand-in server beside them (src/Server) can implement them.
namespace FDTCDSModuleWrapperInterface
{
	/// <summary>State of an asynchronous request; the DTM's files spell the same value in several ways.</summary>
	public enum enumAsyncStatus
	{
		AsyncStatus_Idle = 0,
		AsyncStatus_Progress = 1,
		ASYNC_STATUS_FINISHED = 2, AsyncStatus_Succeeded = 2, StatusDtmAccept = 2,
		ASYNC_STATUS_ERROR = 3, AsyncStatus_Failed = 3, StatusDtmDeny = 3,
		ASYNC_STATUS_ABORTED = 4, AsyncStatus_Aborted = 4, StatusDtmNotSupported = 4
	}

	public enum enumAsyncResult
	{
		RESULT_DTM_OK = 0,
		RESULT_DTM_ERROR = 1
	}

	/// <summary>Progress and end of an asynchronous request, created by the DTM and completed by the server.</summary>
	public interface IAsyncStatus
	{
		int GetProgress();
		string GetProgressText();
		enumAsyncResult GetResult();
		enumAsyncStatus GetStatus();
		void SetProgress(int aProgress);
		void SetProgressText(ref string aProgressText);
		void SetResult(enumAsyncResult aAsyncResult);
		void SetStatus(enumAsyncStatus aStatus);
	}

	/// <summary>A connect, disconnect or transaction: request XML in, response XML out.</summary>
	public interface ICommTransaction : IAsyncStatus
	{
		void GetRequestData(out string requestdata);
		void GetResponseData(out string responsedata);
		void SetRequestData(ref string aRequestdata);
		void SetResponseData(ref string aResponsedata);
	}

	/// <summary>Creates and loads the business objects of the server's device types.</summary>
	public interface ICDSFactory
	{
		void CreateInstance(string deviceName, string systemTag, out object businessObject);
		void Load(string deviceXml, string systemTag, out object businessObject);
		void GetDeviceCatalogueInformation(ref string catalogueXml);
		void SetInitialDeviceConfig(ref string scanData, ICDSBusinessObject businessObject);
		bool AddChildPossible(ref string fdtName, ICDSBusinessObject businessObject);
	}

	/// <summary>The device's business object. Requests returning int: 0 = accepted (completed later through the status).</summary>
	public interface ICDSBusinessObject
	{
		void Init(ICDSBOWrapper wrapper);
		bool CheckInitialized();
		void SetLanguage(int languageId);
		void ReleaseComponents();
		int ReleaseRequest(IAsyncStatus status);
		void EnablePrivateDialogs();
		void DisablePrivateDialogs();
		void StartCommunication(string protocols, int busAddress);
		int StopCommunicationRequest(IAsyncStatus status);
		void GetFunctions(out string functionsXml);
		void GetFunctionProgID(string functionId, out string progId);
		int InvokeFunction(string functionId, IAsyncStatus status);
		int UploadRequest(IAsyncStatus status);
		int DownloadRequest(IAsyncStatus status);
		void OnConnectResponse(ICommTransaction transaction);
		void OnDisconnectResponse(ICommTransaction transaction);
		void OnTransactionResponse(ICommTransaction transaction);
		int GetParameters(ref string parameters);
		int GetDocumentation(ref string documentation);
		bool IsDirty();
		void Save(ref string deviceXml);
		bool AddChildPossible(ref string fdtName);
		bool ValidateAddChild(ref string systemTag, ref string deviceName, ref string channel);
		void OnAddChild(ref string systemTag, ref string channel);
		bool ValidateRemoveChild(ref string systemTag);
		void OnRemoveChild(ref string systemTag);
		void ChannelConnectRequest(ref string channel, ICommTransaction transaction);
		void ChannelDisconnectRequest(ref string channel, ICommTransaction transaction);
		void ChannelTransactionRequest(ref string channel, ICommTransaction transaction);
		void GetOnlineSummary(ref string kind, out string summary, out bool containsErrors);
		void GetMonitoringData(ref string request, out string data);
	}

	public interface ICDSBusinessObject2
	{
		bool DownloadSupported(out string information);
	}

	/// <summary>The DTM's services for its business object.</summary>
	public interface ICDSBOWrapper
	{
		int ConnectRequest(ICommTransaction aCommTransaction, ref string aProtocollID);
		int DisconnectRequest(ICommTransaction aCommTransaction);
		int TransactionRequest(ICommTransaction aCommTransaction);
		void GetAsyncEvent(out object vAsyncStatus);
		void GetBusinessObject(out object CDSBusinessObject);
		void OnFunctionsChanged();
		void CloseActiveX(ref string aInvokeID);
		void ErrorMessage(ref string aMessage);
		void OpenActiveX(ref string aFunctionID);
		void GetDeviceBO(ref string systemtag, out object DeviceBO);
		void ReleaseDeviceBO(ref string systemtag);
		void GetParentDeviceSystemTag(out string ParentDeviceSystemTag);
		void GetSDLDeviceType(ref string systemtag, ref string devicetype);
		int GetBusAddress(ref string systemtag, ref int busAddress);
		void GetParentEFIChannelName(ref string parentEFIChannelName);
		void OnParameterChanged();
		int CreateChild(ref string ChannelName, ref string devicetype, ref string InitialParams);
		int GetChildSystemtags(ref string aChannel, out string vChilds);
		void GetDeviceTag(ref string aSystemTag, out string vDeviceTag);
		int GetParameter(string aSystemTag, string aParameterName, out string vValue);
		void AfterLoad();
	}

	/// <summary>The presentation object (the server's control for a function).</summary>
	public interface ICDSPresentationObject
	{
		void Init(ICDSBusinessObject businessObject, ICDSPOWrapper wrapper, ref string invokeId);
		int ReleaseRequest(IAsyncStatus status);
	}

	public interface ICDSPresentationObject2
	{
		void SetReadOnly(bool readOnly);
	}

	/// <summary>The DTM's UI wrapper that hosts a presentation object.</summary>
	public interface ICDSPOWrapper
	{
	}
}
