using System;
using System.Runtime.InteropServices;
using System.Collections;
using Microsoft.Win32;
using SDKTYPELIBLib;



namespace CWGenericSDKModule
{
	#region CWAsyncConnectLabelModule
	[System.Runtime.InteropServices.ComVisible(false)]
	class CWAsyncConnectLabelModule : CWBaseAsyncStatus
	{
		#region member and properties
		CWBaseSDKControl _BaseControl=null;
		#endregion member

		#region construction/release
		/// <summary>
		/// ID 0 and no callback, so the finished status is routed to the OnAsyncResult override
		/// below.
		/// </summary>
		internal CWAsyncConnectLabelModule(CWBaseSDKControl baseControl) : base(0,null)
		{
			_BaseControl = baseControl;
		}
		public override void Release()
		{
			_BaseControl = null;
			base.Release ();
		}
		#endregion construction/release

		#region implementation of CWBaseAsyncStatus 
		protected override void OnAsyncResult(int AsyncObjectID, object Value, bool bSuccess)
		{
			// Called for success and for failure alike; on failure Value is not used and the
			// module still becomes READY.
			_BaseControl.OnLabelModuleConnected(Value,bSuccess);
		}
		#endregion implementation of CWBaseAsyncStatus 

	}
	#endregion CWAsyncConnectLabelModule

	/// <summary>
	/// A class which implements the base SDK Interface and COM registration functions
	/// This class is a base class for every new developed SDK title.
	/// The new class should inherit from this class - all the COM implementation
	/// stuff is almost already doing all the SDK things for you.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CWBaseSDKControl : SDKTYPELIBLib.ISDKModule
	{
		#region member and properties
		// parameter saver
		SDKTYPELIBLib.enumSDKConnectionState _CurrentConnectionState = enumSDKConnectionState.iSDK_UNKNOWN;
		string _CurrentLanguageID = "en";


		/// parameter copy items
		SDKTYPELIBLib.ISDKManager  _SDKManager = null;
		SDKTYPELIBLib.ISDKLabelModule  _SDKLabelModule = null;
		SDKTYPELIBLib.ISDKDDProcessing _SDKProcessing = null;
		SDKTYPELIBLib.ISDKDDInformation _SDKDDInformation = null;

		// additional SDK parameters
		bool _bConnectToLabelModule;


		// Component handling
		IXPComponentManager _ComponentManager = null;

		// initialisation part
		string _InitString = null;
		private string _ModuleID;
		private int _FunctionID;
		private Hashtable _InitStringItems = null;
		private bool _bInitStringParsed = false;

		
		#region SDK state machine
		public enum MODULE_STATE
		{
			START = 0,
			WAIT_FOR_LABELMODULE,
			READY,
			STOPPED,
		}
		private MODULE_STATE _CurrentState;


		#endregion SDK state machine



		protected SDKTYPELIBLib.enumSDKConnectionState CurrentConnectionState
		{
			get
			{
				return(_CurrentConnectionState);
			}
		}
		protected string CurrentLanguageID
		{
			get
			{
				return(_CurrentLanguageID);
			}
		}
		protected SDKTYPELIBLib.ISDKManager SDKManager
		{
			get
			{
				return _SDKManager;
			}
		}
		protected SDKTYPELIBLib.ISDKLabelModule SDKLabelModule
		{
			get
			{
				return _SDKLabelModule;
			}
		}
		protected SDKTYPELIBLib.ISDKDDProcessing SDKProcessing
		{
			get
			{
				return _SDKProcessing;
			}
		}
		protected SDKTYPELIBLib.ISDKDDInformation SDKDDInformation
		{
			get
			{
				return _SDKDDInformation;
			}
		}
		protected bool ConnectToLabelObserver
		{
			get
			{
				return _bConnectToLabelModule;
			}
			set
			{
				_bConnectToLabelModule = value;
			}
		}
		public IXPComponentManager ComponentManager
		{
			get
			{
				return _ComponentManager;
			}
		}
		public string InitString
		{
			get
			{
				return _InitString;
			}
			set
			{
				_InitString = value;
			}
		}
		public string ModuleID
		{
			get
			{
				return _ModuleID;
			}
		}
		public int FunctionID
		{
			get
			{
				return _FunctionID;
			}
		}
		
		public MODULE_STATE CurrentState
		{
			get
			{
				return _CurrentState;
			}
		}

		/// <summary>
		/// Entering READY initializes all components with the current manager, label module and
		/// language, then calls OnInitialized. The component manager must exist before this is
		/// called.
		/// </summary>
		private void SetState(MODULE_STATE nextState)
		{
			_CurrentState = nextState;
			if ( _CurrentState == MODULE_STATE.READY )
			{
				// call initialize on all registered components
				_ComponentManager.Initialize(_SDKManager, _SDKLabelModule, _CurrentLanguageID);
				// inform Module about ready state
				OnInitialized();
			}
		}
		#endregion member

		#region construction/release/COM-Regsitration
		public CWBaseSDKControl()
		{
			_CurrentState = MODULE_STATE.START;
		}
		public CWBaseSDKControl(bool bConnectToLabelModule):this()
		{
			_bConnectToLabelModule = bConnectToLabelModule;
		}

		#region C# COM Interop registration
		[System.Runtime.InteropServices.ComRegisterFunction]
		private static void ComRegister(Type t)
		{
			// The registry key is the class GUID in braces under HKCR\CLSID, matching what regasm
			// writes for the type.
			String keyName = @"CLSID\" + t.GUID.ToString("B");

			using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(keyName, true))
			{
				// mark as a control, used by HC70
				key.CreateSubKey("Control").Close();

				using (RegistryKey subTypeKey = key.CreateSubKey("MiscStatus"))
				{
					subTypeKey.SetValue("", @"131457");
				}

				// Stamp interop registration as the source of this subkey.
				using (RegistryKey subTypeKey = key.CreateSubKey("TypeLib"))
				{
					Guid g = Marshal.GetTypeLibGuidForAssembly(t.Assembly);
					subTypeKey.SetValue("", g.ToString("B"));
				}

				// set version
				using (RegistryKey subTypeKey = key.CreateSubKey("Version"))
				{
					Version v = t.Assembly.GetName().Version;
					string version = string.Format("{0}.{1}", v.Major, v.Minor);
					// An assembly without a version gives 0.0, which is replaced by 1.0 in the
					// registered version.
					if (version == "0.0")	// debug mode build
					{
						version = "1.0";	// make HWSvr happy
					}
					subTypeKey.SetValue("", version);
				}
			}
		}

		[System.Runtime.InteropServices.ComUnregisterFunction]
		private static void ComUnregister(Type t)
		{
			String keyName = @"CLSID\" + t.GUID.ToString("B");

			// the application must have administator rights to delete this registry 
			// entry, otherwise an exception is thrown.
			Registry.ClassesRoot.DeleteSubKeyTree(keyName);
		}
		#endregion

		#endregion construction/release/COM-Regsitration

		#region implementation of interface SDKTYPELIBLib.ISDKModule
		public void Initialize(string moduleID, int lFunctionId, string bstrInitialization, SDKTYPELIBLib.ISDKManager pSDKManager)
		{
			try
			{
				// Everything except the label module is stored before SetState, because entering
				// READY hands these to the components.
				_SDKManager = pSDKManager;
				// we will need this parameters to satisfy a dynamic SDK Title
				// as well as a SDK Title built with updatblk and vc6
				// so we save it here for ourself.
				_SDKProcessing = pSDKManager.DDProcessing;
				_SDKDDInformation = pSDKManager.DDInformation;

				// is there initialization for the SDK?
				_InitString = bstrInitialization;
				_ModuleID = moduleID; 
				_FunctionID = lFunctionId;
				// Initialize the component manager
				_ComponentManager = new CWComponentManager();

				// The log name is set to the module ID before any state change, so messages from
				// initialization carry it.
				CWLog.LogName = moduleID;

			
				// connect to initialization part of the SDK.
				// the first step is to connect with the LabelModule to fetch sdk specific 
				// labels - which should be initialized with the SDK instance before it gets ready.
				// the labelmodule is connected asynchronously  
				if (_bConnectToLabelModule)
				{
					//call requestmodule - set the sdk in waiting mode for the labelmodule
					SetState(MODULE_STATE.WAIT_FOR_LABELMODULE);
					// connect first to label module
					SDKManager.RequestModule("LabelModule", new CWAsyncConnectLabelModule(this) );
				}
				else
				{
					// the module is now ready to work
					SetState(MODULE_STATE.READY);
				}

			}
			catch (System.Exception ex)
			{
				// Exceptions are only logged, so a failed Initialize leaves the module in whatever
				// state it reached, possibly still START.
				CWLog.Log("exception: " + ex.ToString());
			}
		}
		/// <summary>
		/// Components are released before OnRelease, so derived classes cannot use them in
		/// OnRelease. Disconnect is always approved.
		/// </summary>
		public SDKTYPELIBLib.enumSDKQueryDisconnectResult QueryDisconnect()
		{
			// release all components
			if (_ComponentManager != null)
				_ComponentManager.Release();

			// inform derived class to release everything
			OnRelease();

			return enumSDKQueryDisconnectResult.iSDK_DISCONNECT_OK;
		}
		/// <summary>
		/// Only drops references; components are expected to be released in QueryDisconnect
		/// already.
		/// </summary>
		public void Disconnect()
		{
			_SDKLabelModule = null;
			_ComponentManager = null;
			_SDKDDInformation = null;
			_SDKProcessing = null;
			_SDKManager = null;
		}
		public void OnConnectionStatusChange(string BusID, SDKTYPELIBLib.enumSDKConnectionState iStatus)
		{
			// The derived class runs before the field is updated, so CurrentConnectionState still
			// holds the previous state inside OnConnectionStateChange.
			OnConnectionStateChange(iStatus);

			// save the latest current state
			_CurrentConnectionState = iStatus;
		}
		public void OnLanguageIDChange(string bstrNewLanguageID)
		{
			_CurrentLanguageID = bstrNewLanguageID;
			// inform all components components
			if (_ComponentManager != null)
				_ComponentManager.OnLanguageIDChange(bstrNewLanguageID);

			// call notifikation function to give the derived class a chance to react
			OnLangIDChange( bstrNewLanguageID );
		}

		public SDKTYPELIBLib.enumSDKQueryDisconnectResult QueryDestroyModule(string moduleID)
		{
			return enumSDKQueryDisconnectResult.iSDK_DISCONNECT_OK;
		}
		public void LockGUI()
		{
		}
		public void UnlockGUI()
		{
		}
		public object GetPersistentData()
		{
			return null;
		}
		public void SetPersistentData(object varData)
		{
		}
		public bool OnIdle(int lCount)
		{
		  return false;
		}
		public bool OnPrint(ref object PrintData, int lType)
		{
			return false;
		}
		public object GetModuleKey()
		{
			return null;
		}
		public bool OnFdtPrint(ref string xmlDocument)
		{
			return false;
		}
		#endregion implementation of interface SDKTYPELIBLib.ISDKModule

		#region internal subfunctions
		/// <summary>
		/// This function is called internal from CWAsyncConnectLabelModule when 
		/// the labelmodule has been connected asynchronously
		/// </summary>
		internal void OnLabelModuleConnected(object Value, bool bSuccess)
		{
			// On failure the label module stays null, but READY is still entered, so components
			// must cope with a missing label module.
			if (bSuccess)
			{
				_SDKLabelModule = (SDKTYPELIBLib.ISDKLabelModule)Value;
			}
			// make the SDK Instance Ready
			SetState(MODULE_STATE.READY);
		}
		#endregion internal subfunctions

		#region virtual functions

		/// <summary>
		/// called after the SDK Module has initialized and reached the READY State 
		/// override in the derived class to check for initialization parameters.
		/// </summary>
		protected virtual void OnInitialized()
		{
		}
		protected virtual void OnRelease()
		{
		}

		/// <summary>
		/// is called whenever the SDKManager informs the module about a new language
		/// setting.
		/// </summary>
		protected virtual void OnLangIDChange(string strNewLangId)
		{
		}

		/// <summary>
		///  handles the change of the connectionstate 
		/// </summary>
		protected virtual void OnConnectionStateChange(SDKTYPELIBLib.enumSDKConnectionState newstate)
		{
		}
		#endregion virtual functions

		#region public access functions
		/// <summary>
		/// this function is a helper to access parameter values within an SDK Module 
		/// Attention: 
		/// be careful to use this function and ONLY write to one device at a time:
		///  a) there is no check if someone else has already writs to another device
		///     the correct way to handle this (see PRGESTART.BAS source file for LPT SDK) 
		///	b) there is no check if the user has initially started to write somewehere 
		///     else and had forget to exit and immediately stop the that menu properly 
		///     (see PMTPRINT in the GENERIC.HHC or GATEWAY.HHC source for more detailes)
		/// For SDK clients who communicate with a SDK module it is recommended to do a very
		/// close check on all this - if THEY should not have any explicit knowledge about the
		/// SDk Module and how it talks to devices.
		/// </summary>
		public bool WriteValue(SDKTYPELIBLib.enumSDKAccessType enAccessType, string strMenu, string strVariable, object oValue)
		{
			bool bRetVal = false;
			try
			{
				ISDKDDObjectID oMenu = _SDKManager.GetObjectID(enAccessType, strMenu);
				ISDKDDObjectID oVariable = _SDKManager.GetObjectID(enAccessType, strVariable);

				// If either object ID cannot be resolved nothing is written and false is returned.
				if (oMenu != null && oVariable != null && SDKProcessing != null)
				{
					// Start, enter, execute, exit object, exit menu: this order is kept for every
					// write. An exception between them still runs the exit calls and is logged.
					SDKProcessing.StartMenu(oMenu, null);
					try
					{
						SDKProcessing.EnterMenuObject(oMenu, oVariable, null);
						try
						{
							SDKProcessing.ExecuteMenuObject(oMenu, oVariable, oValue, null);
						}
						finally
						{
							SDKProcessing.ExitMenuObject(oMenu, oVariable, null);
						}
					}
					finally
					{
						SDKProcessing.ExitMenu(oMenu, null);
					}
					bRetVal = true;
				}
			}
			catch (System.Exception ex)
			{
				CWLog.Log("exception: " + ex.ToString());
			}
			return bRetVal;
		}

		/// <summary>
		/// The InitString of the current Instance will be parsed and the parameter for 
		/// the given keyword will be returned if the InitString contains the parameter.
		/// </summary>
		public string GetInitParameter(string strParameter)
		{
			string strRes = null;
			// Before READY this returns null even for keys present in the init string.
			if (_CurrentState == MODULE_STATE.READY)
			{
				// parse the strings once 
				if (_bInitStringParsed == false)
				{
					// Parsed once and cached; changing InitString later does not refresh the
					// cached values.
					ParseInitString(_InitString, out _InitStringItems );
					_bInitStringParsed = true;
				}

				// Keys are stored upper-cased, so the lookup is case-insensitive. A null parameter
				// throws here.
				strParameter = strParameter.ToUpper();
				if (_InitStringItems.Contains(strParameter))
				{
					strRes = (string)_InitStringItems[strParameter];
				}
			}
			return strRes;
		}

		/// <summary>
		/// this function can be used to parse the initial string to extract all
		/// parameters which are been set from outside the Client Module.
		/// It returns a hashtable containing all values found.
		/// </summary>
		public void ParseInitString(string strParse, out Hashtable enumItems)
		{
			ArrayList arOrderedItems = null;
			ParseInitString(strParse, out enumItems, ref arOrderedItems);
		}
		/// <summary>
		/// this function can be used to parse the initial string to extract all
		/// parameters which are been set from outside the Client Module.
		/// It returns a hashtable containing all values found.
		/// It returns optional a simple arraylist containing all keys been read if this is needed
		/// </summary>
		public void ParseInitString(string strParse, out Hashtable enumItems, ref ArrayList arItems)
		{
			// The table is null only when no Hashtable was created; a parse error later leaves the
			// entries read so far.
			enumItems = null;
			try
			{
				enumItems = new Hashtable();
				
				string strValue;
				string strKey;
				int iNextSeperator;
				int iSearch;
				int iGotcha;
				bool bFound=false;

				// Format key=value|key=value. A doubled "||" inside a value stands for one literal
				// '|'. Example: "A=x||y|B=2" gives A="x|y" and B="2".
				do
				{
					iNextSeperator = strParse.IndexOf('=');
					// An '=' at position 0 or none at all ends parsing, so text after it is
					// dropped.
					if ( iNextSeperator > 0 )
					{
						strKey = strParse.Substring(0,iNextSeperator);
						iSearch = iNextSeperator;
						bFound = false;
						do
						{
							// When no '|' remains, iGotcha is -1 and the check below ends the
							// search, so the value runs to the end.
							iGotcha = strParse.IndexOf('|',iSearch);
							// check if another seperator to excape is following
							if ( strParse.Length >= iGotcha + 2)
							{
								if ( strParse[iGotcha+1] == '|' )
								{
									// remove the seperator
									strParse = strParse.Remove(iGotcha+1,1);
									iSearch = iGotcha+1;
								}
								else
								{
									bFound = true;
								}
							}
							else
							{
								bFound = true;
							}
						}while (!bFound);
						

						if (iGotcha > 0)
						{
							strValue = strParse.Substring(iNextSeperator+1,iGotcha-iNextSeperator-1);
							strParse = strParse.Substring(iGotcha+1);
						}
						else
						{
							strValue = strParse.Substring(iNextSeperator+1);
							strParse = "";
						}
						strKey = strKey.ToUpper();
						// A repeated key throws ArgumentException from Add, which is logged; later
						// pairs are then lost.
						enumItems.Add(strKey,strValue);
						if ( arItems != null)
							arItems.Add(strKey);

					}
					else
					{
						strParse = "";
					}
				}while (strParse.Length > 0);
			}
			catch (System.Exception ex)
			{
				CWLog.Log("exception: " + ex.ToString());
			}
		}
		#endregion public access function
	}
}
