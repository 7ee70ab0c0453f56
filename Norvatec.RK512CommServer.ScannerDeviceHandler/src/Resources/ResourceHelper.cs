/*
 * Provides the scanner device handler's images and strings from a resource package in a Resources
 * folder next to the executing assembly.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Norvatec.RK512CommServer.ScannerDeviceHandler.Resources
{
    public static class ResourceHelper
    {
        private const string ResourcesBaseName = "ScannerDeviceHandler";
        private static readonly string ResourcesPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Resources");
        /// <summary>
        /// Created once at type initialization with the UI culture of whichever thread first uses
        /// the class. GetImage and GetString pass the caller's current culture instead.
        /// </summary>
        private static readonly ResourcePackage _resourcePackage = new ResourcePackage(ResourcesBaseName, ResourcesPath, Thread.CurrentThread.CurrentUICulture);

        public static ResourcePackage ResourcePackage
        {
            get { return _resourcePackage; }
        }

        public static Bitmap GetImage(string resourceId)
        {
            return ResourcePackage.GetImage(resourceId, Thread.CurrentThread.CurrentUICulture);
        }

        public static String GetString(string resourceId)
        {
            return ResourcePackage.GetString(resourceId, Thread.CurrentThread.CurrentUICulture);
        }
    }
}
