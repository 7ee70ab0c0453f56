/*
 * Keeps named components in a hashtable and hands them the SDK manager, label module and language
 * it holds. Initialize only stores these values, so components added afterwards get them, while
 * components already registered are not initialized again. Release releases every component and
 * clears the table.
 */
using System;
using System.Collections;
using SDKTYPELIBLib;

namespace CWGenericSDKModule
{

	/// <summary>
	/// Manages the registered components and forwards initialization,
	/// release and language changes to them.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CWComponentManager : IXPComponentManager
	{
		#region member
		Hashtable _Components;
		ISDKManager _SDKManager = null;
		ISDKLabelModule _SDKLabelModule = null;
		string _strCurrentLangID = "en";
		#endregion

		#region construction
		public CWComponentManager()
		{
			_Components = new Hashtable();
		}
		#endregion

		#region IXPComponentManager
		public bool AddComponent(string strComponentName, IXPComponent pNewComponent)
		{
			bool bRet = false;
			// A duplicate name returns false and leaves both the new and the existing component
			// untouched.
			if (_Components.Contains(strComponentName) == false)
			{
				// add it
				_Components.Add(strComponentName, pNewComponent);
				// initialize
				bRet = pNewComponent.Initialize(this, _SDKManager, _SDKLabelModule, _strCurrentLangID);
				// The component is registered before its Initialize runs, so it can be looked up
				// by name during that call; on failure it is removed again.
				if (bRet == false)
				{
					// initialization failed, do not keep it registered
					_Components.Remove(strComponentName);
				}
			}
			return bRet;
		}
		public bool RemoveComponent(string strComponentName)
		{
			bool bRet = false;
			if (_Components.Contains(strComponentName))
			{
				// call release first
				IXPComponent pComp = (IXPComponent)_Components[strComponentName];
				// Release runs before removal, so the component is still registered while it
				// cleans up.
				pComp.Release();

				// now remove it
				_Components.Remove(strComponentName);

				bRet = true;
			}
			return bRet;

		}
		public IXPComponent GetComponent(string strComponentName)
		{
			IXPComponent pRet = null;
			if (_Components.Contains(strComponentName))
			{
				pRet = ((IXPComponent)_Components[strComponentName]);
			}
			return pRet;
		}
		public bool Initialize(ISDKManager pManager, ISDKLabelModule pLabelModule, string strLangID)
		{
			_SDKManager = pManager;
			_SDKLabelModule = pLabelModule;
			_strCurrentLangID = strLangID;
			return true;
		}
		public void Release()
		{
			// release all components which are still hanging around
			IXPComponent pComp;
			foreach ( DictionaryEntry de in _Components )
			{
				pComp = ((IXPComponent)de.Value);
				pComp.Release();
			}

			// The language ID is kept, so components added after Release still receive the last
			// one.
			_Components.Clear();
			_SDKManager = null;
			_SDKLabelModule = null;
		}

		public virtual void OnLanguageIDChange(string strLangID)
		{
			_strCurrentLangID = strLangID;
			IXPComponent pComp;
			foreach ( DictionaryEntry de in _Components )
			{
				pComp = ((IXPComponent)de.Value);
				pComp.OnLanguageIDChange(strLangID);
			}
		}
		
		#endregion
	}
}
