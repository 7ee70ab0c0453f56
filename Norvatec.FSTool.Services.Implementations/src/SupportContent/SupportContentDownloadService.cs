/*
 * Downloads a list of support-content files one at a time and checks each against its expected
 * CRC32. When every file succeeds, it moves them into the updates folder under sequential names
 * for the install step. InDownloadUpdates refuses to start while the shared sync service reports
 * another download or update, or while this instance is already running, and it raises
 * OutDownloadCompleted on every refusal. The remote download service drives the loop through its
 * completion and cancellation events, and each completion advances a one-based index into
 * _downloads. DownloadCompleted is the single exit: it moves or deletes the files, releases the
 * download lock and raises OutDownloadCompleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using Microsoft.VisualBasic.FileIO;
using Norvatec.FSTool.Services.Interfaces;
using Norvatec.FSTool.Services.Interfaces.Enums;
using log4net;

namespace Norvatec.FSTool.Services.Implementations.SupportContent
{
    public class SupportContentDownloadService : ServiceContainer, ISupportContentDownloadService
    {
        private readonly IConfigurationService _configService;
        /// <summary>
        /// Refilled from the caller's sequence at each start and indexed as
        /// _downloads[_currentFileIndex - 1] by the Current* properties.
        /// </summary>
        private readonly List<AvailableDownload> _downloads = new List<AvailableDownload>();
        private readonly ILog _logger = LogManager.GetLogger(typeof(SupportContentDownloadService));
        /// <summary>
        /// Maps each file's FileId text to its local path once the remote service reports the
        /// transfer as done. It is read when moving files after a successful run and cleared both
        /// at the start of a run and after the move.
        /// </summary>
        private readonly Dictionary<string, string> _downloadedFiles = new Dictionary<string, string>();
        private readonly IRemoteDownloadService _downloadService;
        private readonly IZipService _zipService;
        private readonly ISupportContentProcessSyncService _syncService;
        /// <summary>
        /// True from the start of a run until DownloadCompleted. It blocks a second start in this
        /// instance and makes Dispose cancel and fail the running download.
        /// </summary>
        private bool _inProgress;
        /// <summary>
        /// One-based position of the file in progress: 1 for the first entry, and equal to
        /// _downloads.Count for the last.
        /// </summary>
        private int _currentFileIndex;

        public SupportContentDownloadService(IConfigurationService configService, IRemoteDownloadService downloadService, IZipService zipService, ISupportContentProcessSyncService syncService)
        {
            _configService = configService;
            // Registering dependencies with the ServiceContainer base makes them available through
            // GetService. base.Dispose also disposes the registered instances that are disposable.
            AddService(typeof(IConfigurationService), _configService);

            _downloadService = downloadService;
            AddService(typeof(IRemoteDownloadService), _downloadService);

            _zipService = zipService;
            AddService(typeof(IZipService), _zipService);

            _syncService = syncService;
            AddService(typeof(ISupportContentProcessSyncService), _syncService);

            WireServiceEvents();
        }

        public void InDownloadUpdates(IEnumerable<AvailableDownload> updates)
        {
            // Each refusal still raises OutDownloadCompleted so a waiting caller is released; the
            // previous list and state are left untouched.
            if (IsDownloadPending)
            {
                _logger.Warn("Another instance is processing already a download of support content.");
                InvokeOutDownloadCompleted();
                return;
            }
            if (IsUpdatePending)
            {
                _logger.Warn("Another instance is processing already an update of support content.");
                InvokeOutDownloadCompleted();
                return;
            }
            if (_inProgress)
            {
                _logger.Warn("Download process is already running.");
                InvokeOutDownloadCompleted();
                return;
            }
            // The sequence is enumerated once here. An empty result ends at once, without taking
            // the download lock or creating the download folder.
            _downloads.Clear();
            _downloads.AddRange(updates);
            if (_downloads.Count == 0)
            {
                _logger.Warn("Downloads list is empty.");
                InvokeOutDownloadCompleted();
                return;
            }
            _inProgress = true;
            BeginDownload();
        }

        private bool IsUpdatePending
        {
            get { return _syncService.IsUpdatePending; }
        }

        private bool IsDownloadPending
        {
            get { return _syncService.IsDownloadPending; }
        }

        public void InCancel()
        {
            _downloadService.InCancel();
        }

        public event Action OutDownloadCompleted;

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    // A running download is cancelled and finished as a failure, which deletes the
                    // partial files, releases the download lock and raises OutDownloadCompleted.
                    // The folder is then cleared again in every case.
                    if (_inProgress)
                    {
                        _downloadService.InCancel();
                        DownloadCompleted(false);
                    }
                    DeleteFiles(LocalDownloadPath);
                    UnwireServiceEvents();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void WireServiceEvents()
        {
            _downloadService.OutDownloadCancelled += DownloadServiceDownloadCancelled;
            _downloadService.OutDownloadCompleted += DownloadServiceDownloadCompleted;
        }

        private void UnwireServiceEvents()
        {
            _downloadService.OutDownloadCancelled -= DownloadServiceDownloadCancelled;
            _downloadService.OutDownloadCompleted -= DownloadServiceDownloadCompleted;
        }

        private void DownloadServiceDownloadCompleted(bool success, string destinationFileName)
        {
            // A failed transfer is not recorded and ends the whole run; the files already fetched
            // are removed by DownloadCompleted(false).
            if (!success)
            {
                _logger.ErrorFormat("Download of file {0} failed.", CurrentFileUri);
                DownloadCompleted(false);
                return;
            }
            // The entry is recorded before the CRC check, so it exists even when verification
            // fails; the failure path empties the whole download folder anyway.
            _downloadedFiles.Add(CurrentFileId, destinationFileName);
            if (!CheckCrcSum(destinationFileName, CurrentFileExpectedCrc))
            {
                _logger.ErrorFormat("Crc sum check of file {0} failed.", destinationFileName);
                DownloadCompleted(false);
                return;
            }
            // With three downloads the index goes 1, 2, 3. After the third file verifies, 3 equals
            // Count and the run succeeds; before that, the next file is requested.
            if (_currentFileIndex == _downloads.Count)
            {
                DownloadCompleted(true);
                return;
            }
            _currentFileIndex++;
            BeginDownloadCurrentFile();
        }

        private void DownloadCompleted(bool success)
        {
            _logger.Info("Download completed. Success: " + success);
            // The finally block resets the flag, releases the lock and raises the event even if
            // moving or deleting throws, so a later InDownloadUpdates can start.
            try
            {
                if (success)
                {
                    MoveDownloadedFilesIntoUpdatesFolder();
                }
                else
                {
                    DeleteFiles(LocalDownloadPath);
                }
            }
            finally
            {
                _inProgress = false;
                _syncService.InEndDownload();
                InvokeOutDownloadCompleted();
            }
        }

        private bool CheckCrcSum(string destinationFileName, string expectedCrcValue)
        {
            return _zipService.CheckCRC(destinationFileName, CRCType.Crc32, expectedCrcValue);
        }

        private void MoveDownloadedFilesIntoUpdatesFolder()
        {
            _logger.Debug("Move downloaded files into updates folder.");
            if (_downloadedFiles.Count == 0)
            {
                return;
            }
            CreatePathIfNeeded(LocalUpdatesPath);
            // lastFileId ends up as the key enumerated last. The configuration records it only if
            // every move succeeded, so a partial move leaves FileIdLastUpdate unchanged.
            var lastFileId = string.Empty;
            var moveFailed = false;
            for (var index = 0; index < _downloadedFiles.Count; index++)
            {
                var download = _downloadedFiles.ElementAt(index);
                if (index == _downloadedFiles.Count - 1)
                {
                    lastFileId = download.Key;
                }

                var source = download.Value;
                try
                {
                    // Files are renamed by position plus the source extension: two .zip downloads
                    // become 1.zip and 2.zip, which the install service sorts numerically. A
                    // failed move is logged and the loop goes on with the next file.
                    var uniqueName = string.Format("{0}{1}", index + 1, Path.GetExtension(source));
                    var destination = Path.Combine(LocalUpdatesPath, uniqueName);
                    _logger.InfoFormat("Move {0} to {1}.", source, destination);
                    File.Move(source, destination);
                }
                catch (Exception ex)
                {
                    _logger.ErrorFormat("Exception occurred during moving of file {0}: {1}", source, ex);
                    moveFailed = true;
                }
            }
            if (!moveFailed && !string.IsNullOrEmpty(lastFileId))
            {
                _configService.FileIdLastUpdate = lastFileId;
            }
            // The map is cleared even after a failed move, so the next run starts empty.
            _downloadedFiles.Clear();
        }

        private void DownloadServiceDownloadCancelled()
        {
            _logger.Debug("Download was cancelled.");
            DownloadCompleted(false);
        }

        private void BeginDownload()
        {
            _logger.Debug("Begin download update files.");
            // The index starts at 1, and the download folder is locked before the first request so
            // other instances see IsDownloadPending while files arrive.
            _currentFileIndex = 1;
            _downloadedFiles.Clear();
            CreatePathIfNeeded(LocalDownloadPath);
            _syncService.InBeginDownload();
            BeginDownloadCurrentFile();
        }

        private void DeleteFiles(string path)
        {
            _logger.DebugFormat("Delete downloaded files in {0}", path);
            // Only files directly inside the folder are deleted; subfolders stay. Each delete
            // error is logged and the remaining files are still processed.
            if (!Directory.Exists(path))
            {
                return;
            }
            var files = Directory.GetFiles(path);
            foreach (string file in files)
            {
                try
                {
                    _logger.DebugFormat("Delete downloaded file {0}", file);
                    FileSystem.DeleteFile(file);
                }
                catch (Exception ex)
                {
                    _logger.Error(ex);
                }
            }
        }

        private void CreatePathIfNeeded(string path)
        {
            if (!Directory.Exists(path))
            {
                // Creation errors are logged and not rethrown, so the caller carries on as if the
                // folder existed.
                try
                {
                    Directory.CreateDirectory(path);
                }
                catch (Exception ex)
                {
                    _logger.ErrorFormat("Exception occurred :" + ex.Message);
                }
            }
        }

        private void BeginDownloadCurrentFile()
        {
            _logger.DebugFormat("Begin download file {0}", CurrentFileUri);
            _downloadService.DownloadRemoteFile(CurrentFileUri, LocalDownloadPath);
        }

        private string CurrentFileUri
        {
            // The server root and the entry's relative path are joined as plain strings, with no
            // separator added between them.
            get { return ServerRootPath + _downloads[_currentFileIndex - 1].ServerPath; }
        }

        private string CurrentFileExpectedCrc
        {
            get { return _downloads[_currentFileIndex - 1].Crc; }
        }

        private string CurrentFileId
        {
            get { return _downloads[(_currentFileIndex - 1)].FileId.ToString(); }
        }

        private string ServerRootPath
        {
            get { return _configService.ServerRootPath; }
        }

        private string LocalDownloadPath
        {
            get { return _configService.LocalDownloadPath; }
        }

        private string LocalUpdatesPath
        {
            get { return _configService.LocalUpdatesPath; }
        }

        private void InvokeOutDownloadCompleted()
        {
            // The handler is copied to a local first, so a handler removed on another thread
            // between the null check and the call cannot cause a null invocation.
            var handler = OutDownloadCompleted;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
