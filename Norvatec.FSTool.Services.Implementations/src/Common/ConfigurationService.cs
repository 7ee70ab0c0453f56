using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using log4net;
using Norvatec.FSTool.Services.Interfaces;
using Norvatec.FSTool.Services.Implementations.Properties;

namespace Norvatec.FSTool.Services.Implementations.Common
{
    /// <summary>
    /// Defines a configuration service.
    /// </summary>
    /// <seealso cref="IConfigurationService"/>
    public class ConfigurationService : IConfigurationService
    {
        #region Private Fields
        
        private readonly ILog _logger = LogManager.GetLogger(typeof(ConfigurationService));
        private static readonly byte[] KeyAndVectorBytes = Encoding.ASCII.GetBytes("CHANGEME");        

        #endregion

        #region Private Properties
            
        #region UpdatesConfigFileName

        private string UpdatesConfigFileName
        {
            get
            {
                return Path.Combine(SupportContentRootPath, UpdatesConfigBaseFileName);
            }
        }
        #endregion

        #endregion

        #region Private Constants
        
        /// <summary>
        /// Updates configuration base file name
        /// </summary>
        private const string UpdatesConfigBaseFileName = "updates.config";

        private const string CheckSumLastUpdateKey = "CheckSumLastUpdate";

        private const string FileIdLastUpdateKey = "FileIdLastUpdate";

        #endregion
        
        #region utility methods

        private static string Encrypt(string originalString)
        {
            if (string.IsNullOrEmpty(originalString))
            {
                throw new ArgumentNullException("originalString");
            }

            using (var cryptoProvider = new DESCryptoServiceProvider())
            {
                using (var memoryStream = new MemoryStream())
                {
                    using (
                        var cryptoStream = new CryptoStream(memoryStream,
                                                            cryptoProvider.CreateEncryptor(KeyAndVectorBytes,
                                                                                           KeyAndVectorBytes),
                                                            CryptoStreamMode.Write))
                    {
                        using (var writer = new StreamWriter(cryptoStream))
                        {
                            writer.Write(originalString);
                            writer.Flush();
                            cryptoStream.FlushFinalBlock();
                            writer.Flush();
                            return Convert.ToBase64String(memoryStream.GetBuffer(), 0, (int) memoryStream.Length);
                        }
                    }
                }
            }
        }

        private static string Decrypt(string cryptedString)
        {
            if (string.IsNullOrEmpty(cryptedString))
            {
                throw new ArgumentNullException("cryptedString");
            }

            using (var cryptoProvider = new DESCryptoServiceProvider())
            {
                using (var memoryStream = new MemoryStream(Convert.FromBase64String(cryptedString)))
                {
                    using (
                        var cryptoStream = new CryptoStream(memoryStream,
                                                            cryptoProvider.CreateDecryptor(KeyAndVectorBytes,
                                                                                           KeyAndVectorBytes),
                                                            CryptoStreamMode.Read))
                    {
                        using (var reader = new StreamReader(cryptoStream))
                        {
                            return reader.ReadToEnd();
                        }
                    }
                }
            }
        }

        private ExeConfigurationFileMap GetUpdatesConfigFileMap()
        {
            var fileMap = new ExeConfigurationFileMap { ExeConfigFilename = UpdatesConfigFileName };
            return fileMap;
        }

        #region download update settings 

        private Configuration GetUpdatesConfiguration()
        {
            var configuration = ConfigurationManager.OpenMappedExeConfiguration(GetUpdatesConfigFileMap(), ConfigurationUserLevel.None);
            return configuration;
        }

        private static KeyValueConfigurationElement GetUpdatesConfigElement(Configuration updatesConfiguration, string elementName, string defaultValue)
        {
            try
            {
                var configurationElement = updatesConfiguration.AppSettings.Settings[elementName];
                if (configurationElement == null)
                {
                    updatesConfiguration.AppSettings.Settings.Add(elementName, defaultValue);
                }
                return updatesConfiguration.AppSettings.Settings[elementName];
            }
            catch
            {                
                return null;
            }
        }

        private string GetUpdatesConfigElementValue(string elementName, string defaultValue)
        {
            try
            {
                var updatesConfiguration = GetUpdatesConfiguration();
                var configurationElement = GetUpdatesConfigElement(updatesConfiguration, elementName, defaultValue);
                return configurationElement != null ? configurationElement.Value : defaultValue;
            }
            catch
            {
                return defaultValue;
            }
        }

        private void SetUpdatesConfigElementValue(string elementName, string value)
        {
            var updatesConfiguration = GetUpdatesConfiguration();
            var configurationElement = GetUpdatesConfigElement(updatesConfiguration, elementName, string.Empty);
            if (configurationElement == null) return;
            configurationElement.Value = value;
            try
            {
                updatesConfiguration.Save();
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                //catch and ignore all exceptions (if no write access is available for configuration file)
            }
        }

        #endregion

        #endregion

        #region Implementation of IConfigurationService

        #region SupportContentContentRootPath

        /// <summary>
        /// Gets the full path to the local support content directory.
        /// </summary>
        public string SupportContentContentRootPath
        {
            get { return Path.Combine(SupportContentRootPath, "content"); }
        }

        #endregion

        #region SupportContentRootPath

        /// <summary>
        /// Gets the full path to the local support root directory.
        /// </summary>
        public string SupportContentRootPath
        {
            get { return Path.Combine(Application.CommonAppDataPath, "SupportContent"); }
        }

        #endregion

        #region ServerRootPath

        /// <summary>
        /// Gets the server root path.
        /// </summary>
        public string ServerRootPath
        {
            get { return Settings.Default.ServerRootPath; }
        }

        #endregion

        #region AutoUpdate

        /// <summary>
        /// Gets or sets a value indicating whether updates are done automatically.
        /// </summary>
        public bool AutoUpdate
        {
            get { return Settings.Default.AutoUpdate; }
            set
            {
                Settings.Default.AutoUpdate = value;
                Settings.Default.Save();
            }
        }

        #endregion

        #region UseManualProxy

        /// <summary>
        /// Gets or sets a value indicating whether a manually configured proxy is used.
        /// </summary>
        public bool UseManualProxy
        {
            get { return Settings.Default.UseManualProxy; }
            set
            {
                Settings.Default.UseManualProxy = value;
                Settings.Default.Save();
            }
        }

        #endregion

        #region ProxyPort

        /// <summary>
        /// Gets or sets the proxy port.
        /// </summary>
        public int ProxyPort
        {
            get { return Settings.Default.ProxyPort; }
            set
            {
                Settings.Default.ProxyPort = value;
                Settings.Default.Save();
            }
        }

        #endregion

        #region ProxyUrl

        /// <summary>
        /// Gets or sets the proxy URL.
        /// </summary>
        public string ProxyUrl
        {
            get { return Settings.Default.ProxyUrl; }
            set
            {
                Settings.Default.ProxyUrl = value;
                Settings.Default.Save();
            }
        }

        #endregion

        #region UserName

        /// <summary>
        /// Gets or sets the proxy user name.
        /// </summary>
        public string UserName
        {
            get { return Settings.Default.UserName; }
            set
            {
                Settings.Default.UserName = value;
                Settings.Default.Save();
            }
        }

        #endregion

        #region UserDomain

        /// <summary>
        /// Gets or sets the proxy user domain.
        /// </summary>
        public string UserDomain
        {
            get { return Settings.Default.UserDomain; }
            set
            {
                Settings.Default.UserDomain = value;
                Settings.Default.Save();
            }
        }

        #endregion

        #region UserPassword

        /// <summary>
        /// Gets or sets the proxy user password. The password is stored encrypted.
        /// </summary>
        public string UserPassword
        {
            get
            {
                if (string.IsNullOrEmpty(Settings.Default.UserPassword))
                {
                    return Settings.Default.UserPassword;
                }
                return Decrypt(Settings.Default.UserPassword);
            }
            set
            {
                Settings.Default.UserPassword = !string.IsNullOrEmpty(value) ? Encrypt(value) : value;
                Settings.Default.Save();
            }
        }

        #endregion

        #region SupportContentVisible

        /// <summary>
        /// Gets or sets a value indicating whether the support content is visible.
        /// </summary>
        public bool SupportContentVisible
        {
            get { return Settings.Default.SupportContentVisible; }
            set
            {
                Settings.Default.SupportContentVisible = value;
                Settings.Default.Save();
            }
        }

        #endregion

        #region SupportContentEnabled

        /// <summary>
        /// Gets a value indicating whether the support content is enabled.
        /// </summary>
        public bool SupportContentEnabled
        {
            get { return Settings.Default.SupportContentEnabled; }
        }

        #endregion

        #region EnableResourceNamesCulture

        /// <summary>
        /// Gets a value indicating whether resource names depend on the culture.
        /// </summary>
        public bool EnableResourceNamesCulture
        {
            get { return Settings.Default.EnableResourceNamesCulture; }
        }

        #endregion

        #region CrashReportingEnabled

        /// <summary>
        /// Gets or sets a value indicating whether crash reporting is enabled.
        /// </summary>
        public bool CrashReportingEnabled
        {
            get { return Settings.Default.CrashReportingEnabled; }
            set
            {
                Settings.Default.CrashReportingEnabled = value;
                Settings.Default.Save();
            }
        }

        #endregion

        #region LocalDownloadPath

        /// <summary>
        /// Gets the full path to local directory that is used for downloaded temporary files.
        /// </summary>
        /// <value>The local download path.</value>
        /// <remarks>Read-only</remarks>
        public string LocalDownloadPath
        {
            get { return Path.Combine(SupportContentRootPath, "downloads"); }
        }

        #endregion

        #region LocalUpdatesPath

        /// <summary>
        /// Gets the full path to local directory where all local updates are saved
        /// </summary>
        /// <value>The local updates path.</value>
        public string LocalUpdatesPath
        {
            get { return Path.Combine(SupportContentRootPath, "updates"); }
        }

        #endregion

        #region CheckSumLastUpdate
        /// <summary>
        /// Gets or sets the check sum value of last memory card update
        /// </summary>
        /// <value>The check sum value.</value>
        public int CheckSumLastUpdate
        {
            get
            {
                var checkSumValue = GetUpdatesConfigElementValue(CheckSumLastUpdateKey, string.Empty);

                int value;
                int.TryParse(checkSumValue, out value);
                return value;
            }
            set
            {
                SetUpdatesConfigElementValue(CheckSumLastUpdateKey, value.ToString(CultureInfo.InvariantCulture));
            }
        }
        #endregion

        #region FileIdLastUpdate
        /// <summary>
        /// Gets or sets the FileId value of last memory card update
        /// </summary>
        /// <value>The FileId value.</value>
        public string FileIdLastUpdate
        {
            get
            {
                return GetUpdatesConfigElementValue(FileIdLastUpdateKey, string.Empty);
            }
            set
            {
                SetUpdatesConfigElementValue(FileIdLastUpdateKey, value);
            }
        }
        #endregion        
        #endregion
    }
}
