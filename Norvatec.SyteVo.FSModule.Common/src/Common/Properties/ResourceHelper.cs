using System.IO;
using System.Reflection;
using FSResourceManagement;

namespace Norvatec.SyteVo.FSModule.Common.Properties
{
    /// <summary>The texts of the resource package "FSModuleCommon" (in Resources beside the assembly).</summary>
    public static class ResourceHelper
    {
        private static readonly FSResourcePackage _resourcePackage = FSResourceManager.GetResourcePackage(
            "FSModuleCommon", Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Resources"));

        public static FSResourcePackage ResourcePackage { get { return _resourcePackage; } }

        public static string cl1DirectOutByteTagName { get { return ResourcePackage.GetString("cl1DirectOutByteTagName"); } }

        /// <summary>The text of a resource id of this package.</summary>
        public static string GetString(string resourceId)
        {
            return ResourcePackage.GetString(resourceId);
        }
    }
}
