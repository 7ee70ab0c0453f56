/*
 * Abstract, COM-visible base for a device type manager that an FDT frame drives through a fixed
 * life cycle: persistence load or init, Environment, InitNew, Config, SetCommunication, the online
 * states, ReleaseCommunication, and then PrepareToDelete or PrepareToRelease. Each public
 * interface method first checks _CurrentState against the states it accepts, then calls an
 * overridable HandleXxx hook, and on success moves the state on through SetState. SetState raises
 * the online-state events, notifies channels and finishes a pending communication release. A
 * communication module and a business object, attached once by InitializeComponents, do device I/O
 * and data work. Dataset locks are counted under their own lock, and persistence keeps a ResX blob
 * in _PersistBuffer.
 */
using System;
using System.Collections;
using Microsoft.Win32;
using System.Reflection;
using System.Resources;
using System.Xml;
using System.Threading;
using CWBaseDefinitions;
using CWBASEINTERFACESLib;
using Jigfdt.Fdt100;
using Jigfdt.COMInterop;
using System.Runtime.InteropServices;

namespace CyleNor
{
    /// <summary>
    ///     This is the base class for all DTMs. It implements all
    ///     neccesary FDT-Interfaces.
    /// </summary>
    [ComVisible(true)]
    public abstract class CWBaseDTM : Jigfdt.Fdt100.IDtm, Jigfdt.Fdt100.IDtmParameter, Jigfdt.Fdt100.IDtmInformation, Jigfdt.Fdt100.IDtmActiveXInformation, Jigfdt.Fdt100.IDtmDocumentation, Jigfdt.Fdt100.IFdtEvents, ICWGUIConnProvider, UCOMIPersistStreamInit, UCOMIPersistPropertyBag, UCOMIPersist
    {
        #region Registry settings
        /// <summary>
        /// Internal prefix for persistent data storage.
        /// </summary>
        internal const string CINTERNALPERSISTPREFIX = "_DTM_";
        private const string CSAVEDATE = "SAVEDATE";
        #endregion

        #region Internal members
        /// <summary>
        /// Life-cycle state that the guard of every IDtm entry point reads. It is written only
        /// through SetState, so the side effects tied to a transition run with each change.
        /// </summary>
        private FDT_STATE _CurrentState;
        /// <summary>
        /// Frame container received in Environment. It is used for lock, unlock and save requests
        /// and is handed to the packages when they are created. ReleaseComponents sets it to null.
        /// </summary>
        private IFdtContainer _FDTContainer;

        /// <summary>
        /// Device name, set from the device type XML in HandleIDtm_InitNew or from the persisted
        /// entry in LoadPersistentData, and written back by SavePersistentData. It starts as an
        /// empty string, so a save before InitNew stores an empty name.
        /// </summary>
        private string _DeviceName = "";
        /// <summary>
        /// Attached once by InitializeComponents. SetState, SetCommunication,
        /// PrepareToReleaseCommunication and the persistence code dereference it, so it must be
        /// attached before the DTM is configured, goes online or is saved.
        /// </summary>
        private CWBaseComm _CommModule;			// Communication-Class
        /// <summary>
        /// Optional business object. It receives the user level, dataset lock notices, imported
        /// parameter documents and the persistent dataset values.
        /// </summary>
        private CWBaseBusinessObject _BOModule;	// Business-Object-Class
        private CWTracer _Tracer;
        /// <summary>
        /// Created in the constructor. In this class it supplies the export mode, the fallback GUI
        /// container GUID, ProgId and size, and the switch for a forced collection at shutdown.
        /// </summary>
        private DTMConfiguration _Configuration;

        /// <summary>
        /// Created on the first GetInformation call and filled by
        /// HandleIDtmInformation_GetInformation until it reports IsInitialized.
        /// </summary>
        private InformationInfo _DtmInformation;
        /// <summary>
        /// Created by InitNew(deviceType) or LoadPersistentData and completed by
        /// CalculateParameters in Config. It is null before either, and GetParameters,
        /// OnParameterChanged and CreateDocumentation test for that.
        /// </summary>
        private ParameterInfo _Parameter;
        /// <summary>
        /// Function list built lazily by HandleIDtm_GetFunctions or rebuilt by
        /// RecalculateFunctions. The old instance is released before it is replaced.
        /// </summary>
        private FunctionInfo _FunctionInfo;

        /// <summary>
        /// Location of the loaded assembly with its last extension removed, set in the constructor.
        /// SetDtmDataPath can replace it.
        /// </summary>
        private string _DtmDataPath;	// Data path of executable/dll
        private UserInfo _UserInfo;

        /// <summary>
        /// Tag assigned by the frame in Environment. It identifies this instance in the container's
        /// lock, unlock and save requests.
        /// </summary>
        private string _SystemTag;		// System tag, which identifies the modern DTM
        // Version information of this DTM.
        private string _AssemblyName = "";
        private Version _AssemblyVersion;
        private string _SchemaPath;

        /// <summary>
        /// Operation state from the most recent GetFunctions call. It is only stored.
        /// </summary>
        private string _OperationState;
        private string _DeviceType;
        /// <summary>
        /// Last value passed to PrivateDialogEnabled, exposed through IsPrivateDialogEnabled.
        /// </summary>
        private bool _PrivateDialogEnabled;

        private IFdtCommunication _FdtCommunication;
        /// <summary>
        /// Set by PrepareToReleaseCommunication. While it is true, SetState turns a finished
        /// connect into a disconnect, and turns the GOINGOFFLINE to COMMUNICATIONSET transition
        /// into the PreparedToReleaseCommunication event. OnPreparedToReleaseCommunication and
        /// ReleaseCommunication clear it.
        /// </summary>
        private bool _bReleaseCommSignaled = false;
        /// <summary>
        /// True from the moment the PreparedToReleaseCommunication event is scheduled until
        /// ReleaseCommunication has run.
        /// </summary>
        private bool _bReleasingComm = false;
        /// <summary>
        /// Makes PrepareToRelease do its save request and release hook only once per instance.
        /// </summary>
        private bool _bReleaseCalled = false;

        /// <summary>
        /// Current language id. SetLanguage replaces it only when a different value arrives.
        /// </summary>
        private int _LanguageId = 0x409;

        /// <summary>
        /// Serializes the persistence paths (stream Load, Save and GetSizeMax, and the property bag
        /// Load and Save), so the shared _PersistBuffer and _bPersistRead are never used by two of
        /// them at once. SavePersistentData takes the same lock again, which Monitor allows on the
        /// owning thread.
        /// </summary>
        private object _SyncPersistency = new object();
        private object _SyncLocking = new object();
        /// <summary>
        /// ResX bytes produced by SavePersistentData. Both Save methods consume them and then set
        /// the field to null.
        /// </summary>
        private byte[] _PersistBuffer;
        /// <summary>
        /// Set by GetSizeMax after it has already serialized. The next stream Save then writes that
        /// buffer instead of building a new one, and resets the flag.
        /// </summary>
        private bool _bPersistRead = false;

        /// <summary>
        /// License object. Null means every licensed operation is allowed; otherwise
        /// SetCommunication, GetDocumentation and SavePersistentData check its flags.
        /// </summary>
        private ILicense _uLicense;

        /// <summary>
        /// Frame lock notices (OnLockDataSet) minus unlock notices (OnUnlockDataSet). While it is
        /// above zero, LockDataset and UnlockDataset do nothing and return false.
        /// </summary>
        private int _iIsDatasetLocked = 0;
        /// <summary>
        /// Nesting depth of this DTM's own dataset lock. The container is asked to lock only when
        /// it goes from 0 to 1, and to unlock (after an optional save request) only when it returns
        /// from 1 to 0.
        /// </summary>
        private int _iHasDatasetLock = 0;

        /// <summary>
        /// The package fields below are created on first access through their properties and
        /// released and nulled in ReleaseComponents.
        /// </summary>
        private PacTopology _PacTopology;
        private PacEvents _PacEvents;
        private PacDelegates _PacDelegates;
        private PacDialog _PacDialog;
        private PacActiveX _PacActiveX;
        private PacResource _PacResource;
        private ComponentManager _PacComponents;
        #endregion

        #region Interface

        /// <summary>
        /// Implements the IDtm.SetCommunication-Method. The 
        /// FDT-Frame application uses this Method to pass the
        /// IFdtCommunication-Reference to the DTM.
        /// </summary>
        /// <param name="communication">This parameter contains a reference to the IFdtCommunication-Interface
        /// of the current FDT-Frame application.</param>
        protected abstract bool HandleIDtm_SetCommunication(IFdtCommunication communication);

        /// <summary>
        /// Gets the current FDT state
        /// </summary>
        public FDT_STATE CurrentState
        {
            get
            {
                return _CurrentState;
            }
        }

        /// <summary>
        /// Implements the IDtmInformation.GetInformation-Method. The 
        /// FDT-Frame application uses this Method to get the different 
        /// informations provided by the DTM.
        /// </summary>
        /// <param name="DtmInfo">This object provides the different Information</param>
        protected abstract void HandleIDtmInformation_GetInformation(ref InformationInfo DtmInfo);

        /// <summary>
        /// This is a helper method. It may be used by DTM-developer 
        /// to calculate the different parameters of a DTM.
        /// </summary>
        /// <param name="ParameterInfo">This object may be used by DTM-developer 
        /// to calculate the different parameters of a DTM.</param>
        /// <returns></returns>
        protected abstract bool CalculateParameters(ref ParameterInfo ParameterInfo);

        #endregion

        #region Internal properties

        /// <summary>
        /// Gets the reference to FDT-Frame
        /// </summary>
        internal IFdtContainer FdtContainer
        {
            get
            {
                return _FDTContainer;
            }
        }

        /// <summary>
        /// This property contains a reference to the Communications-Class.
        /// </summary>
        public CWBaseComm CommModule
        {
            get
            {
                return (CWBaseComm)_CommModule;
            }
        }

        /// <summary>
        /// This property contains a reference to the BusinessObject-Class.
        /// </summary>
        public CWBaseBusinessObject BOModule
        {
            get
            {
                return (CWBaseBusinessObject)_BOModule;
            }
        }

        /// <summary>
        /// This property contains a reference to the DTM´s tracer.
        /// </summary>
        public CWTracer Tracer
        {
            get
            {
                return _Tracer;
            }
        }

        /// <summary>
        /// This property contains a reference to the Configuration Object.
        /// </summary>
        public DTMConfiguration Configuration
        {
            get
            {
                return _Configuration;
            }
        }

        /// <summary>
        /// This property contains the informations of the DTM.
        /// </summary>
        public InformationInfo DtmInformation
        {
            get
            {
                return _DtmInformation;
            }
        }

        /// <summary>
        /// This property contains the parameter functions of the DTM.
        /// </summary>
        public ParameterInfo Parameter
        {
            get
            {
                return _Parameter;
            }
        }

        /// <summary>
        /// This property contains the GUI- and comm-functions of the DTM.
        /// </summary>
        public FunctionInfo Functions
        {
            get
            {
                return _FunctionInfo;
            }
        }

        /// <summary>
        /// This property contains the DTM´s data path
        /// </summary>
        public string DtmDataPath
        {
            get
            {
                return _DtmDataPath;
            }
        }
        /// <summary>
        /// Write-only internal setter, so classes of this assembly can replace the path computed in
        /// the constructor.
        /// </summary>
        internal string SetDtmDataPath
        {
            set { this._DtmDataPath = value; }
        }

        /// <summary>
        /// This property contains the DTM´s user information
        /// </summary>
        public UserInfo UserInfo
        {
            get
            {
                return _UserInfo;
            }
        }

        /// <summary>
        /// This property contains DTM´s system tag
        /// </summary>
        public string SystemTag
        {
            get
            {
                return _SystemTag;
            }
        }

        /// <summary>
        /// This property contains DTM´s device name
        /// </summary>
        public string DtmDeviceName
        {
            get
            {
                return _DeviceName;
            }
        }
        /// <summary>
        /// Write-only internal setter for the name that InitNew or LoadPersistentData otherwise
        /// set.
        /// </summary>
        internal string SetDtmDeviceName
        {
            set { this._DeviceName = value; }
        }

        /// <summary>
        /// This property contains DTM´s assembly name
        /// </summary>
        public string AssemblyName
        {
            get
            {
                return _AssemblyName;
            }
        }

        /// <summary>
        /// Gets the DTM's version
        /// </summary>
        public Version AssemblyVersion
        {
            get { return _AssemblyVersion; }
        }

        /// <summary>
        /// Path of the DTM's schema
        /// </summary>
        public string XMLSchemaPath
        {
            get
            {
                return _SchemaPath;
            }
        }

        /// <summary>
        /// Returns true if the private dialog is enabled
        /// </summary>
        public bool IsPrivateDialogEnabled
        {
            get { return _PrivateDialogEnabled; }
        }

        /// <summary>
        /// Gets / sets the FDT communication reference
        /// </summary>
        internal IFdtCommunication FdtCommunication
        {
            // Lets classes of this assembly read or assign the frame's communication reference.
            // HandleIDtm_ReleaseCommunication sets it back to null.
            get
            {
                return this._FdtCommunication;
            }
            set
            {
                this._FdtCommunication = value;
            }
        }

        /// <summary>
        /// This property returns the local ID passed to SetLanguage.
        /// </summary>
        public int LanguageId
        {
            get
            {
                return this._LanguageId;
            }
        }

        /// <summary>
        /// Gets / sets the state of release communication
        /// </summary>
        internal bool ReleaseCommSignaled
        {
            // Also set by PrepareToReleaseCommunication and cleared by
            // OnPreparedToReleaseCommunication and ReleaseCommunication through the field itself.
            get { return this._bReleaseCommSignaled; }
            set { this._bReleaseCommSignaled = value; }
        }

        /// <summary>
        /// Gets if the DTM is in the progress of releasing the communication
        /// </summary>
        internal bool ReleasingComm
        {
            get
            {
                // True between scheduling the PreparedToReleaseCommunication event and the end of
                // ReleaseCommunication.
                return this._bReleasingComm;
            }
        }

        /// <summary>
        /// Gets / sets the current license object
        /// </summary>
        public ILicense License
        {
            // Null means no license restrictions apply in this class.
            get
            {
                return _uLicense;
            }
            set
            {
                _uLicense = value;
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the Dtm class.
        /// </summary>
        public CWBaseDTM()
        {
            string Assembly = this.GetType().Assembly.FullName;

            // Get version information
            Assembly ThisAssembly = this.GetType().Assembly;
            // Version and data path come from the runtime type's assembly, so a derived DTM in
            // another assembly reports its own version and location, not those of this base class.
            if (ThisAssembly != null)
            {
                AssemblyName AssemblyName = ThisAssembly.GetName();
                if (AssemblyName != null)
                {
                    _AssemblyVersion = AssemblyName.Version;
                }
            }

            // Get path of DTM for data exchange
            _DtmDataPath = this.GetType().Assembly.Location;
            // Cuts at the last dot of the location. For example, a location ending in Pump.dll
            // becomes one ending in Pump, and Pump.v2.dll becomes Pump.v2.
            _DtmDataPath = _DtmDataPath.Substring(0, _DtmDataPath.LastIndexOf('.'));

            //Instantiate Tracer
            _Tracer = new CWTracer();
            // The tracer must exist before SetState runs below, because SetState and the Delegates
            // getter it calls both read Tracer.IsEnabled.
            _Tracer.InitializeComponents(this);

            // The first state is set through SetState so delegates are told. None of its
            // transition branches match NOTLOADED, so the still-null comm module is not touched.
            SetState(FDT_STATE.NOTLOADED);
            _CommModule = null;
            _BOModule = null;
            // Configuration is created after the SetState call; nothing on that path reads it.
            _Configuration = new DTMConfiguration();

        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Checks the state
        /// </summary>
        /// <param name="fdtStates">State to check</param>
        internal bool CheckState(params FDT_STATE[] fdtStates)
        {
            // Returns true when the current state equals any of the given states, checked under
            // lock(this). An empty argument list gives false. For example, in state ONLINE,
            // CheckState(CONFIGURED, ONLINE) is true and CheckState(CONFIGURED) is false.
            bool bCheckPassed = false;
            lock (this)
            {
                foreach (FDT_STATE state in fdtStates)
                {
                    if (state == _CurrentState)
                    {
                        bCheckPassed = true;
                        break;
                    }
                }
            }
            return bCheckPassed;
        }

        /// <summary>
        /// Sets a new FDT State and does some basic care for the module
        /// </summary>
        /// <param name="newState"></param>
        internal bool SetState(FDT_STATE newState)
        {
            if (Tracer != null && Tracer.IsEnabled)
            {
                Tracer.TraceIn();
                Tracer.Trace(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.ALWAYS, "State change: " + _CurrentState.ToString() + "->" + newState.ToString());
            }

            // The new state is stored before delegates and events run, so anything they call
            // already sees it. oldState keeps the previous value for the transition branches
            // below.
            FDT_STATE oldState = _CurrentState;
            _CurrentState = newState;

            // Delegates hear of every change, including a change to the same state, before any of
            // the events below are raised.
            this.Delegates.OnStateChange(oldState, newState);

            // Each branch below handles one transition. An exception in any of them is traced and
            // swallowed, so the state change stands and SetState returns true.
            try
            {
                // Enter the different states in here
                if (newState == FDT_STATE.CONFIGURED)
                {
                    // Entering CONFIGURED resets the comm module's connect marker. This runs on
                    // the Config path and on the ReleaseCommunication path and needs an attached
                    // comm module; without one, the exception is caught below and OnConfigured is
                    // skipped.
                    this.CommModule.TriedConnect = false;

                    // This is the message from HandleIDtm_Config -> we
                    // have just configured a complete DTM, no underlying fieldbus DTM
                    // this is why we're raising the TopologyChanged-Event here.
                    if (oldState == FDT_STATE.RUNNING)
                    {
                        // Only the RUNNING to CONFIGURED step, which Config makes, calls the hook.
                        // Returning to CONFIGURED through ReleaseCommunication comes from
                        // COMMUNICATIONSET and does not.
                        OnConfigured();
                    }
                }
                else if (newState == FDT_STATE.GOINGONLINE)
                {
                    // Marks that a connect was attempted; CONFIGURED clears the mark again.
                    this.CommModule.TriedConnect = true;
                }
                else if (oldState == FDT_STATE.GOINGOFFLINE && newState == FDT_STATE.COMMUNICATIONSET)
                {
                    // GOINGOFFLINE to COMMUNICATIONSET means the disconnect finished. The frame is
                    // told the DTM is offline, channels get a failed connection result, and a
                    // pending release request now sends the PreparedToReleaseCommunication event.
                    this.Events.OnOnlineStateChanged(false); // Send the OnlineStateChanged-Event

                    // If there are children they must be informed of disconnection
                    if (this.DTMHasChannels())
                    {
                        // The cast relies on DTMHasChannels returning true only in a class derived
                        // from CWCommDTM; the base implementation returns false.
                        CWCommDTM commDTM = (CWCommDTM)this;
                        foreach (CWChannel ch in commDTM.ChannelCollection)
                            ch.ConnectionResult(false);
                    }

                    if (this.ReleaseCommSignaled) // Disconnect-request was signaled 
                    {
                        this.OnPreparedToReleaseCommunication();
                    }
                }
                else if (oldState == FDT_STATE.GOINGONLINE && newState == FDT_STATE.ONLINE_VALIDATING)
                {
                    // GOINGONLINE to ONLINE_VALIDATING means connected. If a release was requested
                    // while connecting, the disconnect starts at once, which later leads through
                    // GOINGOFFLINE back to COMMUNICATIONSET and the release event.
                    this.Events.OnOnlineStateChanged(true); // Send the OnlineStateChanged-Event

                    if (this.ReleaseCommSignaled) // Disconnect-request was signaled, so 
                    // we must do the disconnect 
                    {
                        this.CommModule.DisconnectRequest();
                    }
                }
                else if (oldState == FDT_STATE.ONLINE_VALIDATING && newState == FDT_STATE.ONLINE)
                {
                    // If there are children they must be informed of connection
                    if (this.DTMHasChannels())
                    {
                        // ONLINE_VALIDATING to ONLINE: channels learn the connection succeeded,
                        // and a release requested during validation starts the disconnect. No
                        // online event is raised here because the GOINGONLINE to ONLINE_VALIDATING
                        // step already sent it.
                        CWCommDTM commDTM = (CWCommDTM)this;
                        foreach (CWChannel ch in commDTM.ChannelCollection)
                            ch.ConnectionResult(true);
                    }

                    if (this.ReleaseCommSignaled) // Disconnect-request was signaled, so 
                    // we must do the disconnect 
                    {
                        this.CommModule.DisconnectRequest();
                    }
                }
                else if (oldState == FDT_STATE.ONLINE_VALIDATING && newState == FDT_STATE.GOINGOFFLINE ||
                    oldState == FDT_STATE.ONLINE_VALIDATING && newState == FDT_STATE.COMMUNICATIONSET ||
                    oldState == FDT_STATE.GOINGOFFLINE && newState == FDT_STATE.COMMUNICATIONSET)
                {
                    // A validation that ends offline, directly or through GOINGOFFLINE. The frame
                    // gets the offline event and each channel gets a failed connection result.
                    this.Events.OnOnlineStateChanged(false); // Send the OnlineStateChanged-Event

                    // If there are children they must be informed of connection
                    if (this.DTMHasChannels())
                    {
                        CWCommDTM commDTM = (CWCommDTM)this;
                        foreach (CWChannel ch in commDTM.ChannelCollection)
                            ch.ConnectionResult(false);
                    }
                }
                else if (oldState == FDT_STATE.ONLINE && newState == FDT_STATE.COMMUNICATIONSET)
                {
                    // If there are children they must be informed of disconnection
                    if (this.DTMHasChannels())
                    {
                        // ONLINE straight to COMMUNICATIONSET, without GOINGOFFLINE. Channels
                        // abort their comm links instead of receiving a connection result, and no
                        // online-state event is raised on this path.
                        CWCommDTM commDTM = (CWCommDTM)this;
                        foreach (CWChannel ch in commDTM.ChannelCollection)
                            ch.AbortAllCommLinks();
                    }
                }
                else if (oldState == FDT_STATE.GOINGONLINE && newState == FDT_STATE.ONLINE)
                {
                    // GOINGONLINE to ONLINE skips validation, so it combines the online event, the
                    // channel success notice and the disconnect for a pending release.
                    this.Events.OnOnlineStateChanged(true); // Send the OnlineStateChanged-Event
                    // If there are children they must be informed of connection
                    if (this.DTMHasChannels())
                    {
                        CWCommDTM commDTM = (CWCommDTM)this;
                        foreach (CWChannel ch in commDTM.ChannelCollection)
                            ch.ConnectionResult(true);
                    }

                    if (this.ReleaseCommSignaled) // Disconnect-request was signaled, so 
                    // we must do the disconnect 
                    {
                        this.CommModule.DisconnectRequest();
                    }
                }
                else if (oldState == FDT_STATE.GOINGOFFLINE && newState == FDT_STATE.ONLINE)
                {
                    // GOINGOFFLINE back to ONLINE means the disconnect failed. Only a trace is
                    // written, and a pending release signal stays set.
                    if (Tracer != null && Tracer.IsEnabled)
                    {
                        Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "Disconnect failed. Returning to Online state");
                    }
                }
                else if (oldState == FDT_STATE.GOINGONLINE && newState == FDT_STATE.COMMUNICATIONSET)
                {
                    // If there are children they must be informed of connection
                    if (this.DTMHasChannels())
                    {
                        // GOINGONLINE to COMMUNICATIONSET means the connect failed. Channels get a
                        // failed result; no offline event is raised, since the online event was
                        // never sent on this path.
                        CWCommDTM commDTM = (CWCommDTM)this;
                        foreach (CWChannel ch in commDTM.ChannelCollection)
                            ch.ConnectionResult(false);
                    }
                }

            }
            catch (Exception e)
            {
                this.Tracer.Exception(TRACE_MODULE.GENERICBASE, "Exception within handling of StateChange", e);
            }

            if (Tracer != null && Tracer.IsEnabled)
            {
                Tracer.TraceOut();
            }

            return true;
        }

        /// <summary>
        /// Initializes the Communication- and the BusinessObject-Class
        /// </summary>
        /// <param name="CommModule">Reference to Communication-Class</param>
        /// <param name="BOModule">Reference to BusinessObject-Class</param>
        /// <returns>true, if communication object is not null</returns>
        protected virtual bool InitializeComponents(CWBaseComm CommModule, CWBaseBusinessObject BOModule)
        {
            // Attaches the comm module and business object exactly once. Both fields must still be
            // null, and a null CommModule leaves both unattached and returns false. The business
            // object is optional, and each module is initialized with a reference to the other.
            // For example, a second call finds _CommModule set and returns false without changing
            // anything.
            bool bRes = false;

            Tracer.TraceIn();

            // Initialize communication-class
            if (_CommModule == null && _BOModule == null)
            {

                if (CommModule != null)
                {
                    _CommModule = CommModule;
                    // The comm module receives the BOModule argument even when it is null, so it
                    // has to work without a business object.
                    _CommModule.InitializeComponents(this, BOModule, this._Tracer);
                    bRes = true;

                    // Initialize business-object
                    if (BOModule != null)
                    {
                        _BOModule = BOModule;
                        _BOModule.InitializeComponents(this, CommModule, this._Tracer);
                    }
                }
            }

            Tracer.TraceOut();

            return bRes;
        }

        /// <summary>
        /// This method should get overridden to provide some kind of initialization now. It is called
        /// during the handling of IDtm_Config.
        /// </summary>
        protected virtual void OnConfigured()
        {
        }

        /// <summary>
        /// This method releases all components, we need access to on shut-down.
        /// </summary>
        /// <returns></returns>
        protected virtual bool ReleaseComponents()
        {
            // Tears down in a fixed order: component manager and function info, then the comm
            // module and business object, the container reference, the packages, and the tracer
            // near the end. Each field is nulled after its release, so the getters return null
            // afterwards. After this, the DTM object should receive no further calls.
            this.Tracer.Trace(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.ALWAYS, "*** Releasing components ... ***");
            if (this._PacComponents != null)
            {
                this._PacComponents.Release();
                this._PacComponents = null;
            }

            if (this._FunctionInfo != null)
            {
                this._FunctionInfo.Release();
                this._FunctionInfo = null;
            }

            if (this._Parameter != null)
            {
                // ParameterInfo has no Release call here; only the reference is dropped.
                this._Parameter = null;
            }

            if (this._CommModule != null)
            {
                _CommModule.ReleaseComponents();
                _CommModule = null;
            }

            if (this._BOModule != null)
            {
                this._BOModule.ReleaseComponents();
                this._BOModule = null;
            }

            this._FDTContainer = null;

            if (this._PacTopology != null)
            {
                this._PacTopology.Release();
                this._PacTopology = null;
            }

            if (this._PacEvents != null)
            {
                this._PacEvents.Release();
                this._PacEvents = null;
            }

            if (this._PacDelegates != null)
            {
                this._PacDelegates.Release();
                this._PacDelegates = null;
            }

            if (this._PacDialog != null)
            {
                this._PacDialog.Release();
                this._PacDialog = null;
            }

            if (this._PacActiveX != null)
            {
                this._PacActiveX.Release();
                this._PacActiveX = null;
            }

            if (this._PacResource != null)
            {
                this._PacResource.Release();
                this._PacResource = null;
            }

            if (this._Tracer != null)
            {
                this._Tracer.ReleaseComponents();
                this._Tracer = null;
            }

            // Collection is forced only when the configuration asks for it. The configuration is
            // read here, before it is nulled on the next statement.
            if (this.Configuration.TriggerGCOnShutDown)
            {
                GC.Collect(3);
            }

            this._Configuration = null;

            return true;
        }

        #endregion

        #region Registration Methods for COM Interop
        /// <summary>
        /// Creates or opens strSubKey under mainKey, reopens it writable and stores strValue as the
        /// value named 409. CreateSubKey on an existing key just opens it, so a repeated call
        /// rewrites the same value.
        /// </summary>
        private static void CreateFDTKey(RegistryKey mainKey, string strSubKey, string strValue)
        {
            mainKey.CreateSubKey(strSubKey).Close();
            RegistryKey rkKey = mainKey.OpenSubKey(strSubKey, true);
            rkKey.SetValue("409", strValue);
            rkKey.Close();
        }

        /// <summary>
        /// Marks the COM class with one component category and writes the descriptions of all
        /// listed categories. ClassId is given without braces, since they are added here. The CLSID
        /// entry with its Implemented Categories key must already exist, because OpenSubKey returns
        /// null for a missing key. Running it again overwrites the same keys and values.
        /// </summary>
        protected static void RegisterAll(string key, string ClassId)
        {
            RegistryKey rkComponentCategoriesKey, rkClass;

            // Get CLSID-Key of component
            string strClassKey = "CLSID\\{" + ClassId + "}\\Implemented Categories";
            rkClass = Registry.ClassesRoot.OpenSubKey(strClassKey, true);
            // Only this first category id is added under the class itself. The other ids below
            // only get description entries under Component Categories.
            rkClass.CreateSubKey("{036D1490-387B-11D4-86E1-00E0987270B9}").Close();
            rkClass.Close();

            // Get Component_Categories-Key of registry
            string strCompCategoriesKey = "Component Categories";
            rkComponentCategoriesKey = Registry.ClassesRoot.OpenSubKey(strCompCategoriesKey, true);

            // Create all neccessary category keys
            // Some default markups
            CreateFDTKey(rkComponentCategoriesKey, "{036D1490-387B-11D4-86E1-00E0987270B9}", "FDT DTM");
            CreateFDTKey(rkComponentCategoriesKey, "{036D1493-387B-11D4-86E1-00E0987270B9}", "FDT DTM Channel");
            CreateFDTKey(rkComponentCategoriesKey, "{036D1494-387B-11D4-86E1-00E0987270B9}", "FDT DTM Communication");
            CreateFDTKey(rkComponentCategoriesKey, "{036D1491-387B-11D4-86E1-00E0987270B9}", "FDT DTM Device");
            CreateFDTKey(rkComponentCategoriesKey, "{036D1496-387B-11D4-86E1-00E0987270B9}", "FDT DTM Included Presentation");
            CreateFDTKey(rkComponentCategoriesKey, "{036D1492-387B-11D4-86E1-00E0987270B9}", "FDT DTM Module");
            CreateFDTKey(rkComponentCategoriesKey, "{036D1495-387B-11D4-86E1-00E0987270B9}", "FDT DTM Presentation ActiveXControl");
            CreateFDTKey(rkComponentCategoriesKey, "{036D1498-387B-11D4-86E1-00E0987270B9}", "FDT FIELDBUS Hart");
            CreateFDTKey(rkComponentCategoriesKey, "{036D1497-387B-11D4-86E1-00E0987270B9}", "FDT FIELDBUS Profibus DPV0");
            CreateFDTKey(rkComponentCategoriesKey, "{036D1499-387B-11D4-86E1-00E0987270B9}", "FDT FIELDBUS Profibus DPV1");
            rkComponentCategoriesKey.Close();
        }

        /// <summary>
        /// Removes only the class-level category mark that RegisterAll added; the shared
        /// descriptions under Component Categories stay. DeleteSubKey throws when that mark does
        /// not exist.
        /// </summary>
        protected static void UnregisterAll(string key, string ClassId)
        {
            RegistryKey rkClass;

            // Get CLSID-Key of component
            string strClassKey = "CLSID\\{" + ClassId + "}\\Implemented Categories";
            rkClass = Registry.ClassesRoot.OpenSubKey(strClassKey, true);
            rkClass.DeleteSubKey("{036D1490-387B-11D4-86E1-00E0987270B9}");
            rkClass.Close();
        }
        #endregion

        #region Locking Mechanism
        /// <summary>
        /// True while the frame has sent more lock notices than unlock notices, meaning the dataset
        /// is held elsewhere.
        /// </summary>
        public bool IsDatasetLocked
        {
            get
            {
                bool bRes = false;
                lock (this._SyncLocking)
                {
                    bRes = this._iIsDatasetLocked > 0;
                }

                return bRes;
            }
        }

        /// <summary>
        /// True while this DTM holds at least one nested lock of its own.
        /// </summary>
        public bool HasDatasetLock
        {
            get
            {
                bool bRes = false;
                lock (this._SyncLocking)
                {
                    bRes = this._iHasDatasetLock > 0;
                }

                return bRes;
            }
        }

        /// <summary>
        /// Takes or deepens this DTM's own dataset lock. While the frame reports a foreign lock,
        /// nothing happens and false is returned. The first call asks the container to lock under
        /// SystemTag, which needs the container from Environment. Later calls only raise the
        /// counter; for example, two nested calls leave 2 with one container request. The inner
        /// reads take _SyncLocking again, which Monitor allows on the same thread.
        /// </summary>
        internal bool LockDataset()
        {
            this.Tracer.TraceIn();

            bool bRes = false;

            lock (this._SyncLocking)
            {
                if (!this.IsDatasetLocked)
                {
                    // Check if we already have a dataset lock
                    if (!this.HasDatasetLock)
                    {
                        // Try to lock the dataset
                        if (_FDTContainer.LockDataSet(SystemTag))
                        {

                            if (this.Tracer.IsEnabled)
                            {
                                this.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "Locking DataSet");
                            }
                            // It worked, count up the Hasdatasetcounter
                            this._iHasDatasetLock++;
                            bRes = true;
                        }
                        else // Locking didn't work
                        {
                            // Some other DTM has a lock: 
                            // Dataset locks must be handled in business object
                            if (this.Tracer.IsEnabled)
                            {
                                this.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "Locking of DataSet FAILED");
                            }
                            // When the container refuses, the business object is told the dataset
                            // is locked, and the counter stays at zero.
                            this.BOModule.LockDataset();
                            bRes = false;
                        }
                    }
                    else // We already have a lock
                    {
                        // Count-up hasDataSetCounter
                        this._iHasDatasetLock++;
                        bRes = true;
                    }
                }
            }

            this.Tracer.TraceOut();
            return bRes;
        }

        /// <summary>
        /// Releases one nesting level. While a foreign lock is reported, it returns false and
        /// changes nothing. With no own lock held, it only traces an error and returns false; this
        /// is what happens when SetParameters calls it after a failed LockDataset.
        /// </summary>
        internal bool UnlockDataset()
        {
            this.Tracer.TraceIn();

            bool bRes = false;

            lock (this._SyncLocking)
            {
                if (!this.IsDatasetLocked)
                {
                    // Only unlock, if we have a lock
                    if (this.HasDatasetLock)
                    {
                        bRes = true;
                        // Count down the counter
                        this._iHasDatasetLock--;

                        // Work for the last release. For example, counter 2 becomes 1 with no
                        // container call and true is returned; 1 becomes 0 and triggers the steps
                        // below. Transient data is saved while the lock is still held, and only
                        // then is the container asked to unlock.
                        if (this._iHasDatasetLock == 0)
                        {
                            // Store Values in Persistent Area
                            if (this.Parameter.StorageState == STORAGE_STATE.TRANSIENT)
                            {
                                if (this.Tracer.IsEnabled)
                                {
                                    this.Tracer.Trace(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.ALWAYS, "Sending SaveRequest");
                                }
                                // A failing save request is traced and does not stop the
                                // parameter-changed event or the unlock.
                                try { this._FDTContainer.SaveRequest(this.SystemTag); }
                                catch (Exception e) { this.Tracer.Exception(TRACE_MODULE.FDT, e); }
                                this.Events.OnParameterChanged(this.Parameter.GetParameterInfo());
                            }

                            // Unlock dataset
                            if (this.FdtContainer.UnlockDataSet(this.SystemTag))
                            {
                                if (this.Tracer.IsEnabled)
                                {
                                    this.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "Unlocking DataSet");
                                }
                            }
                            else // Unlocking failed
                            {
                                if (this.Tracer.IsEnabled)
                                {
                                    this.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "Unlocking DataSet FAILED");
                                }
                                // A refused unlock is reported to the frame and makes the result
                                // false. The counter is already zero, so the next LockDataset asks
                                // the container again.
                                this.Events.OnErrorMessage("ERROR! Cannot unlock database!");
                                bRes = false;
                            }
                        }
                    }
                    else
                    {
                        this.Tracer.Error(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.ALWAYS, "UnlockCounter is wrong");
                    }
                }
            }

            this.Tracer.TraceOut();
            return bRes;
        }
        #endregion

        #region Package handling
        /// <summary>
        /// Get access to the pac_topology package.
        /// </summary>
        public PacTopology Topology
        {
            get
            {
                // Created on first access with the container reference held at that moment. Access
                // before Environment hands the package a null container.
                if (this._PacTopology == null)
                {
                    if (this.Tracer.IsEnabled)
                    {
                        this.Tracer.Trace(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.ALWAYS, "Starting Package <Topology>");
                    }
                    this._PacTopology = new PacTopology(this, this._FDTContainer);
                }

                return this._PacTopology;
            }
        }

        /// <summary>
        /// Get access to the Pac_events package.
        /// </summary>
        public PacEvents Events
        {
            get
            {
                // SetState, UnlockDataset and the license and error paths use this package, so it
                // may be created early, with whatever container reference is set then.
                if (this._PacEvents == null)
                {
                    if (this.Tracer.IsEnabled)
                    {
                        this.Tracer.Trace(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.ALWAYS, "Starting Package <Events>");
                    }
                    this._PacEvents = new PacEvents(this, this._FDTContainer);
                }

                return this._PacEvents;
            }
        }

        /// <summary>
        /// Get access to the Pac_delegates package
        /// </summary>
        public PacDelegates Delegates
        {
            get
            {
                // Needs no container, so the constructor's SetState can create it before
                // Environment has run.
                if (this._PacDelegates == null)
                {
                    if (this.Tracer.IsEnabled)
                    {
                        this.Tracer.Trace(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.ALWAYS, "Starting Package <Delegates>");
                    }
                    this._PacDelegates = new PacDelegates(this);
                }

                return this._PacDelegates;
            }
        }

        /// <summary>
        /// Get access to the Pac_Dialog package.
        /// </summary>
        public PacDialog Dialog
        {
            get
            {
                // Created lazily with the current container, like the other packages.
                if (this._PacDialog == null)
                {
                    if (this.Tracer.IsEnabled)
                    {
                        this.Tracer.Trace(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.ALWAYS, "Starting Package <Dialog>");
                    }
                    this._PacDialog = new PacDialog(this, this._FDTContainer);
                }

                return this._PacDialog;
            }
        }

        /// <summary>
        /// Get access to the Pac_ActiveX Package.
        /// </summary>
        public PacActiveX ActiveX
        {
            get
            {
                if (this._PacActiveX == null)
                {
                    if (this.Tracer.IsEnabled)
                    {
                        this.Tracer.Trace(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.ALWAYS, "Starting Package <ActiveX>");
                    }
                    this._PacActiveX = new PacActiveX(this, this._FDTContainer);
                }

                return this._PacActiveX;
            }
        }

        /// <summary>
        /// Get access to the Pac_Resource Package.
        /// </summary>
        public PacResource Resource
        {
            get
            {
                // Needs no container and is created on first use.
                if (this._PacResource == null)
                {
                    if (this.Tracer.IsEnabled)
                    {
                        this.Tracer.Trace(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.ALWAYS, "Starting Package <Resource>");
                    }
                    this._PacResource = new PacResource(this);
                }

                return this._PacResource;
            }
        }

        /// <summary>
        /// Get access to the Pac_Comp Package.
        /// </summary>
        public ComponentManager Components
        {
            get
            {
                // The manager receives the comm module and business object current at first
                // access, so first access should come after InitializeComponents. Unlike the other
                // packages, it writes no start trace.
                if (this._PacComponents == null)
                {
                    this._PacComponents = new ComponentManager();
                    this._PacComponents.InitializeComponent(this, _CommModule, _BOModule);
                }

                return this._PacComponents;
            }
        }

        #endregion

        #region Generic-Base virtual methods
        /// <summary>
        /// By default the component manager itself serves as the GUI connector.
        /// </summary>
        protected virtual ICWGUIConnector HandlerICWGuiConnector_GetGuiConnector()
        {
            return Components;
        }

        /// <summary>
        /// Checks the license for the given device. Override this to implement a license check.
        /// </summary>
        /// <param name="DtmDeviceName"></param>
        /// <returns></returns>
        protected virtual bool CheckLicense(string DtmDeviceName)
        {
            // The default accepts every device. When an override returns false, HandleIDtm_Config
            // fails and Config stays in RUNNING.
            return true;
        }

        /// <summary>
        /// Gives the license back. Override this to implement a license release.
        /// </summary>
        protected virtual void UncheckLicense()
        {
        }

        /// <summary>
        /// Informs the frame that an operation is not licensed.
        /// </summary>
        /// <param name="licenseOperation"></param>
        protected virtual void OperationNotLicensed(LICENSE_OPERATION licenseOperation)
        {
            // Maps the operation to a frame error message that names the device. Any other
            // operation value raises nothing.
            switch (licenseOperation)
            {
                case LICENSE_OPERATION.INSTANTIATION:
                    this.Events.OnErrorMessage("You don't have a valid license for instantiation of " + this.DtmDeviceName);
                    break;
                case LICENSE_OPERATION.PRINT:
                    this.Events.OnErrorMessage("You don't have a valid license for printing in " + this.DtmDeviceName);
                    break;
                case LICENSE_OPERATION.SAVE:
                    this.Events.OnErrorMessage("You don't have a valid license for saving data of " + this.DtmDeviceName);
                    break;
                case LICENSE_OPERATION.ONLINE:
                    this.Events.OnErrorMessage("You don't have a valid license for for going online with " + this.DtmDeviceName);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Called when the license server is lost.
        /// </summary>
        public virtual void Handle_OnLicenseServerLost()
        {
        }

        /// <summary>
        /// Called when the license state changes.
        /// </summary>
        /// <param name="bOldState"></param>
        /// <param name="bNewState"></param>
        public virtual void Handle_OnLicenseStateChanged(bool bOldState, bool bNewState)
        {
        }

        /// <summary>
        /// Returns true if the DTM has channels.
        /// </summary>
        /// <returns></returns>
        protected internal virtual bool DTMHasChannels()
        {
            // The base DTM has no channels. SetState casts to CWCommDTM only when an override
            // returns true.
            return false;
        }

        /// <summary>
        /// Wrapper for handling of the HandleIDtm_Envrionment method
        /// </summary>
        protected bool HandleIDtm_Environment(string systemTag, IFdtContainer container)
        {
            // Stores the tag and container and reads the XML schema path from the container. It
            // succeeds only when the tag differs from the empty string and the container is not
            // null.
            this.Tracer.TraceIn();
            if (this.Tracer.IsEnabled)
            {
                this.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.AVERAGED, systemTag);
            }

            bool bRes = false;
            this._SystemTag = systemTag;
            this._FDTContainer = container;

            if (this._FDTContainer != null)
            {
                this._SchemaPath = this._FDTContainer.GetXmlSchemaPath();
            }
            // A null tag is also unequal to the empty string and so passes this test.
            bRes = (this._SystemTag != "" && this._FDTContainer != null);
            this.Tracer.TraceOut();
            return bRes;
        }

        /// <summary>
        /// Handles GetFunctions request. Calculates the functions on first call.
        /// </summary>
        /// <param name="operationState"></param>
        /// <param name="FktInfo"></param>
        /// <returns></returns>
        protected virtual bool HandleIDtm_GetFunctions(string operationState, ref string FktInfo)
        {
            // Builds the function list once, through CalculateFunctions, and afterwards returns
            // the cached XML. A different operationState alone does not rebuild it;
            // RecalculateFunctions does that.
            this.Tracer.TraceIn();
            if (this.Tracer.IsEnabled)
            {
                this.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.AVERAGED, "OperationState: " + operationState);
            }

            this._OperationState = operationState;
            if (this._FunctionInfo == null)
            {
                this._FunctionInfo = new FunctionInfo(this);
                CalculateFunctions(ref this._FunctionInfo);
            }
            FktInfo = this._FunctionInfo.GetFunctionInfo();
            if (this.Tracer.IsEnabled)
            {
                this.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.AVERAGED, FktInfo);
            }
            this.Tracer.TraceOut();

            return true;
        }

        /// <summary>
        /// Handles InitNew request. Reads the device name from the device type.
        /// </summary>
        /// <param name="deviceType"></param>
        /// <returns></returns>
        protected virtual bool HandleIDtm_InitNew(string deviceType)
        {
            this.Tracer.TraceIn();
            if (this.Tracer.IsEnabled)
            {
                this.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.AVERAGED, deviceType);
            }

            bool bRes = false;

            this._DeviceType = deviceType;

            XmlSeeker xmlRes = new XmlSeeker(deviceType);
            // Takes the device name from the name attribute of VersionInformation in the device
            // type document. Without that attribute the result is false, and InitNew leaves the
            // DTM in NEWENABLED.
            XmlNode xmlNode = xmlRes.SelectSingleNode("//x:FDT/fdt:DtmDeviceType/fdt:VersionInformation/@name");
            if (xmlNode != null)
            {
                this._DeviceName = xmlNode.Value;
                bRes = true;
            }

            this.Tracer.TraceOut();
            return bRes;
        }

        /// <summary>
        /// Handles InvokeFunctionRequest. Override this to handle non-GUI functions.
        /// </summary>
        /// <param name="invokeId"></param>
        /// <param name="functionId"></param>
        /// <param name="functionCall"></param>
        /// <returns></returns>
        protected virtual bool HandleIDtm_InvokeFunctionRequest(string invokeId, long functionId, string functionCall)
        {
            // The default rejects every call and, when tracing is on, logs that an override is
            // needed for non-GUI functions.
            bool bRes;

            if (Tracer.IsEnabled)
            {
                Tracer.TraceIn();
                Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.AVERAGED, "InvokeId:" + invokeId + "   FunctionId:" + functionId.ToString() + "   FunctionCall:" + functionCall);
                Tracer.Error(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.ALWAYS, "IDtm_InvokeFunctionRequest not yet supported! You have to override HandleIDtm_InvokeFunctionRequest to handle non-GUI functions!");
            }

            bRes = false;

            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.AVERAGED, "HandleIDtm_InvokeFunctionRequest returns " + bRes.ToString());
            }
            Tracer.TraceOut();
            return bRes;
        }

        /// <summary>
        /// Handles PrepareToDelete request.
        /// </summary>
        /// <returns></returns>
        protected virtual bool HandleIDtm_PrepareToDelete()
        {
            // The default allows deletion, so PrepareToDelete moves CONFIGURED to DESTROYED.
            Tracer.TraceIn();
            bool bRes = true;
            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.AVERAGED, "HandleIDtm_PrepareToDelete returns " + bRes.ToString());
            }
            Tracer.TraceOut();
            return bRes;
        }

        /// <summary>
        /// Handles PrepareToRelease request. Closes all ActiveX controls, signals
        /// the release and gives the license back.
        /// </summary>
        /// <returns></returns>
        protected virtual bool HandleIDtm_PrepareToRelease()
        {
            // Closes the ActiveX controls and schedules the asynchronous PreparedToRelease event.
            // An exception in either is traced; the license is returned and true is returned
            // regardless.
            Tracer.TraceIn();
            bool bRes = true;
            try
            {
                this.ActiveX.CloseAllActiveXControls();
                OnPreparedToRelease();
            }
            catch (Exception e)
            {
                Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            // The license is returned immediately, before the scheduled release work runs.
            UncheckLicense();

            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.AVERAGED, "HandleIDtm_PrepareToRelease returns " + bRes.ToString());
            }
            Tracer.TraceOut();
            return bRes;
        }

        /// <summary>
        /// Handles PrepareToReleaseCommunication request.
        /// </summary>
        /// <returns></returns>
        protected virtual bool HandleIDtm_PrepareToReleaseCommunication()
        {
            // The default accepts. PrepareToReleaseCommunication then sets the release signal and
            // decides how to disconnect.
            Tracer.TraceIn();
            bool bRes = true;
            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.AVERAGED, "HandleIDtm_PrepareToReleaseCommunication returns " + bRes.ToString());
            }
            Tracer.TraceOut();
            return bRes;
        }

        /// <summary>
        /// Handles PrivateDialogEnabled request.
        /// </summary>
        /// <param name="enabled"></param>
        /// <returns></returns>
        protected virtual bool HandleIDtm_PrivateDialogEnabled(bool enabled)
        {
            // Only records the flag. PrivateDialogEnabled restricts the states in which this can
            // be reached.
            Tracer.TraceIn();
            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.AVERAGED, "PrivateDialogEnabled is " + enabled.ToString());
            }
            this._PrivateDialogEnabled = enabled;
            Tracer.TraceOut();
            return true;
        }

        /// <summary>
        /// Gets called when the DTM has to be configured. First it checks the user infos, then the license
        /// and then it calls HandleIDtm_Config.
        /// </summary>
        /// <param name="userInfo"></param>
        /// <returns></returns>
        protected virtual bool HandleIDtm_Config(string userInfo)
        {
            // Parses the FDTUserInformation attributes into a UserInfo and passes the user level
            // to the business object, then lets the license decide the result. Parsing problems
            // are traced and never fail the call.
            bool bRes = false;

            if (this.Tracer.IsEnabled)
            {
                this.Tracer.TraceIn();
                this.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.AVERAGED, userInfo);
            }

            string sName = "";
            // Defaults used when an attribute is missing or parsing stops at an exception.
            USERLEVEL eUserLevel = USERLEVEL.USER_LEVEL_OBSERVER;
            string sLoginLocation = "";
            DateTime loginTime = new DateTime(2000, 1, 1, 0, 0, 0);
            string sProjectName = "";
            bool bAdministrator = false;
            bool bOemService = false;

            try
            {
                XmlSeeker resXML = new XmlSeeker(userInfo);
                XmlNode xmlNode = resXML.SelectSingleNode("//x:FDT/x:FDTUserInformation/@userLevel");

                // Administrator and OEM service flags are read only when a userLevel attribute
                // exists.
                if (xmlNode != null)
                {
                    // Upper-casing makes the match case-insensitive; for example, Operator matches
                    // OPERATOR. Both spellings listed map to maintenance, and an unknown value
                    // keeps OBSERVER.
                    switch (xmlNode.Value.ToUpper())
                    {
                        case "OBSERVER":
                            eUserLevel = USERLEVEL.USER_LEVEL_OBSERVER;
                            break;
                        case "OPERATOR":
                            eUserLevel = USERLEVEL.USER_LEVEL_OPERATOR;
                            break;
                        case "MAINTENANCE":
                        case "MAINTENENCE":
                            eUserLevel = USERLEVEL.USER_LEVEL_MAINTENENCE;
                            break;
                        case "PLANNINGENGINEER":
                            eUserLevel = USERLEVEL.USER_LEVEL_PLANNING_ENGINEER;
                            break;
                    }

                    xmlNode = resXML.SelectSingleNode("//x:FDT/x:FDTUserInformation/@administrator");
                    if (xmlNode != null)
                    {
                        // Only the number 1 sets the flag. A non-numeric value throws, the outer
                        // catch traces it, and every attribute read after it keeps its default.
                        if (Convert.ToUInt32(xmlNode.Value) == 1)
                        {
                            bAdministrator = true;
                        }
                    }

                    xmlNode = resXML.SelectSingleNode("//x:FDT/x:FDTUserInformation/@oemService");
                    if (xmlNode != null)
                    {
                        if (Convert.ToUInt32(xmlNode.Value) == 1)
                        {
                            bOemService = true;
                        }
                    }
                }
                else
                {
                    Tracer.Error(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.ALWAYS, "IDtm_Config UserLevel information not found! -> Setting UserLevel to Observer");
                    eUserLevel = USERLEVEL.USER_LEVEL_OBSERVER;
                }

                xmlNode = resXML.SelectSingleNode("//x:FDT/x:FDTUserInformation/@userName");
                if (xmlNode != null)
                {
                    sName = xmlNode.Value;
                }
                else
                {
                    Tracer.Error(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.ALWAYS, "IDtm_Config UserName information not found!");
                }

                xmlNode = resXML.SelectSingleNode("//x:FDT/x:FDTUserInformation/@loginLocation");
                if (xmlNode != null)
                {
                    sLoginLocation = xmlNode.Value;
                }

                xmlNode = resXML.SelectSingleNode("//x:FDT/x:FDTUserInformation/@loginTime");
                if (xmlNode != null)
                {
                    string sloginTime = xmlNode.Value;
                    // Expects the layout YYYY-MM-DDThh:mm:ss. The year comes from characters 0 to
                    // 3, month 5 to 6, day 8 to 9, hour 11 to 12, minute 14 to 15 and second 17 to
                    // 18; the separators are not checked. A shorter string throws, and projectName
                    // is then not read.
                    loginTime = new DateTime(Convert.ToInt32(sloginTime.Substring(0, 4)), Convert.ToInt32(sloginTime.Substring(5, 2)), Convert.ToInt32(sloginTime.Substring(8, 2)), Convert.ToInt32(sloginTime.Substring(11, 2)), Convert.ToInt32(sloginTime.Substring(14, 2)), Convert.ToInt32(sloginTime.Substring(17, 2)));
                }

                xmlNode = resXML.SelectSingleNode("//x:FDT/x:FDTUserInformation/@projectName");
                if (xmlNode != null)
                {
                    sProjectName = xmlNode.Value;
                }
            }
            catch (Exception e)
            {
                Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            if (Tracer.IsEnabled && Tracer.CheckTraceLevel(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.AVERAGED))
            {
                Tracer.Trace(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.AVERAGED, "Setting UserInfo: ");
                Tracer.Trace(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.AVERAGED, "[Name:" + sName + "]");
                Tracer.Trace(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.AVERAGED, "[Login Location:" + sLoginLocation + "]");
                Tracer.Trace(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.AVERAGED, "[LoginTime:" + loginTime.ToString() + "]");
                Tracer.Trace(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.AVERAGED, "[ProjectName:" + sProjectName + "] ");
                Tracer.Trace(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.AVERAGED, "[Administrator:" + bAdministrator.ToString() + "] ");
                Tracer.Trace(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.AVERAGED, "[OEMService:" + bOemService.ToString() + "] ");
            }

            // UserInfo is rebuilt on every Config. SetParameters and OnParameterChanged check its
            // level. The business object then gets the level, which throws when none is attached;
            // Config's catch absorbs that and returns false.
            this._UserInfo = new UserInfo(sName, eUserLevel, sLoginLocation, loginTime, sProjectName, bAdministrator, bOemService);

            // Set userLevel in businessObject
            this.BOModule.SetUserLevel(eUserLevel);

            // The result is the license check alone. On refusal the frame gets the instantiation
            // message, and Config does not enter CONFIGURED.
            if (!(bRes = CheckLicense(this._DeviceName)))
            {
                OperationNotLicensed(LICENSE_OPERATION.INSTANTIATION);
            }

            Tracer.TraceOut();

            return bRes;
        }

        /// <summary>
        /// Override this method to handle a releasing of the communication. This method 
        /// gets triggered at the IDtm.ReleaseCommunication-method, so the DTM 
        /// has to go back into a state where it can handle a new IDtm.SetCommunication call.
        /// Therfore all objects that are released / disconnected during HandleIDtm_SetCommunication
        /// must be released / disconnected here.
        /// </summary>
        protected virtual bool HandleIDtm_ReleaseCommunication()
        {
            // The base part only clears the FDT communication reference. ReleaseCommunication has
            // already detached the comm module before calling this.
            bool bRes = true;
            Tracer.TraceIn();
            this._FdtCommunication = null;
            if (Tracer.IsEnabled)
            {
                Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.AVERAGED, "HandleIDtm_ReleaseCommunication returns " + bRes.ToString());
            }
            Tracer.TraceOut();
            return bRes;
        }

        /// <summary>
        /// Triggered by SetLanguage. Override this to change language bound stuff.
        /// </summary>
        /// <param name="languageId"></param>
        /// <returns></returns>
        protected virtual bool HandleIDtm_SetLanguage(int languageId)
        {
            // The default accepts every language id. SetLanguage has already stored it and tells
            // the delegates afterwards.
            bool bRes = true;

            Tracer.TraceIn();
            Tracer.TraceOut();

            return bRes;
        }

        /// <summary>
        /// Handles GetParameters request
        /// </summary>
        /// <param name="parameterPath"></param>
        /// <param name="Parameters"></param>
        /// <returns></returns>
        protected virtual bool HandleIDtmParameter_GetParameters(string parameterPath, ref string Parameters)
        {
            // The default returns false, so the callers fall back to
            // ParameterInfo.GetParameterInfo.
            bool bRes = false;

            this.Tracer.TraceIn();

            Tracer.TraceOut();

            return bRes;
        }

        /// <summary>
        /// Handles the SetParameters-event.
        /// </summary>
        /// <param name="parameterPath"></param>
        /// <param name="FdtXmlDocument"></param>
        /// <returns></returns>
        protected virtual bool HandleIDtmParameter_SetParameters(string parameterPath, string FdtXmlDocument)
        {
            // Observers cannot write. For any other level, the device tag from the document, if
            // present, replaces Parameter.Tag, and the business object imports the variables with
            // the configured export mode; its result becomes the return value. UserInfo comes from
            // Config, which precedes every state SetParameters accepts.
            bool bRes = true;

            this.Tracer.TraceIn();

            if (this.UserInfo.UserLevel != USERLEVEL.USER_LEVEL_OBSERVER)
            {
                XmlSeeker xmlData = new XmlSeeker(FdtXmlDocument);
                XmlNode xmlRes = xmlData.SelectSingleNode("//x:FDT/x:DtmDevice/@fdt:tag");
                if (xmlRes != null)
                {
                    if (this.Parameter != null)
                    {
                        this.Parameter.Tag = xmlRes.InnerText;
                    }
                }
                bRes = this.BOModule.ImportVariables(xmlData, this.Configuration.ExportMode);
            }
            else
            {
                if (this.Tracer.IsEnabled)
                {
                    this.Tracer.Error(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "SetParameters: Cannot write parameters if Userlevel is Observer");
                }
                bRes = false;
            }

            this.Tracer.TraceOut();

            return bRes;
        }

        /// <summary>
        /// Handles GetActiveXGuid request.
        /// If the function is available, it is searched in the resource file. If the function
        /// guid is not found there, the dtm guid is returned.
        /// </summary>
        /// <param name="functionCall"></param>
        /// <param name="iFunctionId"></param>
        /// <param name="Guid"></param>
        /// <returns></returns>
        protected virtual bool HandleIDtmActiveXInformation_GetActiveXGuid(string functionCall, int iFunctionId, ref string Guid)
        {
            // Asks the component manager for a container GUID for an available function. When it
            // has none, the configured container GUID is returned instead. For any container GUID
            // other than the fixed default, the configured width and height are written to a
            // per-user key under Software named after the configured ProgId. An unavailable
            // function gives false.
            this.Tracer.TraceIn();
            bool bRes = false;

            if (this.Functions.IsFunctionAvailable(iFunctionId, true))
            {
                bRes = this.Components.GetGUIContainerGuid(iFunctionId, ref Guid);
                if (!bRes)
                {
                    // The fallback still counts as success, so GetActiveXGuid returns this GUID,
                    // not an empty string.
                    Guid = this.Configuration.ContainerGuid;

                    if (Guid != "DCC7F374-2488-4936-898F-515F7077C09F")
                    {
                        RegistryKey sK = Registry.CurrentUser.CreateSubKey("Software\\ZenbeFen\\GuiContainer\\" + this.Configuration.ContainerProgId);
                        sK.SetValue("Width", this.Configuration.ContainerWidth);
                        sK.SetValue("Height", this.Configuration.ContainerHeight);
                        sK.Close();
                    }

                    bRes = true;
                }
            }

            this.Tracer.TraceOut();

            return bRes;
        }

        /// <summary>
        /// Handles GetActiveXProgId-request. If the function is available, it is searched in
        /// the resource-file, otherwise if it is a normal function, the dtm progId is returned.
        /// </summary>
        /// <param name="functionCall"></param>
        /// <param name="iFunctionId"></param>
        /// <param name="ProgId"></param>
        /// <returns></returns>
        protected virtual bool HandleIDtmActiveXInformation_GetActiveXProgId(string functionCall, int iFunctionId, ref string ProgId)
        {
            // Same scheme as the GUID lookup: the component manager's ProgId first, then the
            // configured container ProgId, with the size written for any ProgId other than the
            // fixed default.
            this.Tracer.TraceIn();

            bool bRes = false;

            if (this.Functions.IsFunctionAvailable(iFunctionId, true))
            {
                bRes = this.Components.GetGUIContainerProgId(iFunctionId, ref ProgId);
                if (!bRes)
                {
                    ProgId = this.Configuration.ContainerProgId;
                    // The registry key is named after Configuration.ContainerProgId, the value
                    // just assigned to ProgId.
                    if (ProgId != "CWGUICONTAINER.GUIContainer7")
                    {
                        RegistryKey sK = Registry.CurrentUser.CreateSubKey("Software\\ZenbeFen\\GuiContainer\\" + this.Configuration.ContainerProgId);
                        sK.SetValue("Width", this.Configuration.ContainerWidth);
                        sK.SetValue("Height", this.Configuration.ContainerHeight);
                        sK.Close();
                    }
                    bRes = true;
                }
            }

            this.Tracer.TraceOut();

            return bRes;
        }

        /// <summary>
        /// Handles OnChildParameterChanged-calls.
        /// </summary>
        /// <param name="systemTag"></param>
        /// <returns></returns>
        protected virtual bool HandleIFdtEvents_OnChildParameterChanged(string systemTag)
        {
            // The default ignores child parameter changes and reports success.
            bool bRes = true;

            Tracer.TraceIn();

            Tracer.TraceOut();

            return bRes;
        }

        /// <summary>
        /// Handles OnLockDataSet-calls. This overrides the default behavior, and
        /// locks / unloccks datasets seperately.
        /// </summary>
        /// <param name="systemTag"></param>
        /// <param name="userName"></param>
        /// <returns></returns>
        protected virtual bool HandleIFdtEvents_OnLockDataSet(string systemTag, string userName)
        {
            // Counts a foreign lock reported by the frame and tells the business object, under the
            // same lock that LockDataset uses. systemTag and userName are not examined. For
            // example, two lock notices and one unlock notice leave 1, so the dataset still counts
            // as locked.
            bool bRes = true;

            Tracer.TraceIn();

            lock (this._SyncLocking)
            {
                this._iIsDatasetLocked++;
                this.BOModule.LockDataset();
            }

            Tracer.TraceOut();

            return bRes;
        }

        /// <summary>
        /// Handles OnParameterChanged-calls
        /// </summary>
        /// <param name="systemTag"></param>
        /// <param name="parameter"></param>
        protected virtual void HandleIFdtEvents_OnParameterChanged(string systemTag, string parameter)
        {
            // Same import as HandleIDtmParameter_SetParameters, but without taking the dataset
            // lock and with the import result ignored. Observers only get a trace.
            Tracer.TraceIn();

            if (this.UserInfo.UserLevel != USERLEVEL.USER_LEVEL_OBSERVER)
            {
                XmlSeeker xmlData = new XmlSeeker(parameter);
                XmlNode xmlRes = xmlData.SelectSingleNode("//x:FDT/x:DtmDevice/@fdt:tag");
                if (xmlRes != null)
                {
                    if (this.Parameter != null)
                    {
                        this.Parameter.Tag = xmlRes.InnerText;
                    }
                }
                this.BOModule.ImportVariables(xmlData, this.Configuration.ExportMode);
            }
            else
            {
                if (this.Tracer.IsEnabled)
                {
                    this.Tracer.Error(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "SetParameters: Cannot write parameters if Userlevel is Observer");
                }
            }

            Tracer.TraceOut();
        }

        /// <summary>
        /// Handles OnUnlockDataset-calls. This overrides the default behavior, and
        /// locks / unloccks datasets seperately.
        /// </summary>
        /// <param name="systemTag"></param>
        /// <param name="userName"></param>
        /// <returns></returns>
        protected virtual bool HandleIFdtEvents_OnUnlockDataSet(string systemTag, string userName)
        {
            // The counter is not clamped, so an extra unlock notice takes it below zero, and that
            // many extra lock notices are then needed before IsDatasetLocked turns true.
            bool bRes = true;

            Tracer.TraceIn();

            lock (this._SyncLocking)
            {
                this._iIsDatasetLocked--;
                this.BOModule.UnlockDataset();
            }

            Tracer.TraceOut();

            return bRes;
        }

        /// <summary>
        /// Handles GetDocumentation requests (DTM Help).
        /// </summary>
        /// <param name="strXMLFDTFunctionCall"></param>
        /// <param name="functionId"></param>
        /// <param name="strXMLFDTDocumentation"></param>
        /// <returns></returns>
        protected virtual bool HandleIDtmDocumentation_GetDocumentation(string strXMLFDTFunctionCall, int functionId, ref string strXMLFDTDocumentation)
        {
            // The default provides no documentation, so GetDocumentation returns the empty string.
            bool bRes = false;
            return bRes;
        }

        /// <summary>
        /// Called whenever a getfunctions request comes in.
        /// </summary>
        /// <param name="FuncInfo"></param>
        /// <returns></returns>
        protected virtual bool CalculateFunctions(ref FunctionInfo FuncInfo)
        {
            // By default the component manager fills the function list.
            this.Components.GetFunctions(ref FuncInfo);
            return true;
        }

        /// <summary>
        /// Forces recalculation of functions
        /// </summary>
        public bool RecalculateFunctions(bool bTriggerFrame)
        {
            // Discards and rebuilds the function list whatever the cache holds. With
            // bTriggerFrame, the frame is told through OnFunctionChanged and that result is
            // returned; otherwise the result is true.
            Tracer.TraceIn();
            bool bRes = false;
            if (this._FunctionInfo != null)
            {
                this._FunctionInfo.Release();
                this._FunctionInfo = null;
            }

            this._FunctionInfo = new FunctionInfo(this);
            CalculateFunctions(ref this._FunctionInfo);

            if (bTriggerFrame)
            {
                bRes = this.Events.OnFunctionChanged();
            }
            else
            {
                bRes = true;
            }

            Tracer.TraceOut();
            return bRes;
        }

        /// <summary>
        /// Called if the DTM is sent to shut down.
        /// </summary>
        public void OnPreparedToRelease()
        {
            // Returns at once. AsyncOnPreparedToRelease does the work after being scheduled
            // through ThreadUtil.FireAndForget.
            Tracer.TraceIn();

            ThreadUtil.FireAndForget(new AsyncVoid(AsyncOnPreparedToRelease), null);

            Tracer.TraceOut();
        }

        /// <summary>
        /// Next Gen: Sends PreparedToRelease-Call async
        /// </summary>
        private void AsyncOnPreparedToRelease()
        {
            // Waits 500 ms. Then, only in CONFIGURED, NEWENABLED or DESTROYED, it sends
            // PreparedToRelease to the frame, enters ZOMBIE and releases every component; in any
            // other state it does nothing. Exceptions are traced.
            Tracer.TraceIn();
            Thread.Sleep(500);
            try
            {
                if (this.CurrentState == FDT_STATE.CONFIGURED || this.CurrentState == FDT_STATE.NEWENABLED || this.CurrentState == FDT_STATE.DESTROYED)
                {
                    this.Events.OnPreparedToRelease();
                    // ZOMBIE is set while the delegates and tracer still exist; ReleaseComponents
                    // removes them on the next line.
                    this.SetState(FDT_STATE.ZOMBIE);
                    this.ReleaseComponents();
                }
            }
            catch (Exception e)
            {
                Tracer.Exception(TRACE_MODULE.GENERICBASE, e);
            }
        }

        /// <summary>
        /// Called whenever the communication is released.
        /// </summary>
        internal bool OnPreparedToReleaseCommunication()
        {
            // Acts once per release request. It clears the signal, marks the release as in
            // progress and schedules the frame event. A call without a pending signal does
            // nothing.
            Tracer.TraceIn();

            bool bRes = false;
            if (this._bReleaseCommSignaled)
            {
                this._bReleasingComm = true;
                this._bReleaseCommSignaled = false;

                ThreadUtil.FireAndForget(new AsyncVoid(AsyncOnPreparedToReleaseCommunication), null);
            }

            Tracer.TraceOut();
            return bRes;
        }

        /// <summary>
        /// Next Gen: Sends PreparedToReleaseCommunication-Call async
        /// </summary>
        private void AsyncOnPreparedToReleaseCommunication()
        {
            // Sends the frame event; a failure is traced and swallowed.
            try
            {
                this.Events.OnPreparedToReleaseCommunication();
            }
            catch (Exception e)
            {
                Tracer.Exception(TRACE_MODULE.GENERICBASE, e);
            }
        }

        /// <summary>
        /// Called whenever parameters change
        /// </summary>
        /// <param name="bTriggerFrame">If true, the OnParameterChanged-Event is called.</param>
        /// <returns></returns>
        public bool OnParameterChanged(bool bTriggerFrame)
        {
            // Builds the parameter XML for the FDT path with the same fallbacks as GetParameters,
            // but without a state check. Here only a false handler result triggers the fallback;
            // an empty string with true is passed on as is.
            Tracer.TraceIn();

            bool bRes = false;

            string sParameters = "";
            if (!this.HandleIDtmParameter_GetParameters("FDT", ref sParameters))
            {
                if (this._Parameter != null)
                {
                    sParameters = this._Parameter.GetParameterInfo();
                }
                else
                {
                    sParameters = "<?xml version=\"1.0\" ?><FDT></FDT>";
                }
            }

            if (bTriggerFrame)
            {
                bRes = this.Events.OnParameterChanged(sParameters);
            }
            else
            {
                bRes = true;
            }

            Tracer.TraceOut();

            return bRes;
        }

        #endregion

        #region IDtm-Interface-implementation
        /// <summary>
        /// Returns the functions
        /// </summary>
        /// <param name="operationState"></param>
        /// <returns></returns>
        public string GetFunctions(string operationState)
        {
            // Answers from RUNNING onwards; other states get the empty string.
            Tracer.TraceIn();

            string sRes = "";
            try
            {
                if (this._CurrentState == FDT_STATE.RUNNING || this._CurrentState == FDT_STATE.CONFIGURED || this._CurrentState == FDT_STATE.GOINGOFFLINE
                    || this._CurrentState == FDT_STATE.ONLINE || this._CurrentState == FDT_STATE.ONLINE_VALIDATING
                    || this._CurrentState == FDT_STATE.GOINGONLINE || this._CurrentState == FDT_STATE.COMMUNICATIONSET)
                {
                    // A false or empty handler result is replaced by a minimal Functions document
                    // with no entries.
                    if (!this.HandleIDtm_GetFunctions(operationState, ref sRes) || sRes == "")
                    {
                        sRes = "<?xml version=\"1.0\" ?>" + "<FDT xmlns=\"x-schema:DTMFunctionsSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" xmlns:appId=\"x-schema:FDTApplicationIdSchema.xml\" >" +
                                             "\t\t<Functions label=\"Functions\" fdt:name=\"\" help=\"\"/></FDT>";
                    }
                    if (this.Tracer.IsEnabled)
                    {
                        this.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.FREQUENTLY, "GetFunctions: " + sRes);
                    }
                }
            }
            catch (Exception e)
            {
                this.Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            Tracer.TraceOut();

            return sRes;
        }

        /// <summary>
        /// Sets the language. Triggers HandleIDtm_SetLanguage and afterwards
        /// calls delegates.OnLanguageIdChange.
        /// </summary>
        /// <param name="languageId"></param>
        /// <returns></returns>
        public bool SetLanguage(int languageId)
        {
            // Accepted in RUNNING, CONFIGURED, COMMUNICATIONSET and NEWENABLED only. The id is
            // stored only when it differs, yet the handler and OnLanguageIdChange run either way.
            // A throwing handler leaves the result false, but the delegates are still told.
            Tracer.TraceIn();

            bool bRes = false;

            try
            {
                if (this._CurrentState == FDT_STATE.RUNNING || this._CurrentState == FDT_STATE.CONFIGURED
                    || this._CurrentState == FDT_STATE.COMMUNICATIONSET || this._CurrentState == FDT_STATE.NEWENABLED)
                {
                    if (_LanguageId != languageId)
                    {
                        if (Tracer.IsEnabled)
                        {
                            this.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.AVERAGED, "SetLanguage to " + languageId.ToString());
                        }
                        this._LanguageId = languageId;
                    }
                    else
                    {
                        if (this.Tracer.IsEnabled)
                        {
                            this.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.AVERAGED, "Language is already set to " + languageId.ToString() + " -> no action");
                        }
                    }
                    try
                    {
                        bRes = HandleIDtm_SetLanguage(languageId);
                    }
                    catch (Exception e)
                    {
                        Tracer.Exception(TRACE_MODULE.GENERICBASE, e);
                    }
                    this.Delegates.OnLanguageIdChange(languageId);
                }
            }

            catch (Exception e)
            {
                this.Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            Tracer.TraceOut();
            return bRes;
        }

        /// <summary>
        /// This one switches the DTM to configured state, after calling 
        /// the HandleIDtm_Config-virtual function.
        /// </summary>
        public bool Config(string userInfo)
        {
            // Accepted only in RUNNING. On success, CalculateParameters completes the
            // ParameterInfo created by InitNew or LoadPersistentData. The DTM then enters
            // CONFIGURED, which runs OnConfigured inside SetState because the old state is
            // RUNNING.
            Tracer.TraceIn();

            bool bRes = false;
            try
            {
                if (this._CurrentState == FDT_STATE.RUNNING)
                {
                    bRes = HandleIDtm_Config(userInfo);
                    if (bRes)
                    {
                        CalculateParameters(ref this._Parameter);
                        this.SetState(FDT_STATE.CONFIGURED);
                    }
                }
            }
            catch (Exception e)
            {
                this.Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            Tracer.TraceOut();
            return bRes;
        }

        /// <summary>
        /// Releases the communication. Requires to call HandleIDtm_ReleaseCommunication and
        /// to call SetState(FDT_STATE.CONFIGURED)
        /// </summary>
        public bool ReleaseCommunication()
        {
            // Accepted only in COMMUNICATIONSET, so an online DTM must go offline first. It clears
            // the release signal, detaches the comm module, runs the handler and returns to
            // CONFIGURED on success. _bReleasingComm is cleared even when the handler fails.
            Tracer.TraceIn();

            bool bRes = false;

            try
            {
                if (this._CurrentState == FDT_STATE.COMMUNICATIONSET)
                {
                    _bReleaseCommSignaled = false;

                    if (this._CommModule != null)
                    {
                        // The comm module is detached before the handler runs, so an override sees
                        // it already without communication.
                        this._CommModule.SetCommunication(null);
                    }

                    bRes = HandleIDtm_ReleaseCommunication();
                    if (bRes)
                    {
                        this.SetState(FDT_STATE.CONFIGURED);
                    }
                    this._bReleasingComm = false;
                }
            }
            catch (Exception e)
            {
                this.Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            Tracer.TraceOut();
            return bRes;
        }

        /// <summary>
        /// Prepare to delete, requires you to call HandleIDtm_PrepareToDelete and to
        /// call SetState(DESTROYED)
        /// </summary>
        public bool PrepareToDelete()
        {
            // Accepted only in CONFIGURED; a successful handler moves the DTM to DESTROYED.
            Tracer.TraceIn();

            bool bRes = false;

            try
            {
                if (this._CurrentState == FDT_STATE.CONFIGURED)
                {

                    // Finally calling the virtual method
                    bRes = HandleIDtm_PrepareToDelete();
                    if (bRes)
                    {
                        this.SetState(FDT_STATE.DESTROYED);
                    }
                }
            }
            catch (Exception e)
            {
                this.Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            Tracer.TraceOut();

            return bRes;
        }

        /// <summary>
        /// InitNew, calls HandleIDtm_InitNew, initializes a new dataset in the
        /// business-object and switches the DTM into RUNNING.
        /// </summary>
        public bool InitNew(string deviceType)
        {
            // Accepted only in NEWENABLED. A readable device name moves the DTM to RUNNING. When a
            // business object exists, a fresh ParameterInfo and dataset are created first. A
            // dataset failure is shown to the frame but still ends in RUNNING.
            Tracer.TraceIn();

            bool bRes = false;

            try
            {
                if (this._CurrentState == FDT_STATE.NEWENABLED)
                {
                    bRes = HandleIDtm_InitNew(deviceType);

                    if (bRes)
                    {
                        if (this.BOModule != null)
                        {
                            try
                            {
                                this._Parameter = new ParameterInfo(this);
                                // TRANSIENT marks data not yet saved. It later makes UnlockDataset
                                // and PrepareToRelease send a save request.
                                this.Parameter.SetStorageState = STORAGE_STATE.TRANSIENT;
                                this.Parameter.SetDataSetState = DATASET_STATE.DEFAULT;
                                this.BOModule.InitializeDataSet(this._DeviceName);
                            }
                            catch (Exception e)
                            {
                                this.Tracer.Exception(TRACE_MODULE.FDT, e);
                                this.Events.OnErrorMessage("Error while initializing dataset: \n" + e.Message);
                            }
                        }
                        this.SetState(FDT_STATE.RUNNING);
                    }
                }
            }
            catch (Exception e)
            {
                this.Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            Tracer.TraceOut();

            return bRes;
        }

        /// <summary>
        /// Prepares the DTM to get released. This calls HandleIDtm_PrepareToRelease.
        /// If there´s no disconnect-neccesity from the communication, this METHOD
        /// provokes also the call of SetState for RELEASED.
        /// </summary>
        public bool PrepareToRelease()
        {
            // Accepted in NEWENABLED, CONFIGURED and DESTROYED. Transient data triggers a save
            // request first; its failure is traced and does not block the release. The handler
            // then closes the ActiveX controls and schedules the asynchronous release.
            Tracer.TraceIn();

            bool bRes = false;

            try
            {
                if (this._CurrentState == FDT_STATE.NEWENABLED || this._CurrentState == FDT_STATE.CONFIGURED || this._CurrentState == FDT_STATE.DESTROYED)
                {
                    if (!this._bReleaseCalled)
                    {
                        // Set before any work, so a second call returns false even if this one
                        // failed.
                        this._bReleaseCalled = true;

                        if (this.FdtContainer != null)
                        {
                            try
                            {
                                if (this._Parameter != null && this._Parameter.StorageState == STORAGE_STATE.TRANSIENT)
                                {
                                    if (this.Tracer.IsEnabled)
                                    {
                                        this.Tracer.Trace(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.ALWAYS, "Sending SaveRequest");
                                    }
                                    this.FdtContainer.SaveRequest(this.SystemTag);
                                }
                            }
                            catch (Exception e)
                            {
                                this.Tracer.Exception(TRACE_MODULE.GENERICBASE, "SaveRequest failed", e);
                            }
                        }

                        // Finally calling the virtual method
                        bRes = HandleIDtm_PrepareToRelease();
                    }
                }
            }
            catch (Exception e)
            {
                this.Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            Tracer.TraceOut();

            return bRes;
        }

        /// <summary>
        /// Calls the HandleIDtm_Environment-Method and switches the DTM state into 
        /// NEWENABLED or RUNNING, depending on the preceeding state.
        /// </summary>
        public bool Environment(string systemTag, IFdtContainer container)
        {
            // Accepted only in NEWCREATED or EXISTINGCREATED. The persisted path (EXISTINGCREATED,
            // set by LoadPersistentData) goes straight to RUNNING. The new path (NEWCREATED, set
            // by the parameterless InitNew) goes to NEWENABLED and waits for InitNew with a device
            // type.
            Tracer.TraceIn();

            bool bRes = false;

            try
            {
                if (this._CurrentState == FDT_STATE.NEWCREATED || this._CurrentState == FDT_STATE.EXISTINGCREATED)
                {
                    bRes = HandleIDtm_Environment(systemTag, container);
                    if (bRes)
                    {
                        if (this._CurrentState == FDT_STATE.EXISTINGCREATED)
                        {
                            SetState(FDT_STATE.RUNNING);
                        }
                        else
                        {
                            SetState(FDT_STATE.NEWENABLED);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                this.Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            Tracer.TraceOut();
            return bRes;
        }

        /// <summary>
        /// This one gets called, when the FDT frame starts to shut down the
        /// communication. From this point on the communication isn´t needed 
        /// any longer.
        /// </summary>
        public bool PrepareToReleaseCommunication()
        {
            // Accepted in COMMUNICATIONSET and the online states. From ONLINE or ONLINE_VALIDATING
            // with DirectConnect, it starts the disconnect and returns that result. From
            // COMMUNICATIONSET, it sends the event at once. In GOINGONLINE or GOINGOFFLINE,
            // SetState acts on the signal later. Example: ONLINE, then DisconnectRequest,
            // GOINGOFFLINE and COMMUNICATIONSET, where SetState calls
            // OnPreparedToReleaseCommunication.
            Tracer.TraceIn();

            bool bRes = false;

            try
            {
                if (this._CurrentState == FDT_STATE.GOINGOFFLINE || this._CurrentState == FDT_STATE.ONLINE || this._CurrentState == FDT_STATE.ONLINE_VALIDATING || this._CurrentState == FDT_STATE.GOINGONLINE || this._CurrentState == FDT_STATE.COMMUNICATIONSET)
                {
                    if (bRes = HandleIDtm_PrepareToReleaseCommunication())
                    {
                        this._bReleaseCommSignaled = true;
                        if (this._CurrentState == FDT_STATE.ONLINE || this._CurrentState == FDT_STATE.ONLINE_VALIDATING)
                        {
                            // Without DirectConnect, an online DTM is not disconnected here. The
                            // signal stays set until the DTM passes from GOINGOFFLINE to
                            // COMMUNICATIONSET.
                            if (this.CommModule.Configuration.DirectConnect)
                            {
                                bRes = this._CommModule.DisconnectRequest();
                            }
                        }
                        else if (this._CurrentState == FDT_STATE.COMMUNICATIONSET)
                        {
                            OnPreparedToReleaseCommunication();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                this.Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            Tracer.TraceOut();

            return bRes;
        }

        /// <summary>
        /// Sets the private dialog-mode enabled or disabled
        /// </summary>
        /// <param name="enabled"></param>
        /// <returns></returns>
        public bool PrivateDialogEnabled(bool enabled)
        {
            Tracer.TraceIn();

            bool bRes = false;

            try
            {
                if (this._CurrentState == FDT_STATE.CONFIGURED || this._CurrentState == FDT_STATE.GOINGOFFLINE
                    || this._CurrentState == FDT_STATE.ONLINE || this._CurrentState == FDT_STATE.ONLINE_VALIDATING
                    || this._CurrentState == FDT_STATE.GOINGONLINE || this._CurrentState == FDT_STATE.COMMUNICATIONSET)
                {
                    bRes = HandleIDtm_PrivateDialogEnabled(enabled);
                }
            }
            catch (Exception e)
            {
                this.Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            Tracer.TraceOut();

            return bRes;
        }

        /// <summary>
        /// Passes in the communication-reference and switches the DTM into COMMUNICATIONSET
        /// </summary>
        public bool SetCommunication(IFdtCommunication communication)
        {
            // Accepted only in CONFIGURED, and only when the license, if any, allows online use.
            // After the handler accepts, the comm module receives the reference and the state
            // becomes COMMUNICATIONSET. A connect starts immediately when DirectConnect is set or
            // an online dialog is already open. Without a comm module, the call fails and the
            // state stays CONFIGURED.
            Tracer.TraceIn();

            bool bRes = false;

            try
            {
                if (this._CurrentState == FDT_STATE.CONFIGURED)
                {
                    if (this._uLicense == null || this._uLicense.OnlineAllowed)
                    {
                        bRes = HandleIDtm_SetCommunication(communication);
                        if (bRes)
                        {
                            if (this.CommModule != null)
                            {
                                this.CommModule.SetCommunication(communication);
                                // The state is set before ConnectRequest, so the transitions the
                                // comm module reports start from COMMUNICATIONSET.
                                this.SetState(FDT_STATE.COMMUNICATIONSET);

                                if (this.CommModule.Configuration.DirectConnect || this.ActiveX.IsOnlineDialogOpened)
                                {
                                    this._CommModule.ConnectRequest();
                                }
                            }
                            else
                            {
                                bRes = false;
                            }
                        }
                    }
                    else
                    {
                        this.Tracer.Error(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.ALWAYS, "Online operation is not licensed");
                        OperationNotLicensed(LICENSE_OPERATION.ONLINE);
                    }
                }
            }
            catch (Exception e)
            {
                this.Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            Tracer.TraceOut();

            return bRes;
        }

        /// <summary>
        /// Called whenever function has to be invoked (usually non-GUI)
        /// </summary>
        public bool InvokeFunctionRequest(string invokeId, string functionCall)
        {
            // Reads the functionId attribute (-1 when absent) and passes it to the handler. A
            // non-numeric id throws, is traced and gives false.
            Tracer.TraceIn();

            bool bRes = false;

            try
            {
                if (this._CurrentState == FDT_STATE.CONFIGURED || this._CurrentState == FDT_STATE.GOINGOFFLINE
                    || this._CurrentState == FDT_STATE.ONLINE || this._CurrentState == FDT_STATE.ONLINE_VALIDATING
                    || this._CurrentState == FDT_STATE.GOINGONLINE || this._CurrentState == FDT_STATE.COMMUNICATIONSET)
                {
                    int iFunctionId = -1;
                    XmlSeeker xmlData = new XmlSeeker(functionCall);
                    XmlNode xmlFunction = xmlData.SelectSingleNode("//x:FDT/x:FDTFunctionCall/@func:functionId");
                    if (xmlFunction != null)
                    {
                        iFunctionId = Convert.ToInt32(xmlFunction.Value);
                    }

                    bRes = HandleIDtm_InvokeFunctionRequest(invokeId, iFunctionId, functionCall);
                }
            }
            catch (Exception e)
            {
                this.Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            Tracer.TraceOut();
            return bRes;
        }

        /// <summary>
        /// Sets parameters and locks / unlocks dataset before / after call
        /// </summary>
        /// <param name="parameterPath"></param>
        /// <param name="FdtXmlDocument"></param>
        /// <returns></returns>
        public bool SetParameters(string parameterPath, string FdtXmlDocument)
        {
            // Wraps the handler in LockDataset and UnlockDataset. When the lock fails, the handler
            // is skipped, but UnlockDataset still runs and, with no own lock held, only traces and
            // returns false. A successful last unlock can send a save request and a
            // parameter-changed event.
            Tracer.TraceIn();
            bool bRes = false;

            try
            {
                if (this._CurrentState == FDT_STATE.CONFIGURED || this._CurrentState == FDT_STATE.GOINGOFFLINE
                    || this._CurrentState == FDT_STATE.ONLINE || this._CurrentState == FDT_STATE.ONLINE_VALIDATING
                    || this._CurrentState == FDT_STATE.GOINGONLINE || this._CurrentState == FDT_STATE.COMMUNICATIONSET)
                {
                    if (this.LockDataset())
                    {
                        try
                        {
                            bRes = HandleIDtmParameter_SetParameters(parameterPath, FdtXmlDocument);
                        }
                        catch (Exception e)
                        {
                            Tracer.Exception(TRACE_MODULE.FDT, e);
                        }
                    }
                    // Runs whether or not the lock succeeded or the handler threw, so a successful
                    // lock is always released again.
                    this.UnlockDataset();
                }

            }
            catch (Exception e)
            {
                this.Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            Tracer.TraceOut();

            return bRes;
        }

        /// <summary>
        /// Returns the DTM´s parameters
        /// </summary>
        public string GetParameters(string parameterPath)
        {
            // Returns the empty string in states before CONFIGURED. A false or empty handler
            // result falls back to ParameterInfo, or to an empty FDT document when none exists
            // yet.
            Tracer.TraceIn();

            string sRes = "";

            try
            {
                if (this._CurrentState == FDT_STATE.CONFIGURED || this._CurrentState == FDT_STATE.GOINGOFFLINE
                    || this._CurrentState == FDT_STATE.ONLINE || this._CurrentState == FDT_STATE.ONLINE_VALIDATING
                    || this._CurrentState == FDT_STATE.GOINGONLINE || this._CurrentState == FDT_STATE.COMMUNICATIONSET)
                {
                    if (!this.HandleIDtmParameter_GetParameters(parameterPath, ref sRes) || sRes == "")
                    {
                        if (this._Parameter != null)
                        {
                            sRes = this._Parameter.GetParameterInfo();
                        }
                        else
                        {
                            sRes = "<?xml version=\"1.0\" ?><FDT></FDT>";
                        }
                    }
                }
            }
            catch (Exception e)
            {
                this.Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            Tracer.TraceOut();
            return sRes;
        }

        /// <summary>
        /// Returns the DTM´s informations by calling HandleIDtmInformation_GetInformation
        /// and GetInformationInfo
        /// </summary>
        public string GetInformation()
        {
            // Accepted from NEWENABLED onwards. The information object is filled once; while it
            // stays uninitialized, the handler is retried on every call and an empty FDT document
            // is returned.
            Tracer.TraceIn();

            string sRes = "";

            try
            {
                if (this._CurrentState == FDT_STATE.NEWENABLED || this._CurrentState == FDT_STATE.RUNNING
                    || this._CurrentState == FDT_STATE.CONFIGURED || this._CurrentState == FDT_STATE.GOINGOFFLINE
                    || this._CurrentState == FDT_STATE.ONLINE || this._CurrentState == FDT_STATE.ONLINE_VALIDATING
                    || this._CurrentState == FDT_STATE.GOINGONLINE || this._CurrentState == FDT_STATE.COMMUNICATIONSET)
                {

                    if (_DtmInformation == null)
                    {
                        _DtmInformation = new InformationInfo();
                    }

                    // Once the object reports IsInitialized, the handler is not called again and
                    // later changes need a new InformationInfo.
                    if (!_DtmInformation.IsInitialized)
                    {
                        try
                        {
                            HandleIDtmInformation_GetInformation(ref _DtmInformation);
                        }
                        catch (Exception e)
                        {
                            Tracer.Exception(TRACE_MODULE.GENERICBASE, "Call to HandleIDtmInformation_GetInformation threw exception", e);
                        }
                    }

                    try
                    {
                        if (this._DtmInformation.IsInitialized)
                        {
                            sRes = this._DtmInformation.GetInformationInfo();
                        }
                        else
                        {
                            sRes = "<?xml version=\"1.0\" ?><FDT></FDT>";
                        }
                    }
                    catch (Exception e)
                    {
                        Tracer.Exception(TRACE_MODULE.GENERICBASE, "Creating Information document failed", e);
                    }
                }
            }
            catch (Exception e)
            {
                this.Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            Tracer.TraceOut();

            return sRes;
        }

        /// <summary>
        /// Returns the activeX progId by calling HandleIDtmActiveXInformation_GetActiveXProgId
        /// </summary>
        public string GetActiveXProgId(string functionCall)
        {
            // Parses functionId as InvokeFunctionRequest does. A false handler result becomes the
            // empty string, which is also the answer in states before NEWENABLED.
            Tracer.TraceIn();

            string sRes = "";

            try
            {
                if (this._CurrentState == FDT_STATE.NEWENABLED || this._CurrentState == FDT_STATE.RUNNING
                    || this._CurrentState == FDT_STATE.CONFIGURED || this._CurrentState == FDT_STATE.GOINGOFFLINE
                    || this._CurrentState == FDT_STATE.ONLINE || this._CurrentState == FDT_STATE.ONLINE_VALIDATING
                    || this._CurrentState == FDT_STATE.GOINGONLINE || this._CurrentState == FDT_STATE.COMMUNICATIONSET)
                {
                    int iFunctionId = -1;
                    XmlSeeker xmlData = new XmlSeeker(functionCall);
                    XmlNode xmlFunction = xmlData.SelectSingleNode("//x:FDT/x:FDTFunctionCall/@func:functionId");
                    if (xmlFunction != null)
                    {
                        iFunctionId = Convert.ToInt32(xmlFunction.Value);
                    }

                    if (!HandleIDtmActiveXInformation_GetActiveXProgId(functionCall, iFunctionId, ref sRes))
                    {
                        sRes = "";
                    }

                    if (Tracer.IsEnabled)
                    {
                        Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "GetActiveXProgId for FunctionId " + iFunctionId.ToString() + ": " + sRes);
                    }
                }
            }
            catch (Exception e)
            {
                this.Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            Tracer.TraceOut();

            return sRes;
        }

        /// <summary>
        /// Returns the activeX guid by calling HandleIDtmActineX_GetActiveXGuid
        /// </summary>
        public string GetActiveXGuid(string functionCall)
        {
            // Same flow as GetActiveXProgId, but through the GUID handler.
            Tracer.TraceIn();

            string sRes = "";

            try
            {
                if (this._CurrentState == FDT_STATE.NEWENABLED || this._CurrentState == FDT_STATE.RUNNING
                    || this._CurrentState == FDT_STATE.CONFIGURED || this._CurrentState == FDT_STATE.GOINGOFFLINE
                    || this._CurrentState == FDT_STATE.ONLINE || this._CurrentState == FDT_STATE.ONLINE_VALIDATING
                    || this._CurrentState == FDT_STATE.GOINGONLINE || this._CurrentState == FDT_STATE.COMMUNICATIONSET)
                {
                    int iFunctionId = -1;
                    XmlSeeker xmlData = new XmlSeeker(functionCall);
                    XmlNode xmlFunction = xmlData.SelectSingleNode("//x:FDT/x:FDTFunctionCall/@func:functionId");
                    if (xmlFunction != null)
                    {
                        iFunctionId = Convert.ToInt32(xmlFunction.Value);
                    }

                    if (!HandleIDtmActiveXInformation_GetActiveXGuid(functionCall, iFunctionId, ref sRes))
                    {
                        sRes = "";
                    }

                    if (Tracer.IsEnabled)
                    {
                        Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "GetActiveXGuid: " + sRes);
                    }
                }
            }
            catch (Exception e)
            {
                this.Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            Tracer.TraceOut();

            return sRes;
        }

        /// <summary>
        /// Handles OnLockDataSet-calls.
        /// </summary>
        public void OnLockDataSet(string systemTag, string userName)
        {
            // Frame notice accepted from RUNNING onwards. The handler's result is dropped because
            // this method returns nothing.
            Tracer.TraceIn();

            try
            {
                if (this._CurrentState == FDT_STATE.RUNNING || this._CurrentState == FDT_STATE.CONFIGURED || this._CurrentState == FDT_STATE.GOINGOFFLINE
                    || this._CurrentState == FDT_STATE.ONLINE || this._CurrentState == FDT_STATE.ONLINE_VALIDATING
                    || this._CurrentState == FDT_STATE.GOINGONLINE || this._CurrentState == FDT_STATE.COMMUNICATIONSET)
                {
                    HandleIFdtEvents_OnLockDataSet(systemTag, userName);
                }
            }
            catch (Exception e)
            {
                this.Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            Tracer.TraceOut();
        }

        /// <summary>
        /// Handles OnParameterChanged-calls.
        /// </summary>
        public void OnParameterChanged(string systemTag, string parameter)
        {
            // Frame notice accepted from RUNNING onwards. The handler imports the sent parameters
            // unless the user is an observer.
            Tracer.TraceIn();

            try
            {
                if (this._CurrentState == FDT_STATE.RUNNING || this._CurrentState == FDT_STATE.CONFIGURED || this._CurrentState == FDT_STATE.GOINGOFFLINE
                    || this._CurrentState == FDT_STATE.ONLINE || this._CurrentState == FDT_STATE.ONLINE_VALIDATING
                    || this._CurrentState == FDT_STATE.GOINGONLINE || this._CurrentState == FDT_STATE.COMMUNICATIONSET)
                {
                    HandleIFdtEvents_OnParameterChanged(systemTag, parameter);
                }
            }
            catch (Exception e)
            {
                this.Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            Tracer.TraceOut();
        }

        /// <summary>
        /// Handles OnUnlockDataSet-calls.
        /// </summary>
        public bool OnUnlockDataSet(string systemTag, string userName)
        {
            // Accepted from RUNNING onwards, like the lock notice, so matching lock and unlock
            // notices keep the counter balanced.
            Tracer.TraceIn();

            bool bRes = false;

            try
            {
                if (this._CurrentState == FDT_STATE.RUNNING || this._CurrentState == FDT_STATE.CONFIGURED || this._CurrentState == FDT_STATE.GOINGOFFLINE
                    || this._CurrentState == FDT_STATE.ONLINE || this._CurrentState == FDT_STATE.ONLINE_VALIDATING
                    || this._CurrentState == FDT_STATE.GOINGONLINE || this._CurrentState == FDT_STATE.COMMUNICATIONSET)
                {
                    bRes = HandleIFdtEvents_OnUnlockDataSet(systemTag, userName);
                }
            }
            catch (Exception e)
            {
                this.Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            Tracer.TraceOut();

            return bRes;
        }

        /// <summary>
        /// Handles OnChildParameterChanged-calls.
        /// </summary>
        public void OnChildParameterChanged(string systemTag)
        {
            // Frame notice accepted from RUNNING onwards and passed to the overridable handler.
            Tracer.TraceIn();

            try
            {
                if (this._CurrentState == FDT_STATE.RUNNING || this._CurrentState == FDT_STATE.CONFIGURED || this._CurrentState == FDT_STATE.GOINGOFFLINE
                    || this._CurrentState == FDT_STATE.ONLINE || this._CurrentState == FDT_STATE.ONLINE_VALIDATING
                    || this._CurrentState == FDT_STATE.GOINGONLINE || this._CurrentState == FDT_STATE.COMMUNICATIONSET)
                {
                    HandleIFdtEvents_OnChildParameterChanged(systemTag);
                }
            }
            catch (Exception e)
            {
                this.Tracer.Exception(TRACE_MODULE.FDT, e);
            }

            Tracer.TraceOut();
        }

        /// <summary>
        /// Returns the documentation
        /// </summary>
        public string GetDocumentation(string strXMLFDTFunctionCall)
        {
            // Has no state check. With print permission, it parses functionId and asks the
            // handler, and a false result gives the empty string. Without it, the frame gets an
            // error message and the result is a document whose title says printing is not
            // licensed.
            Tracer.TraceIn();
            string sRes = "";

            try
            {
                // Check the license
                if (this._uLicense == null || this._uLicense.PrintAllowed)
                {
                    int iFunctionId = -1;
                    XmlSeeker xmlData = new XmlSeeker(strXMLFDTFunctionCall);
                    XmlNode xmlFunction = xmlData.SelectSingleNode("//x:FDT/x:FDTFunctionCall/@func:functionId");
                    if (xmlFunction != null)
                    {
                        iFunctionId = Convert.ToInt32(xmlFunction.Value);
                    }

                    if (!HandleIDtmDocumentation_GetDocumentation(strXMLFDTFunctionCall, iFunctionId, ref sRes))
                    {
                        sRes = "";
                    }
                }
                else
                {
                    this.Tracer.Error(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.ALWAYS, "Print operation is not licensed");
                    OperationNotLicensed(LICENSE_OPERATION.PRINT);
                    // The business object's offline dataset fills the body of this document.
                    sRes = CreateDocumentation("You don't have a valid license for printing", "", DATASET.OFFLINE);
                }
            }
            catch (Exception e)
            {
                this.Tracer.Exception(TRACE_MODULE.FDT, e);
                sRes = "";
            }

            Tracer.TraceOut();

            return sRes;
        }

        /// <summary>
        /// Returns the GUI connector of the DTM
        /// </summary>
        /// <returns>returns an object which implements ICWGUIConnector</returns>
        public ICWGUIConnector GetGuiConnector()
        {
            // Returns whatever the overridable handler supplies; by default the component manager.
            return HandlerICWGuiConnector_GetGuiConnector();
        }
        #endregion

        #region Channel methods
        /// <summary>
        /// Get all children names
        /// </summary>
        /// <param name="strChannelNames"></param>
        internal virtual void GetChannelNames(ref string[] strChannelNames)
        {
        }

        /// <summary>
        /// Get / Create child by name
        /// </summary>
        public virtual CWChannel Channel(string strChannelName)
        {
            // The base DTM has no channels and returns null for every name.
            return null;
        }
        #endregion

        #region misc
        /// <summary>
        /// Creates a help-document (documentation).
        /// </summary>
        /// <param name="strTitle"></param>
        /// <param name="strModule"></param>
        /// <param name="dataSet"></param>
        /// <returns></returns>
        protected virtual string CreateDocumentation(string strTitle, string strModule, DATASET dataSet)
        {
            // Build data
            string sRes = "<?xml version=\"1.0\"?>" +
                "<FDT xmlns=\"x-schema:DTMDocumentationSchema.xml\" " +
                "xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" " +
                "xmlns:dtmi=\"x-schema:DTMInformationSchema.xml\" " +
                "title=\"" + BaseFunctions.XmlEscapeString(strTitle) + "\">";
            // The root element with the escaped title is built above. VersionInformation gets the
            // device name and, once parameters exist, vendor, version, date as yyyy-MM-dd and
            // description, each XML-escaped.
            sRes += "<fdt:VersionInformation name=\"" + BaseFunctions.XmlEscapeString(DtmDeviceName) + "\" ";
            if (_Parameter != null)
            {
                sRes += "vendor=\"" + BaseFunctions.XmlEscapeString(_Parameter.Vendor) + "\" ";
                sRes += "version=\"" + BaseFunctions.XmlEscapeString(_Parameter.Version) + "\" ";
                sRes += "date=\"" + BaseFunctions.XmlEscapeString(_Parameter.Date.ToString("yyyy-MM-dd")) + "\" ";
                sRes += "descriptor=\"" + BaseFunctions.XmlEscapeString(_Parameter.Description) + "\" ";
            }
            sRes += "/>";
            sRes += "<DocumentVariables fdt:name=\"" + BaseFunctions.XmlEscapeString(strTitle) + "\">";
            // The business object supplies the variable entries for strModule and dataSet inside
            // DocumentVariables.
            sRes += this.BOModule.CreateDocumentation(strModule, dataSet);
            sRes += "</DocumentVariables>";
            sRes += "</FDT>";

            return sRes;
        }

        /// <summary>
        /// Auxillary method for ResX-Resource-loading
        /// </summary>
        internal void ReadResources(ResXResourceReader resxml, ref System.Collections.Hashtable dict)
        {
            // Copies every ResX entry into dict. Hashtable.Add throws on a key already present, so
            // dict should start empty.
            foreach (DictionaryEntry d in resxml)
            {
                dict.Add(d.Key, d.Value);
            }
        }

        #endregion

        #region IPersistStreamInit
        /// <summary>
        /// Reports the class id from the GuidAttribute on the runtime, derived type. A type without
        /// that attribute makes the cast yield null, and the Value access throws.
        /// </summary>
        public void GetClassID(out Guid pClassID)
        {
            Tracer.TraceIn();

            // Get GuidAttribute-Value
            Attribute attr = Attribute.GetCustomAttribute(this.GetType(), typeof(System.Runtime.InteropServices.GuidAttribute));
            pClassID = new Guid(((System.Runtime.InteropServices.GuidAttribute)attr).Value);

            Tracer.TraceOut();
        }

        /// <summary>
        /// Returns 0 in every case, which under the IPersistStreamInit convention (S_OK) reports
        /// unsaved changes.
        /// </summary>
        public int IsDirty()
        {
            Tracer.TraceIn();

            int hRes = 0;

            Tracer.TraceOut();

            return hRes;
        }


        /// <summary>
        /// Reads the whole stream in one call, sized by Stat, under the persistence lock, and hands
        /// the bytes to LoadPersistentData. A load failure is traced and not rethrown, and the
        /// state stays where it was if the failure comes before the final SetState.
        /// </summary>
        public void Load([In] UCOMIStream pstm)
        {
            Tracer.TraceIn();

            int cntBytes;
            byte[] byteArray;
            IntPtr ptrRead;

            System.Runtime.InteropServices.STATSTG outVal;

            lock (this._SyncPersistency)
            {

                ptrRead = new IntPtr(0);
                pstm.Stat(out outVal, 1);

                // cbSize is 64-bit; the cast to int limits the blob to int.MaxValue bytes.
                cntBytes = (int)outVal.cbSize;
                if (Tracer.IsEnabled)
                {
                    Tracer.Trace(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.ALWAYS, "Persistent data length: " + cntBytes.ToString());
                }

                byteArray = new byte[cntBytes];
                // A zero pointer for the bytes-read output means the count is not requested.
                pstm.Read(byteArray, cntBytes, ptrRead);

                try
                {
                    LoadPersistentData(byteArray);
                }
                catch (Exception e)
                {
                    Tracer.Exception(TRACE_MODULE.GENERICBASE, e);
                }
            }
            Tracer.TraceOut();
        }

        /// <summary>
        /// Serializes unless GetSizeMax already did, writes _PersistBuffer to the stream and frees
        /// it. Example: GetSizeMax then Save serializes once and writes exactly the length
        /// GetSizeMax reported; Save alone serializes itself. It also marks storage PERSISTENT and
        /// clears the business object's changed flag, so a later unlock sends no save request.
        /// </summary>
        public virtual void Save([In] UCOMIStream pstm, [In, MarshalAs(UnmanagedType.Bool)] bool fClearDirty)
        {
            Tracer.TraceIn();

            IntPtr written;

            lock (this._SyncPersistency)
            {
                written = new IntPtr(0);

                if (!this._bPersistRead)
                {
                    try
                    {
                        SavePersistentData();
                    }
                    catch (Exception e)
                    {
                        Tracer.Exception(TRACE_MODULE.GENERICBASE, e);
                        // Rethrown so the failure reaches the COM caller, and nothing is written
                        // to the stream.
                        throw;
                    }
                }

                this._bPersistRead = false;

                // Saved data is no longer TRANSIENT, which stops UnlockDataset and
                // PrepareToRelease from sending further save requests.
                this.Parameter.SetStorageState = STORAGE_STATE.PERSISTENT;
                this.BOModule.DatasetChanged = false;
                if (Tracer.IsEnabled)
                {
                    Tracer.Trace(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.ALWAYS, "[IPersistStream::Save] LENGTH: " + this._PersistBuffer.GetLength(0).ToString());
                }
                pstm.Write(this._PersistBuffer, this._PersistBuffer.GetLength(0), written);

                // release persist buffer!!
                this._PersistBuffer = null;
            }

            Tracer.TraceOut();
        }

        /// <summary>
        /// Serializes now and reports the exact blob length. The flag lets the following Save write
        /// these bytes without serializing again.
        /// </summary>
        public void GetSizeMax(out long pcbSize)
        {
            Tracer.TraceIn();

            lock (this._SyncPersistency)
            {
                try
                {
                    _bPersistRead = SavePersistentData();
                }
                catch (Exception e)
                {
                    Tracer.Exception(TRACE_MODULE.GENERICBASE, e);
                    throw;
                }

                pcbSize = this._PersistBuffer.Length;
            }

            Tracer.TraceOut();
        }

        /// <summary>
        /// IPersistStreamInit entry for a new, unpersisted instance. NEWCREATED makes Environment
        /// continue to NEWENABLED.
        /// </summary>
        public void InitNew()
        {
            Tracer.TraceIn();
            SetState(FDT_STATE.NEWCREATED);
            Tracer.TraceOut();
        }

        /// <summary>
        /// Reads the persistent data and reinitializes the Dataset object.
        /// </summary>
        internal void LoadPersistentData(byte[] ByteArray)
        {
            // Rebuilds the DTM from a ResX blob. The device name comes first because
            // Handle_LoadPersistentData initializes the dataset with it. Then come a fresh
            // ParameterInfo, the business-object data, the bus address, the tag and the dataset
            // state, ending in EXISTINGCREATED, so Environment goes straight to RUNNING.
            Tracer.TraceIn();
            System.Resources.ResXResourceReader xmlRes;
            System.IO.MemoryStream reader = new System.IO.MemoryStream(ByteArray, false);

            xmlRes = new System.Resources.ResXResourceReader(reader);

            System.Collections.Hashtable dict = new System.Collections.Hashtable();

            ReadResources(xmlRes, ref dict);
            // A missing entry gives the empty string, as for a DTM saved before InitNew.
            _DeviceName = (string)this.GetEntry(dict, CINTERNALPERSISTPREFIX + "DtmDeviceName", "");

            _Parameter = new ParameterInfo(this);

            // Load parameters
            Handle_LoadPersistentData(dict);

            // The stored object is assigned as read, with the empty string as the default.
            // CommModule must already be attached at this point.
            CommModule.BusAddress = GetEntry(dict, CINTERNALPERSISTPREFIX + "BusAddress", "");

            xmlRes.Close();
            reader.Close();

            this.Parameter.Tag = System.Convert.ToString(this.GetEntry(dict, CINTERNALPERSISTPREFIX + "Tag", ""));
            // A missing DataSetState defaults to INVALID_MODIFIED. A stored byte matching none of
            // the four cases becomes VALID_MODIFIED.
            switch (Convert.ToByte(this.GetEntry(dict, CINTERNALPERSISTPREFIX + "DataSetState", (byte)DATASET_STATE.INVALID_MODIFIED)))
            {
                case (byte)DATASET_STATE.DEFAULT:
                    this.Parameter.SetDataSetState = DATASET_STATE.DEFAULT;
                    break;
                case (byte)DATASET_STATE.INVALID_MODIFIED:
                    this.Parameter.SetDataSetState = DATASET_STATE.INVALID_MODIFIED;
                    break;
                case (byte)DATASET_STATE.VALID_MODIFIED:
                    this.Parameter.SetDataSetState = DATASET_STATE.VALID_MODIFIED;
                    break;
                case (byte)DATASET_STATE.ALL_DATA_LOADED:
                    this.Parameter.SetDataSetState = DATASET_STATE.ALL_DATA_LOADED;
                    break;
                default:
                    this.Parameter.SetDataSetState = DATASET_STATE.VALID_MODIFIED;
                    break;
            }
            // Loaded data counts as saved, so no save request is sent until something sets
            // TRANSIENT again.
            this.Parameter.SetStorageState = STORAGE_STATE.PERSISTENT;

            SetState(FDT_STATE.EXISTINGCREATED);
            Tracer.TraceOut();
        }

        /// <summary>
        /// Writes the device name, the bus address and, when ParameterInfo exists, the tag and
        /// dataset state into an in-memory ResX document. If the license allows saving,
        /// business-object data and the Handle_SavePersistentData hook are added. The bytes are
        /// stored in _PersistBuffer. Without save permission the blob holds only the base entries,
        /// the frame gets an error, and the method still returns true.
        /// </summary>
        private bool SavePersistentData()
        {
            this.Tracer.TraceIn();
            bool bRes = false;

            lock (this._SyncPersistency)
            {
                if (this.Tracer.IsEnabled)
                {
                    this.Tracer.Trace(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.ALWAYS, "Collecting persistent data...");
                }
                System.Resources.ResXResourceWriter xmlres;
                System.IO.MemoryStream writer = new System.IO.MemoryStream();

                // Resource-separated sections are defined here.
                xmlres = new System.Resources.ResXResourceWriter(writer);
                xmlres.AddResource(CINTERNALPERSISTPREFIX + "DtmDeviceName", _DeviceName);
                xmlres.AddResource(CINTERNALPERSISTPREFIX + "BusAddress", CommModule.BusAddress);

                if (this._Parameter != null)
                {
                    xmlres.AddResource(CINTERNALPERSISTPREFIX + "Tag", this.Parameter.Tag);
                    // Stored as a byte so LoadPersistentData can read it back with Convert.ToByte
                    // and match it against the byte values of the enum.
                    xmlres.AddResource(CINTERNALPERSISTPREFIX + "DataSetState", (byte)this.Parameter.DataSetState);
                }

                // A null license means saving is allowed.
                if (this._uLicense == null || this._uLicense.SaveAllowed)
                {
                    this.BOModule.SavePersistentData(xmlres);
                    Handle_SavePersistentData(xmlres);
                }
                else
                {
                    this.Tracer.Error(TRACE_MODULE.GENERICBASE, TRACE_LEVEL.ALWAYS, "Save operation not licensed");
                    OperationNotLicensed(LICENSE_OPERATION.SAVE);
                }
                // The writer emits the ResX XML when closed, so it is closed before ToArray.
                // MemoryStream.ToArray still works on a closed stream.
                xmlres.Close();
                writer.Close();

                _PersistBuffer = writer.ToArray();

                bRes = true;
            }

            if (this.Tracer != null)
            {
                this.Tracer.TraceOut();
            }

            return bRes;
        }

        /// <summary>
        /// Returns dict[key] when the key is present, else defval. A key stored with a null value
        /// returns null, not defval.
        /// </summary>
        internal object GetEntry(System.Collections.Hashtable dict, string key, object defval)
        {
            if (dict.Contains(key))
            {
                return dict[key];
            }

            return defval;
        }

        /// <summary>
        /// By default a fresh dataset is initialized for the device name, then the persisted values
        /// are laid over it. An initialization failure is shown to the frame, but loading
        /// continues. An override that does not call the base skips both steps.
        /// </summary>
        protected internal virtual void Handle_LoadPersistentData(System.Collections.Hashtable dict)
        {
            // Override this to handle your own persistent data
            if (this.BOModule != null)
            {
                try
                {
                    this.BOModule.InitializeDataSet(this._DeviceName);
                }
                catch (Exception e)
                {
                    this.Events.OnErrorMessage("Error while initializing dataset: \n" + e.Message);
                }
                this.BOModule.LoadPersistentData(dict);
            }
        }

        /// <summary>
        /// Runs after the business object's data and only when saving is licensed. Entries added
        /// here should use names outside the internal prefix to avoid clashing with the base keys.
        /// </summary>
        protected internal virtual void Handle_SavePersistentData(ResXResourceWriter xmlres)
        {
            // Override this to add your own persistent data
        }

        #endregion

        #region IPersistPropertyBag

        /// <summary>
        /// Reads the single PersistentData property as a byte array and loads it as the stream path
        /// does. Unlike that path, exceptions are not caught here.
        /// </summary>
        void UCOMIPersistPropertyBag.Load(UCOMIPropertyBag pPropBag, UCOMIErrorLog pErrorLog)
        {
            if (this.Tracer != null)
            {
                this.Tracer.TraceIn();
            }

            object objRead;
            lock (this._SyncPersistency)
            {
                pPropBag.Read("PersistentData", out objRead, null);
                LoadPersistentData((byte[])objRead);
            }

            if (this.Tracer != null)
            {
                this.Tracer.TraceOut();
            }
        }

        /// <summary>
        /// Serializes afresh on every call, whatever _bPersistRead says, and stores the bytes under
        /// PersistentData, the name the Load side reads.
        /// </summary>
        void UCOMIPersistPropertyBag.Save(UCOMIPropertyBag pPropBag, bool fClearDirty, bool fSaveAllProperties)
        {
            if (this.Tracer != null)
            {
                this.Tracer.TraceIn();
            }
            object data;

            lock (this._SyncPersistency)
            {
                try
                {
                    SavePersistentData();
                    this.Parameter.SetStorageState = STORAGE_STATE.PERSISTENT;
                    this.BOModule.DatasetChanged = false;
                }
                catch (Exception e)
                {
                    this.Tracer.Exception(TRACE_MODULE.GENERICBASE, e);
                    throw;
                }

                // The property bag receives the array itself; the field is then cleared so the
                // next save builds a new buffer.
                data = this._PersistBuffer;
                pPropBag.Write("PersistentData", ref data);

                // release persist buffer!!
                this._PersistBuffer = null;
            }

            if (this.Tracer != null)
            {
                this.Tracer.TraceOut();
            }


        }
        #endregion
    }
}
