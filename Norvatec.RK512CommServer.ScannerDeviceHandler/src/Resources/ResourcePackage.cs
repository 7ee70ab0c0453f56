/*
 * Serves localized strings and binary objects such as bitmaps from .resources files in one folder.
 * At construction it finds the available cultures from the file names and sets up two file-based
 * managers, one for "<package>.Strings" and one for "<package>.Binaries". Any failed lookup
 * becomes a fallback instead of an exception: "#name" for a string, and the application icon or a
 * bitmap of it for an image. The current culture is limited to the cultures found on disk,
 * otherwise en-US, and each change is announced through LanguageChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Norvatec.RK512CommServer.ScannerDeviceHandler.Resources
{
    /// <summary>
    /// ResourcePackage.
    /// </summary>
    /// <remarks>
    /// <c>ResourcePackage</c> class wraps the usage of ResourceManager
    ///  which is unsuitable for COM/.Net interoperting at golden sample level.
    ///  However, each specified project shall have a ResourcePackage wrapper which use it
    ///  as an internal member variable within the specified project.
    ///  Such wrapper prevents possibility of a Resource name collision within a project.
    /// </remarks>
    public class ResourcePackage
    {
        private const string binaryResourcesBaseName = "Binaries";
        /// <summary>
        /// Marks text that could not be resolved, so "Title" is shown as "#Title".
        /// </summary>
        private const string missingTextPrefix = "#";
        private const string resFileSearchMask = "*.resources";
        private const string stringResourcesBaseName = "Strings";

        private const char resFileNamePartDelim = '.';
        /// <summary>
        /// Used whenever a requested culture has no resource file in the folder.
        /// </summary>
        private static readonly CultureInfo _defaultCulture = new CultureInfo("en-US");
        private readonly IList<CultureInfo> _cultures = new List<CultureInfo>();
        private ResourceManager _binariesResourcesManager;
        /// <summary>
        /// When true, GetString skips the lookup and returns the marked name, which makes the
        /// resource keys visible on screen.
        /// </summary>
        private bool _getResourceNameAsValue;
        private readonly string _resourcePackageName;
        private readonly string _resourceRootPath;
        private ResourceManager _stringsResourcesManager;
        private CultureInfo _currentCulture;

        internal static CultureInfo GetCultureInfoFromResourceFileName(string fileName)
        {
            CultureInfo result = null;
            // For example, "Pkg.Strings.de-DE.resources" splits into four parts and yields
            // "de-DE". "Pkg.Strings.resources" has three parts, so its second-to-last part is
            // "Strings", which is excluded and gives null.
            string[] resourceFileNameParts = fileName.Split(new[] { resFileNamePartDelim }, StringSplitOptions.RemoveEmptyEntries);
            if (resourceFileNameParts.Length > 2)
            {
                var cultureName = resourceFileNameParts[resourceFileNameParts.Length - 2];
                // Names that CultureInfo rejects with ArgumentException leave the result null.
                try
                {
                    // Remap incorrect value
                    if (cultureName == "es-ES")
                        result = new CultureInfo(0x040A);
                    else if (!String.IsNullOrEmpty(cultureName) &&
                             (cultureName != binaryResourcesBaseName) &&
                             (cultureName != stringResourcesBaseName))
                        result = new CultureInfo(cultureName);
                }
                catch (ArgumentException)
                {
                }
            }

            return result;
        }

        internal static IList<CultureInfo> GetAvailableCultures(string baseName, string path)
        {
            IList<CultureInfo> resultCultures = new List<CultureInfo>();

            try
            {
                var di = new DirectoryInfo(path);
                // The mask becomes "Pkg.*.resources", so it matches both the Strings and the
                // Binaries files. The Contains check keeps a culture that has both files from
                // being listed twice.
                var searchMask = baseName + resFileNamePartDelim + resFileSearchMask;
                foreach (FileInfo fi in di.GetFiles(searchMask))
                {
                    var culture = GetCultureInfoFromResourceFileName(fi.Name);
                    if (culture != null && !resultCultures.Contains(culture))
                    {
                        resultCultures.Add(culture);
                    }
                }
            }
            catch (ArgumentException)
            {
            }
            catch (IOException)
            {
            }

            // A missing or unreadable folder gives an empty list, and only en-US can then become
            // current.
            return resultCultures;
        }

        internal void LoadResources()
        {
            // The Strings manager gets case-insensitive key lookup; the Binaries manager keeps
            // case-sensitive keys.
            _stringsResourcesManager = new FileBasedResourceManager(_resourcePackageName + resFileNamePartDelim +
                                                                    stringResourcesBaseName, _resourceRootPath);
            _stringsResourcesManager.IgnoreCase = true;

            _binariesResourcesManager = new FileBasedResourceManager(_resourcePackageName + resFileNamePartDelim +
                                                                     binaryResourcesBaseName, _resourceRootPath);
        }

        internal void OnLanguageChanged(EventArgs e)
        {
            // Subscribers receive null as the sender.
            if (LanguageChanged != null)
                LanguageChanged(null, e);
        }

        internal static string GetMissingResourceValue(string resourceName)
        {
            return missingTextPrefix + resourceName;
        }

        internal static Icon DefaultIcon
        {
            get { return SystemIcons.Application; }
        }

        internal static Bitmap DefaultBitmap
        {
            // Each access converts the icon into a new Bitmap.
            get { return DefaultIcon.ToBitmap(); }
        }

        /// <summary>
        /// Only Icon and Bitmap have a fallback; any other type gets null.
        /// </summary>
        internal static T GetDefaultObject<T>() where T : class
        {
            if (typeof(T) == typeof(Icon))
                return DefaultIcon as T;

            if (typeof(T) == typeof(Bitmap))
                return DefaultBitmap as T;

            return null;
        }

        #region ***** public *****

        internal ResourcePackage(string resourcePackageName, string resourceRootPath, CultureInfo currentCulture)
        {
            _resourcePackageName = resourcePackageName;
            _resourceRootPath = resourceRootPath;

            // The cultures must be known before the culture is set, because the CurrentCultureCore
            // setter checks against this list. Setting CurrentCultureCore here raises no
            // LanguageChanged.
            _cultures = GetAvailableCultures(_resourcePackageName, _resourceRootPath);

            CurrentCultureCore = currentCulture;
            LoadResources();
        }

        public bool ContainsString(string name)
        {
            return ContainsString(name, _currentCulture);
        }

        /// <summary>
        /// Returns false both for a missing key and for a missing resource file.
        /// GetResourceNameAsValue has no effect here.
        /// </summary>
        public bool ContainsString(string name, CultureInfo culture)
        {
            try
            {
                var value = _stringsResourcesManager.GetString(name, culture);
                return (value != null);
            }
            catch (MissingManifestResourceException)
            {
                return false;
            }
        }

        public bool ContainsResourceObject(string name)
        {
            return ContainsResourceObject(name, _currentCulture);
        }

        public bool ContainsResourceObject(string name, CultureInfo culture)
        {
            try
            {
                var value = _binariesResourcesManager.GetObject(name, culture);
                return (value != null);
            }
            catch (MissingManifestResourceException)
            {
                return false;
            }
        }

        public string GetString(string name)
        {
            return GetString(name, _currentCulture);
        }

        public string GetString(string name, CultureInfo culture)
        {
            string result;
            try
            {
                // With the flag on, the result is always the marked name, even for keys that
                // exist.
                if (_getResourceNameAsValue)
                    result = GetMissingResourceValue(name);
                else
                    result = _stringsResourcesManager.GetString(name, culture);
            }
            catch (MissingManifestResourceException)
            {
                result = GetMissingResourceValue(name);
            }

            // A missing key gives null from the manager; it turns into the same "#name" marker.
            if (result == null)
                result = GetMissingResourceValue(name);

            return result;
        }

        public string GetString(string name, CultureInfo culture, params object[] args)
        {
            try
            {
                var resEn2 = GetString(name, culture);
                // The culture also serves as the format provider. A pattern such as "{2}" with
                // only two arguments throws FormatException and yields "#name".
                return string.Format(culture, resEn2, args);
            }
            catch (FormatException)
            {
                return GetMissingResourceValue(name);
            }
        }

        public string GetString(string name, params object[] args)
        {
            return GetString(name, _currentCulture, args);
        }

        public Bitmap GetImage(string name)
        {
            return GetImage(name, _currentCulture);
        }

        public Bitmap GetImage(string name, CultureInfo culture)
        {
            return GetResourceObjectGeneric<Bitmap>(name, culture);
        }

        public object GetResourceObject(string name)
        {
            return GetResourceObject(name, _currentCulture);
        }

        public object GetResourceObject(string name, CultureInfo culture)
        {
            try
            {
                return _binariesResourcesManager.GetObject(name, culture);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }

        public T GetResourceObjectGeneric<T>(string name) where T : class
        {
            return GetResourceObjectGeneric<T>(name, _currentCulture);
        }

        /// <summary>
        /// A missing key or file gives the default icon or bitmap. A found object of another type
        /// gives null through the as cast, not the default.
        /// </summary>
        public T GetResourceObjectGeneric<T>(string name, CultureInfo culture) where T : class
        {
            object result;
            try
            {
                result = _binariesResourcesManager.GetObject(name, culture);
            }
            catch (MissingManifestResourceException)
            {
                result = null;
            }

            if (result != null)
                return result as T;

            return GetDefaultObject<T>();
        }

        public string ResourcePath
        {
            get { return _resourceRootPath; }
        }

        public ReadOnlyCollection<CultureInfo> Cultures
        {
            // Each call wraps the live list in a new read-only view.
            get { return new ReadOnlyCollection<CultureInfo>(_cultures); }
        }

        public bool GetResourceNameAsValue
        {
            get { return _getResourceNameAsValue; }
            set { _getResourceNameAsValue = value; }
        }

        public CultureInfo CurrentCulture
        {
            get { return CurrentCultureCore; }

            set
            {
                // The event fires whenever the value differs from the stored culture, even if the
                // setter then maps it to the default. For example, with en-US current, setting an
                // unlisted fr-FR stores en-US again but still raises LanguageChanged.
                if (_currentCulture != value)
                {
                    CurrentCultureCore = value;
                    OnLanguageChanged(EventArgs.Empty);
                }
            }
        }

        public static CultureInfo DefaultCulture
        {
            get { return _defaultCulture; }
        }

        //--------------------------

        internal CultureInfo CurrentCultureCore
        {
            get { return _currentCulture; }

            set
            {
                CultureInfo newCultureInfo;

                // For example, with de-DE and en-US found on disk, de-DE is taken as given, while
                // fr-FR or null falls back to en-US.
                if (_cultures.Contains(value))
                {
                    newCultureInfo = value;
                }
                else
                {
                    newCultureInfo = _defaultCulture;
                }

                // CurrentUICulture verwenden, sonst redet der Thread rus obwohl der Resource Manager auf Eng eingestellt ist (hat etwas mit Fallback zu tun)
                System.Threading.Thread.CurrentThread.CurrentUICulture = newCultureInfo;

                _currentCulture = newCultureInfo;
            }
        }

        #endregion

        /// <summary>
        /// Raised only through the public CurrentCulture setter, never by the constructor or
        /// CurrentCultureCore.
        /// </summary>
        public event EventHandler LanguageChanged;
    }
}
