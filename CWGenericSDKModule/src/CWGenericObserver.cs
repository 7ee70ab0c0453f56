using SDKTYPELIBLib;


namespace CWGenericSDKModule
{
	/// <summary>
	/// Base class for components observing values and labels.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public abstract class CWGenericObserver : SDKTYPELIBLib.ISDKObserverCallback, SDKTYPELIBLib.ISDKLabelModuleCB, IXPComponent
	{
		#region members
		IXPComponentManager _ComponentManager = null;
		SDKTYPELIBLib.ISDKManager  _SDKManager = null;
		SDKTYPELIBLib.ISDKLabelModule  _SDKLabelModule = null;
		/// <summary>
		/// -1 means not attached; detach is only tried for a handle above zero.
		/// </summary>
		int  _LabelModuleHandle = -1;
		string _strCurrentLanguage = null;

		protected IXPComponentManager ComponentManager
		{
			get{ return _ComponentManager; }
		}
	
		protected SDKTYPELIBLib.ISDKManager SDKManager
		{
			get{ return _SDKManager; }
		}
	
		protected SDKTYPELIBLib.ISDKLabelModule SDKLabelModule
		{
			get{ return _SDKLabelModule; }
		}
	
		protected int LabelModuleHandle
		{
			get{ return _LabelModuleHandle; }
		}
	
		protected string CurrentLanguage
		{
			get{ return _strCurrentLanguage; }
		}
		
		#endregion members

		#region implementation
		public CWGenericObserver()
		{
		}
		
		/// <summary>
		/// detaches from the label module and releases the label module
		/// </summary>
		public void ReleaseLabelModule()
		{
			// release LabelModule now
			if (_SDKLabelModule != null && _LabelModuleHandle > 0)
			{
				// The handle is not reset here, so a later Release does not detach a second time
				// only because the module reference is nulled just after.
				_SDKLabelModule.Detach(_LabelModuleHandle);
			}
			_SDKLabelModule = null;
		}
		#endregion implementation


		//--------------------------------------------------
		//implementation of interface ISDKObserverCallback
		//get called when the observer announces a value change.
		public abstract void Update(int hObserver,object varNewValue);
		//-------------------------------------------------

		//--------------------------------------------------
		//implementation of interface ISDKLabelModuleCB
		// this functions gives the services Module the chance to do a detach for pending
		// low level services itself, same way as the seystem does for "his" attachements.
		// should be overloaded to stop custom observations as well, if necessary.
		public virtual void Update(int hHandle, string bstrCurrentLabel)
		{
		}
		//-------------------------------------------------

		#region IXPComponent
		public virtual bool Initialize(IXPComponentManager pComponentManager, SDKTYPELIBLib.ISDKManager pManager, SDKTYPELIBLib.ISDKLabelModule pLabelModule, string strCurrentLanguage)
		{
			// These are stored before Attach because a derived class may use them as soon as the
			// label module calls back.
			_strCurrentLanguage = strCurrentLanguage;
			_ComponentManager = pComponentManager;
			_SDKManager = pManager;
			_SDKLabelModule = pLabelModule;

			if (_SDKLabelModule != null)
			{
				// Attach is skipped without a label module, so the handle stays -1 and Release
				// skips Detach.
				_LabelModuleHandle = _SDKLabelModule.Attach(this,"CWGenericObserver");
			}
			return true;
		}

		/// <summary>
		/// Overrides should detach their own observations before calling this, since the label
		/// module reference is cleared here.
		/// </summary>
		public virtual void Release()
		{
			if (_SDKLabelModule != null && _LabelModuleHandle > 0)
			{
				// release LabelModule now
				_SDKLabelModule.Detach(_LabelModuleHandle);

			}
			_SDKLabelModule = null;
			_SDKManager = null;
			_ComponentManager = null;
		}


		public virtual void OnLanguageIDChange(string strLangID) 
		{
			// Only the cached language changes; derived classes must restart language-dependent
			// observations themselves.
			_strCurrentLanguage = strLangID;
		}
		#endregion IXPComponent
	}
}
