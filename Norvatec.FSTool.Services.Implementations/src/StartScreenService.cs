/*
 * Drives the start screen's support content. On Initialize it makes sure the content folder
 * exists, announces that an update has started and asks the update service to install updates.
 * When installation completes it announces completion, publishes the local pages for the current
 * culture and locks the content folder, then starts downloading new updates. A language change
 * republishes the pages. Disposal cancels the update service, unlocks the folder and detaches the
 * handlers. The three injected services are also registered in the ServiceContainer base so they
 * can be looked up by type.
 */
namespace Norvatec.FSTool.Services.Implementations
{
    using System;
    using System.ComponentModel.Design;
    using System.IO;

    using log4net;

    using Norvatec.FSTool.Resources;
    using Norvatec.FSTool.Services.Interfaces;
    using Norvatec.FSTool.Services.Interfaces.Messages;

    public class StartScreenService : ServiceContainer, IStartScreenService
    {
        #region Constructors and Destructors

        /// <summary>
        /// Handlers are attached at construction, so installation completion is observed even
        /// before Initialize is called. Dispose detaches them again.
        /// </summary>
        public StartScreenService(
            IConfigurationService configService,
            ISupportContentUpdateService updateService,
            ISecurityInfoService securityInfoService)
        {
            _configService = configService;
            AddService(typeof(IConfigurationService), _configService);

            _updateService = updateService;
            AddService(typeof(ISupportContentUpdateService), _updateService);

            _securityInfoService = securityInfoService;
            AddService(typeof(ISecurityInfoService), _securityInfoService);

            WireServiceEvents();
        }

        #endregion

        #region Public Events

        public event Action<SupportContentChangedMessage> OutContentChanged;

        public event Action OutContentUpdateStarted;

        public event Action OutContentUpdateCompleted;

        #endregion

        #region IStartScreenService Implementation

        /// <summary>
        /// Pending update work is cancelled before the folder is unlocked. base.Dispose sits in
        /// finally so the container's own disposal still runs if one of these steps throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    _updateService.InCancel();

                    _securityInfoService.Unlock(SupportContentContentRoot);
                    UnwireServiceEvents();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        public void Initialize()
        {
            InstallUpdates();
        }

        #endregion

        #region Methods

        private void CreateSupportContentRootIfNeeded()
        {
            if (Directory.Exists(SupportContentRoot))
            {
                return;
            }

            try
            {
                Directory.CreateDirectory(SupportContentRoot);
            }
            catch (Exception ex)
            {
                _logger.ErrorFormat(
                    "Error occurred during creating of directory {0}:{1}", SupportContentRoot, ex.Message);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Republishing recomputes the page paths, which pick their files by ResourceHelper's
        /// current culture.
        /// </summary>
        public void InLanguageChanged(object sender, EventArgs e)
        {
            InvokeOutContentChanged();
        }

        #endregion

        #region Implementation

        private void WireServiceEvents()
        {
            _updateService.OutInstallUpdatesCompleted += InstallUpdatesCompleted;
            _updateService.OutDownloadUpdatesCompleted += DownloadUpdatesCompleted;
        }

        private void UnwireServiceEvents()
        {
            _updateService.OutInstallUpdatesCompleted -= InstallUpdatesCompleted;
            _updateService.OutDownloadUpdatesCompleted -= DownloadUpdatesCompleted;
        }

        /// <summary>
        /// Runs when the update service reports that installation has finished. The download
        /// request sits in finally, so downloading starts even if a subscriber or the lock call
        /// throws. That exception still propagates to the code raising the event.
        /// </summary>
        private void InstallUpdatesCompleted()
        {
            try
            {
                InvokeOutContentUpdateCompleted();
                InvokeOutContentChanged();
                _securityInfoService.Lock(SupportContentContentRoot);
            }
            finally
            {
                _updateService.InDownloadUpdates();
            }
        }

        private static void DownloadUpdatesCompleted()
        {
        }

        /// <summary>
        /// Does nothing when support content is disabled in configuration, so no events fire and no
        /// install or download happens. A failed folder creation is only logged, and the install
        /// request still goes out. The request is in finally, so an OutContentUpdateStarted
        /// subscriber that throws cannot block it.
        /// </summary>
        private void InstallUpdates()
        {
            if (!_configService.SupportContentEnabled)
            {
                return;
            }

            CreateSupportContentRootIfNeeded();
            try
            {
                InvokeOutContentUpdateStarted();
            }
            finally
            {
                _updateService.InInstallUpdates();
            }
        }

        private void InvokeOutContentChanged()
        {
            // Copying the delegate to a local means an unsubscribe on another thread, between the
            // null check and the call, cannot lead to invoking a null delegate.
            Action<SupportContentChangedMessage> temp = OutContentChanged;
            if (temp != null)
            {
                // Each getter checks the file system, so the message reflects the files present at
                // the moment it is raised.
                temp(new SupportContentChangedMessage(Area1Url, Area2Url, Area2FlashUrl));
            }
        }

        private void InvokeOutContentUpdateStarted()
        {
            Action temp = OutContentUpdateStarted;
            if (temp != null)
            {
                temp();
            }
        }

        private void InvokeOutContentUpdateCompleted()
        {
            Action temp = OutContentUpdateCompleted;
            if (temp != null)
            {
                temp();
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// This is the base for the page paths and the folder that is locked and unlocked.
        /// SupportContentRoot, below, is the folder created at startup. Both come from
        /// configuration.
        /// </summary>
        private string SupportContentContentRoot
        {
            get
            {
                return _configService.SupportContentContentRootPath;
            }
        }

        private string SupportContentRoot
        {
            get
            {
                return _configService.SupportContentRootPath;
            }
        }

        private string SupportContentRootArea1
        {
            get
            {
                return Path.Combine(SupportContentContentRoot, "area1", "html");
            }
        }

        private string SupportContentRootArea2
        {
            get
            {
                return Path.Combine(SupportContentContentRoot, "area2");
            }
        }

        private string Area2FlashUrl
        {
            get
            {
                // Prefers the file for the current culture's two-letter language code and falls
                // back to the English file without checking that it exists. With German, for
                // example, the _de file is used if present, otherwise the _en one. Area1Url and
                // Area2Url follow the same rule.
                string url = Path.Combine(SupportContentRootArea2, 
                    "flash", "sensControl_MiniSite_" + 
                    ResourceHelper.ResourcePackage.CurrentCulture.TwoLetterISOLanguageName + ".swf");
                if (File.Exists(url))
                {
                    return url;
                }

                return Path.Combine(SupportContentRootArea2, "flash", "sensControl_MiniSite_en.swf");
            }
        }

        private string Area1Url
        {
            get
            {
                string url = Path.Combine(SupportContentRootArea1, "Onlinebereich1_content_" + 
                    ResourceHelper.ResourcePackage.CurrentCulture.TwoLetterISOLanguageName + ".html"); 
                if (File.Exists(url))
                {
                    return url;
                }

                return Path.Combine(SupportContentRootArea1, "Onlinebereich1_content_en.html");
            }
        }

        private string Area2Url
        {
            get
            {
                string url = Path.Combine(SupportContentRootArea2, "html",
                    "Onlinebereich2_Mini-Site_content_" + ResourceHelper.ResourcePackage.CurrentCulture.TwoLetterISOLanguageName + ".html");
                if (File.Exists(url))
                {
                    return url;
                }

                return Path.Combine(SupportContentRootArea2, "html", "Onlinebereich2_Mini-Site_content_en.html");
            }
        }

        #endregion

        #region Fields

        private readonly ILog _logger = LogManager.GetLogger(typeof(StartScreenService));

        private readonly IConfigurationService _configService;

        private readonly ISupportContentUpdateService _updateService;

        private readonly ISecurityInfoService _securityInfoService;
        #endregion
    }
}
