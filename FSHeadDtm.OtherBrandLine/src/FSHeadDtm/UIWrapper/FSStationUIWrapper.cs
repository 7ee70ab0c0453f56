/*
 * Hosts a control supplied by the station inside a COM-visible WinForms user control, so an FDT
 * frame can show it as an ActiveX control. Init takes the DTM and an XML function call and reads
 * the functionId attribute from the call. It then asks the station, reached through the DTM's
 * IHeadDtm service, to create the matching control, which is docked to fill the wrapper.
 * PrepareToRelease raises the application-closed event for the stored invoke id, hands the control
 * back to the station and clears the shared fields. PrepareToRelease only acts after a successful
 * Init, because a failed Init leaves m_Dtm null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Jigfdt.Fdt100;
using SolsaTra.V1.Station.Fdt.UI;
using CWBaseDefinitions;
using CyleNor;


namespace FSHeadDtm.UIWrapper
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("62A5EF34-EE02-4a66-96D7-33189AC3110C")]
    [System.Runtime.InteropServices.ProgId("LanveVia.FSStationUiWrapperControl")]
    public class FSStationUIWrapper : UserControl, IDtmActiveXControl
    {
        #region Private Member, COM Registration

        /// <summary>
        /// Set by Init only when the passed DTM is a CWBaseDTM. A non-null value marks the wrapper
        /// as initialised, and the station is looked up through it.
        /// </summary>
        private CWBaseDTM m_Dtm = null;
        private string m_InvokeId = "";
        /// <summary>
        /// Control created by the station. The wrapper holds it until DestroyStation returns it to
        /// the station and disposes it.
        /// </summary>
        private Control m_StationCtrl;
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Runs at COM registration and adds the ActiveX-specific subkeys under the class's CLSID
        /// key. If that key does not exist yet, nothing is written.
        /// </summary>
        [System.Runtime.InteropServices.ComRegisterFunction]
        private static void ComRegister(Type t)
        {
            string CodeBaseKey = "CLSID\\" + t.GUID.ToString("B");

            using (Microsoft.Win32.RegistryKey RegKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(CodeBaseKey, true))
            {
                if (RegKey != null)
                {
                    RegKey.CreateSubKey("Control").Close();

                    using (Microsoft.Win32.RegistryKey MiscStatusKey = RegKey.CreateSubKey("MiscStatus"))
                        MiscStatusKey.SetValue("", "131457");

                    using (Microsoft.Win32.RegistryKey TypeLibKey = RegKey.CreateSubKey("TypeLib"))
                    {
                        Guid TypeLibGuid = System.Runtime.InteropServices.Marshal.GetTypeLibGuidForAssembly(t.Assembly);

                        TypeLibKey.SetValue("", TypeLibGuid.ToString("B"));
                    }

                    using (Microsoft.Win32.RegistryKey VersionKey = RegKey.CreateSubKey("Version"))
                    {
                        Version AssemblyVersion = t.Assembly.GetName().Version;
                        string VersionString = string.Format("{0}.{1}", AssemblyVersion.Major, AssemblyVersion.Minor);

                        if (VersionString == "0.0")
                            VersionString = "1.0";

                        VersionKey.SetValue("", VersionString);
                    }
                }
            }
        }


        [System.Runtime.InteropServices.ComUnregisterFunction]
        private static void ComUnregister(Type t)
        {
            string CodeBaseKey = "CLSID\\" + t.GUID.ToString("B");

            // Removes the whole CLSID key, including the subkeys added at registration.
            Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(CodeBaseKey);
        }
        #endregion

        public FSStationUIWrapper()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns false and creates nothing when the station service cannot be resolved.
        /// </summary>
        private bool CreateStation(int functionid)
        {
            bool result = false;

            IPresentationObjectAccess station = GetStationService<IPresentationObjectAccess>();
            if (station != null)
            {
                m_StationCtrl = station.CreatePresentationObject(functionid);
                m_StationCtrl.Location = new Point(0, 0);
                this.AutoScroll = true;
                // The minimum scroll size is taken from the station control's MinimumSize, so the
                // wrapper shows scroll bars instead of shrinking the docked control below that
                // size.
                this.AutoScrollMinSize = m_StationCtrl.MinimumSize;
                this.Controls.Add(m_StationCtrl);
                m_StationCtrl.Dock = DockStyle.Fill;
                m_StationCtrl.TabIndex = 0;
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Resolves a station interface in three hops: the DTM as IServiceProvider, then its
        /// IHeadDtm service, then QueryFdtInterface on that head DTM's Station. If any hop is
        /// missing, the result is default(T), which is null for the interface types used here.
        /// </summary>
        private T GetStationService<T>()
        {

            IServiceProvider provider = m_Dtm as IServiceProvider;
            if (provider != null)
            {
                SolsaTra.V1.Dtm.IHeadDtm headDtm
                   = provider.GetService(
                      typeof(SolsaTra.V1.Dtm.IHeadDtm))
                      as SolsaTra.V1.Dtm.IHeadDtm;

                if (headDtm != null && headDtm.Station != null)
                {
                    return headDtm.Station.QueryFdtInterface<T>();
                }
            }

            return default(T);
        }

        /// <summary>
        /// The control is removed from this container before it is released and disposed. Clearing
        /// the field makes a second call do nothing. The method returns true even when there was no
        /// control.
        /// </summary>
        private bool DestroyStation()
        {
            bool result = false;
            if (m_StationCtrl != null)
            {
                IPresentationObjectAccess station = GetStationService<IPresentationObjectAccess>();
                this.Controls.Remove(m_StationCtrl);
                station.ReleasePresentationObject(m_StationCtrl);
                m_StationCtrl.Dispose();
                m_StationCtrl = null;
            }
            result = true;
            return result;
        }

        #region IDtmActiveXControl Members

        /// <summary>
        /// Each step runs only if the one before it succeeded: the DTM check gates XML parsing, and
        /// parsing gates CreateStation. Any failure resets m_Dtm and m_InvokeId, so the wrapper
        /// stays uninitialised.
        /// </summary>
        bool IDtmActiveXControl.Init(string invokeId, string functionCall, Jigfdt.Fdt100.IDtm dtm)
        {
            bool result = false;
            int functionId = 0;

            m_Dtm = dtm as CWBaseDTM;
            if (m_Dtm != null)
            {
                m_InvokeId = invokeId;
                result = true;
            }

            if (result)
            {
                System.Xml.XmlDocument xmlFunctionCall = null;
                System.Xml.XmlElement xelFDTFunctionCall = null;
                System.Xml.XmlNamespaceManager namespaceManager = null;

                xmlFunctionCall = new System.Xml.XmlDocument();
                xmlFunctionCall.LoadXml(functionCall);

                namespaceManager = new System.Xml.XmlNamespaceManager(xmlFunctionCall.NameTable);
                // The XPath below uses the prefix "x", which is passed here together with the
                // document element.
                BaseFunctions.InitializeXMLNSManager(ref namespaceManager, xmlFunctionCall.DocumentElement, "x");

                xelFDTFunctionCall = xmlFunctionCall.SelectSingleNode("//x:FDT/x:FDTFunctionCall", namespaceManager) as System.Xml.XmlElement;

                // The attribute is looked up by its local name, whatever prefix binds it. Without
                // it functionId stays 0 and the station is asked for function 0.
                if (xelFDTFunctionCall != null)
                {
                    foreach (System.Xml.XmlAttribute attr in xelFDTFunctionCall.Attributes)
                    {
                        if (attr.LocalName == "functionId")
                        {
                            functionId = DTMCommon.CToolFunctions.ToInt(attr.Value);
                            break;
                        }
                    }
                }
            }

            if (result)
            {
                result = CreateStation(functionId);
            }
            if (!result)
            {
                m_Dtm = null;
                m_InvokeId = "";
            }


            return result;
        }

        bool IDtmActiveXControl.PrepareToRelease()
        {
            bool result = false;

            // Returns false when Init never succeeded or the control has already been released.
            if (m_Dtm != null)
            {
                // The event is raised with the invoke id stored by Init, before the station
                // control is destroyed.
                m_Dtm.Events.OnApplicationClosed(m_InvokeId);
                DestroyStation();
                m_Dtm = null;
                m_InvokeId = "";
                result = true;
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Only the designer container is disposed here. The station control is handed back to the
        /// station only in PrepareToRelease.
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
        /// Designer layout with font-based scaling and a default size of 1000 by 700.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "FSStationUIWrapper";
            this.Size = new System.Drawing.Size(1000, 700);
            this.ResumeLayout(false);
        }
    }
}
