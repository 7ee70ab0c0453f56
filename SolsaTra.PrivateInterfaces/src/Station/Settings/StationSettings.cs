using System;
using System.Configuration;
using System.Diagnostics.Contracts;
using System.IO;
using System.Reflection;
using log4net;
using Microsoft.Win32;
using SolsaTra.PrivateInterfaces.Properties;
using SolsaTra.V1.Implementations.Misc;
using SolsaTra.V1.Implementations.Settings;

namespace SolsaTra.PrivateInterfaces.Station.Settings
{
    /// <summary>
    /// Class to access some FS Station settings.
    /// </summary>
    public static class StationSettings
    {
        /// <summary>
        /// <c>true</c> when EFI elements must be loaded, otherwise <c>false</c>.
        /// </summary>
        public static bool LoadEfiElements
        {
            get; private set;
        }

        /// <summary>
        /// <c>true</c> when the internal version number (Brandlabel) should be shown, otherwise <c>false</c>.
        /// </summary>
        public static bool ShowInternalVersionNumber
        {
            get; private set;
        }

        /// <summary>
        /// <c>true</c> when ACR analysis should be supported, otherwise <c>false</c>.
        /// </summary>
        public static bool IsAcrEnabled
        {
            get; private set;
        }

        /// <summary>
        /// <c>true</c> when Flexiloop should be supported, otherwise <c>false</c>.
        /// </summary>
        public static bool IsFlexiLoopEnabled
        {
            get; private set;
        }

        /// <summary>
        /// Gets a value indicating whether the tag name export for ProfaceGateway is enabled.
        /// </summary>
        public static bool IsProfaceExportEnabled
        {
            get; private set;
        }

        /// <summary>
        /// Gets a value indicating whether the tag name export for opc servers is enabled.
        /// </summary>
        public static bool IsOpcExportEnabled
        {
            get; private set;
        }

        /// <summary>
        /// Gets a value indicating whether the le cfb filter mechanism is to hide unnecessary FBs is enabled.
        /// </summary>
        public static bool IsLeCfbHideMechanismEnabled
        {
            get; private set;
        }

        /// <summary>
        /// Gets the version of the data recorder control that should be shown.
        /// </summary>
        public static DataRecorderControlViewVersion UseDataRecorderControlViewVersion
        {
            get; private set;
        }

        public static bool IsForceLoginBeforeUploadAvailable
        {
            [Pure]
            get; private set;
        }

        /// <summary>
        /// Gets the FS Station data directory.
        /// </summary>
        public static string DataDirectory
        {
            get
            {
                var configured = Properties.Settings.Default.DataDirectory;
                if (Path.IsPathRooted(configured))
                {
                    // path is not relative
                    return configured;
                }
                Assembly assemblyWhereTheExecutableIs = Assembly.GetExecutingAssembly();
                var codeBase = new Uri(assemblyWhereTheExecutableIs.CodeBase);
                return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(codeBase.LocalPath), configured));
            }
        }

        /// <summary>
        /// Gets the directory containing EFI element XML files.
        /// </summary>
        public static string EfiElementXmlDirectory { get; private set; }

        /// <summary>
        /// Gets the directory containing built-in element XML files.
        /// </summary>
        public static string ElementXmlDirectory
        {
            get
            {
                return Path.Combine(XmlDirectory, "Elements");
            }
        }

        /// <summary>
        /// Gets the directory containing smileys and logos.
        /// </summary>
        public static string ImageDirectory
        {
            get { return Path.Combine(DataDirectory, "images"); }
        }

        /// <summary>
        /// Gets the path of the custom element xml directory.
        /// </summary>
        public static string NorvatecElementModifiableInfoXmlDirectory
        {
            get
            {
                return Path.Combine(GlobalSettings.ApplicationDataDirectory, @"ElementModifiableInfos");
            }
        }

        /// <summary>
        /// Gets the path of the viewsettings file of the station.
        /// </summary>
        public static string ViewSettingsFile
        {
            get
            {
                return Path.Combine(GlobalSettings.ApplicationDataDirectory, @"Views.dat");
            }
        }

        /// <summary>
        /// Gets the directory containing XML files.
        /// </summary>
        public static string XmlDirectory
        {
            get { return Path.Combine(DataDirectory, "xml"); }
        }

        static StationSettings()
        {
            TryCreateDirectory(GlobalSettings.CustomElementsDirectory);
            TryCreateDirectory(GlobalSettings.CustomFBsDirectory);
            TryCreateDirectory(GlobalSettings.PartialAppsDirectory);
            TryCreateDirectory(GlobalSettings.CustomFlexiLineApplicationsDirectory);
            TryCreateDirectory(NorvatecElementModifiableInfoXmlDirectory);
            ReadConfigFile();
        }

        //
        // Private methods
        //

        private static void ReadConfigFile()
        {
            ShowInternalVersionNumber = false;
            LoadEfiElements = true;
            IsForceLoginBeforeUploadAvailable = false;
            var efiElementSubdir = "FsdElements";
            UseDataRecorderControlViewVersion = DataRecorderControlViewVersion.Newest;
            try
            {
                System.Configuration.Configuration config;
                try
                {
                    config = ConfigurationManager.OpenMappedExeConfiguration(GetConfigFileMap(),
                                                                             ConfigurationUserLevel.None);
                }
                catch (Exception ex)
                {
                    // this is still error because Configuration handler returns default settings if file does not exists.
                    LogManager.GetLogger(typeof (StationSettings)).Error("Can't read FSStation.config: " + ex.Message,
                                                                         ex);
                    return;
                }

                IsForceLoginBeforeUploadAvailable = TryGetBoolValue(config, "IsForceLoginBeforeUploadAvailable", false);
                ShowInternalVersionNumber = TryGetBoolValue(config, "ShowInternalVersionNumber", false);
                LoadEfiElements = TryGetBoolValue(config, "LoadEfiElements", true);
                IsAcrEnabled = TryGetBoolValue(config, "IsAcrEnabled", true);
                IsFlexiLoopEnabled = TryGetBoolValue(config, "IsFlexiLoopEnabled", true);
                IsProfaceExportEnabled = TryGetBoolValue(config, "IsProfaceExportEnabled", true);
                IsOpcExportEnabled = TryGetBoolValue(config, "IsOpcExportEnabled", true);
                IsLeCfbHideMechanismEnabled = TryGetBoolValue(config, "IsLeCfbHideMechanismEnabled", false);
                efiElementSubdir = TryGetValue(config, "FsdElementsSubDir", "FsdElements");
                switch (TryGetValue(config, "UseDataRecorderControlViewVersion", "Newest"))
                {
                    case "V1":
                        UseDataRecorderControlViewVersion = DataRecorderControlViewVersion.V1;
                        break;
                    case "Newest":
                    default:
                        UseDataRecorderControlViewVersion = DataRecorderControlViewVersion.Newest;
                        break;
                }
            }
            finally
            {
                DetermineEfiElementXmlDirectory(efiElementSubdir);
            }
        }

        private static void DetermineEfiElementXmlDirectory(string efiElementSubdir)
        {
            // get EFI XML file directory from registry
            try
            {
                EfiElementXmlDirectory = Registry.GetValue(
                    "HKEY_LOCAL_MACHINE\\Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\CDSDTM_is1",
                    "InstallLocation",
                    null) as string;
                if (EfiElementXmlDirectory != null)
                {
                    EfiElementXmlDirectory = Path.Combine(EfiElementXmlDirectory, efiElementSubdir);
                }
            }
            catch (System.Security.SecurityException ex)
            {
                LogManager.GetLogger(typeof (StationSettings)).Error(
                    "Can't determine EFI element XML directory: " + ex.Message, ex);
            }
            catch (IOException ex)
            {
                LogManager.GetLogger(typeof (StationSettings)).Error(
                    "Can't determine EFI element XML directory: " + ex.Message, ex);
            }
        }

        private static bool TryGetBoolValue(System.Configuration.Configuration config, string key, bool defaultValue)
        {
            var stringValue = TryGetValue(config, key, null);
            if (stringValue == null)
            {
                return defaultValue;
            }
            try
            {
                return Convert.ToBoolean(stringValue);
            }
            catch (FormatException ex)
            {
                Log.Station.Error(
                    "Couldn't read setting '" + key + "' from FSStation.config: " + ex.Message + ". Revert to default value.",
                    ex);
                return defaultValue;
            }
        }

        private static string TryGetValue(System.Configuration.Configuration config, string key, string defaultValue)
        {
            try
            {
                return config.AppSettings.Settings[key].Value;
            }
            catch (Exception ex)
            {
                LogManager.GetLogger(typeof(StationSettings)).Error(
                    "Couldn't read setting '" + key + "' from FSStation.config: " + ex.Message, ex);
                return defaultValue;
            }
        }

        private static ExeConfigurationFileMap GetConfigFileMap()
        {
            var exeConfigurationFileMap = new ExeConfigurationFileMap();
            exeConfigurationFileMap.ExeConfigFilename = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"FSStation.config");
            return exeConfigurationFileMap;
        }

        private static void TryCreateDirectory(string path)
        {
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch (Exception ex)
            {
                var msg = string.Format("Couldn't create directory '{0}': {1}.", path, ex.Message);
                Log.Station.Error(msg, ex);
            }
        }
    }

    public enum DataRecorderControlViewVersion
    {
        V1,
        Newest
    }
}
