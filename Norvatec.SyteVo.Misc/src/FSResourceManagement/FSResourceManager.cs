using System.Collections.Generic;
using System.IO;

namespace FSResourceManagement
{
    /// <summary>
    /// Hands out one <see cref="FSResourcePackage"/> per resource base name and directory.
    /// </summary>
    public static class FSResourceManager
    {
        private static readonly Dictionary<string, FSResourcePackage> _packages = new Dictionary<string, FSResourcePackage>();

        public static FSResourcePackage GetResourcePackage(string baseName, string directory)
        {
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
