/*
 * Hosts a UI for one DTM function inside a COM-visible WinForms control. Init keeps the passed
 * IDtm as a ModDtmMain and reads the functionId attribute from the FDTFunctionCall XML. CreateUI
 * then asks the DTM's RK512 comm server for a presentation object and docks its control inside the
 * wrapper. PrepareToRelease reports the stop to the DTM and tears the UI down through DestroyUI.
 * _dtm and _invokeId are set by a successful Init and cleared on failure or release, so
 * PrepareToRelease does nothing unless Init succeeded first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using CWBaseDefinitions;
using CyleNor;
using Jigfdt.Fdt100;
using Norvatec.CommDtm.RK512CommDtm;
using Norvatec.RK512CommServer;
using Norvatec.RK512CommServer.Common;


namespace Norvatec.CommDtm.RK512CommDtm.UIWrapper
{
    [ComVisible(true)]
    [ProgId("MELSECCommDtm2.RK512UiWrapperControl")]
    [Guid("69FCBA06-58D7-46CC-8CD0-AB9E627521E0")]
	public class RK512UIWrapper : System.Windows.Forms.UserControl, IDtmActiveXControl
    {
        #region inner fields
        private ModDtmMain _dtm = null;
        private Control _dtmCtrl = null;
        private IRK512CommServerPresentationObject _presentationObj = null;
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region COM registration
        [ComRegisterFunction()]
        private static void ComRegister(Type t)
        {
            // The CLSID is written in braced "B" form, for example
            // "{69FCBA06-58D7-46CC-8CD0-AB9E627521E0}", to match the key that regasm creates for
            // the class.
            string keyPath = @"CLSID\" + t.GUID.ToString("B");
            using (RegistryKey ctl = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(keyPath, true))
            {
                // If the class key is absent, no ActiveX subkeys are written.
                if (ctl != null)
                {
                    // An empty "Control" subkey is the COM convention that lists the class as an
                    // ActiveX control for containers.
                    ctl.CreateSubKey("Control").Close();

                    using (RegistryKey ms = ctl.CreateSubKey("MiscStatus"))
                    {
                        ms.SetValue("", "131457");
                    }

                    using (RegistryKey tl = ctl.CreateSubKey("TypeLib"))
                    {
                        Guid gtl = Marshal.GetTypeLibGuidForAssembly(t.Assembly);
                        tl.SetValue("", gtl.ToString("B"));
                    }

                    using (RegistryKey vers = ctl.CreateSubKey("Version"))
                    {
                        Version ver = t.Assembly.GetName().Version;
                        string sVer = string.Format("{0}.{1}", ver.Major, ver.Minor);
                        if (sVer == "0.0")
                        {
                            sVer = "1.0";
                        }

                        vers.SetValue("", sVer);
                    }
                }
            }
        }

        [ComUnregisterFunction()]
        private static void ComUnregister(Type t)
        {
            string keyPath = @"CLSID\" + t.GUID.ToString("B");
            Registry.ClassesRoot.DeleteSubKeyTree(keyPath);
        }
        #endregion

        /// <summary>
        /// Identifies this UI instance in the ActiveXStarted, ActiveXStopped and
        /// OnApplicationClosed notifications. It is empty while the wrapper is not initialized.
        /// </summary>
        private string _invokeId = "";
        public RK512UIWrapper()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns false without touching the UI when the comm server does not implement
        /// IRK512CommServerUIConnector. The int function id is cast directly to FunctionCode.
        /// </summary>
        private bool CreateUI(int functionid)
        {
            bool retval = false;
            IRK512CommServerUIConnector rk512CommServerUIConnector = _dtm.RK512CommServer as IRK512CommServerUIConnector ;         
            if (rk512CommServerUIConnector != null)
            {               
                _presentationObj = rk512CommServerUIConnector.CreatePresentationObject((FunctionCode)functionid);
                _dtmCtrl = _presentationObj.Control;
                _dtmCtrl.Location = new Point(0,0);
                this.AutoScroll = true;
                // The hosted control's MinimumSize becomes the scroll minimum. When the wrapper is
                // larger, Dock Fill stretches the control; when it is smaller, scrollbars appear.
                this.AutoScrollMinSize = _dtmCtrl.MinimumSize;
                _dtmCtrl.Dock = DockStyle.Fill;
                _dtmCtrl.TabIndex = 0;
                this.Controls.Add(_dtmCtrl);
                retval = true;
                _dtm.ActiveX.ActiveXStarted(_invokeId, Convert.ToInt32(functionid));
                _presentationObj.ReadOnly = _dtm.ReadOnly;             
            }
            return retval;
        }

        /// <summary>
        /// Always returns true and does nothing when no control is hosted. The control is removed
        /// from Controls before its presentation object is released and the control is disposed.
        /// </summary>
        private bool DestroyUI()
        {
            bool retval = false;
            if (_dtmCtrl != null)
            {
                IRK512CommServerUIConnector rk512CommServerUIConnector = _dtm.RK512CommServer as IRK512CommServerUIConnector; 
                this.Controls.Remove(_dtmCtrl);
                if (rk512CommServerUIConnector != null)
                {
                    rk512CommServerUIConnector.ReleasePresentationObject(_presentationObj);
                }             
                _dtmCtrl.Dispose();
                _dtmCtrl = null;
                _presentationObj = null;
            }
            retval = true;
            return retval;
        }
        /// <summary>
        /// Returns false if dtm is not a ModDtmMain or the UI cannot be created, and resets the
        /// shared state in that case. A missing FDTFunctionCall element or functionId attribute
        /// leaves the function id at 0.
        /// </summary>
        bool IDtmActiveXControl.Init(string invokeId, string functionCall, IDtm dtm)
        {
            bool retVal = false;
            int functionid = 0;
            _dtm = dtm as ModDtmMain;
            if (_dtm != null)
            {
                _invokeId = invokeId;
                retVal = true;
            }
        
            if (retVal)
            {
                XmlDocument xmlDocument = new XmlDocument();
                // A null resolver stops LoadXml from fetching external DTDs or entities named in
                // the function-call XML.
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(functionCall);
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDocument.NameTable);
                BaseFunctions.InitializeXMLNSManager(ref nsmgr, xmlDocument.DocumentElement, "x");
                XmlElement elemFDTParameter = xmlDocument.SelectSingleNode("//x:FDT/x:FDTFunctionCall", nsmgr) as XmlElement;
                // local-name() matches functionId whatever namespace prefix the attribute carries.
                XmlNode functionIdAttribute = elemFDTParameter == null ? null : elemFDTParameter.SelectSingleNode("@*[local-name()='functionId']");
                if (functionIdAttribute != null)
                {
                    functionid = CToolFunctions.ToInt(functionIdAttribute.Value);
                }
            }

            if (retVal)
            {
                retVal = CreateUI(functionid);
            }
   
            if (!retVal)
            {
                _dtm = null;
                _invokeId = "";
            }
            return retVal;
        }
        
        /// <summary>
        /// Returns false if Init never succeeded or the wrapper was already released. The DTM is
        /// told the UI stopped and closed before the control is destroyed.
        /// </summary>
        bool IDtmActiveXControl.PrepareToRelease()
        {
            bool retVal = false;
            if (_dtm != null)
            {
                _dtm.ActiveX.ActiveXStopped(_invokeId);
                _dtm.Events.OnApplicationClosed(_invokeId);
                DestroyUI();
                _dtm = null;
                _invokeId = "";
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Only the designer components container is disposed here; the hosted control is freed by
        /// DestroyUI.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // component properties
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "RK512UIWrapper";
            this.Size = new System.Drawing.Size(1000, 700);
            this.ResumeLayout(false);
        }
    }
}
