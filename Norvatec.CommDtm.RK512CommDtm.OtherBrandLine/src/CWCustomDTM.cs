/*
 * Supplies the constants, the label lookup helper, the business object and the communication
 * component of an RK512/FlexiLink communication DTM. The business object registers the persisted
 * variables (tag, serial port, baud rates, server configuration) and, just before saving, copies
 * the comm server's configuration string into the Device dataset. The communication component
 * subscribes to the comm server's close event in OnInitialized and drives FDT state changes around
 * OpenCommunication and CloseCommunication. When the server reports a close, it reads the
 * lastBaudRate attribute back into the business object. Both components dispose from OnRelease,
 * and a guard flag keeps each Dispose from running its work twice.
 */
using System;
using System.Xml;
using System.Resources;
using System.Runtime.InteropServices;

using CyleNor;
using CWBaseDefinitions;
using Norvatec.RK512CommServer.Common;

namespace Norvatec.CommDtm.RK512CommDtm
{
  /// <summary> Class declaration </summary>
  [ComVisible(false)]
  internal class DTMConsts
  {
    /// <summary>
    /// Class ID and ProgID of the DTM; CGUI_PROGID_RK512UIWRAPPER below is built by appending a
    /// suffix to CPROGID, so changing CPROGID also changes the UI wrapper ProgID.
    /// </summary>
    public const string CCLASSID = "81032DF5-308F-4547-A2C5-752208B4A374";
    public const string CPROGID = "SPCommDtm2";
    public const string CGUI_PROGID_RK512UIWRAPPER = DTMConsts.CPROGID + ".RK512UiWrapperControl";
    public const string CGUI_CLASSID_RK512UIWRAPPER = "2C24F3BD-B412-40A1-99EE-012A000761A9";

    public const string CDEV_COMPANY = "Bribelia Electric GmbH";
    public const string CDEVDTM_DEVICE = "samosPLAN Communication DTM";
    //RK512CommServer only
    public const string CDEVDTM_RK512_PROTOCOL_GUID = "F22BF6F3-E35C-4FBC-8351-F56ADD60FDF8";
    public const string CDEVDTM_RK512_PROTOCOL_NAME = "RK512";
    public const string CDEVDTM_RK512_CHANNEL_NAME = "RK512";

    /// <summary>
    /// FlexiLink protocol identity, kept as the same GUID/name/channel triple as the RK512 protocol
    /// above.
    /// </summary>
    public const string CDEVDTM_EFILINK_PROTOCOL_GUID = "16E57331-62E4-43A9-AB23-44705563AE46";
    public const string CDEVDTM_EFILINK_PROTOCOL_NAME = "FlexiLink";
    public const string CDEVDTM_EFILINK_CHANNEL_NAME = "FlexiLink";
    public const string CDEV_VERSION = "1.3.0";
    /// <summary>
    /// Name of the child parameter that RK512Channel writes when a child is added;
    /// CCDS_SCANPARAMETER_NO_SCAN is the value it writes there.
    /// </summary>
    public const string CCDS_SCANPARAMETER = "CDSScanParameter";
    public const string CCDS_SCANPARAMETER_NO_SCAN = "{D625E873-C0B4-4fca-8951-48AE1B5FD0B9}";

    /// <summary> Field declaration </summary>
    public static readonly
    DateTime CDEV_DATE = new DateTime(2008, 5, 6);
    public const byte CHART_MANUFACTURER_ID = 0;
    public const byte CHART_DEVICE_ID = 0;

    /// <summary> Constructor declaration </summary>
    public DTMConsts()
    {
    }
  }

  /// <summary> Class declaration </summary>
  [ComVisible(false)]
  public class DTMUtilFunctions
  {
    /// <summary> Method declaration </summary>
    /// <param name="resource"></param>
    /// <param name="entryname"></param>
    /// <param name="defvalue"></param>
    /// <param name="doxmltagging"></param>
    /// <returns></returns>
    internal static string GetLabel(PacResource resource, string entryname, string defvalue, bool doxmltagging)
    {
      // Looks up entryname in the resource; a null or empty result falls back to defvalue. With
      // doxmltagging only double quotes are replaced by &quot;, so the label can be placed inside
      // a double-quoted XML attribute.
      string res = "";
      res = resource.GetResourceLabel(entryname);
      if (res == null) res = defvalue;
      else if (res == "") res = defvalue;
      if (doxmltagging) res = res.Replace("\"", "&quot;");
      return res;
    }

    /// <summary> Method declaration </summary>
    /// <param name="resource"></param>
    /// <param name="menustr"></param>
    /// <returns></returns>
    internal static string GetLabel(PacResource resource, string menustr)
    {
      // Example: menustr "Connect" with no resource entry yields "#Connect#", so a missing entry
      // shows as its key wrapped in # signs; quote escaping is always applied on this path.
      return GetLabel(resource, menustr, "#" + menustr + "#", true);
    }
  }

  /// <summary> Class declaration </summary>
  [ComVisible(false)]
  public class DTMBO : CWCustomBusinessObject, IDisposable
  {
    /// <summary>
    /// Set once Dispose has run, so later calls do nothing.
    /// </summary>
    private bool m_Disposed;
    /// <summary>
    /// Toggled by SetCommunication and ReleaseCommunication and read through IsCommunicationSet.
    /// </summary>
    private bool m_IsCommunicationSet;

    /// <summary> Method declaration </summary>
    /// <param name="var"></param>
    /// <param name="defvalue"></param>
    /// <param name="unit"></param>
    /// <param name="persistent"></param>
    /// <param name="validity"></param>
    /// <param name="changedcallback"></param>
    /// <returns></returns>
    private CWGenericDataType AddObjectInt(VAR var, object defvalue, string unit, PERSISTENT persistent, bool validity, ObjectChanged changedcallback)
    {
      // The enum name of var becomes the object name, and its integer value is the key that
      // GetObject uses later.
      CWGenericDataType obj = new CWGenericDataType(var.ToString(), defvalue, unit, persistent);
      obj.Validity = validity;
      this.AddObject((int)var, obj, changedcallback);
      return obj;
    }

    /// <summary> Method declaration </summary>
    /// <param name="dataset"></param>
    /// <param name="var"></param>
    /// <param name="newvalue"></param>
    /// <param name="updatehandling"></param>
    private void SetObjectValue(DATASET dataset, VAR var, object newvalue, bool updatehandling)
    {
      // The SmartView copy is updated whatever dataset is passed; the Device copy is also updated
      // only when dataset is Device. updatehandling marks only the SmartView object PleaseSave.
      CWGenericDataType obj = GetObject(DATASET.SmartView, (int)var);
      if (updatehandling)
        obj.Handling = HANDLING.PleaseSave;
      obj.Value = newvalue;
      obj.Status = OBJECT_STATUS.Updated;
      if (dataset == DATASET.Device)
      {
        obj = GetObject(DATASET.Device, (int)var);
        obj.Value = newvalue;
        obj.Status = OBJECT_STATUS.Updated;
      } 
    }

    /// <summary> Constructor declaration </summary>
    public DTMBO() : base()
    {
      // Gives the business object a new CWBaseDataSet at construction.
      base.SetDataSet(null, new CWBaseDataSet());
    }

    /// <summary>
    /// Destruktor
    /// </summary>
    ~DTMBO()
    {
      // Exceptions from disposal are swallowed so none escapes the finalizer, where an unhandled
      // exception would end the process.
      try
      {
        this.Dispose(false);
      }
      catch
      {
      }
    }

    public void Dispose()
    {
      // m_Disposed makes repeat calls do nothing; finalization is suppressed only when
      // Dispose(true) reports success.
      if (!m_Disposed)
      {
        // Dispose(bool) release all managed and unmanaged resources.
        if (this.Dispose(true))
        {
          GC.SuppressFinalize(this);
        }
        m_Disposed = true;
      }
    }

    /// <summary>
    /// Both branches return true without releasing anything, so the result only decides whether
    /// Dispose calls GC.SuppressFinalize.
    /// </summary>
    private bool Dispose(bool disposing)
    {
      bool ret = false;
      if (disposing)
      {
        ret = true;
      } 
      else
      {
        // Release all unmanaged objects/resources		
        ret = true;
      }
      return ret;
    }

    /// <summary> Method declaration </summary>
    internal void SetCommunication()
    {
      Tracer.TraceIn();
      m_IsCommunicationSet = true;
      Tracer.TraceOut();
    }

    /// <summary> Method declaration </summary>
    internal void ReleaseCommunication()
    {
      this.m_IsCommunicationSet = false;
    }

	internal bool IsCommunicationSet
	{
		get { return this.m_IsCommunicationSet; }
	}

    /// <summary> Method declaration </summary>
    /// <param name="Changed"></param>
    public void OnTagChanged(CWGenericDataType Changed)
    {
      Tracer.TraceIn();
      // Runs as the ObjectChanged callback registered for VAR.Tagname in InitializeDataSet: copies
      // the new tag string into the module parameters, then signals a parameter change with true.
      this.DTMModule.Parameter.Tag = Changed.String;
      this.DTMModule.OnParameterChanged(true);
      Tracer.TraceOut();
    }

      #region Override Implementation

    /// <summary> Method declaration </summary>
    protected override void OnRelease()
    {
      Tracer.TraceIn();
      this.Dispose();
      base.OnRelease();
      Tracer.TraceOut();
    }

    /// <summary>
    /// </summary>
    /// <param name="DeviceName"></param>
    public override void InitializeDataSet(String DeviceName)
    {
      Tracer.TraceIn();


      // DeviceName is not persisted; the objects below use PERSISTENT.Save.
      AddObjectInt(VAR.DeviceName, DeviceName, "", PERSISTENT.None, true, null);


      // Only the tag gets a change callback, so edits to it reach OnTagChanged.
      AddObjectInt(VAR.Tagname, "", "", PERSISTENT.Save, true, new ObjectChanged(this.OnTagChanged));
      AddObjectInt(VAR.SerialPort, -1, "", PERSISTENT.Save, true, null);
      //last used baudrate:
      AddObjectInt(VAR.LastBaudrate, "9600", "", PERSISTENT.Save, true, null);
      // LastBaudrate starts as the string "9600", while OnCloseCommunication later assigns it an
      // integer read from the comm server configuration.
      AddObjectInt(VAR.AuxBaudrate, "9600", "", PERSISTENT.Save, true, null);
      AddObjectInt(VAR.ServerConfiguration, "", "", PERSISTENT.Save, true, null);

      // Objects are added before the base call, so they already exist when the base initialization
      // runs.
      base.InitializeDataSet(DeviceName);
      Tracer.TraceOut();
    }

    /// <summary> Method declaration </summary>
    /// <param name="resWriter"></param>
    public override void SavePersistentData(System.Resources.ResXResourceWriter resWriter)
    {
      Tracer.TraceIn();
      // Pulls the comm server's current configuration into the Device copy of ServerConfiguration
      // just before the base writes persistent data. If there is no comm server, the stored value
      // is saved unchanged.
      IRK512CommServer rk512CommServer = (this.DTMModule as ModDtmMain).RK512CommServer;
      if (rk512CommServer != null)
      {
        string CommServer =  rk512CommServer.GetConfiguration();
        CWGenericDataType stringdatatype = GetObject(DATASET.Device, (int)VAR.ServerConfiguration);
        stringdatatype.Value = CommServer;   
      }
      base.SavePersistentData(resWriter);
      Tracer.TraceOut();
      
    }
    #endregion
  }

  /// <summary> Class declaration </summary>
  [ComVisible(false)]
  public class DTMComm : CWBaseCommunicationComm, IDisposable
  {
    /// <summary>
    /// Guards Dispose against running its work twice.
    /// </summary>
    private bool m_Disposed;

    /// <summary> Constructor declaration </summary>
    public DTMComm() : base(false)
    {
      // DirectConnect is set at construction, before any connect request.
      this.Configuration.DirectConnect = true;
    }

    /// <summary> Destructor declaration </summary>
    ~DTMComm()
    {
      this.Dispose(false);
    }

    /// <summary> Method declaration </summary>
    public void Dispose()
    {
      // Dispose(bool) release all managed and unmanaged resources.
      if (!m_Disposed)
      {
        if (this.Dispose(true))
        {
          GC.SuppressFinalize(this);
        }
        m_Disposed = true;
      }
    }

    private bool Dispose(bool disposing)
    {
      bool ret = false;
      if (disposing)
      {
        // Removes the handler added in OnInitialized; a new delegate instance removes it because
        // delegate equality compares target and method. The null checks let Dispose run when the
        // module or server is absent.
        if (this.DTMModule != null && (this.DTMModule as ModDtmMain).RK512CommServer != null)
        {
          (this.DTMModule as ModDtmMain).RK512CommServer.OnCloseCommunication -= new OnCloseCommunicationDelegate(OnCloseCommunication);
        }
        ret = true;
      }
      return ret;
    }

    /// <summary> Method declaration </summary>
    private void AbortAll(bool abortflag, bool stopaction)
    {
      Tracer.TraceIn();
      Tracer.TraceOut();
    }


    /// <summary> Method declaration </summary>
    private void OnCloseCommunication()
    {
      Tracer.TraceIn();
      // Called by the comm server's close event. The FDT state is set to Disconnected first, then
      // the server configuration is parsed; an empty string skips parsing.
      this.FDTStateChangeRequest(FDT_STATE.Disconnected);
      string config = (this.DTMModule as ModDtmMain).RK512CommServer.GetConfiguration();
      if(config != "")
      {
        XmlDocument doc = new XmlDocument();
        // A null XmlResolver keeps LoadXml from fetching external resources such as DTDs.
        doc.XmlResolver = null;
        doc.LoadXml(config);
        XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
        // Binds the prefix "x" used by the XPath below, so the namespaced RK512Configuration
        // element can be matched.
        CWBaseDefinitions.BaseFunctions.InitializeXMLNSManager(ref nsmgr, doc.DocumentElement, "x");
        XmlElement configElement = doc.SelectSingleNode("//x:RK512Configuration", nsmgr) as XmlElement;
        if (configElement != null && configElement.HasAttribute("lastBaudRate"))
        {
            // Example: <RK512Configuration lastBaudRate="19200"/> stores 19200 in the Device
            // LastBaudrate. A missing element or attribute leaves it unchanged.
            BOModule.GetObject(DATASET.Device, (int)VAR.LastBaudrate).Value = CToolFunctions.ToInt(configElement.Attributes["lastBaudRate"].Value);
        }
      }
      Tracer.TraceOut();
    }

    /// <summary> Method declaration </summary>
    protected override void OnInitialized()
    {
      Tracer.TraceIn();

      // The handler is added after base initialization, and Dispose removes it again.
      base.OnInitialized ();
      (this.DTMModule as ModDtmMain).RK512CommServer.OnCloseCommunication += new OnCloseCommunicationDelegate(OnCloseCommunication);

      Tracer.TraceOut();
    }

    /// <summary> Method declaration </summary>
    protected override void OnRelease()
    {
      Tracer.TraceIn();
      this.Dispose();
      base.OnRelease();
      Tracer.TraceOut();
    }

    /// <summary>
    /// Reserved for internal purposes.
    /// </summary>
    /// <returns></returns>
    public override bool ConnectRequest()
    {
      bool res = false;
      Tracer.TraceIn();

      res = this.ConnectRequestCore();

      Tracer.TraceOut();
      return res;
    }

    private bool ConnectRequestCore()
    {
      // OpenCommunication runs only if the Connect transition is accepted. On success the state
      // moves to Connected and then Online; on any failure it goes through Disconnect to
      // Disconnected, and the server's result is returned.
      bool result = this.FDTStateChangeRequest(FDT_STATE.Connect);
      if (result)
      {
        result = (this.DTMModule as ModDtmMain).RK512CommServer.OpenCommunication();
      }

      if (result)
      {
        this.FDTStateChangeRequest(FDT_STATE.Connected);
        this.FDTStateChangeRequest(FDT_STATE.Online);
      }
      else
      {
        this.FDTStateChangeRequest(FDT_STATE.Disconnect);
        this.FDTStateChangeRequest(FDT_STATE.Disconnected);
      }

      return result;
    }

    /// <summary>
    /// Reserved for internal purposes.
    /// </summary>
    /// <returns></returns>
    public override bool DisconnectRequest()
    {
      bool res = false;
      Tracer.TraceIn();
      // If either the Disconnect transition or CloseCommunication fails, the state is restored to
      // Connected and Online. Disconnected is not set here; OnCloseCommunication sets it when the
      // server raises its close event.
      res = this.FDTStateChangeRequest(FDT_STATE.Disconnect);
      if (res)
      {
        res = (this.DTMModule as ModDtmMain).RK512CommServer.CloseCommunication();
      }
      if (!res)
      {
        this.FDTStateChangeRequest(FDT_STATE.Connected);
        this.FDTStateChangeRequest(FDT_STATE.Online);
      }
      Tracer.TraceOut();
      return res;
    }


    /// <summary> Method declaration </summary>
    /// <returns></returns>
    internal bool SetCommunication()
    {
      bool res = false;
      Tracer.TraceIn();
      res = true;
      Tracer.TraceOut();
      return res;
    }


    /// <summary> Method declaration </summary>
    /// <returns></returns>
    internal bool ReleaseCommunication()
    {
      bool res = false;
      Tracer.TraceIn();
      AbortAll(false, true);
      res = true;
      Tracer.TraceOut();
      return res;
    }


    /// <summary> Method declaration </summary>
    /// <param name="errormsg"></param>
    internal void DoDisconnect(string errormsg)
    {
        Tracer.TraceIn();
        // Reports errormsg through the module events before disconnecting.
        this.DTMModule.Events.OnErrorMessage(errormsg);
        this.DoDisconnect();
        Tracer.TraceOut();
    }

    /// <summary> Method declaration </summary>
    internal void DoDisconnect()
    {
      Tracer.TraceIn();
      // The bool returned by DisconnectRequest is dropped.
      this.DisconnectRequest();
      Tracer.TraceOut();
    }
  }
}
