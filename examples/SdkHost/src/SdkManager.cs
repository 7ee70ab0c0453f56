/*
 * Acts as a single-threaded SDK manager for modules. StartModule records each module and
 * initializes it with this manager. RequestModule creates and starts one shared label module on
 * the first "LabelModule" request, but it only queues the request's status. The caller must then
 * call ProcessRequests, which completes each queued status with that label module or with an
 * error. Parameters added by name are served as object ids whose attribute observers report a
 * fixed DD string or value, and SetLanguage and StopModules walk the started modules in start
 * order.
 */
using System;
using System.Collections;
using SDKTYPELIBLib;
using ZenbeFen.SDKModule.LabelModule;

namespace SdkHost
{
	/// <summary>
	/// The SDK manager's part for the modules, and no more: starts modules, serves the
	/// "LabelModule" on RequestModule (completed later, in ProcessRequests), hands out object ids
	/// and attribute observers of a few device parameters, and passes language changes on.
	/// </summary>
	public class SdkManager : ISDKManager, ISDKDDInformation
	{
		readonly Hashtable _parameters = new Hashtable();
		readonly ArrayList _modules = new ArrayList();
		/// <summary>
		/// Each entry is a two-element array holding the requested module name and the status to
		/// complete.
		/// </summary>
		readonly ArrayList _pending = new ArrayList();
		readonly string _dataPath;
		LabelModuleBase _labelModule;

		public SdkManager(string dataPath) { _dataPath = dataPath; }

		public void AddParameter(string name, int value, string ddString)
		{
			// Keyed by name, so adding the same name again replaces the earlier parameter.
			_parameters[name] = new Parameter(value, ddString);
		}

		public void StartModule(string moduleId, ISDKModule module, string initString)
		{
			// The module is listed before Initialize runs, so a module started during that
			// Initialize comes after it in the list.
			_modules.Add(module);
			module.Initialize(moduleId, 0, initString, this);
		}

		/// <summary>Completes the module requests made since the last call.</summary>
		public void ProcessRequests()
		{
			// The requests are taken out first, so a request made while one is being completed
			// lands in the fresh list and waits for the next call.
			ArrayList pending = (ArrayList)_pending.Clone();
			_pending.Clear();
			foreach (object[] request in pending)
			{
				ISDKAsyncStatus status = (ISDKAsyncStatus)request[1];
				// Any name other than "LabelModule" is answered with an error status naming it.
				if ((string)request[0] == "LabelModule")
				{
					status.Result = _labelModule;
					status.Status = enumSDKAsyncStatus.iASYNC_FINISHED;
				}
				else
				{
					status.ErrorInformation = "unknown module " + request[0];
					status.Status = enumSDKAsyncStatus.iASYNC_ERROR;
				}
			}
		}

		public void SetLanguage(string languageId)
		{
			foreach (ISDKModule module in _modules)
				module.OnLanguageIDChange(languageId);
		}

		public void StopModules()
		{
			foreach (ISDKModule module in _modules)
			{
				module.QueryDisconnect();
				module.Disconnect();
			}
			_modules.Clear();
		}

		#region ISDKManager, ISDKDDInformation
		public ISDKDDProcessing DDProcessing { get { return null; } }
		public ISDKDDInformation DDInformation { get { return this; } }
		public string DataPath { get { return _dataPath; } }

		public void RequestModule(string bstrModuleName, ISDKAsyncStatus pStatus)
		{
			// Only the first request creates and starts the label module; later ones get the same
			// instance, and every request still waits for ProcessRequests.
			if (bstrModuleName == "LabelModule" && _labelModule == null)
			{
				_labelModule = new LabelModuleBase();
				StartModule("LabelModule", _labelModule, "");
			}
			_pending.Add(new object[] { bstrModuleName, pStatus });
		}

		public ISDKDDObjectID GetObjectID(enumSDKAccessType enAccessType, string bstrName)
		{
			// A name never added gives null, because the Hashtable indexer returns null for a
			// missing key.
			return (ISDKDDObjectID)_parameters[bstrName];
		}

		public ISDKObjectObserver GetObjectObserver(ISDKDDObjectID pObjectID)
		{
			// Only Parameter instances act as observers; any other object id gives null.
			return pObjectID as ISDKObjectObserver;
		}
		#endregion

		/// <summary>
		/// A device parameter with its value and DD string; its attribute observers send the
		/// current DD string or value when enabled.
		/// </summary>
		class Parameter : ISDKDDObjectID, ISDKObjectObserver
		{
			readonly int _value;
			readonly string _ddString;

			public Parameter(int value, string ddString) { _value = value; _ddString = ddString; }

			public ISDKObserver GetStdAttributeObserver(enumSDKStdAttributeObserver enObserver)
			{
				if (enObserver == enumSDKStdAttributeObserver.STD_ATTRIBUTE_OBSERVER_DD_STRING)
					return new AttributeObserver(_ddString);
				if (enObserver == enumSDKStdAttributeObserver.SDK_OBSERVE_ENUMVALUE)
					return new AttributeObserver(_value);
				// Observer kinds other than the DD string and the enum value get no observer.
				return null;
			}
		}

		class AttributeObserver : ISDKObserver
		{
			readonly object _value;
			readonly Hashtable _attached = new Hashtable();
			int _lastHandle;

			public AttributeObserver(object value) { _value = value; }

			public int Attach(int id, ISDKObserverCallback callback)
			{
				// Handles count up from 1 per observer, and the caller's id is kept to be passed
				// back in Update.
				_attached[++_lastHandle] = new object[] { id, callback };
				return _lastHandle;
			}
			public void Enable(int hObserver)
			{
				// Enabling sends the fixed value once, at once and synchronously; nothing follows
				// later.
				object[] entry = (object[])_attached[hObserver];
				((ISDKObserverCallback)entry[1]).Update((int)entry[0], _value);
			}
			public void Disable(int hObserver) { }
			public void Detach(int hObserver) { _attached.Remove(hObserver); }
		}
	}
}
