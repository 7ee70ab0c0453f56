/*
 * Forwards DTM events to the container through its IDtmEvents interface, tracing each call and
 * reporting true only when the container call returned without an exception. Several events are
 * filtered first: by the DTM's current FDT state, by a 0–100 progress range, or by suppressing a
 * repeated online state. Uploads and downloads are tracked by invokeId in a list shared by the
 * Started, Cancelled and Finished methods and the worker-thread senders, synchronised by locking
 * on this instance. A Finished call only hands the notification to a sender, which later removes
 * the id and unlocks the DTM's data set.
 */
using System;
using System.Collections;
using System.Resources;
using System.ComponentModel;
using System.Runtime.Remoting;

using Jigfdt.Fdt100;
using CWBaseDefinitions;

namespace CyleNor
{
  /// <summary>
  /// Forwards events to FDT-Container.
  /// </summary>
  public class PacEvents
  {
    #region Internal methods
    internal PacEvents(CWBaseDTM DTMModule, IFdtContainer pContainer)
    {
      // The container is cast directly, so one that does not implement IDtmEvents throws
      // InvalidCastException here.
      _DtmEvents = (IDtmEvents)pContainer;
      _DTMModule = DTMModule;
      _UpDownloads = new ArrayList();
    }

    /// <summary>
    /// Clears both references and the pending list. Every other method dereferences _DTMModule
    /// first, so none may be called after this.
    /// </summary>
    internal void Release()
    {
      _DtmEvents = null;
      _DTMModule = null;
      _UpDownloads.Clear();
      _UpDownloads = null;
    }

    #endregion Internal methods

    #region Public methods
    /// <summary>
    /// Unlike most forwarders, this passes the invokeId rather than the system tag, and it applies
    /// no state check.
    /// </summary>
    public bool OnApplicationClosed(string invokeId)
    {
      _DTMModule.Tracer.TraceIn();
      bool result = false;

      // Without a container interface, nothing is sent and false is returned.
      if (_DtmEvents != null)
      {
        if (_DTMModule.Tracer.IsEnabled)
        {
          _DTMModule.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "Sending OnApplicationClosed [InvokeId:" + invokeId + "]");
        }

        try
        {
          _DtmEvents.OnApplicationClosed(invokeId);
          result = true;
        }
        catch (Exception rException)
        {
          _DTMModule.Tracer.Exception(TRACE_MODULE.FDT, rException);
        }
      }

      _DTMModule.Tracer.TraceOut();
      return result;
    }

    /// <summary>
    /// Sends the DTM's SystemTag with the event; no state check is made.
    /// </summary>
    internal bool OnFunctionChanged()
    {
      _DTMModule.Tracer.TraceIn();
      bool result = false;

      if (_DtmEvents != null)
      {
        if (_DTMModule.Tracer.IsEnabled)
        {
          _DTMModule.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "Sending OnFunctionChanged");
        }
        try
        {
          _DtmEvents.OnFunctionChanged(_DTMModule.SystemTag);
          result = true;
        }
        catch (Exception rException)
        {
          _DTMModule.Tracer.Exception(TRACE_MODULE.FDT, rException);
        }
      }
      _DTMModule.Tracer.TraceOut();

      return result;
    }

    internal bool OnParameterChanged(string strParameter)
    {
      _DTMModule.Tracer.TraceIn();
      bool result = false;

      if (_DtmEvents != null)
      {
        if (_DTMModule.Tracer.IsEnabled)
        {
          _DTMModule.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "Sending OnParameterChanged [Parameter:" + strParameter + "]");
        }

        try
        {
          _DtmEvents.OnParameterChanged(_DTMModule.SystemTag, strParameter);
          result = true;
        }
        catch (Exception rException)
        {
          _DTMModule.Tracer.Exception(TRACE_MODULE.FDT, rException);
        }
      }
      _DTMModule.Tracer.TraceOut();

      return result;
    }

    /// <summary>
    /// The signature matches SendUploadFinished and SendDownloadFinished, so either can be queued
    /// with an argument array holding the invokeId and the success flag.
    /// </summary>
    public delegate void AsyncUpDownloadFinished(string invokeId, bool bSuccess);

    /// <summary>
    /// Registers the invokeId so that a later OnDownloadFinished accepts it. A duplicate is traced
    /// as an error and leaves the list unchanged.
    /// </summary>
    internal void OnDownloadStarted(string invokeId)
    {
      try
      {
        lock (this)
        {
          if (!_UpDownloads.Contains(invokeId))
          {
            _UpDownloads.Add(invokeId);
          }
          else
          {
            _DTMModule.Tracer.Error(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "OnDownloadStarted called with existing invokeId: " + invokeId);
          }
        }
      }
      finally { }
    }

    /// <summary>
    /// Removes a pending invokeId without notifying the container; an unknown id is only traced.
    /// </summary>
    internal void OnDownloadCancelled(string invokeId)
    {
      try
      {
        lock (this)
        {
          if (_UpDownloads.Contains(invokeId))
          {
            _UpDownloads.Remove(invokeId);
          }
          else
          {
            _DTMModule.Tracer.Error(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "OnDownloadCancelled called with not existing invokeId: " + invokeId);
          }
        }
      }
      finally { }
    }

    /// <summary>
    /// Accepts only an invokeId registered by a Started method; unknown ids are traced and return
    /// false without notifying. True means the sender was handed to ThreadUtil.FireAndForget
    /// without an exception, not that the container received the event.
    /// </summary>
    public bool OnDownloadFinished(string invokeId, bool bSuccess)
    {
      _DTMModule.Tracer.TraceIn();
      bool result = false;

      if (_DtmEvents != null)
      {
        // The sender locks the same object, so on a worker thread it waits until this block is
        // left before it removes the id and unlocks the data set.
        lock (this)
        {
          if (_UpDownloads.Contains(invokeId))
          {
            if (_DTMModule.Tracer.IsEnabled)
            {
              _DTMModule.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "Sending OnDownloadFinished [InvokeId:" + invokeId + "] [Result:" + bSuccess.ToString() + "]");
            }

            try
            {
              AsyncUpDownloadFinished auddi;
              auddi = new AsyncUpDownloadFinished(SendDownloadFinished);
              // The arguments must stay in the delegate's order, invokeId then bSuccess. The id
              // stays in _UpDownloads until the sender runs.
              ThreadUtil.FireAndForget(auddi, new object[] { invokeId, bSuccess });

              // Only a successful download marks all data as loaded; on failure the state is left
              // unchanged, but the sender still unlocks the data set.
              if (bSuccess)
              {
                _DTMModule.Parameter.SetDataSetState = DATASET_STATE.ALL_DATA_LOADED;
              }
              result = true;
            }
            catch (Exception rException)
            {
              _DTMModule.Tracer.Exception(TRACE_MODULE.FDT, rException);
            }
          }
          else
          {
            _DTMModule.Tracer.Error(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "OnDownloadFinished called for invalid invokeId [InvokeId:" + invokeId + "]");
          }
        }
      }

      _DTMModule.Tracer.TraceOut();

      return result;
    }

    /// <summary>
    /// Sent at once, without checking the pending list, so any invokeId is forwarded.
    /// </summary>
    public bool OnInvokedFunctionFinished(string invokeId, bool bSuccessful)
    {
      _DTMModule.Tracer.TraceIn();
      bool result = false;

      if (_DtmEvents != null)
      {
        if (_DTMModule.Tracer.IsEnabled)
        {
          _DTMModule.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "Sending OnInvokedFunctionFinished [InvokeId:" + invokeId + "] [Result:" + bSuccessful.ToString() + "]");
        }

        try
        {
          _DtmEvents.OnInvokedFunctionFinished(invokeId, bSuccessful);

          result = true;
        }
        catch (Exception rException)
        {
          _DTMModule.Tracer.Exception(TRACE_MODULE.FDT, rException);
        }
      }

      _DTMModule.Tracer.TraceOut();
      return result;
    }

    /// <summary>
    /// Upload counterpart of OnDownloadStarted. It shares the same list, so an upload and a
    /// download cannot be pending under the same invokeId at once.
    /// </summary>
    internal void OnUploadStarted(string invokeId)
    {
      try
      {
        lock (this)
        {
          if (!_UpDownloads.Contains(invokeId))
          {
            _UpDownloads.Add(invokeId);
          }
          else
          {
            _DTMModule.Tracer.Error(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "OnUploadStarted called with existing invokeId: " + invokeId);
          }
        }
      }
      finally { }
    }

    /// <summary>
    /// Upload counterpart of OnDownloadCancelled.
    /// </summary>
    internal void OnUploadCancelled(string invokeId)
    {
      try
      {
        lock (this)
        {
          if (_UpDownloads.Contains(invokeId))
          {
            _UpDownloads.Remove(invokeId);
          }
          else
          {
            _DTMModule.Tracer.Error(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "OnUploadCancelled called with not existing invokeId: " + invokeId);
          }
        }
      }
      finally { }
    }

    /// <summary>
    /// Mirrors OnDownloadFinished but queues SendUploadFinished; a successful upload also marks all
    /// data as loaded.
    /// </summary>
    public bool OnUploadFinished(string invokeId, bool bSuccess)
    {
      _DTMModule.Tracer.TraceIn();
      bool result = false;

      if (_DtmEvents != null)
      {
        lock (this)
        {
          if (_UpDownloads.Contains(invokeId))
          {
            if (_DTMModule.Tracer.IsEnabled)
            {
              _DTMModule.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "Sending OnUploadFinished [InvokeId:" + invokeId + "] [Result:" + bSuccess.ToString() + "]");
            }

            try
            {
              AsyncUpDownloadFinished auddi;
              auddi = new AsyncUpDownloadFinished(SendUploadFinished);
              ThreadUtil.FireAndForget(auddi, new object[] { invokeId, bSuccess });

              if (bSuccess)
              {
                _DTMModule.Parameter.SetDataSetState = DATASET_STATE.ALL_DATA_LOADED;
              }
              result = true;
            }
            catch (Exception rException)
            {
              _DTMModule.Tracer.Exception(TRACE_MODULE.FDT, rException);
            }
          }
          else
          {
            _DTMModule.Tracer.Error(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "OnUploadFinished called for invalid invokeId [InvokeId:" + invokeId + "]");
          }
        }
      }

      _DTMModule.Tracer.TraceOut();
      return result;
    }

    /// <summary>
    /// Forwards only in the listed states, and only when the flag differs from the last one sent.
    /// _LastOnlineState starts false, so a first call with false is suppressed, and the sequence
    /// true, false, false sends two events.
    /// </summary>
    internal bool OnOnlineStateChanged(bool bChange)
    {
      _DTMModule.Tracer.TraceIn();
      bool result = false;

      FDT_STATE state = _DTMModule.CurrentState;

      if (
        (state == FDT_STATE.CONFIGURED) ||
        (state == FDT_STATE.COMMUNICATIONSET) ||
        (state == FDT_STATE.GOINGOFFLINE) ||
        (state == FDT_STATE.GOINGONLINE) ||
        (state == FDT_STATE.ONLINE_VALIDATING) ||
        (state == FDT_STATE.ONLINE))
      {
        if (_DtmEvents != null)
        {
          if (_LastOnlineState != bChange)
          {
            // Stored before the container call, so if the call throws, the same value still counts
            // as already sent.
            _LastOnlineState = bChange;

            if (_DTMModule.Tracer.IsEnabled)
            {
              _DTMModule.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "Sending OnOnlineState(" + bChange.ToString() + ")");
            }

            try
            {
              _DtmEvents.OnOnlineStateChanged(_DTMModule.SystemTag, bChange);
              result = true;
            }
            catch (Exception rException)
            {
              _DTMModule.Tracer.Exception(TRACE_MODULE.FDT, rException);
            }
          }
          else
          {
            if (_DTMModule.Tracer.IsEnabled)
            {
              _DTMModule.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "Prevented to send OnOnlineState(" + bChange.ToString() + ") twice");
            }
          }
        }
      }
      _DTMModule.Tracer.TraceOut();
      return result;
    }

    internal bool OnPreparedToRelease()
    {
      _DTMModule.Tracer.TraceIn();
      bool result = false;

      try
      {
        FDT_STATE state = _DTMModule.CurrentState;

        // Sent only in the NEWENABLED, CONFIGURED or DESTROYED states; any other state returns
        // false without a call.
        if (
          (state == FDT_STATE.NEWENABLED) ||
          (state == FDT_STATE.CONFIGURED) ||
          (state == FDT_STATE.DESTROYED))
        {
          if (_DtmEvents != null)
          {
            if (_DTMModule.Tracer.IsEnabled)
            {
              _DTMModule.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "Sending OnPreparedToRelease");
            }

            try
            {
              _DtmEvents.OnPreparedToRelease(_DTMModule.SystemTag);
              result = true;
            }
            catch (Exception rException)
            {
              _DTMModule.Tracer.Exception(TRACE_MODULE.FDT, rException);
            }
          }
        }

      }
      catch (Exception rException)
      {
        // Reached when reading CurrentState throws; failures of the container call are handled by
        // the inner catch.
        if (_DTMModule != null)
        {
          _DTMModule.Tracer.Exception(TRACE_MODULE.FDT, rException);
        }
      }
      _DTMModule.Tracer.TraceOut();
      return result;
    }

    internal bool OnPreparedToReleaseCommunication()
    {
      _DTMModule.Tracer.TraceIn();
      bool result = false;

      FDT_STATE state = _DTMModule.CurrentState;

      // The container is told only in COMMUNICATIONSET; any other state returns false.
      if (state == FDT_STATE.COMMUNICATIONSET)
      {
        if (_DtmEvents != null)
        {
          if (_DTMModule.Tracer.IsEnabled)
          {
            _DTMModule.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "Sending OnPreparedToReleaseCommunication");
          }

          try
          {
            _DtmEvents.OnPreparedToReleaseCommunication(_DTMModule.SystemTag);
            result = true;
          }
          catch (Exception rException)
          {
            _DTMModule.Tracer.Exception(TRACE_MODULE.FDT, rException);
          }
        }
      }
      _DTMModule.Tracer.TraceOut();
      return result;
    }

    /// <summary>
    /// Virtual and without a result: failures are traced but not reported to the caller.
    /// </summary>
    internal virtual void OnScanResponse(string strActiveScan, string strDocument)
    {
      _DTMModule.Tracer.TraceIn();

      if (_DtmEvents != null)
      {
        if (_DTMModule.Tracer.IsEnabled)
        {
          _DTMModule.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "Sending OnScanResponse [Scan:" + strActiveScan + "] [Document:" + strDocument + "]");
        }

        try
        {
          _DtmEvents.OnScanResponse(strActiveScan, strDocument);
        }
        catch (Exception rException)
        {
          _DTMModule.Tracer.Exception(TRACE_MODULE.FDT, rException);
        }
      }
      _DTMModule.Tracer.TraceOut();
    }

    public bool OnErrorMessage(string strMessage)
    {
      _DTMModule.Tracer.TraceIn();
      bool result = false;

      if (_DtmEvents != null)
      {
        if (_DTMModule.Tracer.IsEnabled)
        {
          _DTMModule.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "Sending OnErrorMessage [ErrorMessage:" + strMessage + "]");
        }

        try
        {
          _DtmEvents.OnErrorMessage(_DTMModule.SystemTag, strMessage);
          result = true;
        }
        catch (Exception rException)
        {
          _DTMModule.Tracer.Exception(TRACE_MODULE.FDT, rException);
        }
      }
      _DTMModule.Tracer.TraceOut();
      return result;
    }

    public bool OnProgress(string strLabel, short iPercent, bool bShow)
    {
      _DTMModule.Tracer.TraceIn();
      bool result = false;

      // Out-of-range percentages such as -1 or 101 send nothing and return false.
      if (((iPercent >= 0) && (iPercent <= 100))
        && (_DtmEvents != null))
      {
        if (_DTMModule.Tracer.IsEnabled)
        {
          _DTMModule.Tracer.Trace(TRACE_MODULE.FDT, TRACE_LEVEL.ALWAYS, "Sending OnProgress [Label:" + strLabel + "] [Percentage:" + iPercent + "] [Show:" + bShow.ToString() + "]");
        }

        try
        {
          _DtmEvents.OnProgress(_DTMModule.SystemTag, strLabel, iPercent, bShow);
          result = true;
        }
        catch (Exception rException)
        {
          _DTMModule.Tracer.Exception(TRACE_MODULE.FDT, rException);
        }
      }
      _DTMModule.Tracer.TraceOut();
      return result;
    }
    #endregion Public methods

    #region Private methods
    /// <summary>
    /// Runs on the worker thread under the same lock as the finished methods. The id is removed and
    /// the data set is unlocked even if the container call throws; that exception is only traced.
    /// </summary>
    private void SendUploadFinished(string strInvokeId, bool bSuccess)
    {
      try
      {
        lock (this)
        {
          try
          {
            _DtmEvents.OnUploadFinished(strInvokeId, bSuccess);
          }
          catch (Exception rException)
          {
            _DTMModule.Tracer.Exception(TRACE_MODULE.FDT, rException);
          }
          _UpDownloads.Remove(strInvokeId);

          _DTMModule.UnlockDataset();
        }
      }
      finally { }
    }

    /// <summary>
    /// Download counterpart of SendUploadFinished, queued by OnDownloadFinished.
    /// </summary>
    private void SendDownloadFinished(string strInvokeId, bool bSuccess)
    {
      try
      {
        lock (this)
        {
          try
          {
            _DtmEvents.OnDownloadFinished(strInvokeId, bSuccess);
          }
          catch (Exception rException)
          {
            _DTMModule.Tracer.Exception(TRACE_MODULE.FDT, rException);
          }
          _UpDownloads.Remove(strInvokeId);

          _DTMModule.UnlockDataset();
        }
      }
      finally { }
    }
    #endregion Private methods

    #region Attributes
    /// <summary>
    /// Container event sink cast in the constructor; null after Release.
    /// </summary>
    private IDtmEvents _DtmEvents;
    private CWBaseDTM _DTMModule;
    /// <summary>
    /// invokeId strings of started uploads and downloads not yet finished or cancelled. The
    /// Started, Cancelled and sender methods change it under lock (this).
    /// </summary>
    private ArrayList _UpDownloads;
    /// <summary>
    /// Last online flag sent by OnOnlineStateChanged; defaults to false.
    /// </summary>
    private bool _LastOnlineState;
    #endregion Attributes
  }
}
