using System;
using System.Collections;
using System.Reflection;
using System.Xml;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using CWBaseDefinitions;


namespace CyleNor
{
    /// <summary>
    /// Base class for internal data explorer component of whole device DTM.<br/>
    /// It provides methods to handle internal data.
    /// </summary>
    [ComVisible(false)]
    public abstract class CWBaseBusinessObject
    {
        /// <summary>
        /// All module references and the tracer stay null until InitializeComponents runs, so
        /// derived constructors must not use them.
        /// </summary>
        public CWBaseBusinessObject ()
        {
        }

        #region private variables
        
        /// <summary>
        /// Set only by InitializeComponents and cleared by ReleaseComponents.
        /// </summary>
        private CWBaseComm m_CommModule;
        private CWBaseDTM m_DTMModule;
        /// <summary>
        /// Shared with the DTM that calls InitializeComponents. It is null outside the initialized
        /// lifetime.
        /// </summary>
        private CWTracer    _Tracer;    //handle tracing 
        /// <summary>
        /// Starts false. Only code in this assembly can change it, because the property below is
        /// internal.
        /// </summary>
        bool _bDatasetChanged = false; 

        #endregion
        #region properties
        /// <summary>
        /// Get communication module from derived instance
        /// </summary>
        protected CWBaseComm CommModule
        {
          // Null before InitializeComponents and after ReleaseComponents. Derived code should only
          // use it between OnInitialized and OnRelease.
          get{ return m_CommModule;}
        }

        /// <summary>
        /// Get dtm module from derived instance
        /// </summary>
        protected CWBaseDTM DTMModule
        {
          // Null outside the initialized lifetime, the same as CommModule.
          get{ return m_DTMModule;}  
        }

        /// <summary>
        /// Handles <see cref="CWTracer"/> that enables logging functions.
        /// </summary>
        public CWTracer Tracer
        {
            // Null before initialization and after release. A trace call at those times would
            // throw NullReferenceException.
            get { return _Tracer; }
        }
        /// <summary>
        /// Flag that indicates whether the device data set have been changed.<br/>
        /// Instance is responsibility for setting this flag.
        /// </summary>
        internal bool DatasetChanged
        {
            // Internal, so derived classes in other assemblies can neither read nor set this flag
            // directly.
            get { return _bDatasetChanged; }
            set { _bDatasetChanged = value; }
        }

        /// <summary>
        /// Path where DTM data are located
        /// </summary>
        public string DtmDataPath
        {
           // Returns an empty string, not null, when no DTM module is attached. Callers cannot
           // tell that case from a DTM that reports an empty path.
           get 
           {
              if(m_DTMModule != null)
                  return m_DTMModule.DtmDataPath;
              else
                  return "";
           } 
        }

        #endregion

        #region Abstract Public Methods

        /// <summary>
        /// <b>Required:</b> Export device instance variables to XML doc<br/>
        /// </summary>
        /// <param name="xmlDocument">Target XML doc</param>
        /// <param name="rootNode">Target root element</param>
        /// <param name="exportMode">Offline or online export</param>
        /// <returns></returns>
        public abstract bool ExportVariables (XmlDocument xmlDocument, XmlNode rootNode, CWBaseDefinitions.EXPORT exportMode);

        /// <summary>
        /// <b>Required:</b> Import device instance variable values from XML doc<br/>
        /// </summary>
        /// <param name="xmlSeeker">Pointer to device XML structure</param>
        /// <param name="exportMode">Info if offline or online export</param>
        /// <returns>True if import was succeeded</returns>
        public abstract bool ImportVariables (XmlSeeker xmlSeeker, CWBaseDefinitions.EXPORT exportMode);
        
        /// <summary>
        /// Method for doing documentation.<br/>
        /// <b>Example:</b>
        /// <code>
        /// public override string CreateDocumentation (string strModule, DATASET dataSet) 
        /// { 
        ///     return "Device online documentation"; 
        /// }
        /// </code>
        /// </summary>
        /// <param name="dataSet"></param>
        /// <returns>Documentation Message String</returns>
        public abstract string CreateDocumentation (string strModule, CWBaseDefinitions.DATASET dataSet);

        /// <summary>
        /// Method for loading persistent values.<br/>
        /// </summary>
        /// <param name="dict">Persistent values dictionary</param>
        public abstract void LoadPersistentData (System.Collections.Hashtable dict);


        /// <summary>
        /// Method for saving persitent values.<br/>
        /// </summary>
        /// <param name="resWriter">Persistent values writer</param>
        public abstract void SavePersistentData(System.Resources.ResXResourceWriter resWriter);

        /// <summary>
        /// Internal electronic devices special handling to external explorer
        /// <br/>here<br/>
        /// </summary>
        public abstract void LockDataset();
        

		/// <summary>
        /// Internal electronic devices special handling to external explorer
        /// <br/>here.<br/>
        /// </summary>
        public abstract void UnlockDataset(); 

        #region Action Methods       
        /// <summary>
        /// Each object instance can be in either a Engineer, Customer or Operator mode. This enumeration defines which mode is currently active and allows to manipulate the permissions for reading and writing with setting the permission flags to be valid at which user level.
        /// </summary>
        /// <param name="enLevel"></param>
        internal abstract void SetUserLevel(CWBaseDefinitions.USERLEVEL enLevel);
        /// <summary>
        /// Get actual value of value or menu object in enDataset with in dataset value ID, value ID is an optional parameter and only required in methods in the dataset <br/>
        /// is SEPARATE_MENUS. <br/> Under other dataset, just need value ID. 
        /// </summary>
        /// <param name="enDataSet"></param>
        /// <param name="ObjectId"></param>
        /// <returns></returns>
        public abstract object GetValue(CWBaseDefinitions.DATASET enDataSet, int ObjectId);
        /// <summary>
        /// Set the actual valie onlyin BOD, without writing to device.
        /// </summary>
        /// <param name="enDataSet"></param>
        /// <param name="ObjectId"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        public abstract bool SetValue(CWBaseDefinitions.DATASET enDataSet, int ObjectId, object Value);
        /// <summary>
        /// Set value to device, but not add more validation other than set value.<br />
        /// If the Value is failure, never write to device, but set fail for Value.
        /// </summary>
        /// <param name="enDataSet"></param>
        /// <param name="ObjectId"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        public abstract bool WriteValue(CWBaseDefinitions.DATASET enDataSet, int ObjectId, object Value);
        /// <summary>
        /// Start to observe the value of the object. Called once when initialize the object.
        /// </summary>
        /// <param name="enDataSet"></param>
        /// <param name="ObjectId"></param>
        public abstract void StartObserveValue(CWBaseDefinitions.DATASET enDataSet, int ObjectId);
        /// <summary>
        /// Stop to observe the value of the object.
        /// </summary>
        /// <param name="enDataSet"></param>
        /// <param name="ObjectId"></param>
        public abstract void StopObserveValue(CWBaseDefinitions.DATASET enDataSet, int ObjectId);

        /// <summary>
        /// Value is passed by ref, so an implementation may replace the value before it reaches the
        /// caller.
        /// </summary>
        public abstract bool PreValidateGUIValue(CWBaseDefinitions.DATASET enDataSet, int ObjectId, ref object Value);
        /// <summary>
        /// Validate the user input and set it to GUI, but not Device.
        /// </summary>
        /// <param name="enDataSet"></param>
        /// <param name="ObjectId"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        public abstract bool ValidateGUIValue(CWBaseDefinitions.DATASET enDataSet, int ObjectId, object Value);
        /// <summary>
        /// Validate and write the user input to Device.
        /// </summary>
        /// <param name="enDataSet"></param>
        /// <param name="ObjectId"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        public abstract bool WriteGUIValue(CWBaseDefinitions.DATASET enDataSet, int ObjectId, object Value);
        /// <summary>
        /// Read the device to BOD.
        /// </summary>
        /// <param name="enDataSet"></param>
        /// <param name="MenuId"></param>
        /// <returns></returns>
        public abstract bool StartMenu(CWBaseDefinitions.DATASET enDataSet, int ObjectId);
        /// <summary>
        /// Validate all objects of the Menu and if validate fail, return false, so app will not write the 
        /// Menu object to device. If validate OK, write the object to device.
        /// </summary>
        /// <param name="enDataSet"></param>
        /// <param name="MenuId"></param>
        /// <returns></returns>
        public abstract bool ExitMenu(CWBaseDefinitions.DATASET enDataSet, int ObjectId);
        /// <summary>
        /// When one value of a Menu object is modified, app will call this function, so the device can 
        /// handle the change, when entering a value object menu, typical used for change PluggedBase Id when changed PluggedM/S Address.
        /// </summary>
        /// <param name="enDataSet"></param>
        /// <param name="MenuId"></param>
        /// <param name="ValueId"></param>
        /// <returns></returns>
        public abstract bool EnterMenuObject(CWBaseDefinitions.DATASET enDataSet, int MenuId, int ValueId);
        /// <summary>
        /// When one value of a Menu object is validate ok, app will call this function, so the device can 
        /// handle the change.
        /// </summary>
        /// <param name="enDataSet"></param>
        /// <param name="MenuId"></param>
        /// <param name="ValueId"></param>
        /// <returns></returns>
        public abstract bool ExitMenuObject(CWBaseDefinitions.DATASET enDataSet, int MenuId, int ValueId);
        /// <summary>
        /// Get the whole Data from BOD, including Min, Max, AllowValues, R/O/W, Name, etc.
        /// </summary>
        /// <param name="ValueId"></param>
        /// <returns></returns>
        public abstract CWGenericDataType GetObject(CWBaseDefinitions.DATASET enDataSet, int ValueId);
        /// <summary>
        /// Takes the same dataset and value id pair as GetObject.
        /// </summary>
        public abstract bool ShowObject(CWBaseDefinitions.DATASET enDataSet, int ValueId);
        /// <summary>
        /// Maps a variable name to the integer id that the other methods of this class take as
        /// ObjectId or ValueId.
        /// </summary>
        public abstract int GetIdByName(CWBaseDefinitions.DATASET dataset, string VariableName);
        #endregion
        #endregion

       
        #region tokenchange
        #region delegate
        // Define a prototype for the callback functions. This prototype defines
        // the argument list and return type that each callback must be
        // implemented to take and return.

        /// <summary>
        /// Called when the value in the dataset changed by other object, not user<a/>
        /// and only when it is in BOD.<br/>
        /// that permitted BOD to call the App on other thread!!<br/>
        /// CALLED ONLY WHEN OTHER OBJECT MODIFY THE DATASET
        /// EXAMPLE:
        /// <br/>In the parameter, NewValue will be the new value modified by 
        /// external object, typical used by the Menu. Menu only contains automatically
        /// calculated backup values, so user will only modify indevidual values. Those
        /// indevidual value can be observed and when the indevidual value are canged, BOD
        /// can overgive the value to the App, so the App will called this callback function
        /// only when BOD is not user, and Menu, and user can overwrite this value, if user
        /// modify the value of the client, the callback function: ValueChanged(), will not be 
        /// called, because this called only when other object modify the value.
        /// CALLED ONLY WHEN OTHER OBJECT MODIFY THE DATASET
        /// </summary>
        /// <param name="NewValue"></param>
        /// <returns></returns>
        // The one ObjectChanged delegate is CyleNor.ObjectChanged (CWGenericDataType.cs).

        #endregion

        #region bodat
        /// <summary>
        /// Interface for registering whether the callback function, so BOD would pass events
        /// to App, when the menu object value is changed from outside, eg: PMD change PluggedM Id.
        /// CALLED ONLY WHEN OTHER OBJECT MODIFY THE DATASET
        /// EXAMPLE:
        /// <br/>In the parameter, NewValue will be the new value modified by 
        /// external object, typical used by the Menu. Menu only contains automatically
        /// calculated backup values, so user will only modify indevidual values. Those
        /// indevidual value can be observed and when the indevidual value are canged, BOD
        /// can overgive the value to the App, so the App will called this callback function
        /// only when BOD is not user, and Menu, and user can overwrite this value, if user
        /// modify the value of the client, the callback function: ValueChanged(), will not be 
        /// called, because this called only when other object modify the value.
        /// CALLED ONLY WHEN OTHER OBJECT MODIFY THE DATASET
        /// </summary>
        /// <param name="NewValue"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.ComVisible(false )]
        public abstract bool AddObject(int NewId, CWGenericDataType data, ObjectChanged ChangeCallBack);
        #endregion
        #endregion

        #region Internal Functions : Dont call from Derived DTM!!
        /// <summary>
        /// Initialization function inside GenericBase.<br/>
        /// Called by <b>CWBaseDTM._device</b>
        /// </summary>
        /// <param name="DtmStateMachine"></param>
        /// <param name="DtmCommunicationObject"></param>
        /// <param name="Tracer"></param>
        internal void InitializeComponents(CWBaseDTM DtmStateMachine, CWBaseComm DtmCommunicationObject, CWTracer Tracer)
        {
            // All three references are stored before OnInitialized, so an override can already use
            // Tracer, DTMModule and CommModule.
            _Tracer = Tracer;
            m_DTMModule = DtmStateMachine;
            m_CommModule = DtmCommunicationObject;

            //Call initialize function for
            try 
            {
                // Exceptions from the derived hook are traced and not rethrown. The references set
                // above stay in place, so the object still counts as initialized.
                OnInitialized();
            }
            catch( Exception ex )
            {
                // Tracer here is the parameter, which hides the property of the same name. It is
                // the same object just stored in _Tracer.
                Tracer.Exception(TRACE_MODULE.GENERICBASE, ex);
            }        
        }

        /// <summary>
        /// Deinitialization function inside GenericBase.<br/>
        /// Called by <b>CWBaseDTM._device</b>
        /// </summary>
        internal void ReleaseComponents()
        {
            //Call deinitialize for 
            try
            {
                // OnRelease runs while the references are still set, so an override can still
                // trace or talk to the communication module.
                OnRelease();
            }
            catch (Exception ex)
            {
                // Traced before _Tracer is cleared below. Moving the clearing above this point
                // would make the trace call throw.
                Tracer.Exception(TRACE_MODULE.GENERICBASE, ex);
            }
            //Prevent memory problems when many DTM instances coming to one application process
            m_DTMModule = null;
            // After release, CommModule, DTMModule and Tracer all read as null again.
            m_CommModule = null;
            _Tracer = null;            
        }
        #endregion

        /// <summary>
        /// <b>Overwrite this</b> in your derived BOD.<br />
        /// Method is called when module is initialized.
        /// </summary>
        protected virtual void OnInitialized()
        {
        }

        /// <summary>
        /// <b>Overwrite this</b> in your derived BOD.<br />
        /// Method is called when module is shut down.
        /// </summary>
        protected virtual void OnRelease()
        {
        }

        /// <summary>
        /// Called when the dataset of the device is initialized first time. Overwrite this method to reset to your default settings.
        /// </summary>
        public virtual void InitializeDataSet(string DtmDeviceName)
        {
        }
    }
}
