/*
 * Drives the DTM's connection state by pairing FDT state transitions with opening and closing the
 * RK512 communication server. Connecting moves to CONNECTING, opens the server, then goes to
 * CONNECTED and ONLINE, or rolls back to DISCONNECTING and OFFLINE on failure; disconnecting is
 * the mirror image. After initialization it subscribes to the server's close notification, which
 * forces OFFLINE and copies the last baud rate from the server's XML configuration into the
 * business object. Dispose removes that subscription again.
 */
using System;

#region --> Declarations
namespace Norvatec.CommDtm.RK512CommDtm
{
    using Common = Norvatec.RK512CommServer.Common;

    using CWBaseDefinitions;
	using CyleNor;

	/// <summary>
	/// Summary description for DTMComm.
	/// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DTMComm : CWBaseCommunicationComm, IDisposable
	{
        #region members
        private bool m_Disposed = false;

        #endregion  // members

        #region construction / destruction
        public DTMComm()
            : base(false)
		{
            Configuration.DirectConnect = true;
		}

        ~DTMComm()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            if (!m_Disposed)
            {
                if (Dispose(true))
                {
                    GC.SuppressFinalize(this);
                }
                m_Disposed = true;
            }
        }

        private bool Dispose(bool disposing)
        {
            bool performfinalize = false;

            if (disposing)
            {
                // Removes the close handler added in OnInitialized, skipping the step when the
                // module or server is missing. A new delegate instance works for removal because
                // delegates compare equal by target and method.
                if (DTMModule != null)
                {
                    if (((ModDtmMain)DTMModule).RK512CommServer != null)
                    {
                        ((ModDtmMain)DTMModule).RK512CommServer.OnCloseCommunication -= new Common.OnCloseCommunicationDelegate(OnCloseCommunication);
                    }
                }

                performfinalize = true;
            }

            return performfinalize;
        }
        #endregion  // construction / destruction

        #region private functions
        private void AbortAll(bool abortflag, bool stopaction)
        {
            Tracer.TraceIn();
            Tracer.TraceOut();
        }
        #endregion  // private functions

        #region event handlers
        private void OnCloseCommunication()
        {
            Tracer.TraceIn();

            // The state goes offline first. An empty configuration string skips the XML parsing
            // and leaves LastBaudrate unchanged.
            FDTStateChangeRequest(FDT_STATE.FDT_STATE_OFFLINE);
            string serverConfig = ((ModDtmMain)DTMModule).RK512CommServer.GetConfiguration();
            if (serverConfig != "")
            {
                System.Xml.XmlDocument serverConfigXml = new System.Xml.XmlDocument();
                serverConfigXml.LoadXml(serverConfig);
                System.Xml.XmlNamespaceManager xmlnamespacemanager = new System.Xml.XmlNamespaceManager(serverConfigXml.NameTable);
                // Prepares the namespace manager with the "x" prefix used by the XPath on the next
                // line.
                BaseFunctions.InitializeXMLNSManager(ref xmlnamespacemanager, serverConfigXml.DocumentElement, "x");
                System.Xml.XmlElement configXmlRoot = serverConfigXml.SelectSingleNode("//x:RK512Configuration", xmlnamespacemanager) as System.Xml.XmlElement;
                // When the root element or the attribute is missing, the stored value stays as it
                // was. Otherwise the text is converted through CToolFunctions.ToInt, so
                // lastBaudRate="19200" stores the integer 19200.
                if (configXmlRoot != null && configXmlRoot.HasAttribute("lastBaudRate"))
                {
                    BOModule.GetObject(DATASET.DATASET_CURRENT, (int)VAR.LastBaudrate).Value = CToolFunctions.ToInt(configXmlRoot.Attributes["lastBaudRate"].Value);
                }
            }
            Tracer.TraceOut();
        }
        #endregion  // event handlers

#region CWBaseCommunicationComm

#region CWCustomCommunicationComm
        protected override void OnInitialized()
        {
            Tracer.TraceIn();
            base.OnInitialized();
            ((ModDtmMain)DTMModule).RK512CommServer.OnCloseCommunication += new Common.OnCloseCommunicationDelegate(OnCloseCommunication);
            Tracer.TraceOut();
        }

        protected override void OnRelease()
        {
            Tracer.TraceIn();
            this.Dispose();
            base.OnRelease();
            Tracer.TraceOut();
        }

        public override bool ConnectRequest()
        {
            bool bRetVal = false;
            Tracer.TraceIn();

            bRetVal = ConnectRequestCore();

            Tracer.TraceOut();
            return bRetVal;
        }
        private bool ConnectRequestCore()
        {
            // Each step runs only if the previous one succeeded, so a refused CONNECTING
            // transition skips OpenCommunication. Success advances the state through CONNECTED to
            // ONLINE; any failure walks it back through DISCONNECTING to OFFLINE, and the results
            // of those follow-up transitions are not checked.
            bool success = FDTStateChangeRequest(FDT_STATE.FDT_STATE_CONNECTING);
            if (success) success = ((ModDtmMain)DTMModule).RK512CommServer.OpenCommunication();
            if (success)
            {
                FDTStateChangeRequest(FDT_STATE.FDT_STATE_CONNECTED);
                FDTStateChangeRequest(FDT_STATE.FDT_STATE_ONLINE);
            }
            else
            {
                FDTStateChangeRequest(FDT_STATE.FDT_STATE_DISCONNECTING);
                FDTStateChangeRequest(FDT_STATE.FDT_STATE_OFFLINE);
            }
            return success;
        }

        public override bool DisconnectRequest()
        {
            bool bRetVal = false;
            Tracer.TraceIn();
            // If the DISCONNECTING transition or CloseCommunication fails, the state is restored
            // to CONNECTED and ONLINE and false is returned. On success no OFFLINE transition is
            // requested here; in the shown code, OnCloseCommunication is the path that sets
            // OFFLINE.
            bRetVal = FDTStateChangeRequest(FDT_STATE.FDT_STATE_DISCONNECTING);
            if (bRetVal) bRetVal = ((ModDtmMain)DTMModule).RK512CommServer.CloseCommunication();
            if (!bRetVal)
            {
                FDTStateChangeRequest(FDT_STATE.FDT_STATE_CONNECTED);
                FDTStateChangeRequest(FDT_STATE.FDT_STATE_ONLINE);
            }
            Tracer.TraceOut();
            return bRetVal;
        }

        internal bool SetCommunication()
        {
            bool bRetVal = false;
            Tracer.TraceIn();

            bRetVal = true;

            Tracer.TraceOut();
            return bRetVal;
        }

        internal bool ReleaseCommunication()
        {
            bool bRetVal = false;
            Tracer.TraceIn();

            // AbortAll is called, and then true is returned in every case.
            AbortAll(false, true);

            bRetVal = true;

            Tracer.TraceOut();
            return bRetVal;
        }
        #endregion

        #region protected members

        internal void DoDisconnect(string errormsg)
        {
            Tracer.TraceIn();

            // The error is reported through the module's events before the disconnect runs, and
            // the disconnect result is discarded.
            DTMModule.Events.OnErrorMessage(errormsg);
            DoDisconnect();

            Tracer.TraceOut();
        }
        internal void DoDisconnect()
        {
            Tracer.TraceIn();

            this.DisconnectRequest();

            Tracer.TraceOut();
        }
        #endregion  // protected members
        #endregion  // CWBaseCommunicationComm

    }
}
#endregion
