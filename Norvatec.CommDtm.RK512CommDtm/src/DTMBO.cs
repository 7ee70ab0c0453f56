/*
 * Holds the DTM's business-object data. At data-set initialization it registers the device name,
 * tag, serial port, two baud rates and server configuration as named values. Before persisting, it
 * pulls the live configuration from the RK512 communication server into the ServerConfiguration
 * value. A change to the tag value flows through OnTagChanged into the DTM module's parameter and
 * its change notification. A flag set and cleared by SetCommunication and ReleaseCommunication
 * records whether communication is attached, and OnRelease leads to Dispose, which records the
 * disposed state.
 */
using System;

#region --> Declarations
namespace Norvatec.CommDtm.RK512CommDtm
{
    using Common = Norvatec.RK512CommServer.Common;

    using CWBaseDefinitions;
    using CyleNor;

	/// <summary>
	/// Summary description for DTMBO.
	/// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class DTMBO : CWCustomBusinessObject, IDisposable
    {
        #region members
        /// <summary>
        /// Guards Dispose so that every call after the first does nothing.
        /// </summary>
        private bool m_Disposed = false;
        private bool m_IsCommunicationSet = false;
        #endregion  // members

        #region private functions
        /// <summary>
        /// Wraps the value in a CWGenericDataType named after the VAR member, sets its validity and
        /// registers it under the enum's integer value, so later GetObject calls with (int)var find
        /// it; changedcallback is null for values that need no change notification.
        /// </summary>
        private CWGenericDataType AddObjectInt(VAR var, object defvalue, string unit, PERSISTENT persistent, bool validity, ObjectChanged changedcallback)
        {
            CWGenericDataType obj = new CWGenericDataType(var.ToString(), defvalue, unit, persistent);
            obj.Validity = validity;
            AddObject((int)var, obj, changedcallback);
            return obj;
        }

        /// <summary>
        /// The default data set is always written, and the write is mirrored into the current data
        /// set only when dataset is DATASET_CURRENT; any other dataset value updates the default
        /// copy alone. With updatehandling set, only the default object is also marked read-write
        /// and operational.
        /// </summary>
        private void SetObjectValue(DATASET dataset, VAR var, object newvalue, bool updatehandling)
        {
            CWGenericDataType obj = GetObject(DATASET.DATASET_DEFAULT, (int)var);
            if (updatehandling) obj.Handling = HANDLING.HANDLING_READWRITE | HANDLING.HANDLING_OPERATIONAL;
            obj.Value = newvalue;
            obj.Status = OBJECT_STATUS.OBJECT_STATUS_OK;
            if (dataset == DATASET.DATASET_CURRENT)
            {
                obj = GetObject(DATASET.DATASET_CURRENT, (int)var);
                obj.Value = newvalue;
                obj.Status = OBJECT_STATUS.OBJECT_STATUS_OK;
            }
        }
        #endregion  // private functions

        #region construction / destruction
        public DTMBO()
        {
            // Starts with an empty base data set; its values are added later by InitializeDataSet.
            SetDataSet(null, new CWBaseDataSet());
        }

        ~DTMBO()
		{
            // Exceptions are swallowed here because an exception escaping a finalizer ends the
            // process.
            try
            {
                Dispose(false);
            }
            catch
            {
                // ignored as it is in the dtor
            }
		}

        public void Dispose()
        {
            if (!m_Disposed)
            {
                // SuppressFinalize runs only when the core dispose returns true, while the
                // disposed flag is set either way, so a repeated call is ignored.
                if (Dispose(true))
                {
                    GC.SuppressFinalize(this);
                }
                m_Disposed = true;
            }
        }

        /// <summary>
        /// Returns whether finalization may be suppressed; the explicit path and the finalizer path
        /// both return true.
        /// </summary>
        private bool Dispose(bool disposing)
        {
            bool performfinalize = false;

            if (disposing)
            {
                performfinalize = true;
            }
            else
            {
                performfinalize = true;
            }

            return performfinalize;
        }
        #endregion  // construction / destruction

        #region internal functions
        internal void SetCommunication()
        {
            Tracer.TraceIn();
            m_IsCommunicationSet = true;
            Tracer.TraceOut();
        }

        internal void ReleaseCommunication()
        {
            m_IsCommunicationSet = false;
        }

        internal bool IsCommunicationSet
        {
            get { return m_IsCommunicationSet; }
        }
        #endregion  // internal functions

        #region FdtDtmBase
        public void OnTagChanged(CWGenericDataType Changed)
        {
            Tracer.TraceIn();
            // The new tag string is stored in the module parameter before the change notification
            // is raised, so handlers of that notification read the updated tag.
            DTMModule.Parameter.Tag = Changed.String;
            DTMModule.OnParameterChanged(true);
            Tracer.TraceOut();
        }
        #endregion  // FdtDtmBase

        #region CWCustomBusinessObject
        protected override void OnRelease()
        {
            Tracer.TraceIn();
            this.Dispose();
            base.OnRelease();
            Tracer.TraceOut();
        }
        #endregion  // CWCustomBusinessObject

        #region CWBaseBusinessObject
        public override void InitializeDataSet(String DeviceName)
        {
            Tracer.TraceIn();
            // Of these values only the tag has a change callback. The serial port defaults to -1,
            // both baud rates default to the string "9600", and all are added before
            // base.InitializeDataSet runs.
            AddObjectInt(VAR.DeviceName, DeviceName, "", PERSISTENT.PERSISTENT_VOLATILE, true, null);
            AddObjectInt(VAR.Tagname, "", "", PERSISTENT.PERSISTENT_USER_PRESERVE, true, new ObjectChanged(OnTagChanged));
            AddObjectInt(VAR.SerialPort, -1, "", PERSISTENT.PERSISTENT_USER_PRESERVE, true, null);
            AddObjectInt(VAR.LastBaudrate, "9600", "", PERSISTENT.PERSISTENT_USER_PRESERVE, true, null);
            AddObjectInt(VAR.AuxBaudrate, "9600", "", PERSISTENT.PERSISTENT_USER_PRESERVE, true, null);
            AddObjectInt(VAR.ServerConfiguration, "", "", PERSISTENT.PERSISTENT_USER_PRESERVE, true, null);
            base.InitializeDataSet(DeviceName);
            this.Tracer.TraceOut();
        }

        public override void SavePersistentData(System.Resources.ResXResourceWriter resWriter)
        {
            Tracer.TraceIn();
            // When a server exists, its configuration replaces the ServerConfiguration value in
            // the current data set before the base writer persists the data; without a server, the
            // stored configuration is saved unchanged.
            Common.IRK512CommServer rk512Server = ((ModDtmMain)DTMModule).RK512CommServer;
            if (rk512Server != null)
            {
                string serverConfig = rk512Server.GetConfiguration();
                GetObject(DATASET.DATASET_CURRENT, (int)VAR.ServerConfiguration).Value = serverConfig;
            }
            base.SavePersistentData(resWriter);
            Tracer.TraceOut();
        }
        #endregion  // CWBaseBusinessObject

#endregion
    }
}
