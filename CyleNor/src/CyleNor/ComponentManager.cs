using System;
using System.Collections;
using System.Collections.Generic;
using CWBaseDefinitions;
using System.Runtime.InteropServices;
using System.Xml;

namespace CyleNor
{
	/// <summary>
	/// Helper class for managing components interface inside DTM developement.
	/// </summary>
	[ComVisible(false)]
	public class ComponentManager : IComponentManager, CWBASEINTERFACESLib.ICWGUIConnector , CWBASEINTERFACESLib.ICWGUIConnector2
	{
		/// <summary>
		/// Maps component names to IComponent in _Components and invokeIds to InvocationInfo in
		/// _Invocations. InitializeComponent must run before AddComponent, and no member may be
		/// used after Release, which nulls both tables.
		/// </summary>
		private CWBaseDTM _DTMModule;
		private CWBaseComm _CommModule;
		private CWBaseBusinessObject _BOModule;
		private System.Collections.Hashtable _Components;
		private System.Collections.Hashtable _Invocations;

		/// <summary>
		///		User should not call it. DO NOT MODIFIED.
		/// </summary>
		public ComponentManager()
		{
			_Components = new System.Collections.Hashtable();
			_Invocations = new System.Collections.Hashtable();
		}

		internal void InitializeComponent(CWBaseDTM DTMModule, CWBaseComm CommModule, CWBaseBusinessObject BOModule)
		{
			_DTMModule = DTMModule;
			_CommModule = CommModule;
			_BOModule = BOModule;
		}

		internal void Release()
		{
			// Release all Invocations
			_Invocations.Clear();
			_Invocations = null;

			foreach (DictionaryEntry de in _Components)
			{
				// Every value must be an IComponent; the cast throws otherwise.
				IComponent component = (IComponent)de.Value;
				component.ReleaseComponent();
			}
			_Components.Clear();
			_Components = null;

			_DTMModule = null;
			_CommModule = null;
			_BOModule = null;
		}

		/// <summary>
		///     Adds a new PacWeb component and registers it.
		/// </summary>
		/// <param name="strComponentName">name of the new component</param>
		/// <param name="pComponent">reference to the component itself</param>
		public void AddComponent(string strComponentName, IComponent pComponent)
		{
			// Add the component to our hashtable
			_Components.Add(strComponentName, pComponent);

			// Initialize the component
			pComponent.InitializeComponent(_DTMModule, _CommModule, _BOModule, _DTMModule.Tracer);

			// Register the component at the resource manager (BaseClass)
			//(but only when the component implements the PacResource interface)
			if (pComponent is IPacResource)
			{
				// Registration happens after InitializeComponent, so the resource manager receives
				// an initialized component. A duplicate name has already thrown in Hashtable.Add
				// above, before any initialization.
				IPacResource rm = (IPacResource)pComponent;
				_DTMModule.Resource.SetResourceManager(rm);
			}
		}

		/// <summary>
		/// Removes a component from the component manager.
		/// </summary>
		/// <param name="strComponentName">name of the PacWeb component</param>
		public void RemoveComponent(string strComponentName)
		{
			// An unknown name is ignored. The component is released before its entry is removed.
			if (_Components.Contains(strComponentName))
			{
				((IComponent)_Components[strComponentName]).ReleaseComponent();
				_Components.Remove(strComponentName);
			}
		}

		/// <summary>
		/// Gets a component from the component manager.
		/// </summary>
		/// <param name="strComponentName">name of the PacWeb component</param>
		/// <returns>Returns the component or null if the component is not available.</returns>
		public IComponent GetComponent(string strComponentName)
		{
			IComponent pComponent = null;
			if (_Components.Contains(strComponentName))
			{
				pComponent = (IComponent)_Components[strComponentName];
			}
			return pComponent;
		}

		#region ICWGUIConnector2 Members

		/// <summary>
		///     This function is called by the PAC container every time
		///     an a new ActiveX control needs to be hosted for a managed function call.
		///     In most cases it is only called once.
		///     If a function is invoked multiple times also this method is invoked
		///     multiple times.		
		/// </summary>                     
		/// <param name="invokeId">
		/// 	Invocation identifier of the method call.
		/// </param>  
		/// <param name="functionCall">
		///		Contains detailed information of the method:
		///		- function identifier 
		///		- invocation identifier 
		///		- protocol class (optional) 
		/// </param>
		public bool OnInit(string invokeId, string functionCall)
		{
			// Returns true when the function id belongs to the DTM itself or to any component;
			// ActiveXStarted has been sent in either case. A functionCall without a functionId
			// gives -1, which is looked up like any other id.
			bool bResult = false;

			// Retreive the functionID from functionCall
			int iFunctionId = GetFunctionId(functionCall);

			// Send the ActiveX started event
			_DTMModule.ActiveX.ActiveXStarted(invokeId, iFunctionId);

			// Check if the DTM handles the function
			ICompModuleProvider IBaseModuleProvider = null;

			// Check if the function is a standard DTM function.
			if (_DTMModule.Functions.GetFunctionEntry(iFunctionId) != null)
			{
				// DTM functions take precedence; components are searched only when the DTM has no
				// entry.
				bResult = true;
			}
			else
			{
				// Look through all components
				foreach (DictionaryEntry de in _Components)
				{
					if (de.Value is ICompModuleProvider)
					{
						IBaseModuleProvider = (ICompModuleProvider)de.Value;

						if (IBaseModuleProvider.IsHandlingFunction(iFunctionId))
						{
							bResult = true;
							break;
						}
					}
				}
			}

			// The record starts with an empty ProgId and no provider; GetInnerControlGUID and
			// OnInnerControlCreated fill these in. Hashtable.Add throws if the same invokeId is
			// already recorded.
			if (bResult == true)
			{
				// store the OLE ID in a corresponding OLE ID list
				_Invocations.Add(invokeId, new InvocationInfo(iFunctionId, invokeId, "", null));
			}

			_DTMModule.Tracer.Trace(TRACE_MODULE.SDK, TRACE_LEVEL.ALWAYS, "Init returns " + bResult.ToString());
			return bResult;
		}

		/// <summary>
		///     This method is called when the GUI has loaded the control
		///     and wants to get the real control GUID of the control
		///     It is just a request and not a notification like others
		///     The return value have to be the GUID of the inner control
		/// </summary>                     
		/// <param name="invokeId">
		/// 	Invocation identifier of the method call.
		/// </param>  
		/// <param name="functionCall">
		///		Contains detailed information of the method:
		///		- function identifier 
		///		- invocation identifier 
		///		- protocol class (optional) 
		/// </param>
		public string GetInnerControlGUID(string invokeId, string functionCall)
		{
			// Any exception is traced and null is returned.
			string strResult = null;

			try
			{
				// Retreive FuncID
				int iFunctionId = GetFunctionId(functionCall);
				CWBaseDefinitions.FunctionInfo.FunctionEntry fe;
				ICompModuleProvider moduleProvider = null;

				// Check if the DTM handles the function
				if ((fe = _DTMModule.Functions.GetFunctionEntry(iFunctionId)) != null)
				{
					// Get Guid from the DTM callbackImpl
					strResult = fe.ProgID;
				}

				// Look through all components
				foreach (DictionaryEntry de in _Components)
				{
					// This loop runs even when the DTM had an entry, so a component handling the
					// same id overrides fe.ProgID. Hashtable enumeration order is unspecified, so
					// among several handlers the one that answers is not fixed.
					if (de.Value is ICompModuleProvider)
					{
						moduleProvider = (ICompModuleProvider)de.Value;

						if (moduleProvider.IsHandlingFunction(iFunctionId))
						{
							// Get the progid from the IBaseComponent
							strResult = moduleProvider.GetInnerProgID(iFunctionId);
							break;
						}
					}
				}

				// The ProgId is saved so OnInnerControlCreated can pass it to StartActiveXModule.
				if (_Invocations.Contains(invokeId))
				{
					((InvocationInfo)_Invocations[invokeId]).ProgId = strResult;
				}
			}
			catch (Exception e)
			{
				_DTMModule.Tracer.Exception(TRACE_MODULE.SDK, e);
				strResult = null;
			}

			_DTMModule.Tracer.Trace(TRACE_MODULE.SDK, TRACE_LEVEL.ALWAYS, "GetInnerControlGuid returns " + strResult);

			return strResult;
		}

		/// <summary>                           		
		///     This method is called when the Inner Control has been
		///     built and can be initialized by the DTM
		/// </summary>                     
		/// <param name="invokeId">
		/// 	Invocation identifier of the method call.
		/// </param>  
		/// <param name="ctlInner">
		///     Pointer to the control
		/// </param>
		public void  OnInnerControlCreated(string invokeId, Object ctlInner)
		{
			try
			{
				// Check if the control is handled by a component
				ICompModuleProvider moduleProvider = null;

				// Look through all components
				foreach (DictionaryEntry de in _Components)
				{
					if (de.Value is ICompModuleProvider)
					{
						moduleProvider = (ICompModuleProvider)de.Value;

						// Components are matched by the control object, not by function id; the
						// first match ends the search.
						if (moduleProvider.IsHandlingControl(ctlInner))
						{
							// Without a record from OnInit, no module is started and the control
							// stays unbound.
							if (_Invocations.Contains(invokeId) == false)
								// This should never happen, the PAC GenericBase should always
								// offer the list of available DTM functions.
								break;

							InvocationInfo pInfo = (InvocationInfo)_Invocations[invokeId];
							// mark the component for the later
							pInfo.ModuleProvider = moduleProvider;

							// Store the OLE object information so we can start a DTM function when needed.
							moduleProvider.StartActiveXModule(pInfo.ProgId, pInfo.Functionid, pInfo.InvokeId, ctlInner);
							break;
						}
					}
				}
			}
			catch (Exception Ex)
			{
				_DTMModule.Tracer.Exception(TRACE_MODULE.SDK, Ex);
			}
		}

		/// <summary>
		///     This method is used to inform the ActiveX module
		///     that it will be released
		/// </summary>  
		/// <param name="invokeId">
		///     Invocation identifier of the method call.
		/// </param>
		public bool OnPrepareToRelease(string invokeId)
		{
			// Always returns true. ActiveXStopped and OnApplicationClosed are raised even for an
			// invokeId that has no record.
			bool result = true;

			// restore the component entry
			if (_Invocations.Contains(invokeId))
			{
				// ModuleProvider is null when OnInnerControlCreated found no matching component;
				// then there is nothing to close.
				ICompModuleProvider IBaseModuleProvider = null;
				InvocationInfo pInfo = (InvocationInfo)_Invocations[invokeId];

				// Retreive the componnent that has handled the call
				IBaseModuleProvider = pInfo.ModuleProvider;

				// close the invocation
				if (IBaseModuleProvider != null)
					IBaseModuleProvider.CloseActiveXModule(pInfo.Functionid, pInfo.InvokeId);

				// Remove the record of the invocation
				_Invocations.Remove(invokeId);
			}

			// Send the shutdown event
			_DTMModule.ActiveX.ActiveXStopped(invokeId);

			_DTMModule.Events.OnApplicationClosed(invokeId);
			return result;
		}

		/// <summary>
		///     This method is called when an error is raised by a
		///     component that may want to start an error handling
		/// </summary>                     
		/// <param name="invokeId">
		///     Invocation identifier of the method call.
		/// </param>  
		/// <param name="Message">
		///     Id of the PacWeb message
		/// </param>
		public void OnError(string invokeId, string Message)
		{
		}

		public void SetGuiInformer(string invokeId, CWBASEINTERFACESLib.ICWGUIInformer pInformer)
		{
			_DTMModule.ActiveX.SetGUIContainer(invokeId, pInformer);
		}
		#endregion

		/// <summary>
		/// Gets all the Functions of this module.
		/// </summary>
		/// <param name="FuncInfo">Function table to be filled.</param>
		internal void GetFunctions(ref CWBaseDefinitions.FunctionInfo FuncInfo)
		{
			// Components that are not ICompModuleProvider contribute no functions.
			foreach (DictionaryEntry de in _Components)
			{
				if (de.Value is ICompModuleProvider)
				{
					ICompModuleProvider compProvider = (ICompModuleProvider)de.Value;
					compProvider.GetFunctions(ref FuncInfo);
				}
			}
		}

		/// <summary>
		/// Gets the GUI container progId
		/// </summary>
		/// <param name="iFunctionId">A Function ID.</param>
		/// <param name="strProgId">The ProgID of the called function.</param>
		/// <returns>True if this is a GUI container for this function is a GUI container.</returns>
		internal bool GetGUIContainerProgId(int iFunctionId, ref string strProgId)
		{
			bool result = false;
			ICompModuleProvider compProvider = null;

			// Look through all components
			foreach (DictionaryEntry de in _Components)
			{
				if (de.Value is ICompModuleProvider)
				{
					compProvider = (ICompModuleProvider)de.Value;

					if (compProvider.IsHandlingFunction(iFunctionId))
					{
						// The first handling component decides: a null ProgID ends the search with
						// false, without asking any other component.
						strProgId = compProvider.GetOuterProgID(iFunctionId);
						if (strProgId == null)
							break;

						result = true;
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Gets the GUI container Guid.
		/// </summary>
		/// <param name="iFunctionId">A Function ID.</param>
		/// <param name="strGuid">The Guid of the outer ActiveX called function.</param>
		/// <returns>True if this is a GUI container for this function is a GUI container.</returns>
		internal bool GetGUIContainerGuid(int iFunctionId, ref string strGuid)
		{
			bool result = false;
			ICompModuleProvider compProvider = null;

			// Look through all components
			foreach (DictionaryEntry de in _Components)
			{
				if (de.Value is ICompModuleProvider)
				{
					compProvider = (ICompModuleProvider)de.Value;

					if (compProvider.IsHandlingFunction(iFunctionId))
					{
						// The first handling component decides: a null Guid ends the search with
						// false, without asking any other component.
						strGuid = compProvider.GetOuterGuid(iFunctionId);
						if (strGuid == null)
							break;

						result = true;
						break;
					}
				}
			}

			return result;
		}


		/// <summary>
		/// Parses a FDT function call and gets the functionId.
		/// </summary>
		/// <param name="strFunctionCall">A function call as a XML definition</param>
		/// <returns>The internal Function Id that will be used throughout the DTM lifetime.</returns>
		private int GetFunctionId(string strFunctionCall)
		{
			int iFunctionId = -1;

			// Retreive the ID of the required function
			XmlSeeker seeker = new XmlSeeker(strFunctionCall);
			System.Xml.XmlNode node = seeker.SelectSingleNode("//x:FDT//x:FDTFunctionCall/@func:functionId");
			if (node != null)
			{
				// Convert.ToInt32 throws FormatException on non-numeric text; a missing attribute
				// leaves -1.
				iFunctionId = System.Convert.ToInt32(node.InnerText);
			}

			return iFunctionId;
		}

		/// <summary>
		/// Internal class to store information about current invocations.
		/// It represents a GUI ActiveX container invocation.
		/// </summary>
		internal class InvocationInfo
		{
			/// <summary>
			/// Function id and invoke id are fixed at creation. ProgId and ModuleProvider are set
			/// later, as the control is resolved and created.
			/// </summary>
			int _iFunctionId;
			string _strInvokeId;
			string _strProgId;
			ICompModuleProvider _pModuleProvider;

			public int Functionid
			{
				get { return _iFunctionId; }
			}

			public string InvokeId
			{
				get { return _strInvokeId; }
			}

			public string ProgId
			{
				get { return _strProgId; }
				set { _strProgId = value; }
			}

			public ICompModuleProvider ModuleProvider
			{
				get { return _pModuleProvider; }
				set { _pModuleProvider = value; }
			}

			public InvocationInfo(int iFunctionId, string strInvokeId, string strProgId, ICompModuleProvider pModuleProvider)
			{
				_iFunctionId = iFunctionId;
				_strInvokeId = strInvokeId;
				_strProgId = strProgId;
				_pModuleProvider = pModuleProvider;
			}
		}
	}
}
