/*
 * Coordinates support-content work between processes. A named mutex, built from the product name
 * and version, marks a running installation. Locks from the security service on the download
 * folder and on the content root mark a running download and content in use. The mutex must be
 * taken by InBeginUpdate and released by InEndUpdate on the same thread. InWaitForPendingUpdate
 * blocks a thread-pool thread until the mutex can be taken or InCancel fires, and raises
 * OutPendingUpdateCompleted only in the first case.
 */
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using log4net;
using Norvatec.FSTool.Services.Interfaces;

namespace Norvatec.FSTool.Services.Implementations.SupportContent
{
    public class SupportContentProcessSyncService : ServiceContainer, ISupportContentProcessSyncService
    {
        private readonly IConfigurationService _configService;
        private readonly ISecurityInfoService _securityService;
        private readonly ILog _logger = LogManager.GetLogger(typeof(SupportContentProcessSyncService));
        private AutoResetEvent _cancelEvent;
        private readonly string _updateMutexName;
        private Mutex _updateMutex;
        private bool _disposed;

        public SupportContentProcessSyncService(IConfigurationService configService, ISecurityInfoService securityService)
        {
            // Every instance of the same product and version builds the same name, so all of them
            // share one mutex.
            _updateMutexName = string.Format("{0}_{1}_{2}", Application.ProductName, Application.ProductVersion, "_SupportContentUpdatePending");
            _configService = configService;
            AddService(typeof(IConfigurationService), _configService);

            _securityService = securityService;
            AddService(typeof (ISecurityInfoService), _securityService);
        }

        public bool InBeginUpdate()
        {
            try
            {
                _logger.Debug("Get update mutex");
                _updateMutex = new Mutex(false, _updateMutexName);
                // A zero timeout tries once without blocking; the mutex is created unowned, so
                // ownership comes only from this wait.
                if (!_updateMutex.WaitOne(0))
                {
                    // another update owns it
                    _updateMutex.Close();
                    _updateMutex = null;
                    return false;
                }
            }
            catch (AbandonedMutexException)
            {
                // the last update ended without releasing the mutex, which is now owned here
            }
            catch (Exception ex)
            {
                _updateMutex = null;
                _logger.Error(ex);
                return false;
            }
            return true;
        }

        public void InEndUpdate()
        {
            if (_updateMutex == null)
            {
                return;
            }
            try
            {
                _logger.Debug("Release update mutex");
                // ReleaseMutex must run on the acquiring thread. An error is logged, and the
                // handle is still closed so the next InBeginUpdate starts fresh.
                _updateMutex.ReleaseMutex();
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
            _updateMutex.Close();
            _updateMutex = null;
        }

        public bool IsUpdatePending
        {
            get
            {
                // True while any process, this one included, has a handle open on the name,
                // whether or not it owns the mutex; a waiter in WaitForPendingUpdateCore keeps it
                // true as well.
                return MutexExists(_updateMutexName);
            }
        }

        public void InWaitForPendingUpdate()
        {
            // Returns at once; the wait and the completion event happen on a thread-pool thread.
            ThreadPool.QueueUserWorkItem(_ =>
            {
                WaitForPendingUpdateCore();
            });
        }

        private void WaitForPendingUpdateCore()
        {
            const int indexPendingExitedOrSignaled = 0;
            int index;
            using (_cancelEvent = new AutoResetEvent(false))
            using (var mutex = new Mutex(false, _updateMutexName))
            {
                //blocks the current thread until the current WaitHandle receives a signal.
                try
                {
                    // Index 0 means the mutex was acquired because the updating process released
                    // it; index 1 means InCancel set the event.
                    index = WaitHandle.WaitAny(new WaitHandle[] { mutex, _cancelEvent });
                }
                catch (AbandonedMutexException ex)
                {
                    // the updating process ended without releasing the mutex, which is now owned here
                    index = ex.MutexIndex;
                }
                if (index == indexPendingExitedOrSignaled)
                {
                    // The mutex is only a signal here, so it is released at once on this same
                    // thread before the event is raised.
                    mutex.ReleaseMutex();
                }
            }
            if (index == indexPendingExitedOrSignaled)
            {
                InvokeOutPendingUpdateCompleted();
            }
            // Clearing the field turns a later InCancel into a no-op until the next wait starts.
            _cancelEvent = null;
        }

        public event Action OutPendingUpdateCompleted;

        public bool InBeginDownload()
        {
            // The result comes from the security service's lock on the download folder;
            // InEndDownload removes that lock.
            return _securityService.Lock(_configService.LocalDownloadPath);
        }

        public void InEndDownload()
        {
            _securityService.Unlock(_configService.LocalDownloadPath);
        }

        public void InCancel()
        {
            if (_cancelEvent != null)
            {
                _cancelEvent.Set();
            }
        }

        public bool IsDownloadPending
        {
            get
            {
                return _securityService.IsLockedByAnyProcess(_configService.LocalDownloadPath);
            }
        }

        public bool IsContentInUse
        {
            get
            {
                return GetIsContentInUse();
            }
            set
            {
                SetIsContentInUse(value);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Disposal only cancels a pending wait. The mutex held during an update is
                    // released by InEndUpdate, not here.
                    InCancel();
                }
                _disposed = true;
            }
        }

        private void InvokeOutPendingUpdateCompleted()
        {
            var handler = OutPendingUpdateCompleted;
            if (handler != null)
            {
                handler();
            }
        }

        private void SetIsContentInUse(bool value)
        {
            // With no content folder present, setting the flag does nothing.
            if (!Directory.Exists(_configService.SupportContentContentRootPath))
            {
                return;
            }
            if (value)
            {
                _securityService.Lock(_configService.SupportContentContentRootPath);
            }
            else
            {
                _securityService.Unlock(_configService.SupportContentContentRootPath);
            }
        }

        private bool GetIsContentInUse()
        {
            return _securityService.IsLockedByAnyProcess(_configService.SupportContentContentRootPath);
        }

        private static bool MutexExists(string mutexName)
        {
            try
            {
                // Any failure to open, whether the name does not exist or access is denied, is
                // reported as no pending update.
                using (Mutex.OpenExisting(mutexName))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
