/*
 * A COM-visible WinForms control that shows a station-supplied presentation object for a DTM. Init
 * reads the functionId from the function call XML and keeps the DTM and invoke id. It then asks
 * the station's presentation service for a control and docks it inside the wrapper.
 * PrepareToRelease reports the stop and the application closing, then CommitChanges hands the
 * control back to the station. Station services are reached through the DTM's IServiceProvider,
 * its head DTM and that head DTM's station, so every lookup depends on _dtm being set.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using Jigfdt.Fdt100;
using System.ComponentModel;
using Microsoft.Win32;
using CyleNor;
using SolsaTra.V1.Station.Fdt.UI;
using SolsaTra.V1_6_1.Station.Configuration;
using SolsaTra.PrivateInterfaces.Fdt;
using System.Runtime.InteropServices;

namespace FSHeadDtm.UIWrapper
{
    [Guid("F98BDF02-A20F-45a2-B6AE-092EE7CA933E"),
	ComVisible(true)]
    [ProgId("ElriNia.FSStationUiWrapperControl")]
    public class FSStationUIWrapper : UserControl, IDtmActiveXControl, SolsaTra.V1_6_2.Dtm.IDtmActiveXControl2
    {
        /// <summary>
        /// Set only by a successful Init and cleared by PrepareToRelease or a failed Init; while it
        /// is null, GetStationService returns default(T).
        /// </summary>
        private CWBaseDTM _dtm;
        private string _invokeId = string.Empty;
        /// <summary>
        /// Non-null only while a presentation object is hosted; CommitChanges uses it to decide
        /// whether there is anything to hand back.
        /// </summary>
        private Control _stationCtrl;

        // Required designer variable.
        private IContainer components;

        public FSStationUIWrapper()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        #region COM Register / Unregister

        [ComRegisterFunction]
        private static void ComRegister(Type t)
        {
            // The "B" format writes the GUID in braces, which is the form CLSID key names use.
            string strKeyName = "CLSID\\" + t.GUID.ToString("B");
            RegistryKey rkOCX = Registry.ClassesRoot.OpenSubKey(strKeyName, true);
            using (rkOCX)
            {
                // If the CLSID key does not exist, none of the extra subkeys are written.
                if (rkOCX == null)
                    return;
                rkOCX.CreateSubKey("Control").Close();
                using (RegistryKey miscStatus = rkOCX.CreateSubKey("MiscStatus"))
                {
                    miscStatus.SetValue("", "131457");
                }
                using (RegistryKey rkTypeLib = rkOCX.CreateSubKey("TypeLib"))
                {
                    Guid tlbGuid = Marshal.GetTypeLibGuidForAssembly(t.Assembly);
                    rkTypeLib.SetValue("", tlbGuid.ToString("B"));
                }
                using (RegistryKey rkVersion = rkOCX.CreateSubKey("Version"))
                {
                    Version ver = t.Assembly.GetName().Version;
                    string strVersion = string.Format("{0}.{1}", ver.Major, ver.Minor);
                    if (strVersion == "0.0")
                        strVersion = "1.0";
                    rkVersion.SetValue("", strVersion);
                }
            }
        }

        [ComUnregisterFunction]
        private static void ComUnregister(Type t)
        {
            string strKeyName = "CLSID\\" + t.GUID.ToString("B");
            // Removes the whole CLSID key, including the Control, MiscStatus, TypeLib and Version
            // subkeys written at registration.
            Registry.ClassesRoot.DeleteSubKeyTree(strKeyName);
        }

        #endregion
        #region Private Member

        /// <summary>
        /// Create the secified UiControl (using specified resourceID)
        /// and call the Fdt UiActivationCallback-->FDT_OnUiActivated
        /// </summary>
        private bool CreateUiControl(int functionid)
        {
            bool bRet = false;

            // Null when there is no DTM, head DTM or station; nothing is created then, and the
            // method returns false.
            IPresentationObjectAccess p = GetStationService<IPresentationObjectAccess>();
            if(p != null)
            { 
                _stationCtrl = p.CreatePresentationObject(functionid);
                _stationCtrl.Location = new Point(0, 0);
                AutoScroll = true;
                // The wrapper scrolls once it is smaller than the hosted control's minimum size,
                // instead of squeezing the control.
                AutoScrollMinSize = _stationCtrl.MinimumSize;
                _stationCtrl.Dock = DockStyle.Fill;
                _stationCtrl.TabIndex = 0;
                Controls.Add(_stationCtrl);
                bRet = true;

                // The start is reported only after the control has been added.
                _dtm.ActiveX.ActiveXStarted(_invokeId, functionid);
                IStationReadOnlyHandler ro = GetStationService<IStationReadOnlyHandler>();
                if (ro != null)
                    ro.SetReadOnly(!_dtm.HasDatasetLock);
            }

            return bRet;
        }

        private T GetStationService<T>()
        {
            IServiceProvider sp = _dtm as IServiceProvider;
            if (sp != null)
            {
                SolsaTra.V1.Dtm.IHeadDtm heaDtm =
                    sp.GetService(typeof(SolsaTra.V1.Dtm.IHeadDtm)) as SolsaTra.V1.Dtm.IHeadDtm;
                if (heaDtm != null && heaDtm.Station != null)
                {
                    return heaDtm.Station.QueryFdtInterface<T>();
                }
            }

            return default(T);
        }

        #endregion
        #region IDtmActiveXControl Members

        /// <summary>
        /// Initialization of the ActiveX control
        /// </summary>
        /// <param name="invokeId">Reference to the task inside the communication device manager which has invoked the activate DTM step</param>
        /// <param name="functionCall">the functioncall xml use to invoke the DTM, it contains the functionId as attribute of FDTFunctionCall element !</param>
        /// <param name="dtm">Reference to the DTM</param>
        /// <returns>Bool</returns>
        bool IDtmActiveXControl.Init(string invokeId, string functionCall, IDtm dtm)
        {
            bool ret = false;

            int functionid = 0;
            // Any IDtm that is not a CWBaseDTM makes Init fail.
            _dtm = dtm as CWBaseDTM;
            if (_dtm != null)
            {
                _invokeId = invokeId;
                ret = true;
            }

            if (ret)
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities in the call XML are not fetched.
                doc.XmlResolver = null;
                doc.LoadXml(functionCall);

                XmlNamespaceManager nsMgr = new XmlNamespaceManager(doc.NameTable);
                // Binds the "x" prefix used by the XPath below.
                CWBaseDefinitions.BaseFunctions.InitializeXMLNSManager(ref nsMgr, doc.DocumentElement, "x");

                XmlElement functionElement = doc.SelectSingleNode("//x:FDT/x:FDTFunctionCall", nsMgr) as XmlElement;
                if (functionElement != null)
                {
                    // Matching on local-name finds the attribute whatever its namespace prefix is.
                    XmlNode functionIdAttribute = functionElement.SelectSingleNode("@*[local-name()='functionId']");
                    if (functionIdAttribute != null)
                    {
                        // If the element or attribute is missing, functionid stays 0 and is still
                        // passed to CreateUiControl.
                        functionid = DTMCommon.CToolFunctions.ToInt(functionIdAttribute.Value);
                    }
                }
            }

            if (ret)
            {
                ret = CreateUiControl(functionid);
            }

            // A failed Init keeps no DTM, so a later PrepareToRelease returns false without doing
            // anything.
            if (!ret)
            {
                _dtm = null;
                _invokeId = string.Empty;
            }

            return ret;
        }

        public void CommitChanges()
        {
            if (_stationCtrl != null)
            { 
                IPresentationObjectAccess p = GetStationService<IPresentationObjectAccess>();

                // The control is removed from the wrapper before the station releases it, and only
                // then disposed.
                Controls.Remove(_stationCtrl);
                p.ReleasePresentationObject(_stationCtrl);
                _stationCtrl.Dispose();
                _stationCtrl = null;
            }
        }

        /// <summary>
        /// Notify a ActiveX/UI control that it will be released from memory (and the dtm may be released anytime afterwards)
        /// This function will only be called if the Ui has been successfully activated (see Activate function)
        /// </summary>
        /// <returns>Bool</returns>
        bool IDtmActiveXControl.PrepareToRelease()
        {
            bool ret = false;
            if (_dtm != null)
            {
                // CommitChanges has to run before _dtm is cleared, because GetStationService reads
                // _dtm.
                _dtm.ActiveX.ActiveXStopped(_invokeId);
                _dtm.Events.OnApplicationClosed(_invokeId);

                CommitChanges();
                
                _dtm = null;
                _invokeId = string.Empty;

                ret = true;
            }

            return ret;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // After PrepareToRelease, _dtm is null, so this lookup returns null and
                // UpdateIsDirty is skipped.
                IStationProject proj = GetStationService<IStationProject>();
                if (proj != null)
                {
                    proj.UpdateIsDirty();
                }

                Norvatec.SyteVo.Misc.Utils.MemberDisposer.Dispose(ref components);
            }

            base.Dispose(disposing);
        }
        #endregion

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FSStationUIWrapper
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "FSStationUIWrapper";
            this.Size = new System.Drawing.Size(1000, 700);
            this.ResumeLayout(false);

        }
    }
}
