// Stand-in for SDKTYPELIBLib, the interop assembly of the SDK manager host's COM type library
// (the host that loads SDK modules and the "LabelModule"). Declarations only: the interfaces and
// enums as 001 CWGenericSDKModule and 007 ZenbeFen.SDKModule.LabelModule use them. Enum values are
// the ones the code implies (iSDK_OK is 0: the label module returns 0 on success); the others are
// only distinct.
using System;

namespace SDKTYPELIBLib
{
	public enum enumSDKMessage { iSDK_OK = 0 }
	public enum enumSDKAsyncStatus { iASYNC_FINISHED, iASYNC_CANCELED, iASYNC_ERROR }
	public enum enumSDKConnectionState { iSDK_UNKNOWN }
	public enum enumSDKQueryDisconnectResult { iSDK_DISCONNECT_OK = 0 }
	public enum enumSDKAccessType { iSDK_ACC_BOTH, SDKREADONLY }
	public enum enumSDKStdAttributeObserver
	{
		enumSDKStdAttributeObserver_Label,
		STD_ATTRIBUTE_OBSERVER_DD_STRING,
		SDK_OBSERVE_ENUMVALUE,
		SDK_OBSERVE_REQENUMITEM,
		enSDKObs_ParamExtValidEnumList,
		enSDKObs_ParamValidEnumList,
		enSDKObs_AttributeIntegerValue,
	}

	public interface ISDKDDObjectID { }
	public interface ISDKDDInformation { string DataPath { get; } }
	public interface ISDKDDProcessing
	{
		void StartMenu(ISDKDDObjectID menu, object context);
		void EnterMenuObject(ISDKDDObjectID menu, ISDKDDObjectID variable, object context);
		void ExecuteMenuObject(ISDKDDObjectID menu, ISDKDDObjectID variable, object value, object context);
		void ExitMenuObject(ISDKDDObjectID menu, ISDKDDObjectID variable, object context);
		void ExitMenu(ISDKDDObjectID menu, object context);
	}

	public interface ISDKObserverCallback { void Update(int hObserver, object varNewValue); }
	public interface ISDKObserver
	{
		int Attach(int id, ISDKObserverCallback callback);
		void Enable(int hObserver);
		void Disable(int hObserver);
		void Detach(int hObserver);
	}
	public interface ISDKObjectObserver { ISDKObserver GetStdAttributeObserver(enumSDKStdAttributeObserver enObserver); }

	public interface ISDKAsyncStatus
	{
		object WorkerData { get; set; }
		object Result { get; set; }
		object OwnerData { get; set; }
		string ErrorInformation { get; set; }
		enumSDKAsyncStatus Status { get; set; }
	}

	public interface ISDKManager
	{
		ISDKDDProcessing DDProcessing { get; }
		ISDKDDInformation DDInformation { get; }
		void RequestModule(string bstrModuleName, ISDKAsyncStatus pStatus);
		ISDKDDObjectID GetObjectID(enumSDKAccessType enAccessType, string bstrName);
		ISDKObjectObserver GetObjectObserver(ISDKDDObjectID pObjectID);
	}

	public interface ISDKModule
	{
		void Initialize(string moduleID, int lFunctionId, string bstrInitialization, ISDKManager pSDKManager);
		enumSDKQueryDisconnectResult QueryDisconnect();
		void Disconnect();
		void OnConnectionStatusChange(string BusID, enumSDKConnectionState iStatus);
		void OnLanguageIDChange(string bstrNewLanguageID);
		enumSDKQueryDisconnectResult QueryDestroyModule(string moduleID);
		void LockGUI();
		void UnlockGUI();
		object GetPersistentData();
		void SetPersistentData(object varData);
		bool OnIdle(int lCount);
		bool OnPrint(ref object PrintData, int lType);
		object GetModuleKey();
		bool OnFdtPrint(ref string xmlDocument);
	}

	public interface ISDKLabelModuleCB
	{
		void Update(int hHandle, string bstrCurrentLabel);
		void ReleaseLabelModule();
	}

	public interface ISDKLabelModule
	{
		int Attach(ISDKLabelModuleCB pLabelModuleCB, string bstrModuleName);
		void Detach(int hModuleHandle);
		int StartLabelObservation(int hModuleHandle, enumSDKAccessType enAccessType, string bstrParameter, string bstrLanguageId, string bstrScope, int lHandle, out int lObservationHandle);
		int StartTooltipObservation(int hModuleHandle, enumSDKAccessType enAccessType, string bstrParameter, string bstrLanguageId, string bstrScope, int lHandle, out int lObservationHandle);
		int StartEnumListObservation(int hModuleHandle, enumSDKAccessType enAccessType, string bstrParameter, string bstrLanguageId, string bstrScope, int lHandle, out int lObservationHandle);
		int StartEnumItemObservation(int hModuleHandle, enumSDKAccessType enAccessType, string bstrParameter, int iItemIndex, string bstrLanguageId, string bstrScope, int lHandle, out int lObservationHandle);
		void StopObservation(int lObservationHandle);
	}

	public interface ISDKLabelModule2 : ISDKLabelModule
	{
		int StartHelpTopicObservation(int hModuleHandle, enumSDKAccessType enAccessType, string bstrParameter, string bstrLanguageId, string bstrScope, int lHandle, out int lObservationHandle);
		int StartValidEnumListObservation(int hModuleHandle, enumSDKAccessType enAccessType, string bstrParameter, string bstrLanguageId, string bstrScope, bool bUseLegends, int lHandle, out int lObservationHandle);
		int StartHelpFileObservation(int hModuleHandle, string bstrLanguageId, int lHandle, out int lObservationHandle);
		int StartCurrentEnumItemObservation(int hModuleHandle, enumSDKAccessType enAccessType, string bstrParameter, string bstrLanguageId, string bstrScope, bool bUseLegends, int lHandle, out int lObservationHandle);
	}

	public interface ISDKResource
	{
		string GetLabelResource(int hModuleHandle, string bstrScope, string bstrParameter);
		string GetTooltipResource(int hModuleHandle, string bstrScope, string bstrParameter);
		string GetEnumItemResource(int hModuleHandle, string bstrScope, string bstrParameter, int iIndex);
		object GetMenuElements(int hModuleHandle, string bstrScope, string bstrMenuName);
		object GetRootMenus(int hModuleHandle, string bstrScope);
	}
}
