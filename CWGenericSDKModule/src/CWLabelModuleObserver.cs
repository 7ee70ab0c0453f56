using System;
using SDKTYPELIBLib;
using System.Collections;


namespace CWGenericSDKModule
{
	/// <summary>
	/// Observes labels and enumeration lists of a parameter at the label module.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CWLabelModuleObserver : CWGenericObserver
	{
		#region LabelModuleObserverData class
		[System.Runtime.InteropServices.ComVisible(false)]
		class LabelModuleObserverData
		{
			enumLabelModuleObserverType m_enObserver;
			public enumLabelModuleObserverType ObserverType
			{
				get{return m_enObserver;}
			}
			public int Handle
			{
				get{return m_iHandle;}
				set{m_iHandle = value;}
			}
			int m_iHandle = -1;
		
			public LabelModuleObserverData(enumLabelModuleObserverType enObserver)
			{
				m_enObserver = enObserver;
			}
		}
		#endregion LabelModuleObserverData class



		#region members
		/// <summary>
		/// May be null; updates are then dropped.
		/// </summary>
		IXPLabelModuleObserverCallback m_Callback;
		string m_ParameterName = "";
		SDKTYPELIBLib.enumSDKAccessType m_enAccess = enumSDKAccessType.iSDK_ACC_BOTH;
		string m_Scope = "GLOBAL";
		int m_VariableId;
		Hashtable m_LabelModuleObserverList;
		#endregion members
			
		#region implementation
		public CWLabelModuleObserver(
			SDKTYPELIBLib.enumSDKAccessType enAccess, 
			string scope, 
			string ParameterName, 
			IXPLabelModuleObserverCallback pCallback, 
			int variableid, 
			params enumLabelModuleObserverType[] listLabelModuleObserverType )
			:base()
		{
			m_ParameterName	= ParameterName;
			// Participant or Operator
			m_enAccess		= enAccess;
			m_Callback		= pCallback;
			m_VariableId	= variableid;
			// GLOBAL, DEVICE, LANGUAGE , etc.
			m_Scope			= scope;
		
			// setup observer list and attach all observers
			m_LabelModuleObserverList = new Hashtable();
			foreach (enumLabelModuleObserverType observertype in listLabelModuleObserverType)
				AddLabelModuleObserver(observertype);
		}
		/// <summary>
		/// adds a new label module observer type to scan.
		/// </summary>
		/// <returns>true if success, otherwise false</returns>
		public bool AddLabelModuleObserver(enumLabelModuleObserverType enObserver)
		{
			bool bAdd = false;
			// Each observer type is kept at most once; a repeated type returns false.
			if ( !m_LabelModuleObserverList.Contains( enObserver ) )
			{
				// create new observer data
				LabelModuleObserverData obsData = new LabelModuleObserverData(enObserver);
				// add it
				m_LabelModuleObserverList.Add( enObserver, obsData);
				// attach it
				AttachLabelModuleObserver( obsData );
				bAdd = true;
			}
			return bAdd;
		}

		/// <summary>
		/// remove an label module observer type.
		/// </summary>
		public bool RemoveLabelModuleObserver(enumLabelModuleObserverType enObserver)
		{
			bool bRemove = false;
			if ( m_LabelModuleObserverList.Contains( enObserver ) )
			{
				// detach it
				DetachLabelModuleObserver( (LabelModuleObserverData)m_LabelModuleObserverList[enObserver] );

				// remove it
				m_LabelModuleObserverList.Remove( enObserver );
				bRemove = true;
			}
			return bRemove;
		}

		private void AttachLabelModuleObserver( LabelModuleObserverData obsData)
		{
			int iHandle =0;
			ISDKLabelModule2  SDKLabelModule2 = null;
			switch ( obsData.ObserverType )
			{
				case enumLabelModuleObserverType.Label:
					// close old one, if still attached
					if (SDKLabelModule != null && obsData.Handle <= 0)
					{
						SDKLabelModule.StartLabelObservation(LabelModuleHandle,m_enAccess, m_ParameterName, CurrentLanguage, m_Scope, 0, out iHandle);
						obsData.Handle = iHandle;
					}
					break;
				case enumLabelModuleObserverType.EnumItemList:
					SDKLabelModule2 = SDKLabelModule as ISDKLabelModule2;
					// close old one, if still attached
					if (SDKLabelModule2 != null && obsData.Handle <= 0)
					{
						// The handle is stored only on success; otherwise it stays zero or less
						// and a later Initialize or language change tries again.
						if (SDKLabelModule2.StartEnumListObservation(LabelModuleHandle, m_enAccess, m_ParameterName, CurrentLanguage, m_Scope, (int)obsData.ObserverType, out iHandle) == (int)enumSDKMessage.iSDK_OK )
							obsData.Handle = iHandle;
					}
					break;

				case enumLabelModuleObserverType.ValidEnumItemList:
					SDKLabelModule2 = SDKLabelModule as ISDKLabelModule2;
					// close old one, if still attached
					if (SDKLabelModule2 != null && obsData.Handle <= 0)
					{
						if (SDKLabelModule2.StartValidEnumListObservation(LabelModuleHandle, m_enAccess, m_ParameterName, CurrentLanguage, m_Scope, false, (int)obsData.ObserverType, out iHandle) == (int)enumSDKMessage.iSDK_OK )
							obsData.Handle = iHandle;
					}
					break;
			}
		}
		private void DetachLabelModuleObserver( LabelModuleObserverData obsData )
		{
			ISDKLabelModule2 SDKLabelModule2 =null;
			switch (obsData.ObserverType)
			{
				case enumLabelModuleObserverType.Label:
					// close old one, if still attached
					if (SDKLabelModule != null && obsData.Handle > 0)
					{
						SDKLabelModule.StopObservation(obsData.Handle);
						// Zero marks the data as detached so it can be attached again.
						obsData.Handle = 0;
					}
					break;

				case enumLabelModuleObserverType.EnumItemList:
				case enumLabelModuleObserverType.ValidEnumItemList:
				default:
					SDKLabelModule2 = SDKLabelModule as ISDKLabelModule2;
					// close old one, if still attached
					if (SDKLabelModule2 != null && obsData.Handle > 0)
					{
						SDKLabelModule2.StopObservation(obsData.Handle);
						obsData.Handle = 0;
					}
					break;
			}
		}
		#endregion  implementation

		#region IXPComponent
		override public bool Initialize(IXPComponentManager pComponentManager, SDKTYPELIBLib.ISDKManager pManager, SDKTYPELIBLib.ISDKLabelModule pLabelModule, string strLangID)
		{
			bool bRet = base.Initialize(pComponentManager, pManager, pLabelModule, strLangID);
			if (bRet == true)
			{
				// attach all observers
				Hashtable arCopy = (Hashtable)m_LabelModuleObserverList.Clone();
				foreach ( DictionaryEntry de in arCopy )
				{
					LabelModuleObserverData obsData = (LabelModuleObserverData)de.Value;
					// attach if already not existing
					if (obsData.Handle <= 0)
					{
						AttachLabelModuleObserver( obsData );
					}
				}
			}
			return bRet;
		}


		// This function should detach all open observatios (customer, participant, and so forth)
		// The object should remain valid, but all internal dynammic referencesn must be 
		// released. 
		override public void Release()
		{
			// detach all observers
			foreach ( DictionaryEntry de in m_LabelModuleObserverList)
			{
				LabelModuleObserverData obsData = (LabelModuleObserverData)de.Value;
				DetachLabelModuleObserver( obsData );
			}
			// After Release the observer types are gone; a later Initialize attaches nothing
			// unless they are added again.
			m_LabelModuleObserverList.Clear();
			base.Release();
		}

		
		public override void OnLanguageIDChange(string strLangID)
		{
			// call base class 
			base.OnLanguageIDChange (strLangID);

			// Every observation is restarted, because labels and lists are requested for
			// CurrentLanguage, which the base call has just changed.
			if (SDKLabelModule != null)
			{
				// detach / attach langid changed - we need new Labels then
				foreach ( DictionaryEntry de in m_LabelModuleObserverList)
				{
					LabelModuleObserverData obsData = (LabelModuleObserverData)de.Value;
					DetachLabelModuleObserver( obsData );
					AttachLabelModuleObserver( obsData );
				}
			}
		}
		#endregion IXPComponent
		#region implementation of ISDKObserverCallback & ISDKLabelModuleCB
		public override void Update(int hObserver, object varNewValue)
		{
			if (m_Callback != null)
			{
				// hObserver is cast to the observer type, so the handle number passed in is read
				// as the observer type.
				m_Callback.OnUpdate(m_VariableId, (enumLabelModuleObserverType)hObserver,varNewValue);
			}
		}
		public override void Update(int hObserver, string bstrCurrentLabel)
		{
			if (m_Callback != null)
			{
				m_Callback.OnUpdate(m_VariableId, (enumLabelModuleObserverType)hObserver,bstrCurrentLabel);
			}
		}
		#endregion implementation ISDKObserverCallback & ISDKLabelModuleCB
	}
}
