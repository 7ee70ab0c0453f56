/*
 * Declares the contracts between components and their manager. A component is initialized with its
 * manager, the SDK manager, the label module and a language, is told of language changes, and is
 * released. The manager keeps components by name. Callbacks report async results and observer
 * updates. The enum lists the kinds of label-module observation.
 */
using System;
using SDKTYPELIBLib;

namespace CWGenericSDKModule {

	[System.Runtime.InteropServices.ComVisible(false)]
	public interface IXPAsyncStatusCallback
	{
		/// <summary>
		/// AsyncObjectID identifies which async request this result belongs to, and bSuccess tells
		/// whether Value holds a valid result.
		/// </summary>
		void	OnAsyncResult(int AsyncObjectID, object Value,bool bSuccess);
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public interface IXPComponent
	{
		bool	Initialize(IXPComponentManager pComponentManager, ISDKManager pManager, ISDKLabelModule pLabelModule, string strCurrentLanguage);
		void	OnLanguageIDChange(string strLanguageID);
		void	Release();
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public interface IXPComponentManager	
	{
		bool				Initialize(ISDKManager pManager, ISDKLabelModule pLabelModule, string strLanguageID);
		void				Release();
		void				OnLanguageIDChange(string strLanguageID);	// 将抛出的消息传递到所有通过此消息管理器添加和控制的关注组件上
		/// <summary>
		/// Components are registered under a string name, which GetComponent and RemoveComponent
		/// use to find them.
		/// </summary>
		bool				AddComponent(string strComponentName, IXPComponent pNewObserver);
		bool				RemoveComponent(string strComponentName);
		IXPComponent		GetComponent(string strComponentName);
	}

    [System.Runtime.InteropServices.ComVisible(false)]
	public interface IXPLabelModuleObserverCallback 
	{
		void OnUpdate(int iVariable, enumLabelModuleObserverType enObserver, Object newValue);
	}

    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IXPObserverCallback 
	{
		/// <summary>
		/// CWSingleObserver passes its constructor index as iVariable and the attribute kind from
		/// its Update call as enObserver.
		/// </summary>
		void OnUpdate(int iVariable,enumSDKStdAttributeObserver enObserver, Object newValue);
	}

	public enum enumLabelModuleObserverType
	{
		Label							= 0,
		ValidEnumItemList				= 1,
		EnumItemList					= 2,
	}
}
