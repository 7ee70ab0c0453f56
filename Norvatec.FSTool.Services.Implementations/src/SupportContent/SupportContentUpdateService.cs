/*
 * Front for the support-content workflow. A download request first asks the updates-info service
 * for available updates, then hands the list it reports to the download service. Installation and
 * cancellation go straight to the install and download services. Their completion events are
 * forwarded as OutDownloadUpdatesCompleted and OutInstallUpdatesCompleted.
 */
using System;
using System.ComponentModel.Design;
using Norvatec.FSTool.Services.Interfaces;

namespace Norvatec.FSTool.Services.Implementations.SupportContent
{
    public class SupportContentUpdateService : ServiceContainer, ISupportContentUpdateService
    {
        private readonly ISupportContentDownloadService _downloadService;
        private readonly ISupportContentInstallService _installService;
        private readonly ISupportContentUpdatesInfoService _updatesInfoService;

        public SupportContentUpdateService(ISupportContentDownloadService downloadService, ISupportContentInstallService installService, ISupportContentUpdatesInfoService updatesInfoService)
        {
            _downloadService = downloadService;
            // Registering these also makes the container their owner: base.Dispose in Dispose
            // below disposes each instance that is disposable.
            AddService(typeof(ISupportContentDownloadService), _downloadService);

            _installService = installService;
            AddService(typeof(ISupportContentInstallService), _installService);

            _updatesInfoService = updatesInfoService;
            AddService(typeof(ISupportContentUpdatesInfoService), _updatesInfoService);
            WireServiceEvents();
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    UnwireServiceEvents();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        /// <summary>
        /// This only starts the chain; the actual download begins when
        /// OutDetermineAvailableUpdatesCompleted arrives.
        /// </summary>
        public void InDownloadUpdates()
        {
            _updatesInfoService.InDetermineAvailableUpdates();
        }

        public void InInstallUpdates()
        {
            _installService.InInstallUpdates();
        }

        public void InCancel()
        {
            _downloadService.InCancel();
            // Both services are asked to cancel, regardless of which one is running.
            _installService.InCancel();
        }

        public event Action OutInstallUpdatesCompleted;

        public event Action OutDownloadUpdatesCompleted;

        private void WireServiceEvents()
        {
            _downloadService.OutDownloadCompleted += DownloadCompleted;
            _installService.OutInstallationCompleted += InstallationCompleted;
            _updatesInfoService.OutDetermineAvailableUpdatesCompleted += DetermineAvailableUpdatesCompleted;
        }

        private void DetermineAvailableUpdatesCompleted(System.Collections.Generic.IEnumerable<AvailableDownload> availableDownloads, bool resetInstalledUpdates)
        {
            // An empty list still ends in OutDownloadUpdatesCompleted, because the download
            // service raises its completion event even when there is nothing to fetch.
            _downloadService.InDownloadUpdates(availableDownloads);
        }

        private void UnwireServiceEvents()
        {
            _downloadService.OutDownloadCompleted -= DownloadCompleted;
            _installService.OutInstallationCompleted -= InstallationCompleted;
            _updatesInfoService.OutDetermineAvailableUpdatesCompleted -= DetermineAvailableUpdatesCompleted;
        }

        private void InstallationCompleted()
        {
            var handler = OutInstallUpdatesCompleted;
            if (handler != null)
            {
                handler();
            }
        }

        private void DownloadCompleted()
        {
            var handler = OutDownloadUpdatesCompleted;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
