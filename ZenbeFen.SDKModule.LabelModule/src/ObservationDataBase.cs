/*
 * Base for objects that watch one SDK parameter and push its localized text through the module
 * callback. After construction, Initialize must be called to supply the module data, parameter
 * provider and SDK manager. It resolves the parameter data before calling OnInitialized. Derived
 * classes call StartObservation and StopObservation to attach themselves as the callback of a
 * standard-attribute observer on the parameter's object. Active observers are kept per observer
 * type in a table guarded by lock(this). OnLanguageChange and RefreshParamData re-resolve the data
 * and call OnParamDataChange when the result differs, and Release detaches all observers and drops
 * every reference.
 */
namespace ZenbeFen.SDKModule.LabelModule
{
	using System;
	using System.Diagnostics;
	using System.Collections;
	using System.Resources;
	using SDKTYPELIBLib;

	// Disable no events used warning
	#pragma warning disable 0067

	public abstract class ObservationDataBase : ISDKObserverCallback
	{
        //=========
        // Propeties
        private ModuleData              _pModuleData = null;
        private ISDKManager             _SDKManager = null;
        private IParamDataProvider      _ParamDataProvider = null;
        private IParamData              _ParamData = null;

        private string                   _bstrParameter                  = null;
        /// <summary>
        /// The access type and parameter name are what StartObservation passes to GetObjectID to
        /// find the observed object.
        /// </summary>
        private enumSDKAccessType        _enAccessType                   ;
        /// <summary>
        /// Null means no fixed language was given, so lookups follow the current language and
        /// OnLanguageChange refreshes.
        /// </summary>
        private string                   _bstrLanguageId                 = null;
        private string                   _bstrScope                      = null;
        /// <summary>
        /// Language used by GetParamData when no fixed language is set; it is set only in the
        /// constructor.
        /// </summary>
        private string                   _bstrCurrentLangId              = null;
        private int                      _lUpdateHandle;
        private int                      _lOutHandle;
        
        //=========
        // mgmt
        private Hashtable                _ActiveObservers = null;
        private const string            _cstrGlobalScopeName            = "GLOBAL";
        private const string            _cstrDefaultLanguageName        = "en";
        /// <summary>
        /// Nothing in this class changes it, so the fallback search in GetParamData always runs.
        /// </summary>
        private bool                    _bFallbackStrategy              = true;
        
        //=========
        // Accessors

        public ModuleData                   ModData                 { get { return _pModuleData; } }
        public IParamDataProvider           ParamDataProvider       { get { return _ParamDataProvider; } }
        
		public ISDKManager                  SDKManager              { get { return _SDKManager; } }
		public enumSDKAccessType            AccessType              { get { return _enAccessType; } }
		public string                       ParameterName           { get { return _bstrParameter; } }
        public string                       LanguageId              { get { return _bstrLanguageId; } }
        public string                       Scope                   { get { return _bstrScope; } }
		public int                          HandleUpdate              { get { return _lUpdateHandle; } }
		public int                          HandleOut                 { get { return _lOutHandle; } }
		public IParamData				    ParameterData           { get { return _ParamData; } }

        /// <summary> constructor </summary>
		public ObservationDataBase(string bstrLanguageId, string bstrScope, string bstrParameter, string strCurrentLanguage, enumSDKAccessType enAccessType,
									int lUpdateHandle, int lOutHandle)
		{
            // A null or empty language leaves _bstrLanguageId null, which GetParamData later
            // replaces with the current language.
            if (bstrLanguageId != null && bstrLanguageId.Length > 0)
            {       //user-defined language
                _bstrLanguageId = bstrLanguageId;
            }

            // A null or empty scope is stored as null, which GetParamData treats as the global
            // scope.
            if (bstrScope != null && bstrScope.Length > 0)
            {       //user-defined scope
		         _bstrScope = bstrScope;
            }
            else
            {       //default scope
                _bstrScope = null;
            }

			_bstrParameter = bstrParameter;
            _bstrCurrentLangId = strCurrentLanguage;
            _enAccessType = enAccessType;
			_lUpdateHandle = lUpdateHandle;
            _lOutHandle = lOutHandle;


        }
        /// <summary> Initialize: called after the track type entry has been inserted into the collection </summary>
        internal void Initialize(ModuleData pModuleData, IParamDataProvider pParamDataProvider, ISDKManager pSDKManager)
        {
            _pModuleData = pModuleData;
            _ParamDataProvider = pParamDataProvider;
            _SDKManager = pSDKManager;

            // The data is resolved before OnInitialized, so derived overrides already see
            // ParameterData. The provider must be non-null at this point.
            _ParamData = GetParamData(_bstrLanguageId, _bstrScope, _bstrParameter);
            OnInitialized();
        }
        /// <summary> OnInitialize: </summary>
        protected virtual void OnInitialized()
        {
        }

        /// <summary> Release: called before the observation data will be removed from the collection </summary>
        internal void Release()
        {
            // virtual callback before any destruction
            try { OnRelease(); } catch {}

            // The observer table is copied and cleared inside the lock. Observers are then
            // disabled and detached outside it, so the calls into them do not run while this
            // object is locked. Later StartObservation calls would create a fresh table.
            Hashtable    htCopyOfActiveObservers;
            lock(this)
            {
                htCopyOfActiveObservers = (_ActiveObservers == null) ? null : (Hashtable) _ActiveObservers.Clone();
                if (_ActiveObservers != null)
                {
                    _ActiveObservers.Clear();
                    _ActiveObservers = null;
                }
            }

            // remove observers 
            if ( htCopyOfActiveObservers != null )
            {
                foreach (DictionaryEntry pair in htCopyOfActiveObservers)
                {
                    SDKObserveData pObserverData = pair.Value as SDKObserveData;
                    if (pObserverData != null)
                    {
                        // Same order as StopObservation: disable first, then detach, then release
                        // the stored observation data.
                        pObserverData.Observer.Disable(pObserverData.ObserverHandle);
                        pObserverData.Observer.Detach(pObserverData.ObserverHandle);
                        pObserverData.Release();
                    }
                } // foreach
            }   // Active observers

            // release members and references
            _ParamDataProvider = null;
			_pModuleData = null;
			_SDKManager = null;
            _ParamData = null;
        }
		/// <summary>
		/// Walks GetObjectID, then GetObjectObserver, then GetStdAttributeObserver, and attaches
		/// this object with hObserver. The handle returned by Attach is used for Enable, Disable
		/// and Detach. Returns true only when a new observer was attached and enabled. It returns
		/// false when that type is already active, when any step returns null, or when any call
		/// throws.
		/// </summary>
		protected bool StartObservation(enumSDKStdAttributeObserver enObserverType, int hObserver)
		{
			bool bResult = false;
            // observation allready active?
            bool bActive;
            lock (this)
            {
                // Checked without holding the lock across the SDK calls; the race this allows is
                // handled after Attach below.
                bActive = (_ActiveObservers != null && _ActiveObservers.Contains(enObserverType));
            }
            if ( ! bActive )
			{
                int hObserverHandle = 0;
                try
                {
				    ISDKDDObjectID pDDObjectID = _SDKManager.GetObjectID(_enAccessType, _bstrParameter);
				    if (pDDObjectID != null)
				    {
					    //Get the object observer based on the DDObjectID
					    ISDKObjectObserver pObjectObserver = _SDKManager.GetObjectObserver(pDDObjectID);
					    if (pObjectObserver != null)
					    {
						    //Get the standard observer identified by the id in the object observer
						    ISDKObserver pStdAttributeObserver = pObjectObserver.GetStdAttributeObserver(enObserverType);
                            if (pStdAttributeObserver != null)
						    {
                                //Attach our LABEL callback as a callback of that standard attribute observer
                                hObserverHandle = pStdAttributeObserver.Attach(hObserver, this);

                                // store observation info
                                bool bDuplicate;
                                lock (this)
                                {
                                    if (_ActiveObservers == null)
                                    {
                                        _ActiveObservers = new Hashtable();
                                    }

                                    // Another thread may have added the same type between the
                                    // unlocked check and this point; the callback just attached
                                    // is then detached again.
                                    Debug.Assert(!_ActiveObservers.Contains(enObserverType));
                                    bDuplicate = _ActiveObservers.Contains(enObserverType);
                                    if (!bDuplicate)
                                    {
                                        _ActiveObservers.Add(enObserverType, new SDKObserveData(pStdAttributeObserver, hObserverHandle));
                                    }
                                }
                                if (bDuplicate)
                                {
                                    pStdAttributeObserver.Detach(hObserverHandle);
                                    return false;
                                }

                              	//Enable the observer
								pStdAttributeObserver.Enable(hObserverHandle);

                                bResult = true;
						    }
					    }
                    }
                }
                // ignore any failures
                catch { }
            }
			return bResult;
		}
		/// <summary>
		/// The entry is removed under the lock before the SDK calls, so two concurrent stops cannot
		/// both process it. Returns true only when an entry existed and Disable, Detach and Release
		/// all completed. The entry is gone even if one of them throws.
		/// </summary>
		protected bool StopObservation(enumSDKStdAttributeObserver enObserverType)
		{
			bool bResult = false;
            SDKObserveData pObserverData = null;
            // lookup observation data
            lock (this)
            {
                if( _ActiveObservers != null && _ActiveObservers.Contains(enObserverType) )
                {
                    pObserverData = _ActiveObservers[enObserverType] as SDKObserveData;
                    _ActiveObservers.Remove(enObserverType);
                }                
            }
            // stop observation
            if ( pObserverData != null )
            {
                try 
                {
             		//Disable the observer
					pObserverData.Observer.Disable(pObserverData.ObserverHandle);
                    //Detach our LABEL callback
                    pObserverData.Observer.Detach(pObserverData.ObserverHandle);
                    // release observation info
                    pObserverData.Release();
                    bResult = true;
                }
                // ignore any failures
                catch { }
            }
            return bResult;
		}

        protected virtual void OnParamDataChange(IParamData pParamData)
        { }

        /// <summary>
        /// Tries up to four lookups in order, stopping at the first hit. For language "de" and
        /// scope "S" the order is (de,S), (de,GLOBAL), (en,S), (en,GLOBAL). For "en" and "S" it is
        /// (en,S) then (en,GLOBAL). For "de" with no scope it is (de,GLOBAL) then (en,GLOBAL).
        /// </summary>
        protected virtual IParamData GetParamData(string bstrLanguageId, string bstrScope, string bstrParameter)
        {
            IParamData  pParamData = null;

            // use default language if none is set
            if ( bstrLanguageId == null ) bstrLanguageId = _bstrCurrentLangId;
            // use global scope if no scope has been set
            if ( bstrScope == null ) bstrScope = _cstrGlobalScopeName;

            // retrieve data for the requested scope, language, parameter
            pParamData = _ParamDataProvider.GetParameterData(bstrLanguageId, bstrScope, bstrParameter);

            // fallback strategy?
            if ( pParamData == null && _bFallbackStrategy )
            {
                // search globally by same language
                if ( bstrScope != _cstrGlobalScopeName )
                {
                    pParamData = _ParamDataProvider.GetParameterData(bstrLanguageId, _cstrGlobalScopeName, bstrParameter);
                }
                // search same scope with language "en"
                if ( pParamData == null && bstrLanguageId != _cstrDefaultLanguageName )
                {
                    pParamData = _ParamDataProvider.GetParameterData(_cstrDefaultLanguageName, bstrScope, bstrParameter);
                }
                // search globally, same language "en"
                if ( pParamData == null && bstrLanguageId != _cstrDefaultLanguageName && bstrScope != _cstrGlobalScopeName )
                {
                    pParamData = _ParamDataProvider.GetParameterData(_cstrDefaultLanguageName, _cstrGlobalScopeName, bstrParameter);
                }
            }
            return pParamData;
        }
        protected virtual void OnRelease()
        {}

        internal virtual void OnLanguageChange(string strNewLangId)
        {
            // follow the language change only if no user-defined language has been set
            if ( _bstrLanguageId == null)
            {
                // Only the lookup uses the new language; the stored fixed language and current
                // language are left unchanged.
                RefreshParamData( strNewLangId, _bstrScope, _bstrParameter );
            }


        }
        /// <summary>
        /// Compares object references, so derived classes are notified only when a different data
        /// object is found, including a change to or from null.
        /// </summary>
        internal virtual void RefreshParamData(string bstrLanguageId, string bstrScope, string bstrParameter)
        {
            IParamData  pParamData = GetParamData(bstrLanguageId, bstrScope, bstrParameter);
            if ( pParamData != _ParamData )
            {   // new
                _ParamData = pParamData;
                OnParamDataChange(_ParamData);
            }
        }
		/// <summary>
		/// Called by the attached observer with each new attribute value. Derived classes that
		/// start observations must override it.
		/// </summary>
		public virtual void Update(int hObserver, object varNewValue)
		{
            Debug.Assert(false, "[ObservationDataBase::Update] Unexpected update call received. Virtual function \"Update\" should be overridden and should NOT call base class.");
        }

    }
}
