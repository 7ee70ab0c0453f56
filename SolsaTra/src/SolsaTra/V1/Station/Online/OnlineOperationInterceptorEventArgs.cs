/*
 * Event data passed at phases of an online operation. The base class carries the operation, the
 * interception kind and a failure flag, and two subclasses fix those values for specific points.
 * AfterUploadCmlRestoredEventArgs always reports Upload with kind During and adds a load context.
 * BeforeHeadDownloadEventArgs always reports Download with kind During and not failed, and lets
 * handlers set a flag that controls whether the head runs after download.
 */
using System;
using SolsaTra.V1.Module.Configuration;
using SolsaTra.V1.Station.Fdt.Online;

namespace SolsaTra.V1.Station.Online
{
    public class OnlineOperationInterceptorEventArgs : EventArgs
    {
        private readonly bool _failed;

        private readonly OnlineOperationInterceptionKind _kind;
        private readonly OnlineOperationType _onlineOperation;

        public OnlineOperationInterceptionKind Kind
        {
            get { return _kind; }
        }

        public OnlineOperationType OnlineOperation
        {
            get { return _onlineOperation; }
        }

        public bool Failed
        {
            get { return _failed; }
        }

        public OnlineOperationInterceptorEventArgs(OnlineOperationType onlineOperation, OnlineOperationInterceptionKind kind, bool failed)
        {
            _onlineOperation = onlineOperation;
            _failed = failed;
            _kind = kind;
        }

        #region Overrides of Object

        public override string ToString()
        {
            // Only the operation appears in the text; Kind and Failed are left out.
            return string.Format("Phase of '{0}'-operation", OnlineOperation);
        }

        #endregion
    }

    public class AfterUploadCmlRestoredEventArgs : OnlineOperationInterceptorEventArgs
    {
        private readonly ILoadContext _context;

        public ILoadContext Context
        {
            get { return _context; }
        }

        /// <summary>
        /// Operation and kind are fixed for every instance; only the failure flag varies.
        /// </summary>
        public AfterUploadCmlRestoredEventArgs(ILoadContext context, bool failed) : base(OnlineOperationType.Upload, OnlineOperationInterceptionKind.During, failed)
        {
            _context = context;
        }

        #region Overrides of Object

        public override string ToString()
        {
            // Shows only the context text, not the inherited operation or failure state.
            return Context.ToString();
        }

        #endregion
    }

    public class BeforeHeadDownloadEventArgs : OnlineOperationInterceptorEventArgs
    {
        private readonly object _progressWindow;
        /// <summary>
        /// Writable so handlers can change it; it starts false, which ToString reports as running
        /// the head after download.
        /// </summary>
        private bool _cancelRunHeadAfterDownload;

        /// <summary>
        /// Gets the progress window.
        /// 
        /// You must not show the download-process-window after calling this method as Station-stuff does this for you.
        /// </summary>
        public object ProgressWindow
        {
            get { return _progressWindow; }
        }


        /// <summary>
        /// Gets or sets a flag whether or not to run head after the station downloaded is completed or not.
        /// </summary>
        public bool CancelRunHeadAfterDownload
        {
            get { return _cancelRunHeadAfterDownload; }
            set { _cancelRunHeadAfterDownload = value; }
        }

        public BeforeHeadDownloadEventArgs(object progressWindow) : base(OnlineOperationType.Download, OnlineOperationInterceptionKind.During, false)
        {
            _progressWindow = progressWindow;
        }

        #region Overrides of Object

        public override string ToString()
        {
            return CancelRunHeadAfterDownload == false ? "Run head after download" : "Don't run head after download.";
        }

        #endregion
    }
}
