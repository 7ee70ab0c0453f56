using System;
using CyleNor;
using SolsaTra.V1.Implementations.Properties;
using System.Runtime.InteropServices;

namespace FSModuleDtm
{
  /// <summary>
  /// Communication part of the module DTM.
  /// </summary>
  [ComVisible(false)]
  public class DTMComm : CWBaseDeviceComm, IDisposable
  {
    /// <summary>
    /// Saves the dispose status.
    /// </summary>
    private bool m_Disposed = false;

    /// <summary>
    /// Initializes a new instance of the <see cref="DTMComm"/> class.
    /// </summary>
    public DTMComm() :
      base(false)
    {
      base.SetXMLConverter = new CWHARTXMLConverter();
      base.Configuration.DirectConnect = true;
    }

    /// <summary>
    /// Destructor
    /// </summary>
    ~DTMComm()
    {
      Dispose(false);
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
      return result;
    }

    /// <summary>
    /// Sets the communication.
    /// </summary>
    /// <returns></returns>
    internal bool SetCommunication()
    {

      bool success = false;
      Tracer.TraceIn();   

      base.SetXMLConverter = new CWHARTXMLConverter();

      success = true;
      Tracer.TraceOut();
      return success;
    }

    #region ICWBusinessObjectsComm Member
    /// <summary>
    /// Gets the download transactions.
    /// </summary>
    /// <param name="TDownload">The t download.</param>
    /// <param name="TCallback">The t callback.</param>
    protected override void GetDownloadTransactions(ref TransactionQueue TDownload, ref ITransactionCallback TCallback)
    {
    }

    /// <summary>
    /// Gets the upload transactions.
    /// </summary>
    /// <param name="TUpload">The t upload.</param>
    /// <param name="TCallback">The t callback.</param>
    protected override void GetUploadTransactions(ref TransactionQueue TUpload, ref ITransactionCallback TCallback)
    {
    }

    /// <summary>
    /// Gets the validation transactions.
    /// </summary>
    /// <param name="TValidation">The t validation.</param>
    /// <param name="TCallback">The t callback.</param>
    /// <returns></returns>
    protected override bool GetValidationTransactions(ref TransactionQueue TValidation, ref ITransactionCallback TCallback)
    {
      return true;
    }


    /// <summary>
    /// Handles the cancel action of the online parameter interface.
    /// </summary>
    /// <param name="invokeId"></param>
    protected override bool HandleIDtmOnlineParameter_CancelAction(string invokeId)
    {
      bool result = false;
      Tracer.TraceIn();
      result = base.HandleIDtmOnlineParameter_CancelAction(invokeId);
      Tracer.TraceOut();
      return result;
    }

    /// <summary>
    /// Handleids the DTM_ online parameter_ download request.
    /// </summary>
    /// <param name="invokeId">The invoke id.</param>
    /// <param name="parameterPath">The parameter path.</param>
    protected override bool HandleIDtmOnlineParameter_DownloadRequest(string invokeId, string parameterPath)
    {
      bool success = true;

      Tracer.TraceIn();

      DTMModule.Events.OnErrorMessage(ResourceHelper.cl0DownloadMustBePerformedOverParentDevice);
      DTMModule.Events.OnDownloadFinished(invokeId, true);

      Tracer.TraceOut();
      return success;
    }

    /// <summary>
    /// Handleids the DTM_ online parameter_ upload request.
    /// </summary>
    /// <param name="invokeId">The invoke id.</param>
    /// <param name="parameterPath">The parameter path.</param>
    protected override bool HandleIDtmOnlineParameter_UploadRequest(string invokeId, string parameterPath)
    {
      bool success = true;

      Tracer.TraceIn();

      DTMModule.Events.OnErrorMessage(ResourceHelper.cl0UploadMustBePerformedOverParentDevice);
      DTMModule.Events.OnUploadFinished(invokeId, true);

      Tracer.TraceOut();
      return success;
    }


    #endregion
  }
}
