/*
 * Installs downloaded support content. A background worker takes the cross-process update mutex
 * and extracts each archive from the updates folder into the content root, in numeric name order.
 * It then deletes the archives and stores a new folder checksum. A copy of the root is kept beside
 * it so a failed or cancelled extraction can be rolled back. InInstallUpdates gives up when the
 * content is locked or a download is pending, and only waits when another update holds the mutex.
 * Every path ends in OutInstallationCompleted: directly on refusal, from the worker's completion,
 * or from the sync service's pending-update event.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using Microsoft.VisualBasic.FileIO;
using Norvatec.FSTool.Services.Interfaces;
using Norvatec.FSTool.Services.Interfaces.Enums;
using log4net;
using System;

namespace Norvatec.FSTool.Services.Implementations.SupportContent
{
    public class SupportContentInstallService : ServiceContainer, ISupportContentInstallService
    {
        private readonly IConfigurationService _configService;
        private readonly BackgroundWorker _worker = new BackgroundWorker();
        private readonly ILog _logger = LogManager.GetLogger(typeof(SupportContentInstallService));
        private readonly IZipService _zipService;
        private readonly ICheckSumService _checkSumService;
        private readonly ISupportContentProcessSyncService _syncService;

        public SupportContentInstallService(IConfigurationService configService, IZipService zipService, ICheckSumService checkSumService, ISupportContentProcessSyncService syncService)
        {
            _configService = configService;
            AddService(typeof(IConfigurationService), _configService);

            _zipService = zipService;
            AddService(typeof (IZipService), _zipService);

            _checkSumService = checkSumService;
            AddService(typeof (ICheckSumService), _checkSumService);

            _syncService = syncService;
            AddService(typeof (ISupportContentProcessSyncService), _syncService);

            // Cancellation support lets InCancel request a stop; ExtractFiles polls for it between
            // archives.
            _worker.WorkerSupportsCancellation = true;
            _worker.DoWork += HandleDoWork;
            _worker.RunWorkerCompleted += HandleRunWorkerCompleted;

            WireServiceEvents();
        }

        private void WireServiceEvents()
        {
            // When another process's update finishes, this instance only reports completion; no
            // installation is started from that event.
            _syncService.OutPendingUpdateCompleted += SyncServicePendingUpdateCompleted;
        }

        private void UnwireServiceEvents()
        {
            _syncService.OutPendingUpdateCompleted -= SyncServicePendingUpdateCompleted;
        }

        private void SyncServicePendingUpdateCompleted()
        {
            _logger.Debug("Pending update completed.");
            InvokeOutInstallationCompleted();
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    UnwireServiceEvents();
                    _worker.DoWork -= HandleDoWork;
                    _worker.RunWorkerCompleted -= HandleRunWorkerCompleted;
                    _worker.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        public void InInstallUpdates()
        {
            InInstallUpdatesCore();
        }

        private void InInstallUpdatesCore()
        {
            // Checks run in this order: content locked by any process, then download lock held,
            // then update mutex present. The first two end at once with the completion event.
            if (IsContentAlreadyInUse)
            {
                _logger.Warn(string.Format("Content is already in use. Cancel the installation."));
                InvokeOutInstallationCompleted();
                return;
            }
            if (IsDownloadPending)
            {
                _logger.Warn(string.Format("Download is already pending. Cancel the installation."));
                InvokeOutInstallationCompleted();
                return;
            }
            // The wait runs on a thread-pool thread inside the sync service, so on this path the
            // completion event is raised from that thread.
            if (IsUpdatePending)
            {
                StartWaitForPendingUpdate();
                return;
            }
            StartUpdate();
        }

        private void StartWaitForPendingUpdate()
        {
            _logger.Debug("Start waiting for pending update.");
            _syncService.InWaitForPendingUpdate();
        }

        private bool IsUpdatePending
        {
            get { return _syncService.IsUpdatePending; }
        }

        private void StartUpdate()
        {
            // A second call while the worker runs is only logged; no extra completion event is
            // raised for it.
            if (!_worker.IsBusy)
            {
                _worker.RunWorkerAsync();
                return;
            }
            _logger.Warn("Update is already started.");
        }

        public event Action OutInstallationCompleted;

        public void InCancel()
        {
            // Cancels both the worker, which only takes effect between archives, and any wait for
            // another process's pending update.
            if (_worker.IsBusy)
            {
                _worker.CancelAsync();
            }
            _syncService.InCancel();
        }

        internal void InvokeOutInstallationCompleted()
        {
            var handler = OutInstallationCompleted;
            if (handler != null)
            {
                handler();
            }
        }

        private string SupportContentRootPath
        {
            get { return _configService.SupportContentContentRootPath; }
        }

        private string BackupSupportContentRootPath
        {
            // The backup sits beside the content root with the suffix appended, so a root named
            // Content is copied to Content_backup.
            get { return SupportContentRootPath + "_backup"; }
        }

        private void HandleRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Raised however the work ended: success, mutex not obtained, failed extraction or
            // cancellation.
            InvokeOutInstallationCompleted();
        }

        private IEnumerable<string> GetDownloadedUpdateFiles()
        {
            // A missing folder, a listing error or an empty folder all return null, which
            // PerformUpdateCore treats as nothing to install.
            if (!Directory.Exists(_configService.LocalUpdatesPath))
            {
                _logger.WarnFormat("Updates folder {0} not found", _configService.LocalUpdatesPath);
                return null;
            }

            string[] supportContentFiles;
            try
            {
                supportContentFiles = Directory.GetFiles(_configService.LocalUpdatesPath);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return null;
            }

            if (supportContentFiles.Length == 0)
            {
                return null;
            }

            // numeric order of the downloads 1.zip ... n.zip (text order would put 10.zip before 2.zip)
            var fileNames = new SortedList<string, string>(Comparer<string>.Create((a, b) =>
                a.Length != b.Length ? a.Length.CompareTo(b.Length) : string.CompareOrdinal(a, b)));
            // Full paths share the same folder prefix, so comparing lengths first still orders
            // ...\2.zip before ...\10.zip. Equal lengths fall back to ordinal order.
            foreach (var file in supportContentFiles)
            {
                fileNames.Add(file, file);
            }

            return fileNames.Values;
        }

        private void HandleDoWork(object sender, DoWorkEventArgs e)
        {
            PerformUpdate();
        }

        private void PerformUpdate()
        {
            _logger.Debug(string.Format("Update started"));
            // If the mutex cannot be taken, the worker stops here without EndUpdate because
            // nothing is owned; HandleRunWorkerCompleted still raises the event.
            if (!BeginUpdate())
            {
                _logger.Debug(string.Format("Update couldn't be started because the process synchronization."));
                return;
            }
            try
            {
                // EndUpdate runs in finally on the same worker thread that took the mutex, which
                // ReleaseMutex requires.
                PerformUpdateCore();
            }
            finally
            {
                EndUpdate();
            }
            _logger.Debug(string.Format("Update completed"));
        }

        private void PerformUpdateCore()
        {
            try
            {
                var downloadedFiles = GetDownloadedUpdateFiles();
                if (downloadedFiles != null)
                {
                    _logger.Debug("Extraction started");
                    // The backup is taken before the first extraction, so a rollback restores the
                    // root as it was before any archive was applied.
                    BackupDestinationFolder();
                    if (!ExtractFiles(downloadedFiles))
                    {
                        return;
                    }
                    _logger.Debug("Extraction completed successfully");
                    // Archives are deleted only after all of them extracted, so a failed or
                    // cancelled run leaves them in the updates folder.
                    DeleteFiles(downloadedFiles);
                    UpdateSupportContentCheckSum();
                }
            }
            catch (Exception ex)
            {
                // Any exception above, including a failed extraction or a delete error, restores
                // the backup; the error is logged and not rethrown.
                RollbackBackupDestinationFolder();
                _logger.Error(ex.Message);
            }
            try
            {
                // The backup is removed after every outcome. After a rollback it has already been
                // renamed back into place, so the existence check inside finds nothing.
                RemoveBackupDestinationFolder();
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
        }

        private void EndUpdate()
        {
            _syncService.InEndUpdate();
        }

        private void UpdateSupportContentCheckSum()
        {
            _configService.CheckSumLastUpdate = _checkSumService.CalculateFolderCheckSum(SupportContentRootPath);
        }

        private void DeleteFiles(IEnumerable<string> zipFiles)
        {
            _logger.Debug("Delete update files");
            foreach (var downloadedFile in zipFiles)
            {
                // A delete error propagates to PerformUpdateCore, whose catch then rolls back.
                File.Delete(downloadedFile);
            }
        }

        private bool ExtractFiles(IEnumerable<string> zipFiles)
        {
            foreach (var downloadedFile in zipFiles)
            {
                _logger.DebugFormat("Extract file {0} to {1}", downloadedFile, SupportContentRootPath);
                // A false result is turned into an exception so that PerformUpdateCore's catch
                // performs the rollback.
                if (!_zipService.ExtractZipFile(downloadedFile, SupportContentRootPath, CRCType.Crc32))
                {
                    throw new InvalidOperationException("Extraction of file " + downloadedFile + " failed");
                }
                // Cancellation is checked only after an archive is fully extracted. A cancelled
                // run restores the backup here and skips deleting the archives and updating the
                // checksum.
                if (_worker.CancellationPending)
                {
                    _logger.Debug("Extraction cancelled");
                    RollbackBackupDestinationFolder();
                    return false;
                }
            }
            return true;
        }

        private bool BeginUpdate()
        {
            return _syncService.InBeginUpdate();
        }

        private bool IsDownloadPending
        {
            get { return _syncService.IsDownloadPending; }
        }

        private bool IsContentAlreadyInUse
        {
            get
            {
                return _syncService.IsContentInUse;
            }
        }

        private void BackupDestinationFolder()
        {
            if (!FileSystem.DirectoryExists(SupportContentRootPath))
            {
                return;
            }
            FileSystem.CopyDirectory(SupportContentRootPath, BackupSupportContentRootPath);
        }

        private void RollbackBackupDestinationFolder()
        {
            // Rollback needs both folders. The current root is deleted entirely, then the backup
            // is renamed to the root's last path segment; since both share a parent, this puts it
            // back at the original location.
            if (!FileSystem.DirectoryExists(SupportContentRootPath))
            {
                return;
            }
            if (!FileSystem.DirectoryExists(BackupSupportContentRootPath))
            {
                return;
            }
            FileSystem.DeleteDirectory(SupportContentRootPath, DeleteDirectoryOption.DeleteAllContents);
            FileSystem.RenameDirectory(BackupSupportContentRootPath, Path.GetFileName(SupportContentRootPath));
        }

        private void RemoveBackupDestinationFolder()
        {
            try
            {
                if (!FileSystem.DirectoryExists(BackupSupportContentRootPath))
                {
                    return;
                }
                FileSystem.DeleteDirectory(BackupSupportContentRootPath, DeleteDirectoryOption.DeleteAllContents);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
        }
    }
}
