/*
 * Keeps a process-wide cache of resource packages and a shared culture that the packages follow.
 * Packages are keyed by base name and full directory path. GetResourcePackage creates a package on
 * first request and returns the same instance afterwards. Setting CurrentCulture copies the
 * package list under the lock, then pushes the culture to each package outside it, so
 * LanguageChanged handlers do not run while the lock is held.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace FSResourceManagement
{
    /// <summary>
    /// Hands out one <see cref="FSResourcePackage"/> per resource base name and directory.
    /// </summary>
    public static class FSResourceManager
    {
        private static readonly Dictionary<string, FSResourcePackage> _packages = new Dictionary<string, FSResourcePackage>();
        /// <summary>
        /// Starts as the thread's UI culture when the class is first used; each new package reads
        /// this value in its own field initializer.
        /// </summary>
        private static CultureInfo _currentCulture = CultureInfo.CurrentUICulture;

        /// <summary>
        /// Gets or sets the language of all packages; setting it switches every package.
        /// </summary>
        public static CultureInfo CurrentCulture
        {
            get { return _currentCulture; }
            set
            {
                List<FSResourcePackage> packages;
                lock (_packages)
                {
                    _currentCulture = value;
                    packages = new List<FSResourcePackage>(_packages.Values);
                }
                foreach (FSResourcePackage package in packages)
                {
                    package.CurrentCulture = value;
                }
            }
        }

        public static FSResourcePackage GetResourcePackage(string baseName, string directory)
        {
            // Backslashes become the platform separator and the path is made absolute, so a
            // relative and a full spelling of one directory share a package. The base name part of
            // the key is compared case-sensitively.
            directory = directory.Replace('\\', Path.DirectorySeparatorChar);
            string key = baseName + "|" + Path.GetFullPath(directory);
            lock (_packages)
            {
                FSResourcePackage package;
                if (!_packages.TryGetValue(key, out package))
                {
                    package = new FSResourcePackage(baseName, directory);
                    _packages.Add(key, package);
                }
                return package;
            }
        }
    }
}
