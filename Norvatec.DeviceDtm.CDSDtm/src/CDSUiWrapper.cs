/*
 * Hosts the presentation object for one FDT function call inside a WinForms user control. Init
 * reads the functionId from the function call XML, asks the DTM's business object for the matching
 * ProgId, and creates the control from that ProgId. A managed Control type is placed directly; any
 * other resolved type is wrapped by its CLSID in an AxHost. The control is then initialized with
 * the business object and this wrapper as its callback. PrepareToRelease starts an asynchronous
 * release, and OnAsyncEvent reports the stop and close to the DTM once that release ends. m_Dtm
 * and m_InvokeId are set by Init and cleared on failure or completion.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using FDTCDSModuleWrapperInterface;
using Jigfdt.Fdt100;
using CWBaseDefinitions;


namespace Norvatec.DeviceDtm.CDSDtm
{
	/// <summary>
	/// AxHost's constructors are protected, so this subclass exposes one taking a CLSID string,
	/// which Init uses to host a COM presentation object.
	/// </summary>
	internal class CDSUiHost: AxHost
	{
		internal CDSUiHost( string classid ): base( classid )
		{
		}
	}

	/// <summary>
	/// UserControl to embed CDS's PresentationObject
	/// </summary>
	[ComVisible(true)]
	[ProgId("RenleNix363.CDSUiWrapper")] // the ProgId the DTM gives for its functions
	[Guid("0EEB91A4-02E4-4bdc-BECC-5CB20FC4151F")]
	public class CDSUIWrapper: UserControl, IDtmActiveXControl, ICDSPOWrapper, IAsyncStatusCallback
	{
		/// <summary>
		/// Runs during COM registration and adds the Control, MiscStatus, TypeLib and Version
		/// subkeys under the class's CLSID key. That key must already exist, because OpenSubKey is
		/// not asked to create it.
		/// </summary>
		[ ComRegisterFunction ]
		private static void ComRegister(Type t)
		{
			string clsid = @"CLSID\" + t.GUID.ToString("B");
			using (RegistryKey root = Registry.ClassesRoot.OpenSubKey(clsid, true))
			{
				root.CreateSubKey("Control").Close();
				using (RegistryKey subKey = root.CreateSubKey("MiscStatus"))
					subKey.SetValue("", "131457");
				using (RegistryKey subKey = root.CreateSubKey("TypeLib"))
				{
					Guid guid = Marshal.GetTypeLibGuidForAssembly(t.Assembly);
					subKey.SetValue("", guid.ToString("B"));
				}
				using (RegistryKey subKey = root.CreateSubKey("Version"))
				{
					Version version = t.Assembly.GetName().Version;
					string versionString = string.Format("{0}.{1}", version.Major, version.Minor);
					if (versionString == "0.0") versionString = "1.0";
					subKey.SetValue("", versionString);
				}
			}
		}

		/// <summary>
		/// Deleting the whole CLSID tree also removes the subkeys that ComRegister added.
		/// </summary>
		[ ComUnregisterFunction ]
		private static void ComUnregister(Type t)
		{
			string clsid = @"CLSID\" + t.GUID.ToString("B");
			Registry.ClassesRoot.DeleteSubKeyTree(clsid);
		}

    /* internal variables, used for storing information that has been sent by the communication server */
		private ModDtmMain m_Dtm = null;

    // string to send in the TransactionRequest
		string m_InvokeId = "";
		CDSUiHost m_CdsUiHost = null;
		Control m_CdsPoControl = null; // a managed presentation object, hosted without AxHost
		/// <summary>
		/// Obtained from whichever control Init created; it stays null unless Init succeeds and is
		/// cleared on Dispose.
		/// </summary>
		ICDSPresentationObject m_CdsPo = null;
		/// <summary>
		/// Non-null from the first accepted release request onward, which stops PrepareToRelease
		/// from sending a second request.
		/// </summary>
		AsyncStatus m_AsyncCloseState = null;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public CDSUIWrapper()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		/// <summary>
		/// The x prefix is bound to the document's namespace in Init before this path is evaluated.
		/// </summary>
		private const string CXPATH_FUNCTIONCALL = "//x:FDT//x:FDTFunctionCall";
		/// <summary>
		/// Matches the functionId attribute by local name, so its namespace doesn't matter.
		/// </summary>
		private const string CXPATH_FUNCTIONID = "@*[local-name()='functionId']";
		/// <summary>
		/// Has an empty body, so the trace calls in Init produce nothing.
		/// </summary>
		private static void ODS(string message)
		{
		}

		/// <summary>
		/// Returns false, with m_Dtm and m_InvokeId reset, if dtm isn't a ModDtmMain or if no
		/// functionId, ProgId or type is found. It also returns false if the created control lacks
		/// ICDSPresentationObject. Malformed XML makes LoadXml throw out of this method.
		/// </summary>
		bool IDtmActiveXControl.Init(string invokeId, string functionCall, IDtm dtm)
		{
			ODS("Enter IDtmActiveXControl.Init"); 
			bool bResult = false;
			
			m_Dtm = dtm as ModDtmMain;

			if (m_Dtm != null)
			{
				m_InvokeId = invokeId;
				bResult = true;
			}

			ICDSBusinessObject boCds = null;
			string strProgId = "";
			XmlDocument xmlDocument = null;
			XmlElement xmlFunctioCall = null;
			XmlNamespaceManager nsmgr = null;
			string strFunctionId = "";
			string strClsid = "";

			/* Parse the FunctionCall XML doc */
			if (bResult)
			{
				xmlDocument = new XmlDocument();
				xmlDocument.LoadXml( functionCall );

				nsmgr = new XmlNamespaceManager( xmlDocument.NameTable );
				BaseFunctions.InitializeXMLNSManager(ref nsmgr, xmlDocument.DocumentElement, "x");
				xmlFunctioCall = (XmlElement)xmlDocument.SelectSingleNode( CXPATH_FUNCTIONCALL, nsmgr );

				XmlNode xmlFunctionId = xmlFunctioCall == null ? null : xmlFunctioCall.SelectSingleNode(CXPATH_FUNCTIONID);
				if (xmlFunctionId != null)
					strFunctionId = xmlFunctionId.Value;

				if (strFunctionId != "")
				{
					boCds = m_Dtm.CDSBo as ICDSBusinessObject;

					// evaluate FunctionCall and create function object
					if (boCds != null)
						boCds.GetFunctionProgID( strFunctionId, out strProgId );
				}

				if (strProgId != "")
				{
					Type ActiveXType = null;;
					try
					{
						ODS("Create ActiveX ProgId:" + strProgId);
						// Types already loaded that carry a matching ProgIdAttribute take priority
						// over the COM registry lookup. Any exception is swallowed, which leaves
						// the type null so Init fails.
						ActiveXType = ModDtmMain.FindLoadedType(t => (Attribute.GetCustomAttribute(t, typeof(ProgIdAttribute)) as ProgIdAttribute)?.Value == strProgId) ?? Type.GetTypeFromProgID( strProgId );
					}
					catch(Exception)
					{}
					if (ActiveXType != null)
						strClsid = ActiveXType.GUID.ToString();
					if (ActiveXType != null && typeof(Control).IsAssignableFrom(ActiveXType))
						m_CdsPoControl = (Control)Activator.CreateInstance(ActiveXType);
				}

				// The AxHost route is used only when the resolved type isn't a managed Control.
				if (strClsid != "" && m_CdsPoControl == null)
				{
					m_CdsUiHost = new CDSUiHost( strClsid );
				}

				bResult = (m_CdsUiHost != null || m_CdsPoControl != null);
				if (bResult)
				{
					Font = new Font( Font.FontFamily, Font.SizeInPoints, GraphicsUnit.Point );
					if (m_CdsPoControl != null)
					{
						m_CdsPoControl.Dock = System.Windows.Forms.DockStyle.Fill;
						this.Controls.Add( m_CdsPoControl );
						m_CdsPo = m_CdsPoControl as ICDSPresentationObject;
					}
					else
					{

					// GetOcx is called only after the host has been initialized and added to this
					// control.
					m_CdsUiHost.BeginInit();
					m_CdsUiHost.Location = new Point(0,0);
					m_CdsUiHost.Size = this.Size;
					m_CdsUiHost.Dock = System.Windows.Forms.DockStyle.Fill;
					m_CdsUiHost.TabIndex = 0;

					this.Controls.Add( m_CdsUiHost );
					m_CdsUiHost.EndInit();

					m_CdsPo = m_CdsUiHost.GetOcx() as ICDSPresentationObject;
					}
					// A control that doesn't implement ICDSPresentationObject makes Init fail even
					// though it was created.
					bResult = (m_CdsPo != null);
					if (bResult)
					{
						ODS("Call ICDSPresentationObject.Init");
						// call IModuleMachineControl initializing method
						m_CdsPo.Init(boCds, this, ref invokeId);

						// Scroll bars appear whenever the wrapper is smaller than 800 by 600.
						AutoScroll = true;
						AutoScrollMinSize = new Size( 800, 600 );
					}
				}
			}  //  if (bResult)

      if (!bResult)
      {
        m_Dtm = null;
        m_InvokeId = "";
      }
      else
      {
				// call AxModuleDataDownload.ActiveXStarted method
        m_Dtm.ActiveX.ActiveXStarted( invokeId, Convert.ToInt32(strFunctionId) );

				// The view is made read-only when the DTM doesn't hold the dataset lock. This
				// happens only for controls that also implement ICDSPresentationObject2.
				ICDSPresentationObject2 poDataDownload2 = m_CdsPo as ICDSPresentationObject2;
				if (poDataDownload2 != null)
				{
					ODS("Call ICDSPresentationObject2.SetReadOnly = " + (!m_Dtm.HasDatasetLock));
					poDataDownload2.SetReadOnly(!m_Dtm.HasDatasetLock);
				}
			}  // else from if (!bResult)
    	
			ODS("Leave IDtmActiveXControl.Init");
			return bResult;
		}

		/// <summary>
		/// prepare ActiveX to be released
		/// </summary>
		bool IDtmActiveXControl.PrepareToRelease()
		{
			// Returns true only when ReleaseRequest returns 0; completion is then reported through
			// OnAsyncEvent. A nonzero result disposes and clears the status so that a later call
			// can try again.
			bool bReturn = false;
			if ((!IsDisposed) && (m_CdsPo != null) && (m_AsyncCloseState == null))
			{
				m_AsyncCloseState = new AsyncStatus( this );
				int hr = m_CdsPo.ReleaseRequest( m_AsyncCloseState );
				if (hr != 0)
				{
					m_AsyncCloseState.Dispose();
					m_AsyncCloseState = null;
				}
				else
					bReturn = true;
			}
			return bReturn;
		}

		/// <summary>
		/// Method to react on asynchronous method calls.
		/// </summary>
		/// <param name="state">Current state.</param>
		void IAsyncStatusCallback.OnAsyncEvent(FDTCDSModuleWrapperInterface.IAsyncStatus state)
		{
			// Only Succeeded, Failed and Aborted are acted on; other states are ignored. The m_Dtm
			// check ensures ActiveXStopped and OnApplicationClosed are sent once. The cast assumes
			// the status object was created by PrepareToRelease.
			switch (state.GetStatus())
			{
				case FDTCDSModuleWrapperInterface.enumAsyncStatus.AsyncStatus_Succeeded:
				case FDTCDSModuleWrapperInterface.enumAsyncStatus.AsyncStatus_Failed:
				case FDTCDSModuleWrapperInterface.enumAsyncStatus.AsyncStatus_Aborted:
					if( m_Dtm != null)
					{
						m_Dtm.ActiveX.ActiveXStopped(m_InvokeId);
						m_Dtm.Events.OnApplicationClosed(m_InvokeId);
            m_Dtm = null;
            m_InvokeId = "";
					}

				    ((AsyncStatus)state).Dispose();
					break; /* AsyncStatus_Succeeded */
			}
		}

		void IAsyncStatusCallback.OnProgress(int progress, string text, bool visible)
		{
			// This callback always throws, because progress is not handled here.
			throw new Exception("IAsyncStatusCallback.OnProgress is not implemented in UIWrapper.");
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are disposed only on explicit disposal, while the presentation object
			// references are dropped in both cases.
			if( disposing )
			{
				if( components != null ) 
					components.Dispose();
			}

			m_CdsUiHost = null;
			m_CdsPo = null;

			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support 
		/// </summary>
		private void InitializeComponent()
		{
#region autocode
      this.SuspendLayout();
			// 
			// CDSUIWrapper
			// 
			this.AutoSize = true;
			this.BackColor = System.Drawing.Color.White;
			this.Name = "CDSUIWrapper";
			this.Size = new System.Drawing.Size( 1000, 700 );
			this.ResumeLayout(false);
#endregion autocode
		}
		#endregion
	}
}
