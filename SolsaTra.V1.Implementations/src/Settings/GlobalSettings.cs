using System;
using System.Globalization;
using System.IO;

namespace SolsaTra.V1.Implementations.Settings
{
    /// <summary>
    /// Settings that all parts of the station share: where the user's data lies, the culture
    /// that texts fall back to and the longest text a user may enter.
    /// </summary>
    public static class GlobalSettings
    {
        /// <summary>Gets the longest text (e.g. a tag name) that a user may enter.</summary>
        public static int MaxTextLength
        {
            get { return 64; }
        }

        /// <summary>Gets the culture that localised texts fall back to.</summary>
        public static CultureInfo DefaultCulture
        {
            get { return CultureInfo.GetCultureInfo("en"); }
        }

        /// <summary>Gets the directory of the application's data in the user's profile.</summary>
        public static string ApplicationDataDirectory
        {
            get
            {
                return Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Norvatec", "FS Station");
            }
        }

        /// <summary>Gets the directory of the user's own elements.</summary>
        public static string CustomElementsDirectory
        {
            get { return Path.Combine(ApplicationDataDirectory, "CustomElements"); }
        }

        /// <summary>Gets the directory of the user's own function blocks.</summary>
        public static string CustomFBsDirectory
        {
            get { return Path.Combine(ApplicationDataDirectory, "CustomFBs"); }
        }

        /// <summary>Gets the directory of the user's partial applications.</summary>
        public static string PartialAppsDirectory
        {
            get { return Path.Combine(ApplicationDataDirectory, "PartialApps"); }
        }

        /// <summary>Gets the directory of the user's own FlexiLine applications.</summary>
        public static string CustomFlexiLineApplicationsDirectory
        {
            get { return Path.Combine(ApplicationDataDirectory, "CustomFlexiLineApplications"); }
        }
    }
}
