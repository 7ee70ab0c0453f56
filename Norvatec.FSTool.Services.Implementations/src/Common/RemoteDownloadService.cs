/*
 * Wraps one WebClient for asynchronous downloads to a local folder, with progress, completion and
 * cancellation events, and for synchronous reading of a remote text file. Proxy settings are read
 * from the configuration service once, in the constructor, and built into the client, so later
 * configuration changes need a new instance. DownloadRemoteFile starts a download and InCancel
 * stops it. The client's completion callback clears the running flag and raises
 * OutDownloadCancelled or OutDownloadCompleted, and only one download runs at a time.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Net;
using log4net;
using Norvatec.FSTool.Services.Interfaces;

namespace Norvatec.FSTool.Services.Implementations.Common
{
    /// <summary>
    /// Defines a remote download service.
    /// </summary>
    /// <seealso cref="IRemoteDownloadService"/>
    public class RemoteDownloadService : ServiceContainer, IRemoteDownloadService
    {
        #region Private Fields

        private readonly IConfigurationService _configService;
        private readonly WebClient _webClient;
        private readonly int _proxyPort;
        private readonly String _proxyUrl;
        private readonly String _userDomain;
        private readonly String _userName;
        private readonly String _userPassword;
        /// <summary>
        /// Last percentage reported by the client, 0 to 100. It is reset on start and on cancel,
        /// and forced to 100 on completion.
        /// </summary>
        private int _downloadProgress;
        /// <summary>
        /// Blocks a second download. It is set only after DownloadFileAsync returns and cleared
        /// only in the completion handler.
        /// </summary>
        private bool _isDownloadRunning;
        private readonly ILog _logger = LogManager.GetLogger(typeof(RemoteDownloadService));
        /// <summary>
        /// Kept so the completion handler can report which file was written.
        /// </summary>
        string _targetFileName;

        #endregion               

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the RemoteDownloadService class.
        /// </summary>
        public RemoteDownloadService(IConfigurationService configService)
        {
            if (configService == null) throw new ArgumentNullException("configService");

            _configService = configService;
            // Registers the configuration service so it can be resolved through this container.
            AddService(typeof(IConfigurationService), _configService);
            // These fields must be filled before CreateWebClient runs, because it reads them.
            _proxyUrl = _configService.ProxyUrl;
            _proxyPort = _configService.ProxyPort;
            _userName = _configService.UserName;
            _userPassword = _configService.UserPassword;
            _userDomain = _configService.UserDomain;
            _webClient =CreateWebClient();
            WireWebClientEvents();
        }

        /// <summary>
        /// Events are unhooked before the client is disposed, so no callback reaches this object
        /// afterwards. base.Dispose runs in finally so the container still releases its services if
        /// that cleanup throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    UnwireWebClientEvents();
                    _webClient.Dispose();
                }

            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #endregion

        #region Utility methods        

        private WebClient CreateWebClient()
        {
            var client = new WebClient();
            if (_configService.UseManualProxy)
            {                
                // The manual proxy uses the stored host and port, with Basic credentials
                // registered for exactly that host and port.
                var proxy = new WebProxy(_proxyUrl, _proxyPort);
                var nwc1 = new CredentialCache();
                var nwc = new NetworkCredential(_userName, _userPassword, _userDomain);
                nwc1.Add(_proxyUrl, _proxyPort, "Basic", nwc);
                proxy.Credentials = nwc1;
                client.Proxy = proxy;
            }
            else
            {
                // Without a manual proxy, the system default proxy is kept and authenticates as
                // the current Windows user.
                client.Proxy.Credentials = CredentialCache.DefaultCredentials;
            }
            // Disables caching, so every request goes to the server and nothing is stored locally.
            client.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
            return client;
        }

        /// <summary>
        /// Tells whether filePath resolves strictly below folderPath. Both paths are made absolute
        /// and the folder gets exactly one trailing separator. With folder "C:\dl", "C:\dl\a.zip"
        /// passes. "C:\dl\..\a.zip" resolves to "C:\a.zip" and fails, "C:\dl2\a.zip" fails the
        /// prefix test, and "C:\dl" itself fails the length test. An empty folder means the current
        /// directory.
        /// </summary>
        private static bool IsInsideFolder(string folderPath, string filePath)
        {
            var basePath = Path.GetFullPath(string.IsNullOrEmpty(folderPath) ? "." : folderPath)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(filePath);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase) && fullPath.Length > basePath.Length;
        }

        private void WireWebClientEvents()
        {
            _webClient.DownloadFileCompleted += WebClientDownloadFileCompleted;
            _webClient.DownloadProgressChanged += WebClientDownloadProgressChanged;
        }

        private void UnwireWebClientEvents()
        {
            _webClient.DownloadFileCompleted -= WebClientDownloadFileCompleted;
            _webClient.DownloadProgressChanged -= WebClientDownloadProgressChanged;
        }
        #endregion
        #region Implementation of IRemoteDownloadService

        #region Event DownloadProgressChanged

        /// <summary>
        /// Event to get forwarded download progress information.
        /// </summary>
        public event Action<int> DownloadProgressChanged;

        #endregion

        #region Event Completed

        /// <summary>
        /// Event gets fired when download has completed.
        /// </summary>
        public event Action<bool,string> OutDownloadCompleted;

        #endregion

        #region Event Cancelled

        /// <summary>
        /// Event gets fired when download was cancelled.
        /// </summary>
        public event Action OutDownloadCancelled;

        #endregion

        #region Method DownloadRemoteFile

        /// <summary>
        /// Downloads the remote file specified by source uri to local disk.
        /// </summary>
        /// <param name="sourceUri">The source URI.</param>
        /// <param name="targetLocalPath">The local target path.</param>
        public void DownloadRemoteFile(string sourceUri, string targetLocalPath)
        {            
            try
            {
                // While a download runs, further calls are ignored without any log entry or event.
                if (!_isDownloadRunning)
                {
                    _downloadProgress = 0;

                    //extract file name from address
                    var fileName = Path.GetFileName(sourceUri.Substring(sourceUri.LastIndexOf("/") + 1));
                    var targetFileName = Path.Combine(targetLocalPath, fileName);
                    if (!IsInsideFolder(targetLocalPath, targetFileName))
                    {
                        _logger.Error("Download failed! Invalid target file name for path: '" + sourceUri + "'");
                        return;
                    }
                    _targetFileName = targetFileName;
                    // An invalid URI or a failed start throws here, before the running flag is
                    // set, so the service stays ready for another attempt. The outer catch logs
                    // the error.
                    _webClient.DownloadFileAsync(new Uri(sourceUri), _targetFileName);
                    _isDownloadRunning = true;
                    _logger.DebugFormat("Download from source '{0}' to local folder '{1}' was initiated", sourceUri, targetLocalPath);
                }
            }
            catch (Exception ex)
            {
                _logger.Error("Download failed! Path: '" + sourceUri + "'", ex);
            }
        }

        #endregion

        #region Method InCancel

        /// <summary>
        /// Cancels download operation.
        /// </summary>
        public void InCancel()
        {
            // Progress is zeroed even when nothing is running.
            _downloadProgress = 0;
            try
            {
                if (_isDownloadRunning)
                {
                    // Cancellation is asynchronous: the completion handler later sees Cancelled
                    // and raises OutDownloadCancelled.
                    _webClient.CancelAsync();
                }
            }
            catch (Exception ex)
            {
                _logger.Error("Cancel download failed!", ex);
            }
        }

        #endregion

        #region Property DownloadProgress

        /// <summary>
        /// Gets the download progress (0 - 100).
        /// </summary>
        public double DownloadProgress
        {
            get
            {
                return _downloadProgress;
            }
        }

        #endregion
        #endregion       

        #region Event handler

        private void WebClientDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            _downloadProgress = e.ProgressPercentage;
            // Only multiples of 5 are forwarded, so 37 is dropped and 40 is sent. A step the
            // client skips (38 straight to 42) sends nothing, and a repeated 40 is sent each time.
            if (_downloadProgress % 5 == 0) // inform subscribers with 5% steps only
            {
                OnDownloadProgressChanged();
            }
        }

        private void WebClientDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Also set to 100 for cancelled and failed downloads, so DownloadProgress alone does
            // not show success.
            _downloadProgress = 100;
            _isDownloadRunning = false;
            if (e.Cancelled)
            {
                OnDownloadCancelled();
                
            }
            else
            {
                // Success means the client reported no error. The stored target file name is
                // passed along in both cases.
                OnDownloadCompleted((e.Error == null), _targetFileName);
            }
        }
        #endregion

        #region OnEvent methods

        private void OnDownloadProgressChanged()
        {
            if (DownloadProgressChanged != null)
            {
                DownloadProgressChanged(_downloadProgress);
            }
        }

        private void OnDownloadCompleted(bool successfull, string targetFileName)
        {
            if (OutDownloadCompleted != null)
            {
                OutDownloadCompleted(successfull, targetFileName);
            }
            if (successfull)
            {
                _logger.DebugFormat("File '{0}' was successfully downloaded", targetFileName);
            }
            else
            {
                _logger.DebugFormat("File '{0}' could not be downloaded", targetFileName);
            }
        }

        private void OnDownloadCancelled()
        {
            if (OutDownloadCancelled != null)
            {
                OutDownloadCancelled();
            }
            _logger.DebugFormat("Download was cancelled by the user");
        }
        #endregion

        #region Method ReadRemoteFile

        /// <summary>
        /// Reads the remote file specified by fileUrl.
        /// </summary>
        /// <param name="fileUri">The file URI.</param>
        /// <returns>String that represents the file content</returns>
        /// <remarks>If an unknown error occurs, this method returns <c>null</c>.</remarks>
        public string ReadRemoteFile(string fileUri)
        {
            try
            {
                // Shares the download WebClient and so its proxy and cache settings. A call made
                // while an asynchronous download runs on that client fails and yields null.
                using (var stream = _webClient.OpenRead(fileUri))
                {
                    using (var reader = new StreamReader(stream))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }            
            catch (Exception ex)
            {
                _logger.Error("Error during remote file reading: " + ex.Message);
                return null;
            }            
        }

        #endregion
    }
}
