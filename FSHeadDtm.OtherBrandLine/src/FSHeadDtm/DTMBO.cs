namespace FSHeadDtm
{
    #region USING

    using CWBaseDefinitions;
    using CyleNor;
    using System;
    using System.Runtime.InteropServices;
    using System.Resources;

    using SolsaTra.V1.Station.Fdt.Persistence;

    #endregion


    #region CLASS

    /// <summary>
    /// This class implements a CWBaseBusinessObject that is used to store all persistent data as well as additional members needed, that are not managed by the 
    /// frame (e.g. additional communcation supporting members.  
    /// This business logic has all informations of the device and stores them persistent (using the MetaObject functionality of the simple frame).
    /// </summary>
    [ComVisible(false)]
    public class DTMBO : CWCustomBusinessObject, IDisposable
    {
        #region Private Fields

        private bool m_Disposed = false;

        #endregion

        #region Private functions

        /// <summary>
        /// Creates a data object for the given variable and adds it to the dataset.
        /// </summary>
        private CWGenericDataType AddObjectInt(DTMCommon.VAR var, object defvalue, string unit, PERSISTENT persistent, bool validity, ObjectChanged changedcallback)
        {
            CWGenericDataType obj = new CWGenericDataType(var.ToString(), defvalue, unit, persistent);

            obj.Validity = validity;
            // The enum value is the object key and its name is the object name, so each VAR can be
            // added only once per dataset.
            AddObject((int)var, obj, changedcallback);
            return obj;
        }

        /// <summary>
        /// Sets the value of a data object in the working dataset and, if requested, in the original dataset.
        /// </summary>
        private void SetObjectValue(DATASET dataset, DTMCommon.VAR var, object newvalue, bool updatehandling)
        {
            // The working object is always updated, even when dataset is ORIGINAL; ORIGINAL means
            // both copies.
            CWGenericDataType obj = GetObject(DATASET.WORKING, (int)var);

            if (updatehandling == true)
            {
                obj.Handling = HANDLING.P1_M2;
            }

            obj.Value = newvalue;
            obj.Status = OBJECT_STATUS.MODIFIED;

            if (dataset == DATASET.ORIGINAL)
            {
                obj = GetObject(DATASET.ORIGINAL, (int)var);
                obj.Value = newvalue;
                obj.Status = OBJECT_STATUS.MODIFIED;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public DTMBO() : base()
        {
            // A fresh empty dataset is installed before InitializeDataSet fills it.
            SetDataSet(null,new CWBaseDataSet());
        }
        #endregion

        #region Constructor, Destructor

        /// <summary>
        /// Destructor.
        /// </summary>
        ~DTMBO()
        {
            // Finalizer calls Dispose(false)
            try
            {
                Dispose(false);
            }
            catch
            {
            }
        }

        /// <summary>
        /// see Dispose(bool disposing)
        /// </summary>
        public void Dispose()
        {
            if (false == m_Disposed)
            {
                if (Dispose(true))
                {
                    // Prevent GC Collection since we have already disposed of this object
                    GC.SuppressFinalize(this);
                }
                m_Disposed = true;
            }
        }

        /// <summary>
        /// Release all references.
        /// </summary>
        private bool Dispose(bool disposing)
        {
            bool retval = false;

            if (disposing)
            {
                // CAREFUL:
                // Do not block inside this method, because this method can be called by
                // .NET Framework on another thread.

                // Free other state (managed objects).
                retval = true;
            }
            else
            {
                // Release unmanaged ressources. If disposing is false, 
                // only the following code is executed.

                retval = true;
            }
            return retval;
        }
        #endregion

        #region CallBacks

        public void OnAddressChanged(CWGenericDataType Changed)
        {
            Tracer.TraceIn();
            // The bus address is pushed to the communication module before the frame parameter,
            // both from the same byte.
            CommModule.BusAddress = Changed.Byte;

            // PadLeft(1) never pads a number that already has a digit, so this is the plain
            // decimal text, for example 5 gives "5".
            DTMModule.Parameter.SetAddress(Convert.ToString(Changed.Byte).PadLeft(1,'0'));
            Tracer.TraceOut();
        }

        public void OnTagChanged(CWGenericDataType Changed)
        {
            Tracer.TraceIn();
            
            DTMModule.Parameter.Tag = Changed.String;
            // Tells the frame about the tag change so it can update.
            DTMModule.OnParameterChanged(true);

			Tracer.TraceOut();
        }

        #endregion

        #region virtual

    	public override void InitializeDataSet(string DeviceName)
    	{ 
           Tracer.TraceIn();

           CWGenericDataType obj = null;
           string stationname;

           //------------------------------------------------------
           //Create Meta-Datasets
           //------------------------------------------------------
           AddObjectInt(DTMCommon.VAR.DeviceName,DeviceName,"",PERSISTENT.NON_PERSISTENT,true,null);
           AddObjectInt(DTMCommon.VAR.MenuAbout,"","",PERSISTENT.NON_PERSISTENT,true,null);

           obj = AddObjectInt(DTMCommon.VAR.Manufacturer,DTMConsts.CDEV_COMPANY,"",PERSISTENT.NON_PERSISTENT,true,null);
           obj.Handling = HANDLING.READONLY;
           
           obj = AddObjectInt(DTMCommon.VAR.Version,DTMConsts.CDEV_VERSION + " / " + DTMConsts.CDEV_DATE.ToShortDateString(),"",PERSISTENT.NON_PERSISTENT,true,null);
           obj.Handling = HANDLING.READONLY;

           obj = AddObjectInt(DTMCommon.VAR.InstallPath,this.GetType().Assembly.Location,"",PERSISTENT.NON_PERSISTENT,true,null);
           obj.Handling = HANDLING.READONLY;

           obj = AddObjectInt(DTMCommon.VAR.Copyright,DTMConsts.CDEV_COPYRIGHT,"",PERSISTENT.NON_PERSISTENT,true,null);
           obj.Handling = HANDLING.READONLY;

           AddObjectInt(DTMCommon.VAR.MenuParameter,"","",PERSISTENT.NON_PERSISTENT,true,null);
           AddObjectInt(DTMCommon.VAR.Address,(byte)0,"",PERSISTENT.PERSISTENT,true,new ObjectChanged(OnAddressChanged));
           AddObjectInt(DTMCommon.VAR.Tagname,"","",PERSISTENT.PERSISTENT,true,new ObjectChanged(OnTagChanged));

           AddObjectInt(DTMCommon.VAR.StationData,"","",PERSISTENT.PERSISTENT,true,null);
		   // The placeholder device name is not persisted as the station name; an empty name is
		   // stored instead.
		   if (DeviceName != DTMConsts.CDEV_UNINITIALIZED_DEVICE)
		   {
			   stationname = DeviceName;
		   }
		   else
		   {
			   stationname = "";
		   }
		   obj = AddObjectInt(DTMCommon.VAR.HeadDeviceName,stationname,"",PERSISTENT.PERSISTENT,true,null); 
		   // Exported so that the frame and child modules can read the station name.
		   obj.ExportVariable = true;
           
		   AddObjectInt(DTMCommon.VAR.ChangeIndicator,"","",PERSISTENT.PERSISTENT,true,null);

           //-----------------------
           // Topology/Communication
           //----------------------------------------------
           // required meta properties, filled in upperframe
           //----------------------------------------------
           obj = AddObjectInt(DTMCommon.VAR.CDSCommunicationParentType,DTMConsts.CDEV_SDLDEVICETYPE,"",PERSISTENT.NON_PERSISTENT,true,null);
           obj.ExportVariable = true;

           obj = AddObjectInt(DTMCommon.VAR.DeviceSpecificData,"","",PERSISTENT.NON_PERSISTENT,true,null);
           obj.ExportVariable = true;

           obj = AddObjectInt(DTMCommon.VAR.StationVersionInformation,"","",PERSISTENT.NON_PERSISTENT,true,null);
           obj.ExportVariable = true;

           // Called after all objects are added, so the base sees the complete set.
           base.InitializeDataSet(DeviceName);

           Tracer.TraceOut();
       }
        /// <summary>
        /// OnSavePersistentData event is raised by DTMFunctions when (o)frame calls
        /// SavePersistentData. On this event module writes them in custom way to resource.
        /// Stores the saved station instance in the station data object
        /// inside resources file of resource writer.
        /// </summary>
        /// <param name="resWriter">Resource writer where to save persistent data.</param>
        public override void SavePersistentData(ResXResourceWriter resWriter)
        {
           Tracer.TraceIn();

           // Get region persistent part of BO dataset
           CWGenericDataType obj = GetObject(DATASET.ORIGINAL,(int)DTMCommon.VAR.StationData);
			// Station data is taken from the station storage interface at save time, not from the
			// dataset's current value.
			var persistence = ((ModDtmMain)DTMModule).Station.QueryFdtInterface<IStationStorage>();

           try
           {
               var tmp = persistence.SaveInstance();
               // The ORIGINAL copy of StationData receives the station instance before the base
               // writes the persistent objects to the resource writer.
               obj.Value = tmp;
               base.SavePersistentData(resWriter);
           }
           catch (Exception ex)	
           {
               DTMModule.Events.OnErrorMessage(ex.Message);
               // The error is reported to the frame and then rethrown, so the save fails and
               // TraceOut is skipped.
               throw;
           }


           Tracer.TraceOut();
       }

        #endregion
    }
    #endregion
}
