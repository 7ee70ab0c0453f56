/*
 * A COM-visible WinForms control that an FDT container loads as a DTM ActiveX control, showing a
 * user interface that the RK512 comm server supplies. ComRegister adds Control, MiscStatus,
 * TypeLib and Version keys under the class's CLSID, and ComUnregister deletes that key tree. Init
 * must run first: it stores the DTM and invoke id, reads functionId from the XML function call,
 * and CreateUI asks the server for a presentation object and docks its control here.
 * PrepareToRelease then raises the application-closed event and DestroyStation removes, releases
 * and disposes that control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using ConfigStorage;
using MessageMng;
using CWConstantDefinitions;
using CWBaseDefinitions;
using CyleNor;
using Jigfdt.Fdt100;

using Norvatec.RK512CommServer.Common;
using Norvatec.RK512CommServer;

namespace Norvatec.CommDtm.RK512CommDtm.UIWrapper
{
  [System.Runtime.InteropServices.ComVisible(true)]
  [System.Runtime.InteropServices.Guid("2C24F3BD-B412-40A1-99EE-012A000761A9")]
  [System.Runtime.InteropServices.ProgId("SPCommDtm2.RK512UiWrapperControl")]
  public class RK512UIWrapper : UserControl , Jigfdt.Fdt100.IDtmActiveXControl
	{
		/// <summary>
		/// Set only when Init receives a ModDtmMain. A failed Init or PrepareToRelease clears it,
		/// and PrepareToRelease does nothing while it is null.
		/// </summary>
		private ModDtmMain m_Dtm = null; // reference to the DTM
		private Control m_DtmCtrl = null; // hold reference of user control from CommServer instead of derived from usercontrol, because dockstyle incompatible
    private IRK512CommServerPresentationObject m_PresentationObj = null;   // reference to presentation object from Commserver, to release it later

    /// <summary>
    /// Passed to OnApplicationClosed on release. It is reset to empty whenever m_Dtm is cleared.
    /// </summary>
    String m_InvokeId = "";
    /// <summary>
    /// handels Com registration function 
    /// </summary>
    /// <param name="t">type of regi</param>
    [System.Runtime.InteropServices.ComRegisterFunction]
    private static void ComRegister(Type t)
    {
      // Format "B" gives the braced GUID form used for CLSID key names.
      string strKeyPath = @"CLSID\" + t.GUID.ToString("B");
      Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(strKeyPath, true);
      try
      {
        // Nothing is written when the CLSID key is absent. The finally block disposes the key
        // either way.
        if (rk!= null)
        {
          rk.CreateSubKey("Control").Close();
          using (Microsoft.Win32.RegistryKey miscStatusKey = rk.CreateSubKey("MiscStatus"))
          {
            miscStatusKey.SetValue("", "131457");
          }
          using (Microsoft.Win32.RegistryKey typelibSubKey = rk.CreateSubKey("TypeLib"))
          {
            // The TypeLib default value is the type library GUID of the assembly that holds the
            // type.
            Guid g = System.Runtime.InteropServices.Marshal.GetTypeLibGuidForAssembly(t.Assembly);
            typelibSubKey.SetValue("", g.ToString("B"));
          }
          using (Microsoft.Win32.RegistryKey versionKey = rk.CreateSubKey("Version"))
          {
            Version v = t.Assembly.GetName().Version;
            string verNum = string.Format("{0}.{1}", v.Major, v.Minor);
            if (verNum == "0.0")
            {
              verNum = "1.0";
            }
            versionKey.SetValue("", verNum);
          }
        }
      }
      finally
      {
        if (rk!=null)
        {
          rk.Dispose();
        }
      }
    }

    [System.Runtime.InteropServices.ComUnregisterFunction]
    private static void ComUnregister(Type t)
    {
      string strKeyPath = @"CLSID\" + t.GUID.ToString("B");
      // DeleteSubKeyTree with one argument throws if the CLSID key does not exist.
      Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(strKeyPath); 
    }

    public RK512UIWrapper()
		{
			InitializeComponent();
		}

    /// <summary>
    /// create UI for function 
    /// </summary>
    /// <param name="functionid"></param>
    /// <returns></returns>
    bool CreateUI(int functionid)
		{
			bool functionReturn = false;
      // If the server lacks the UI connector interface, no UI is built and false is returned, and
      // Init then clears its state.
      IRK512CommServerUIConnector _RK512Server = m_Dtm.RK512CommServer as IRK512CommServerUIConnector;
      if (_RK512Server != null)
      {       
        // functionid is cast straight to FunctionCode. It is 0 when the function call carried no
        // functionId.
        m_PresentationObj = _RK512Server.CreatePresentationObject((FunctionCode)functionid);
        m_DtmCtrl = m_PresentationObj.Control;
        m_DtmCtrl.Location = new System.Drawing.Point(0, 0);
        // Fill docking makes the server's control take the wrapper's whole client area.
        m_DtmCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
        m_DtmCtrl.TabIndex = 0;
        this.Controls.Add(m_DtmCtrl);
        functionReturn = true;
      }
      return functionReturn;
    } // CreateUI

    bool DestroyStation()
    {     
			bool functionReturn = false;
      // With no hosted control, nothing is torn down. The method still returns true.
      if (m_DtmCtrl!=null)
      {
        IRK512CommServerUIConnector _RK512Server = m_Dtm.RK512CommServer as IRK512CommServerUIConnector;
        // The control is detached first, then the server releases its presentation object, and
        // only then is the control disposed.
        this.Controls.Remove(m_DtmCtrl);
         if (_RK512Server != null)
          _RK512Server.ReleasePresentationObject(m_PresentationObj);
        m_DtmCtrl.Dispose(); // dispose usercontrol from commserver
        m_DtmCtrl = null;
        m_PresentationObj = null;

      }
			functionReturn = true;
			return functionReturn;
    } // DestroyStation

#region IDtmActiveXControl Members

    bool IDtmActiveXControl.Init(String invokeId, String functionCall, IDtm dtm)
		{
			bool functionReturn = false;
      int function = 0;
      // The as-cast leaves m_Dtm null for any other DTM type, so Init returns false without
      // parsing the XML.
      m_Dtm = dtm as ModDtmMain;
			if (m_Dtm != null)
			{
        m_InvokeId = invokeId;
        functionReturn = true;
			}

      // read function call 
			if (functionReturn)
			{
				XmlDocument xmlFunctionCall = null;

				xmlFunctionCall = new XmlDocument();
				// A null resolver keeps the parser from fetching external DTDs or entities.
				xmlFunctionCall.XmlResolver = null;
				xmlFunctionCall.LoadXml(functionCall);
        XmlNamespaceManager xmlNsManager = new XmlNamespaceManager(xmlFunctionCall.NameTable);


        BaseFunctions.InitializeXMLNSManager(ref xmlNsManager, xmlFunctionCall.DocumentElement, "x");

				// read out function call here:
        XmlElement xmlFunctionCallElement = xmlFunctionCall.SelectSingleNode("//x:FDT/x:FDTFunctionCall", xmlNsManager) as XmlElement ;

        // This matches a functionId attribute in any namespace. A missing element or attribute
        // leaves function at 0.
        XmlNode functionIdAttribute = xmlFunctionCallElement == null ? null : xmlFunctionCallElement.SelectSingleNode("@*[local-name()='functionId']");
        if (functionIdAttribute != null)
        {
          function = CToolFunctions.ToInt(functionIdAttribute.Value);
        }					

			}
      


			if (functionReturn)
			{
				functionReturn = CreateUI(function);
			}
			
			// Resetting on failure makes a later PrepareToRelease return false without raising
			// events.
			if (!functionReturn)
			{
				m_Dtm = null;
        m_InvokeId = "";
      }

			return functionReturn;
    } // Init

    bool IDtmActiveXControl.PrepareToRelease()
    {
      bool functionReturn = false;

			if (m_Dtm != null)
			{
				((CWBaseDTM)m_Dtm).Events.OnApplicationClosed(m_InvokeId);
        DestroyStation();

				// Clearing m_Dtm makes a second PrepareToRelease call a no-op that returns false.
				m_Dtm = null;
        m_InvokeId = "";
        functionReturn = true;
      }
			
			return functionReturn;
    } // PrepareToRelease

		#region Component Designer generated code

    // Required designer variable.
    private System.ComponentModel.IContainer components = null;
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
      }
      
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.SuspendLayout();
        // 
        // FSStationUIWrapper
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Name = "FSStationUIWrapper";
        this.ResumeLayout(false);

		}

		#endregion
		#endregion
	}
}
