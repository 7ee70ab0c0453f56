using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Text;

namespace Norvatec.RK512CommServer.ScannerDeviceHandler.Resources
{
    /// <summary>
    /// File based resource manager. The only difference between this manager and its base class is that it gets the resource set from a another folder.
    /// </summary>
    internal sealed class FileBasedResourceManager : ResourceManager
    {
        #region ***** general *****
        private readonly string _resourceDir;
        #endregion

        private readonly Dictionary<CultureInfo, ResourceSet> _optimizedResourceSets = new Dictionary<CultureInfo, ResourceSet>();

        public FileBasedResourceManager(string baseName, string resourceDir)
        {
            if (baseName == null)
                throw new ArgumentNullException("baseName");

            if (resourceDir == null)
                throw new ArgumentNullException("resourceDir");

            BaseNameField = baseName;
            _resourceDir = resourceDir;
            ResourceSets = new Hashtable();
        }

        protected override string GetResourceFileName(CultureInfo culture)
        {
            var builder = new StringBuilder(0xff);

            builder.Append(BaseNameField);

            if (!culture.Equals(CultureInfo.InvariantCulture))
            {
                builder.Append('.');
                builder.Append(culture.Name);
            }

            builder.Append(".resources");

            return Path.Combine(_resourceDir, builder.ToString());
        }

        protected override ResourceSet InternalGetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
        {
            // Optimize ResourceSets in this manager. This avoids calling the base lookup on each call to InternalGetResourceSet.

            ResourceSet resourceSet;

            lock (_optimizedResourceSets)
            {
                if (_optimizedResourceSets.TryGetValue(culture, out resourceSet))
                {
                    return resourceSet;
                }
            }

            try
            {
                // The base call throws under Mono for a manager made by the protected ctor: take the file of the culture or of its nearest parent.
                for (var c = culture; resourceSet == null; c = c.Parent)
                {
                    if (File.Exists(GetResourceFileName(c))) resourceSet = new ResourceSet(GetResourceFileName(c));
                    if (c.Equals(CultureInfo.InvariantCulture)) break;
                }

                lock (_optimizedResourceSets)
                {
                    _optimizedResourceSets[culture] = resourceSet;
                }

                return resourceSet;
            }
            catch (MissingManifestResourceException)
            {
                lock (_optimizedResourceSets)
                {
                    _optimizedResourceSets[culture] = null;
                }

                return null;
            }
        }
    }
}
