/*
 * Exposes the texts of one resource package loaded from the Resources folder next to this
 * assembly's file.
 */
using System.IO;
using System.Reflection;
using FSResourceManagement;

namespace SolsaTra.V1.Implementations.Properties
{
    /// <summary>The texts of the resource package "SolsaTraV1Implementations" (in Resources beside the assembly).</summary>
    public static class ResourceHelper
    {
        /// <summary>
        /// Loaded once, when the class is first used; the folder is found from the executing
        /// assembly's location.
        /// </summary>
        private static readonly FSResourcePackage _resourcePackage = FSResourceManager.GetResourcePackage(
            "SolsaTraV1Implementations", Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Resources"));

        public static FSResourcePackage ResourcePackage { get { return _resourcePackage; } }

        /// <summary>
        /// Each access looks the text up again in the package by its key.
        /// </summary>
        public static string cl0DownloadMustBePerformedOverParentDevice { get { return ResourcePackage.GetString("cl0DownloadMustBePerformedOverParentDevice"); } }
        public static string cl0UploadMustBePerformedOverParentDevice { get { return ResourcePackage.GetString("cl0UploadMustBePerformedOverParentDevice"); } }
    }
}
