using System;
using System.Runtime.InteropServices;
using SolsaTra.V1.Implementations.Properties;

namespace FSModuleDtm
{
  /// <summary>
  /// Base class for the user as interface between PAC and DTM.
  /// </summary>
  [ComVisible(false)]
  public class DTMBO : CyleNor.CWCustomBusinessObject, IDisposable
  {
    /// <summary>
    /// Saves the dispose status.
    /// </summary>
    private bool m_Disposed = false;

    /// <summary>
    /// Adds the object int.
    /// </summary>
    /// <param name="var">The var.</param>
    /// <param name="defvalue">The defvalue.</param>
    /// <param name="unit">The unit.</param>
    /// <param name="persistent">The persistent.</param>
    /// <param name="validity">if set to <c>true</c> [validity].</param>
    /// <param name="changedcallback">The changedcallback.</param>
    /// <returns></returns>
    private CyleNor.CWGenericDataType AddObjectInt(DTMCommon.VAR var, object defvalue, string unit, CWBaseDefinitions.PERSISTENT persistent, bool validity, CyleNor.ObjectChanged changedcallback)
    {
      CyleNor.CWGenericDataType temp = new CyleNor.CWGenericDataType(var.ToString(), defvalue, unit, persistent);
      temp.Validity = validity;
      AddObject((int)var, temp, changedcallback);
      return temp;
    }

    /// <summary>
    /// Sets the object value.
    /// </summary>
    /// <param name="dataset">The dataset.</param>
    /// <param name="var">The var.</param>
    /// <param name="newvalue">The newvalue.</param>
    /// <param name="updatehandling">if set to <c>true</c> [updatehandling].</param>
    private void SetObjectValue(CWBaseDefinitions.DATASET dataset, DTMCommon.VAR var, object newvalue, bool updatehandling)
    {
      CyleNor.CWGenericDataType bndgBO = GetObject(CWBaseDefinitions.DATASET.BINDING, (int)var);

      if (updatehandling) bndgBO.Handling = CWBaseDefinitions.HANDLING.HANDLING_HIDDEN_CONFIG_INTERN;
      bndgBO.Value = newvalue;
      bndgBO.Status = CWBaseDefinitions.OBJECT_STATUS.OBJST_VALIDATED;

      if (dataset == CWBaseDefinitions.DATASET.CONFIG)
      {
        bndgBO = GetObject(CWBaseDefinitions.DATASET.CONFIG, (int)var);
        bndgBO.Value = newvalue;
        bndgBO.Status = CWBaseDefinitions.OBJECT_STATUS.OBJST_VALIDATED;

      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DTMBO"/> class.
    /// </summary>
    public DTMBO()
    {
      SetDataSet(null, new CyleNor.CWBaseDataSet());
    }

    /// <summary>
    /// Destructor
    /// </summary>
    ~DTMBO()
    {
      try { Dispose(false); }
      catch{}
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      if (!m_Disposed)
      {
        if (Dispose(true))
          GC.SuppressFinalize(this);
        m_Disposed = true;
      }
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    /// <returns></returns>
    private bool Dispose(bool disposing)
    {
      bool result = false;
      if (disposing)
      {
        result = true;
      }
      else
        result = true;
      return result;
    }

    #region Events - session variable

    /// <summary>
    /// Called when the address changed.
    /// </summary>
    /// <param name="Changed">The changed.</param>
    public void OnAddressChanged(CyleNor.CWGenericDataType Changed)
    {
      Tracer.TraceIn();
        CommModule.BusAddress = Changed.Byte;
        DTMModule.Parameter.SetAddress(Convert.ToString(Changed.Byte).PadLeft(1, '0'));
      Tracer.TraceOut();
    }

    /// <summary>
    /// Called when the tag changed.
    /// </summary>
    /// <param name="Changed">The changed.</param>
    public void OnTagChanged(CyleNor.CWGenericDataType Changed)
    {
      Tracer.TraceIn();
      if (DTMModule.Parameter.Tag != Changed.String)
      {
        DTMModule.Parameter.Tag = Changed.String;
        DTMModule.OnParameterChanged(true);
      }
      Tracer.TraceOut();
    }

    #endregion

    #region ICWBusinessObject Member

      /// <summary>
      /// Initializes the data set.
      /// </summary>
      /// <param name="DeviceName">Name of the device.</param>
    public override void InitializeDataSet(string DeviceName)
    {
      Tracer.TraceIn();

      CyleNor.CWGenericDataType temp = null;

      AddObjectInt(DTMCommon.VAR.DeviceName, DeviceName, "", CWBaseDefinitions.PERSISTENT.NODE_PERSISTENT, true, null);

      AddObjectInt(DTMCommon.VAR.MenuAbout, "", "", CWBaseDefinitions.PERSISTENT.NODE_PERSISTENT,
        true, null);

      temp = AddObjectInt(DTMCommon.VAR.Manufacturer, "Melvirix", "", CWBaseDefinitions.PERSISTENT.NODE_PERSISTENT,
        true, null);
      temp.Handling = CWBaseDefinitions.HANDLING.HANDLING_UNIQUE_CONFIG_INTERN;

      temp = AddObjectInt(DTMCommon.VAR.Version, DTMConsts.CDEV_VERSION + " / " + DTMConsts.CDEV_DATE.ToShortDateString(), "", CWBaseDefinitions.PERSISTENT.NODE_PERSISTENT,
        true, null);
      temp.Handling = CWBaseDefinitions.HANDLING.HANDLING_UNIQUE_CONFIG_INTERN;

      temp = AddObjectInt(DTMCommon.VAR.InstallPath, this.GetType().Assembly.Location, "", CWBaseDefinitions.PERSISTENT.NODE_PERSISTENT,
        true, null);
      temp.Handling = CWBaseDefinitions.HANDLING.HANDLING_UNIQUE_CONFIG_INTERN;

      temp = AddObjectInt(DTMCommon.VAR.Copyright, DTMConsts.CDEV_COPYRIGHT, "", CWBaseDefinitions.PERSISTENT.NODE_PERSISTENT,
        true, null);
      temp.Handling = CWBaseDefinitions.HANDLING.HANDLING_UNIQUE_CONFIG_INTERN;

      AddObjectInt(DTMCommon.VAR.MenuParameter, "", "", CWBaseDefinitions.PERSISTENT.NODE_PERSISTENT,
        true, null);

      AddObjectInt(DTMCommon.VAR.Address, (byte)0, "", CWBaseDefinitions.PERSISTENT.NODE_CONFIGURABLE,
        true, OnAddressChanged);

      AddObjectInt(DTMCommon.VAR.Tagname, "", "", CWBaseDefinitions.PERSISTENT.NODE_CONFIGURABLE,
        true, OnTagChanged);

      base.InitializeDataSet(DeviceName);
      Tracer.TraceOut();
    }
    #endregion
  } // class
} // namespace
