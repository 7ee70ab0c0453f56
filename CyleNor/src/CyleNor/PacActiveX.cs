using System;
using System.IO;
using System.Collections;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using CWBaseDefinitions;
using CWBASEINTERFACESLib;
using Jigfdt.Fdt100;

namespace CyleNor
{
    /// <summary>
    /// This Class is the Process Automation Connect ActiveX Management.
    /// </summary>
    public class PacActiveX
    {
        #region "Classes"
        /// <summary>
        /// Data kept for one opened control. The instance id identifies it until the container
        /// reports an invoke id.
        /// </summary>
        public class ActiveXData
        {
            string _strInvokeId;
            int _iFunctionId;
            string _strInstanceId;
            STATUS _OnlineStatus;
            DATASET _DataSet;
            ICWGUIInformer _GUIContainer;

            /// <summary>
            /// Invoke id of the control
            /// </summary>
            public string InvokeId
            {
                get { return _strInvokeId; }
                set { _strInvokeId = value; }
            }
            /// <summary>
            /// Function id of the control
            /// </summary>
            public int FunctionId
            {
                get { return _iFunctionId; }
                set { _iFunctionId = value; }
            }
            /// <summary>
            /// Instance id - used until the control is initialized
            /// </summary>
            public string InstanceId
            {
                get { return _strInstanceId; }
                set { _strInstanceId = value; }
            }
            /// <summary>
            /// Get online status
            /// </summary>
            public STATUS OnlineStatus
            {
                get { return _OnlineStatus; }
            }
            /// <summary>
            /// Get DataSet
            /// </summary>
            public DATASET DataSet
            {
                get { return _DataSet; }
            }
            /// <summary>
            /// Get/Set GUI Container
            /// </summary>
            public ICWGUIInformer GUIContainer
            {
                get { return _GUIContainer; }
                set { _GUIContainer = value; }
            }

            /// <summary>
            /// Constructor
            /// </summary>
            public ActiveXData(string strInvokeId, string strInstanceId, int iFunctionId,
                STATUS enOnlineStatus, DATASET enDataSet)
            {
                _strInvokeId = strInvokeId;
                _strInstanceId = strInstanceId;
                _iFunctionId = iFunctionId;
                _OnlineStatus = enOnlineStatus;
                _DataSet = enDataSet;
            }
        }
        #endregion

        #region "Private Properties"

        private IFdtActiveX _FdtActiveX;

        CWBaseDTM _DTMModule;
        Hashtable _WaitingRequests;
        Hashtable _OpenActiveXControls;
        Hashtable _FunctionCounter;
        DelegateActiveXChange _ActiveXInformation;

        private bool _bStateChangeInitialized = false;
        private int _iCommunicationTurn = 0;
        private byte _colLockBgRed;
        private byte _colLockBgGreen;
        private byte _colLockBgBlue;
        private string _strLockImagePath = "";
        private bool _bLockImageTransparent;

        private int _iOpenOnlineDialogs = 0;
        #endregion

        #region "Internal Methods"

		/// <summary>
		/// Open and close requests work only when the container also implements IFdtActiveX;
		/// otherwise they return false.
		/// </summary>
		internal PacActiveX(CWBaseDTM DTMModule, IFdtContainer pContainer)
		{
            if(pContainer is IFdtActiveX)
            {
                _FdtActiveX = (IFdtActiveX)pContainer;
            }
			_DTMModule = DTMModule;
			
            
            _WaitingRequests		= new Hashtable();
			_OpenActiveXControls	= new Hashtable();
            _FunctionCounter		= new Hashtable();
            _ActiveXInformation     = null;

            // Setup Default Color
            Color color = SystemColors.AppWorkspace;
            _colLockBgRed = color.R;
            _colLockBgGreen = color.G;
            _colLockBgBlue = color.B;

            // Try to get Bitmap wich is located in dtms Data patch
            if(File.Exists(DTMModule.DtmDataPath + "\\OnlineDialog.bmp"))
            {
                _strLockImagePath = DTMModule.DtmDataPath + "\\OnlineDialog.bmp";
            }
		}

        /// <summary>
        /// Release PacActiveX
        /// </summary>
        internal void Release()
        {
            // Unsubscribes from state changes first, while the module reference still exists,
            // because the unsubscribe goes through the module.
            TurnOffStateChange();
            _FdtActiveX = null;
            _DTMModule = null;
            _WaitingRequests.Clear();
            _WaitingRequests = null;
            _OpenActiveXControls.Clear();
            _OpenActiveXControls = null;
            _FunctionCounter.Clear();
            _FunctionCounter = null;
            _ActiveXInformation = null;
        }

        /// <summary>
        /// Opens the control. Depending on the control, the OpenActiveXControlRequest
        /// could be asynchronous. Control notifies back the final result
        /// </summary>
        /// <param name="functionId">FunctionId of the dialog/function being requested</param>
        /// <param name="strInstanceId">InstanceId will  be assigned by FdtContainer (or DTM) according to the unicity rule to the opened ActiveX control; used until the control is initialized</param>
        /// <returns>True if successful, else False</returns>
        public bool OpenActiveXRequest(int functionId, ref string strInstanceId)
        {
            return OpenActiveXRequest(_DTMModule.SystemTag, functionId, ref strInstanceId);

        }

        /// <summary>
        /// Opens the control. Depending on the control, the OpenActiveXControlRequest
        /// could be asynchronous. Control notifies back the final result
        /// </summary>
        /// <param name="systemtag">SystemTag of device</param>
        /// <param name="functionId">FunctionId of the dialog/function being requested</param>
        /// <param name="strInstanceId">InstanceId will  be assigned by FdtContainer (or DTM) according to the unicity rule to the opened ActiveX control; used until the control is initialized</param>
        /// <returns>True if successful, else False</returns>
        public bool OpenActiveXRequest(string systemtag, int functionId, ref string strInstanceId)
        {
            if (_FdtActiveX != null)
            {
                bool retVal = false;
                try
                {
                    string charFunctionId = "<?xml version=\"1.0\"?>" +
                        "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\"" +
                        " xmlns:func=\"x-schema:DTMFunctionsSchema.xml\"" +
                        " xmlns:appId=\"x-schema:FDTApplicationIdSchema.xml\" >" +
                        "<FDTFunctionCall func:functionId=\"" + functionId.ToString() + "\">" +
                        "</FDTFunctionCall>" +
                        "</FDT>";

                    //Save Instanceid for requests
                    strInstanceId = System.Guid.NewGuid().ToString();

                    // Get Invoke ID
                    FunctionInfo.FunctionEntry funcEntry = null;
                    STATUS status = STATUS.ENABLED;
                    DATASET dataset = DATASET.OFFLINE;

                    if ((funcEntry = _DTMModule.Functions.GetFunctionEntry(functionId)) != null)
                    {
                        status = funcEntry.Status;
                        dataset = funcEntry.DataSet;
                    }

                    // The request is registered before the container call, so a start notification
                    // that arrives during the call can find it.
                    _WaitingRequests.Add(strInstanceId,
                        new ActiveXData("", strInstanceId, functionId, status, dataset));

                    retVal = _FdtActiveX.OpenActiveXControlRequest(systemtag, charFunctionId);

                    // A refused open leaves no waiting entry behind.
                    if (!retVal)
                    {
                        _WaitingRequests.Remove(strInstanceId);
                    }
                }
                catch (Exception ex)
                {
                    _DTMModule.Tracer.Exception(TRACE_MODULE.GENERICBASE, ex);
                }

                return retVal;
            }

            return false;
        }

        /// <summary>
        /// Closes an opened ActiveX control. Depending on the
        /// ActiveX control, the Close could be asynchronous. Control notifies back the
        /// final result. Using "CloseActiveXControl" thru "OnActiveXStopped" method
        /// container has to track the state of the ActiveX control.
        /// </summary>
        /// <param name="strInstanceOrInvokeId">InvokeID or InstanceID of control</param>
        /// <returns>True if successful, else False</returns>
        public bool CloseActiveXRequest(string strInstanceOrInvokeId)
        {
            if (_FdtActiveX != null)
            {
                bool retVal = false;
                string strInvokeId = "";
                try
                {
                    //Check invokeid
                    lock (this)
                    {
                        // The argument may be either an invoke id or an instance id; the
                        // open-control table is keyed by invoke id.
                        if (_OpenActiveXControls.Contains(strInstanceOrInvokeId))
                        {
                            strInvokeId = strInstanceOrInvokeId;
                        }
                        else
                        {
                            // Find InvokeId for InstanceId
                            foreach (DictionaryEntry dent in _OpenActiveXControls)
                            {
                                ActiveXData actData = (ActiveXData)dent.Value;
                                if (actData.InstanceId == strInstanceOrInvokeId)
                                {
                                    strInvokeId = actData.InvokeId;
                                    break;
                                }
                            }
                        }
                    }

                    // If no match was found, an empty invoke id is passed to the container.
                    retVal = _FdtActiveX.CloseActiveXControlRequest(strInvokeId);
                }
                catch (Exception ex)
                {
                    _DTMModule.Tracer.Exception(TRACE_MODULE.GENERICBASE, ex);
                }

                return retVal;
            }

            return false;
        }

        /// <summary>
        /// Close all active x controls
        /// </summary>
        internal void CloseAllActiveXControls()
        {
            if (_OpenActiveXControls != null &&
                _OpenActiveXControls.Count > 0 )
            {
                ActiveXData clientData;
                lock (this)
                {
                    // Close all open controls
                    foreach (DictionaryEntry de in new Hashtable(_OpenActiveXControls))
                    {
                        clientData = (ActiveXData)de.Value;
                        // Each close request briefly takes this same lock again, which a monitor
                        // allows on the same thread.
                        CloseActiveXRequest(clientData.InvokeId);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the number of currently opened ActiveX controls
        /// </summary>
        /// <returns></returns>
        internal int NumberOfOpenControls()
        {
            int iReturnValue=0;

            if(_OpenActiveXControls!=null)
            {
                iReturnValue=_OpenActiveXControls.Count;
            }
            
            System.Diagnostics.Debug.WriteLine( iReturnValue.ToString() );
            
            return iReturnValue;
        }
		#endregion
        #region "Public Methods"

        /// <summary>
        /// "Other object can be notified by FdtContainer via
        /// OnActiveXStarted / OnActiveXStopped on any state of a ActiveX control
        /// controlled by FdtContainer. It is mandatory for the FdtContainer to notify
        /// OnActiveXStarted event, each time it opens an ActiveX control other than
        /// the 'unique' session control, as soon as the control actually opened. This
        /// information is used in some cases by control engine to check the state of
        /// the control for activation or editing. On each closing state of FdtActiveX,
        /// OnActiveXStopped must be called to notify all other object that the
        /// corresponding control has been closed. Actually an ActiveX control must
        /// remain in live state as long as the notification OnActiveXStopped is not
        /// performed. In case of Container crash, all opened ActiveX controls state
        /// change become undefined and control engine can rise unexpected errors."
        /// </summary>

        /// <summary>
        /// "OnActiveXStarted is called by FdtContainer to acknowledgement ActiveX control start. The (FDT 1.2) prototype has been changed to enable tracking of open ActiveX controls. "
        /// </summary>
        /// <param name="invokeId">InvokeId for required ActiveX control. Used for reference to the control.</param>
        /// <param name="functionId">FunctionId for required ActiveX control. </param>
        /// <returns></returns>
        public void ActiveXStarted(string invokeId,int functionId)
        {
            //Identify function call
            ActiveXData functionCall = null;

            //Check if instanceid was preset (openrequest)
            //OPTIONAL - FdtContainer is not allowed to call "ActiveXStarted" function without a previous OpenActiveXControlRequest call.
            if (_WaitingRequests.Count > 0)
            {
                // Every waiting request with this function id gets the invoke id, and the last
                // match found is the one used.
                foreach (DictionaryEntry dent in _WaitingRequests)
                {
                    ActiveXData actData = (ActiveXData)dent.Value;
                    if (actData.FunctionId == functionId)
                    {
                        functionCall = actData;
                        functionCall.InvokeId = invokeId;
                    }
                }
            }

            if (functionCall == null)
            {
                // Get Online-Status 
                FunctionInfo.FunctionEntry funcEntry = null;
                STATUS status = STATUS.ENABLED;
                DATASET dataset = DATASET.OFFLINE;

                if ((funcEntry = _DTMModule.Functions.GetFunctionEntry(functionId)) != null)
                {
                    status = funcEntry.Status;
                    dataset = funcEntry.DataSet;
                }

                // A start with no earlier open request is still tracked, with an empty instance
                // id.
                functionCall = new ActiveXData(invokeId,"",functionId,status,dataset);
            }
            else
            {
                // Remove Entry from waitinglist
                _WaitingRequests.Remove(functionCall.InstanceId);
            }

            // Update our counter
            if (functionCall != null && (functionCall.DataSet == DATASET.OFFLINE))
            {
                _iOpenOnlineDialogs++;
            }


            lock (this)
            {
                // Hashtable.Add throws if this invoke id is already open.
                _OpenActiveXControls.Add(functionCall.InvokeId, functionCall);
            }
            
            // The first open control locks the dataset. ActiveXStopped unlocks it when the last
            // control closes.
            if (_OpenActiveXControls.Count == 1)
            {
                _DTMModule.LockDataset();
            }

            // Counts open controls per function id, and the count is passed to the listeners.
            if (_FunctionCounter.Contains(functionId))
            {
                _FunctionCounter[functionId] = (int)_FunctionCounter[functionId] + 1;
            }
            else
            {
                _FunctionCounter.Add(functionId, 1);
            }

            if (_ActiveXInformation != null)
            {
                _ActiveXInformation(true, functionId, invokeId, (int)_FunctionCounter[functionId]);
            }
        }

        /// <summary>
		/// "OnActiveXStopped is called by FdtContainer to
		///notify that an ActiveX control has been stopped."
		/// </summary>
		/// <param name="invokeId">InvokeId for open ActiveX control. Used for reference to the control.</param>
		/// <returns></returns>
        public void ActiveXStopped(string invokeId)
        {
            
            int iFunctionId = 0;
            bool bFireStoppedEvent = false;

            lock (this)
            {
                if (_OpenActiveXControls.Contains(invokeId))
                {
                    ActiveXData functionCall = (ActiveXData)_OpenActiveXControls[invokeId];
                    
                    _OpenActiveXControls.Remove(invokeId);

                    // Update our counter for open online dialogs - also important for quit FDT cases
                    // will only work on CloseOnlineDialog request too
                    if (functionCall != null && (functionCall.DataSet == DATASET.OFFLINE))
                    {
                        _iOpenOnlineDialogs--;
                    }

                    iFunctionId = functionCall.FunctionId;
                    if (_OpenActiveXControls.Count == 0)
                    {
                        // The unlock runs asynchronously, so the stop notification is not held up
                        // while the lock is held.
                        ThreadUtil.FireAndForget(new AsyncBool(_DTMModule.UnlockDataset), null);
                        // State-change events are dropped once no control is open; SetGUIContainer
                        // subscribes again.
                        TurnOffStateChange();
                    }

                    if (_FunctionCounter.Contains(iFunctionId))
                    {
                        _FunctionCounter[iFunctionId] = (int)_FunctionCounter[iFunctionId] - 1;
                    }
                    else
                    {
                        _DTMModule.Events.OnErrorMessage("FunctionId missed");
                    }

                    bFireStoppedEvent = true;
                }
                else
                {
                    _DTMModule.Events.OnErrorMessage("InvokeId missed");
                }
            }

            // Output message to OutPutWindow
            if (bFireStoppedEvent)
            {
                // Listeners are called outside the lock, and any exception they throw is traced
                // and not passed on.
                if (_ActiveXInformation != null)
                {
                    try
                    {
                        _ActiveXInformation(false, iFunctionId, invokeId,
                            (int)_FunctionCounter[iFunctionId]);
                    }
                    catch (Exception ex)
                    {
                        _DTMModule.Tracer.Exception(TRACE_MODULE.GENERICBASE, ex);
                    }
                }
            }
        }

		/// <summary>
        /// Set GUI Container for a ActiveX control after having created the control
        /// you will be able to update your GUI via the given callback object: ICWGUIInformer
		/// </summary>
		/// <param name="invokeId">InvokeId for required ActiveX control. Used for reference to the control.</param>
        /// <param name="pGUIContainer">ICWGUIInformer callback container</param>
		/// <returns></returns>
        internal void SetGUIContainer(string invokeId, ICWGUIInformer pGUIContainer)
        {

            // Subscribes to state changes before this GUI gets its first state, so later changes
            // also reach it.
            TurnOnStateChange();
            ActiveXData functionCall;
            FunctionInfo.FunctionEntry funcEntry = null;
            lock (this)
            {
                // The invoke id must already be open; otherwise the cast gives null and the next
                // line throws.
                functionCall = (ActiveXData)_OpenActiveXControls[invokeId];
                functionCall.GUIContainer = pGUIContainer;

                // Update State
                pGUIContainer.OnStateChanged((int)_DTMModule.CurrentState);

                // Update Color and Bitmap
                pGUIContainer.SetCustomLock(_colLockBgRed, _colLockBgGreen, _colLockBgBlue,
                    _strLockImagePath, _bLockImageTransparent);

                // Update Status-Bar
                if ((funcEntry = _DTMModule.Functions.GetFunctionEntry(functionCall.FunctionId)) != null)
                {
                    if (funcEntry.DataSet == DATASET.OFFLINE)
                    {
                        // Status part 2 shows where the data comes from, the database for offline
                        // functions and the device otherwise.
                        pGUIContainer.SetStatusPart(2, 1033, "Database");
                    }
                    else
                    {
                        pGUIContainer.SetStatusPart(2, 1035, "Device");
                    }
                }

                pGUIContainer.SetStatusPart(5, 1008, "");

                // A function marked for online use only starts out locked while the DTM is not
                // online.
                if (_DTMModule.CurrentState != FDT_STATE.ONLINE &&
                   functionCall.OnlineStatus == STATUS.ENABLED_ONLINE )
                {
                    functionCall.GUIContainer.SetLock(true);
                }
            }
        }

        /// <summary>
        /// Add a new callback to the activex control informer
        /// </summary>
        /// <param name="newCallback">The callback delegate to be added</param>
        public void AddDelegate(DelegateActiveXChange newCallback)
        {
            _ActiveXInformation += newCallback;
        }

        /// <summary>
        /// Remove a callback from the activex informer
        /// </summary>
        /// <param name="newCallback">The callback delegate to be removed</param>
        public void RemoveDelegate(DelegateActiveXChange newCallback)
        {
            _ActiveXInformation -= newCallback;
        }

        /// <summary>
        /// Turn the OnStateChange on
        /// </summary>
        private void TurnOnStateChange()
        {
            if(!_bStateChangeInitialized)
            {
                _DTMModule.Delegates.DelegateStateChanged += new DelegateStateChanged(OnStateChange);
                _bStateChangeInitialized = true;
            }
        }
        /// <summary>
        /// Turn OnStateChange off
        /// </summary>
        private void TurnOffStateChange()
        {
            if(_bStateChangeInitialized)
            {
                _DTMModule.Delegates.DelegateStateChanged -= new DelegateStateChanged(OnStateChange);
                _bStateChangeInitialized = false;
            }
        }
        /// <summary>
        /// Trigger Communication Icon
        /// </summary>
        internal void TriggerCommunicationIcon()
        {
            // Cycles 1, 2, 3, 0, so four calls in a row step the icon through all four images.
            if((++_iCommunicationTurn) == 4)
            {
                _iCommunicationTurn =0;
            }
            int cId;
            switch(_iCommunicationTurn)
            {
                case 1:
                    cId=1012; // Divider 1
                    break;
                case 2:
                    cId=1013; // Divider 2
                    break;
                case 3:
                    cId=1014; // Divider 3
                    break;
                default:
                    cId=1011; // Divider 0
                    break;
            }
            // Set to all connected guis
            lock(this)
            {
                foreach(DictionaryEntry de in _OpenActiveXControls)
                {
                    ActiveXData functionCall = (ActiveXData)de.Value;
                    if(functionCall.GUIContainer!=null)
                    {
                        functionCall.GUIContainer.SetStatusPart(1,cId,"");
                    }
                }
            }
        }

        /// <summary>
        /// Set lock GUI colors
        /// </summary>
        /// <param name="colRed"></param>
        /// <param name="colGreen"></param>
        /// <param name="colBlue"></param>
        public void SetLockBGColor(byte colRed, byte colGreen, byte colBlue)
        {
            _colLockBgRed = colRed;
            _colLockBgGreen = colGreen;
            _colLockBgBlue = colBlue;
        }

        /// <summary>
        /// SetLockBitmap
        /// </summary>
        /// <param name="strFilePath"></param>
        /// <param name="bTransparent"></param>
        public void SetLockBitmap(string strFilePath, bool bTransparent)
        {
            _strLockImagePath = strFilePath;
            _bLockImageTransparent = bTransparent;
        }

        
        /// <summary>
        /// IsOnlineDialogOpened
        /// </summary>
        /// <returns></returns>
        public bool IsOnlineDialogOpened
        {
            get { return _iOpenOnlineDialogs > 0; }
        }
        #endregion "Public Methods"
        #region "Private Methods"
        /// <summary>
        /// On State Change
        /// </summary>
        /// <param name="oldState"></param>
        /// <param name="newState"></param>
        private void OnStateChange(FDT_STATE oldState, FDT_STATE newState)
        {
                        // Set to all connected guis
            lock(this)
            {
                foreach(DictionaryEntry de in _OpenActiveXControls)
                {
                    ActiveXData functionCall = (ActiveXData)de.Value;
                    if(functionCall.GUIContainer!=null)
                    {
                        functionCall.GUIContainer.OnStateChanged((int)newState);

                        if(newState == FDT_STATE.ONLINE)
                        {
                            //DIALOGS can be opened online in an opened offline DIALOG, 
                            //DIALOG should set available in lock( in Lock Event)
                            if(functionCall.OnlineStatus==STATUS.ENABLED_ONLINE || 
                                functionCall.OnlineStatus==STATUS.ENABLED )
                            {	
                                functionCall.GUIContainer.SetLock(false);
                            }
                            else
                            {	
                                functionCall.GUIContainer.SetLock(true);
                            }
                        }
                        else if( oldState == FDT_STATE.ONLINE )
                        {				
                            if(functionCall.OnlineStatus==STATUS.ENABLED_OFFLINE || 
                                functionCall.OnlineStatus==STATUS.ENABLED )
                            {		
                                functionCall.GUIContainer.SetLock(false);
                            }
                            else
                            {	
                                functionCall.GUIContainer.SetLock(true);
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
