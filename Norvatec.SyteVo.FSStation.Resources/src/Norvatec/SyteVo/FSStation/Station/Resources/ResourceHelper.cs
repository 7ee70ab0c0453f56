using System.IO;
using System.Reflection;
using FSResourceManagement;

namespace Norvatec.SyteVo.FSStation.Station.Resources
{
    /// <summary>
    /// The station's resource package ("FSStation" in the Resources folder beside the assembly).
    /// Kept apart from the station core, which reads the element files of 014 that need it.
    /// </summary>
    public static class ResourceHelper
    {
        private static readonly FSResourcePackage _resourcePackage = FSResourceManager.GetResourcePackage(
            "FSStation", Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Resources"));

        public static FSResourcePackage ResourcePackage
        {
            get { return _resourcePackage; }
        }
    }
}
