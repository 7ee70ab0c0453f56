/*
 * Hosts label observations for modules attached through COM. A module attaches with a callback and
 * gets an integer handle. Each Start method then checks that the module is attached and, except
 * for the help file, that a parameter name is given. It draws a fresh observation handle, asks a
 * virtual factory for an observation object, initializes that object with the module's data, the
 * lookup object and SDKManager, and stores it under the handle. StopObservation and Detach remove
 * and release stored observations, and language changes are forwarded to every stored one.
 * OnInitialized must run before any Start call, because the factories and observations use the
 * lookup object it creates; OnRelease tears everything down.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;

using CWGenericSDKModule;
using SDKTYPELIBLib;

namespace ZenbeFen.SDKModule.LabelModule
{
	/// <summary>
	/// Exposed to COM; callers refer to attached modules and running observations by integer
	/// handles, never by object references.
	/// </summary>
	[ComVisible(true)]
	public class LabelModuleBase: CWBaseSDKControl, ISDKLabelModule2, ISDKLabelModule
	{
		#region Constants

		/// <summary>
		/// Language in which ParameterExists looks a parameter up, whatever language the caller
		/// asked for; the observations themselves receive the caller's language.
		/// </summary>
		private const string _cstrDefaultLanguage = "en";
		/// <summary>
		/// Fallback scope: ParameterExists tries it after a specific scope misses, and goes to it
		/// directly for a null, empty or equal scope.
		/// </summary>
		private const string _cstrDefaultScope = "GLOBAL";
		/// <summary>
		/// Name of the init parameter that lists extra files; it is read once, in OnInitialized.
		/// </summary>
		private const string _cstrAdditionalDianavLocFiles = "AdditionalFiles";

		#endregion
		#region Variables

			//  List of the attached modules and their handles that are controled by
			//  LabelModule base
		private Hashtable _AttachedModules;

			//  List of the variables observed by the attached modules
		private Hashtable _ObservedObjects;

		/// <summary>
		/// Created in OnInitialized and released and cleared in OnRelease. Every Start method hands
		/// it to the new observation, and ParameterExists queries it, so both need initialization
		/// first.
		/// </summary>
		private DianavLocExposer		_DianavLoc	= null;

		/// <summary>
		/// Gives other classes in the assembly the same lookup object the observations receive; it
		/// is null before initialization and after release.
		/// </summary>
		internal DianavLocExposer DianavLoc
		{
			get
			{
				return _DianavLoc;
			}
		}
		/// <summary>
		/// Language the control is currently set to, as reported by the base class; new
		/// observations are created with this value.
		/// </summary>
		internal string CurrentLanguage
		{
			get
			{
				return CurrentLanguageID;
			}
		}

		#endregion

		#region Internal stuff

		/// <summary>
		/// Both tables are created here rather than in OnInitialized, so Attach already works
		/// before initialization, although Start calls also need _DianavLoc.
		/// </summary>
		public LabelModuleBase():base(false)
		{
			_AttachedModules	= new Hashtable();
			_ObservedObjects	= new Hashtable();
		}
		protected override void OnInitialized()
		{
			// Stays null when the init parameter is missing or empty, so the lookup object then
			// gets no extra files.
			string[] arPaths = null;

			string strAddDianavLocFiles = GetInitParameter(_cstrAdditionalDianavLocFiles);
			if (strAddDianavLocFiles != null && strAddDianavLocFiles.Length > 0)
			{
				// Either separator splits the list, so "a.xml+b.xml,c.xml" yields three paths;
				// adjacent separators leave an empty entry between them, as String.Split does.
				char[] separators = {',', '+'};
				arPaths =  strAddDianavLocFiles.Split(separators);
			}
				
			// Built from the data path reported by SDKManager plus the extra paths, and set before
			// the base call, so it exists by the time base initialization finishes.
			_DianavLoc = new DianavLocExposer(SDKManager.DDInformation.DataPath, arPaths);

			base.OnInitialized ();
		}
		/// <summary>
		/// Tears down in order: the callbacks of attached modules, then the observations, then the
		/// lookup object. Both tables are set to null afterwards, so this must be the last call
		/// into the control; Attach, Detach and the Start methods all read those tables.
		/// </summary>
		protected override void OnRelease()
		{
				//  Release all attached modules
			Hashtable htMods =  _AttachedModules.Clone() as Hashtable;
			// A copy is enumerated so the loop stays valid even if the table changes during the
			// callback calls.
			foreach (DictionaryEntry elmMod in htMods)
			{
				// Entries that are not ModuleData are skipped.
				ModuleData moddata =  elmMod.Value as ModuleData;
				if (moddata != null)
				{
						//  Release label module callback
					moddata.Callback.ReleaseLabelModule();
				}
			}
			_AttachedModules.Clear();
			_AttachedModules = null;

				//  Release all observed objects
			Hashtable htObservedObj =  _ObservedObjects.Clone() as Hashtable;
			// StopObservation removes entries from _ObservedObjects, so enumerating the live table
			// here would throw; walking the copy avoids that.
			foreach (DictionaryEntry elmObj in htObservedObj)
			{
				ObservationDataBase obsdata =  elmObj.Value as ObservationDataBase;
				if (obsdata != null)
				{
						//  Release observed variable
					StopObservation(obsdata.HandleOut);
				}
			}
			_ObservedObjects.Clear();
			_ObservedObjects = null;

			// Null when OnInitialized never ran, in which case there is nothing to release.
			if (_DianavLoc != null)
				_DianavLoc.Release();
			_DianavLoc = null;
		}
		/// <summary>
		/// Forwards the new language to each stored observation. The live table is enumerated, so
		/// nothing reached from OnLanguageChange may start or stop observations on this control
		/// while the loop runs.
		/// </summary>
		protected override void OnLangIDChange(string strNewLangID)
		{
			foreach (DictionaryEntry elmObj in _ObservedObjects)
			{
				ObservationDataBase observedobj =  elmObj.Value as ObservationDataBase;
				if (observedobj != null)
				{
					observedobj.OnLanguageChange(strNewLangID);
				}
			}
		}

		#endregion 

		#region Implementation ISDKLabelModule

		/// <summary>
		/// Handles start at 1 and grow by one per call, so the first module gets 1 and the second
		/// gets 2. The callback and the handle are kept together in a ModuleData entry keyed by
		/// that handle.
		/// </summary>
		public int Attach(ISDKLabelModuleCB pLabelModuleCB, string bstrModuleName)
		{
			++_LastModuleIndex;
			_AttachedModules.Add(_LastModuleIndex, new ModuleData(pLabelModuleCB, _LastModuleIndex));
			return _LastModuleIndex;
		}

		/// <summary>
		/// An unknown handle is ignored. The stored callback reference is cleared before the entry
		/// is removed. Then every observation whose module data carries this handle is stopped,
		/// walking a copy because StopObservation removes entries.
		/// </summary>
		public void Detach(int hModuleHandle)
		{
			if (_AttachedModules.Contains(hModuleHandle))
			{
				// Keys are boxed ints compared by value, so the int that Attach returned finds its
				// entry.
				ModuleData moddata =  _AttachedModules[hModuleHandle] as ModuleData;
				moddata.Callback = null;
				_AttachedModules.Remove(hModuleHandle);

					//  All variable which are observed by this module will be stopped
				Hashtable htObservedObj =  _ObservedObjects.Clone() as Hashtable;
				foreach (DictionaryEntry elmObj in htObservedObj)
				{
					ObservationDataBase obsdata =  elmObj.Value as ObservationDataBase;
						//  We should never get null here but if we do, asset
						//  and go on.
					Debug.Assert(obsdata != null);
					// Observations belonging to other modules are left running.
					if (obsdata != null && obsdata.ModData.ModuleHandle == hModuleHandle)
					{
						StopObservation(obsdata.HandleOut);
					}
				}
				htObservedObj.Clear();
				htObservedObj = null;
			}
		}
		/// <summary>
		/// Returns -1 with handle 0 when the module is not attached or the parameter is null or
		/// empty. Returns -2 with handle -1 when the factory gives null, which by default means the
		/// parameter was not found. Returns 0 with the new handle on success. A handle drawn for a
		/// failed call is not reused.
		/// </summary>
		public int	StartLabelObservation(	int hModuleHandle,
											enumSDKAccessType enAccessType,
											string bstrParameter,
											string bstrLanguageId,
											string bstrScope,
											int lHandle,
											out int lObservationHandle)
		{
			int iReturn = -1;
			lObservationHandle = 0;

			if (_AttachedModules.Contains(hModuleHandle))
			{
				if (bstrParameter != null && bstrParameter.Length > 0)
				{
						//  Get input handle
					lObservationHandle = GetNextHandle();
						//  Create observation object
					ObservationDataBase obsdata = GetLabelObservationObject(hModuleHandle, enAccessType, bstrParameter,
																bstrLanguageId, bstrScope, lHandle, lObservationHandle);
					// The object is initialized before it is stored, so it is wired to its
					// module's data by the time StopObservation or a language change can reach it.
					if (obsdata != null)
					{
							//  Initialize observation object
						obsdata.Initialize(_AttachedModules[hModuleHandle] as ModuleData,
											_DianavLoc,
											SDKManager);
						
						
						// Keyed by the handle returned to the caller, which StopObservation looks up.
						_ObservedObjects.Add(lObservationHandle, obsdata);
						iReturn = 0;
					}
					else
					{
							//  Error Handling
						lObservationHandle = -1;
						iReturn = -2;
					}
				}
			}
			return iReturn;
		}
		/// <summary>
		/// Same flow and return codes as StartLabelObservation, with GetTooltipObservationObject as
		/// the factory.
		/// </summary>
		public int StartTooltipObservation(	int hModuleHandle,
											enumSDKAccessType enAccessType,
											string bstrParameter,
											string bstrLanguageId,
											string bstrScope,
											int lHandle,
											out int lObservationHandle)
		{
			int iReturn = -1;
			lObservationHandle = 0;

			if (_AttachedModules.Contains(hModuleHandle))
			{
				if (bstrParameter != null && bstrParameter.Length > 0)
				{
						//  Get input handle
					lObservationHandle = GetNextHandle();
					ObservationDataBase obsdata = GetTooltipObservationObject(hModuleHandle, enAccessType,
														bstrParameter,
														bstrLanguageId,
														bstrScope,
														lHandle,
														lObservationHandle);
					if (obsdata != null)
					{
						obsdata.Initialize(_AttachedModules[hModuleHandle] as ModuleData,
										_DianavLoc,
										SDKManager);
						
						
						_ObservedObjects.Add(lObservationHandle, obsdata);
						iReturn = 0;
					}
					else
					{
						lObservationHandle = -1;
						iReturn = -2;
					}
				}
			}
			return iReturn;
		}
		/// <summary>
		/// Same flow and return codes as StartLabelObservation, with GetEnumListObservationObject
		/// as the factory.
		/// </summary>
		public int StartEnumListObservation(	int hModuleHandle,
												enumSDKAccessType enAccessType,
												string bstrParameter,
												string bstrLanguageId,
												string bstrScope,
												int lHandle,
												out int lObservationHandle)
		{
			int iReturn = -1;
			lObservationHandle = 0;

			if (_AttachedModules.Contains(hModuleHandle))
			{
				if (bstrParameter != null && bstrParameter.Length > 0)
				{
						//  Get input handle
					lObservationHandle = GetNextHandle();
					ObservationDataBase obsdata = GetEnumListObservationObject(hModuleHandle, enAccessType,
												bstrParameter,
												bstrLanguageId,
												bstrScope,
												lHandle,
												lObservationHandle);
					if (obsdata != null)
					{
							//  Initialize observation object
						obsdata.Initialize(_AttachedModules[hModuleHandle] as ModuleData,
										_DianavLoc,
										SDKManager);




						_ObservedObjects.Add(lObservationHandle, obsdata);
						iReturn = 0;
					}
					else
					{
							//  Error Handling
						lObservationHandle = -1;
						iReturn = -2;
					}
				}
			}
			return iReturn;
		}
		/// <summary>
		/// Same flow and return codes as StartLabelObservation. The int item index is widened to
		/// long for the factory, so 3 is passed on as 3L.
		/// </summary>
		public int StartEnumItemObservation(	int hModuleHandle,
												enumSDKAccessType enAccessType,
												string bstrParameter,
												int iItemIndex,
												string bstrLanguageId,
												string bstrScope,
												int lHandle,
												out int lObservationHandle)
		{
			int iReturn = -1;
			lObservationHandle = 0;

			if (_AttachedModules.Contains(hModuleHandle))
			{
				if (bstrParameter != null && bstrParameter.Length > 0)
				{
						//  Get input handle
					lObservationHandle = GetNextHandle();
					ObservationDataBase obsdata = GetEnumItemObservationObject(hModuleHandle, enAccessType,
												bstrParameter, Convert.ToInt64(iItemIndex),
												bstrLanguageId,
												bstrScope,
												lHandle, lObservationHandle);
					if (obsdata != null)
					{
							//  Initialize observation object
						obsdata.Initialize(_AttachedModules[hModuleHandle] as ModuleData,
											_DianavLoc,
											SDKManager);
						
						_ObservedObjects.Add(lObservationHandle, obsdata);
						iReturn = 0;
					}
					else
					{
							//  Error Handling
						lObservationHandle = -1;
						iReturn = -2;
					}
				}
			}
			return iReturn;
		}
		/// <summary>
		/// Unknown handles are ignored, including 0 and -1 from failed Start calls, since stored
		/// handles begin at 1. The entry leaves the table before its Release runs.
		/// </summary>
		public void StopObservation(int lObservationHandle)
		{
			if (_ObservedObjects.Contains(lObservationHandle))
			{
				ObservationDataBase obsdata =  _ObservedObjects[lObservationHandle] as ObservationDataBase;
				_ObservedObjects.Remove(lObservationHandle);
				obsdata.Release();
			}
		}

		#endregion

		#region Implementation ISDKLabelModule2

		/// <summary>
		/// Same flow and return codes as StartLabelObservation, with GetHelpTopicObservationObject
		/// as the factory.
		/// </summary>
		public int	StartHelpTopicObservation(	int hModuleHandle,
												enumSDKAccessType enAccessType,
												string bstrParameter,
												string bstrLanguageId,
												string bstrScope,
												int lHandle,
												out int lObservationHandle)
		{
			int iReturn = -1;
			lObservationHandle = 0;

			if (_AttachedModules.Contains(hModuleHandle))
			{
				if (bstrParameter != null && bstrParameter.Length > 0)
				{
						//  Get input handle
					lObservationHandle = GetNextHandle();
						//  Create observation object
					ObservationDataBase obsdata = GetHelpTopicObservationObject(hModuleHandle, enAccessType,
																bstrParameter,
																bstrLanguageId,
																bstrScope,
																lHandle,
																lObservationHandle);
					if (obsdata != null)
					{
							//  Initialize observation object
						obsdata.Initialize(_AttachedModules[hModuleHandle] as ModuleData,
										_DianavLoc,
										SDKManager);
						
						
						_ObservedObjects.Add(lObservationHandle, obsdata);
						iReturn = 0;
					}
					else
					{
							//  Error Handling
						lObservationHandle = -1;
						iReturn = -2;
					}
				}
			}
			return iReturn;
		}
		/// <summary>
		/// Same flow and return codes as StartLabelObservation, with
		/// GetValidEnumListObservationObject as the factory.
		/// </summary>
		public int	StartValidEnumListObservation(	int hModuleHandle,
													enumSDKAccessType enAccessType,
													string bstrParameter,
													string bstrLanguageId,
													string bstrScope,
													bool bUseLegends,
													int lHandle,
													out int lObservationHandle)
		{
			int iReturn = -1;
			lObservationHandle = 0;

			if (_AttachedModules.Contains(hModuleHandle))
			{
				if (bstrParameter != null && bstrParameter.Length > 0)
				{
						//  Get input handle
					lObservationHandle = GetNextHandle();
					ObservationDataBase obsdata = GetValidEnumListObservationObject(hModuleHandle, enAccessType,
																	bstrParameter,
																	bstrLanguageId,
																	bstrScope,
																	lHandle,
																	lObservationHandle);
					if (obsdata != null)
					{
							//  Initialize observation object
						obsdata.Initialize(_AttachedModules[hModuleHandle] as ModuleData,
											_DianavLoc,
											SDKManager);
						
						
						_ObservedObjects.Add(lObservationHandle, obsdata);
						iReturn = 0;
					}
					else
					{
							//  Error Handling
						lObservationHandle = -1;
						iReturn = -2;
					}
				}
			}
			return iReturn;
		}
		/// <summary>
		/// Takes no parameter name, so only an unknown module gives -1. The default factory never
		/// returns null, so -2 is reached only through an override that does.
		/// </summary>
		public int	StartHelpFileObservation(	int hModuleHandle,
												string bstrLanguageId,
												int lHandle,
												out int lObservationHandle)
		{
			int iReturn = -1;
			lObservationHandle = 0;

			if (_AttachedModules.Contains(hModuleHandle))
			{
					//  Get input handle
				lObservationHandle = GetNextHandle();
					//  Create observation object
				ObservationDataBase obsdata = GetHelpFileObservationObject(hModuleHandle,
															bstrLanguageId,
															lHandle,
															lObservationHandle);
				if (obsdata != null)
				{
						//  Initialize observation object
					obsdata.Initialize(_AttachedModules[hModuleHandle] as ModuleData,
						_DianavLoc,
						SDKManager);

					_ObservedObjects.Add(lObservationHandle, obsdata);
					iReturn = 0;
				}
				else
				{
						//  Error Handling
					lObservationHandle = -1;
					iReturn = -2;
				}
			}
			return iReturn;
		}
		/// <summary>
		/// Same flow and return codes as StartLabelObservation, with
		/// GetCurrentEnumItemObservationObject as the factory.
		/// </summary>
		public int	StartCurrentEnumItemObservation(	int hModuleHandle,
														enumSDKAccessType enAccessType,
														string bstrParameter,
														string bstrLanguageId,
														string bstrScope,
														bool bUseLegends,
														int lHandle,
														out int lObservationHandle)
		{
			int iReturn = -1;
			lObservationHandle = 0;

			if (_AttachedModules.Contains(hModuleHandle))
			{
				if (bstrParameter != null && bstrParameter.Length > 0)
				{
						//  Get input handle
					lObservationHandle = GetNextHandle();
					ObservationDataBase obsdata = GetCurrentEnumItemObservationObject(hModuleHandle, enAccessType,
													bstrParameter,
													bstrLanguageId,
													bstrScope,
													lHandle,
													lObservationHandle);
					if (obsdata != null)
					{
							//  Initialize observation object
						obsdata.Initialize(_AttachedModules[hModuleHandle] as ModuleData,
										_DianavLoc,
										SDKManager);
						
						
						_ObservedObjects.Add(lObservationHandle, obsdata);
						iReturn = 0;
					}
					else
					{
							//  Error Handling
						lObservationHandle = -1;
						iReturn = -2;
					}
				}
			}
			return iReturn;
		}

		#endregion

		#region Utility Methods

		/// <summary>
		/// The factories are virtual, so a derived module can build other observation types or
		/// apply other checks; a null return makes the calling Start method report -2. The default
		/// versions create the observation only when ParameterExists finds the parameter, and store
		/// the control's current language beside the requested one.
		/// </summary>
		public virtual ObservationDataBase GetLabelObservationObject(
													int hModuleHandle,
													enumSDKAccessType enAccessType,
													string bstrParameter,
													string bstrLanguageId,
													string bstrScope,
													int lInHandle,
													int lOutHandle)
		{
			ObservationDataBase obsdata = null;
			if (ParameterExists(bstrScope, bstrParameter))
			{
				obsdata = new ObservationDataLabel(	bstrLanguageId,
													bstrScope,
													bstrParameter,
													CurrentLanguageID,
													enAccessType,
													lInHandle,
													lOutHandle);
			}
			return obsdata;
		}
		public virtual ObservationDataBase GetTooltipObservationObject(
													int hModuleHandle,
													enumSDKAccessType enAccessType,
													string bstrParameter,
													string bstrLanguageId,
													string bstrScope,
													int lInHandle,
													int lOutHandle)
		{
			ObservationDataBase obsdata = null;
			if (ParameterExists(bstrScope, bstrParameter))
			{
				obsdata = new ObservationDataTooltip(	bstrLanguageId,
														bstrScope,
														bstrParameter,
														CurrentLanguageID,
														enAccessType,
														lInHandle,
														lOutHandle);
			}
			return obsdata;
		}
		/// <summary>
		/// Same existence check as the other factories; the item index is handed to the enum item
		/// observation unchanged.
		/// </summary>
		public virtual ObservationDataBase GetEnumItemObservationObject(
													int hModuleHandle,
													enumSDKAccessType enAccessType,
													string bstrParameter,
													long lItemIndex,
													string bstrLanguageId,
													string bstrScope,
													int lInHandle,
													int lOutHandle)
		{
			ObservationDataBase obsdata = null;
			if (ParameterExists(bstrScope, bstrParameter))
			{
				obsdata = new ObservationDataEnumItem(	bstrLanguageId,
														bstrScope,
														bstrParameter,
														CurrentLanguageID,
														enAccessType,
														lItemIndex,
														lInHandle,
														lOutHandle);
			}
			return obsdata;
		}
		public virtual ObservationDataBase GetEnumListObservationObject(
													int hModuleHandle,
													enumSDKAccessType enAccessType,
													string bstrParameter,
													string bstrLanguageId,
													string bstrScope,
													int lInHandle,
													int lOutHandle)
		{
			ObservationDataBase obsdata = null;
			if (ParameterExists(bstrScope, bstrParameter))
			{
				obsdata = new ObservationDataEnumList(	bstrLanguageId,
														bstrScope,
														bstrParameter,
														CurrentLanguageID,
														enAccessType,
														lInHandle,
														lOutHandle);
			}
			return obsdata;
		}
		public virtual ObservationDataBase GetHelpTopicObservationObject(
													int hModuleHandle,
													enumSDKAccessType enAccessType,
													string bstrParameter,
													string bstrLanguageId,
													string bstrScope,
													int lInHandle,
													int lOutHandle)
		{
			ObservationDataBase obsdata = null;
			if (ParameterExists(bstrScope, bstrParameter))
			{
				obsdata = new ObservationDataHelpTopic(	bstrLanguageId,
														bstrScope,
														bstrParameter,
														CurrentLanguageID,
														enAccessType,
														lInHandle,
														lOutHandle);
			}
			return obsdata;
		}
		public virtual ObservationDataBase GetValidEnumListObservationObject(
													int hModuleHandle,
													enumSDKAccessType enAccessType,
													string bstrParameter,
													string bstrLanguageId,
													string bstrScope,
													int lInHandle,
													int lOutHandle)
		{
			ObservationDataBase obsdata = null;
			if (ParameterExists(bstrScope, bstrParameter))
			{
				obsdata = new ObservationDataValidEnumList(	bstrLanguageId,
															bstrScope,
															bstrParameter,
															CurrentLanguageID,
															enAccessType,
															lInHandle,
															lOutHandle);
			}
			return obsdata;
		}
		/// <summary>
		/// Skips ParameterExists and always builds a read-only label observation for a fixed
		/// parameter in the fixed label module scope, whatever parameter the module might want.
		/// </summary>
		public virtual ObservationDataBase GetHelpFileObservationObject(
													int hModuleHandle,
													string bstrLanguageId,
													int lInHandle,
													int lOutHandle)
		{
			return new ObservationDataLabel(	bstrLanguageId,
												"__LABEL_MODULE_PARAMETERS",
												"__LABEL_MODULE_PARAM_HELPFILE_FREF",
												CurrentLanguageID,
												enumSDKAccessType.SDKREADONLY,
												lInHandle,
												lOutHandle);
		}
		public virtual ObservationDataBase GetCurrentEnumItemObservationObject(
													int hModuleHandle,
													enumSDKAccessType enAccessType,
													string bstrParameter,
													string bstrLanguageId,
													string bstrScope,
													int lInHandle,
													int lOutHandle)
		{
			ObservationDataBase obsdata = null;
			if (ParameterExists(bstrScope, bstrParameter))
			{
				obsdata = new ObservationDataCurrentEnumItem(	bstrLanguageId,
																bstrScope,
																bstrParameter,
																CurrentLanguageID,
																enAccessType,
																lInHandle,
																lOutHandle);
			}
			return obsdata;
		}

		#endregion

		#region Utility Methods

		/// <summary>
		/// Observation handles come from one counter shared by all modules and all Start methods.
		/// The increment and the read happen under a lock on this object, so two concurrent calls
		/// receive distinct values. The first handle is 1.
		/// </summary>
		private int GetNextHandle()
		{
			int lReturn;
			lock (this)
			{
				++_LastVariableIndex;
				lReturn = _LastVariableIndex;
			}
			
			return lReturn;
		}
		/// <summary>
		/// Looks a parameter up in the default language. It tries the given scope first, unless
		/// that scope is null, empty or already the default scope, and then the default scope. For
		/// example, scope "X" tries ("en","X",p) and then ("en","GLOBAL",p) if the first gave null;
		/// scope null or "GLOBAL" makes a single lookup.
		/// </summary>
		protected bool ParameterExists(string strScope, string strParameter)
		{
			bool bRet = false;
			if (strScope != null && strScope.Length >0 && strScope != _cstrDefaultScope)
			{
				if (_DianavLoc.GetParameterData(_cstrDefaultLanguage, strScope, strParameter) != null)
				{
					bRet = true;
				}
			}
			if (!bRet)
			{
				if (_DianavLoc.GetParameterData(_cstrDefaultLanguage, _cstrDefaultScope, strParameter) != null)
				{
					bRet = true; ;
				}
			}

			return bRet;

		}

		#endregion

		#region Member Variables
		/// <summary>
		/// Last handle given out by Attach; 0 means none has been given yet.
		/// </summary>
		int _LastModuleIndex = 0;
		/// <summary>
		/// Last observation handle given out by GetNextHandle; all Start methods share this
		/// counter.
		/// </summary>
		int _LastVariableIndex = 0;
		#endregion
	}
}
