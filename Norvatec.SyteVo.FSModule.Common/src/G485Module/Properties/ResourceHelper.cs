using FSResourceManagement;

namespace Norvatec.SyteVo.FSModule.G485Module.Properties
{
    /// <summary>The texts of the G485 gateway framework, read from the package of the gateway that uses it.</summary>
    public class ResourceHelper
    {
        public ResourceHelper(FSResourcePackage resourcePackage)
        {
            ResourcePackage = resourcePackage;
        }

        public FSResourcePackage ResourcePackage { get; }

        public string cl0Ok
        {
            get { return ResourcePackage.GetString("cl0Ok"); }
        }

        public string cl0Cancel
        {
            get { return ResourcePackage.GetString("cl0Cancel"); }
        }
    }

    /// <summary>The images of the G485 gateway framework, read from the package of the gateway that uses it.</summary>
    public class ImageResourceHelper
    {
        public ImageResourceHelper(FSResourcePackage resourcePackage)
        {
            ResourcePackage = resourcePackage;
        }

        public FSResourcePackage ResourcePackage { get; }
    }
}
