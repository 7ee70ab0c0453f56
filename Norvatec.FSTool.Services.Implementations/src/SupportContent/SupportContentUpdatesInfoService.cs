/*
 * Finds, on a thread-pool thread, which support-content updates the server offers for this product
 * version and reports them through OutDetermineAvailableUpdatesCompleted. The index file under the
 * configured server root is read by the download service. The XML file-info service parses and
 * filters it, and the result is cut down to the updates after the last file id stored in
 * configuration. The three services are also registered in the ServiceContainer base.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Threading;
using System.Windows.Forms;
using log4net;
using Norvatec.FSTool.Services.Interfaces;

namespace Norvatec.FSTool.Services.Implementations.SupportContent
{
    public class SupportContentUpdatesInfoService : ServiceContainer, ISupportContentUpdatesInfoService
    {
        private const string UpdatesIndexFileName = "files.xml";
        private readonly ILog _logger = LogManager.GetLogger(typeof(SupportContentUpdatesInfoService));
        private readonly IConfigurationService _configService;
        private readonly IRemoteDownloadService _downloadService;
        private readonly IXmlFileInfoService _xmlFileInfoService;

        public SupportContentUpdatesInfoService(IConfigurationService configService, IRemoteDownloadService downloadService, IXmlFileInfoService xmlFileInfoService)
        {
            _configService = configService;
            // Registering each dependency lets code holding this container resolve it through
            // GetService.
            AddService(typeof(IConfigurationService), _configService);

            _downloadService = downloadService;
            AddService(typeof(IRemoteDownloadService), _downloadService);

            _xmlFileInfoService = xmlFileInfoService;
            AddService(typeof(IXmlFileInfoService), _xmlFileInfoService);
        }

        public event Action<IEnumerable<AvailableDownload>, bool> OutDetermineAvailableUpdatesCompleted;

        public void InDetermineAvailableUpdates()
        {
            // Returns at once, and the event fires on a pool thread, so handlers touching Windows
            // Forms controls must marshal to the UI thread.
            ThreadPool.QueueUserWorkItem(_ => DetermineAvailableUpdates());
        }

        private void DetermineAvailableUpdates()
        {
            var updates = new List<AvailableDownload>();
            var resetInstalledUpdates = false;
            try
            {
                var xml = _downloadService.ReadRemoteFile(_configService.ServerRootPath + UpdatesIndexFileName);
                if (xml != null)
                {
                    // Drops any '+' suffix, which Version cannot parse: for example, "2.3.1+abc"
                    // becomes Version 2.3.1.
                    var version = new Version(Application.ProductVersion.Split('+')[0]);
                    var downloads = _xmlFileInfoService.GetAvailableDownloads(xml)
                        .FindAll(d => d.CheckVersion(version) && d.CheckDownloadHierarchy());
                    Guid lastFileId;
                    // Nothing downloaded yet: all updates, else those after the last one downloaded.
                    resetInstalledUpdates = !Guid.TryParse(_configService.FileIdLastUpdate, out lastFileId);
                    updates = resetInstalledUpdates
                        ? _xmlFileInfoService.GetAllDownloads(downloads)
                        : _xmlFileInfoService.GetMissingDownloads(downloads, lastFileId);
                }
            }
            catch (Exception ex)
            {
                // On any failure the list stays empty, and resetInstalledUpdates keeps the value
                // it had already reached. The event still fires below.
                _logger.Error("Determination of available updates failed", ex);
            }
            _logger.InfoFormat("{0} updates available (reset installed updates: {1})", updates.Count, resetInstalledUpdates);
            // Copying the delegate first keeps an unsubscribe between the null check and the call
            // from causing a NullReferenceException.
            var handler = OutDetermineAvailableUpdatesCompleted;
            if (handler != null)
            {
                handler(updates, resetInstalledUpdates);
            }
        }
    }
}
