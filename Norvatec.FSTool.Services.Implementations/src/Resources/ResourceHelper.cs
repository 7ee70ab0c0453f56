using System.Globalization;

namespace Norvatec.FSTool.Resources
{
    /// <summary>
    /// Resource helper of the FSTool resources (its resource assembly is not in the tree): only the language
    /// of the resource package, which the start screen uses to choose its localized content.
    /// </summary>
    public static class ResourceHelper
    {
        private static readonly ResourcePackage _resourcePackage = new ResourcePackage();

        public static ResourcePackage ResourcePackage
        {
            get { return _resourcePackage; }
        }
    }

    public class ResourcePackage
    {
        private CultureInfo _currentCulture = CultureInfo.CurrentUICulture;

        /// <summary>
        /// Gets or sets the language of the resources.
        /// </summary>
        public CultureInfo CurrentCulture
        {
            get { return _currentCulture; }
            set { _currentCulture = value; }
        }
    }
}
