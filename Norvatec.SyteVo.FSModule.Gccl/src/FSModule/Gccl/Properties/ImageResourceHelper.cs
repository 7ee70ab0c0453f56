using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using FSResourceManagement;

namespace Norvatec.SyteVo.FSModule.Gccl.Properties
{
    [DebuggerNonUserCode]
    [GeneratedCode("Norvatec.SyteVo.Tools.ImageResourceCodeGen.CodeGenerator", "1.0.0.0")]
    public class ImageResourceHelper : Component
    {
        private static readonly string _resourcesPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Resources";

        private static readonly string _resourcesBaseName = "Gccl";

        private static readonly FSResourcePackage _resourcePackage = FSResourceManager.GetResourcePackage(_resourcesBaseName, _resourcesPath);

        public static FSResourcePackage ResourcePackage => _resourcePackage;

        [Conditional("DEBUG")]
        public static void AssertValidResourceId(string resourceId)
        {
            foreach (string availableResourceId in ResourceIds.AvailableResourceIds)
            {
                if (resourceId == availableResourceId)
                {
                    return;
                }
            }
            Debug.Fail("Unknown resource id: " + resourceId);
        }

        public static Bitmap GetImage(string resourceId)
        {
            return ResourcePackage.GetImage(resourceId);
        }

        public static class ResourceIds
        {
            public static IEnumerable<string> AvailableResourceIds
            {
                get
                {
                    yield return ArrorLeft;
                    yield return ArrorRight;
                    yield return Critical;
                    yield return font_ascii_char49_16;
                    yield return font_ascii_char49_16_d;
                    yield return font_ascii_char50_16;
                    yield return font_ascii_char50_16_d;
                    yield return font_ascii_char51_16;
                    yield return font_ascii_char51_16_d;
                    yield return GCCL_aktiv;
                    yield return GCCL_compact;
                    yield return GCCL_DragDrop;
                    yield return GCCL_expanded;
                    yield return GCCL_inaktiv;
                    yield return GCCL_PMLViewer;
                    yield return GeneralConfigurationModule;
                    yield return GeneralConfigurationPlc;
                    yield return GeneralSettingsConfigPage;
                    yield return GethProcessImage;
                    yield return LedCompactGreen;
                    yield return LedCompactOrange;
                    yield return LedCompactRed;
                    yield return LedExpandedGreen;
                    yield return LedExpandedOrange;
                    yield return LedExpandedRed;
                    yield return LoadConfiguration;
                    yield return ProcessImageBit;
                    yield return Properties;
                    yield return Routing;
                    yield return RoutingLarge;
                    yield return SaveConfiguration;
                    yield return SpecificSettingsConfigPage;
                    yield return Upload;
                    yield return CC_Link_Logo;
                    yield return ConfigOK;
                    yield return Upload24;
                    yield return Warning24;
                    yield return Offline;
                }
            }

            public static string ArrorLeft => "ArrorLeft";

            public static string ArrorRight => "ArrorRight";

            public static string Critical => "Critical";

            public static string font_ascii_char49_16 => "font_ascii_char49_16";

            public static string font_ascii_char49_16_d => "font_ascii_char49_16_d";

            public static string font_ascii_char50_16 => "font_ascii_char50_16";

            public static string font_ascii_char50_16_d => "font_ascii_char50_16_d";

            public static string font_ascii_char51_16 => "font_ascii_char51_16";

            public static string font_ascii_char51_16_d => "font_ascii_char51_16_d";

            public static string GCCL_aktiv => "GCCL_aktiv";

            public static string GCCL_compact => "GCCL_compact";

            public static string GCCL_DragDrop => "GCCL_DragDrop";

            public static string GCCL_expanded => "GCCL_expanded";

            public static string GCCL_inaktiv => "GCCL_inaktiv";

            public static string GCCL_PMLViewer => "GCCL_PMLViewer";

            public static string GeneralConfigurationModule => "GeneralConfigurationModule";

            public static string GeneralConfigurationPlc => "GeneralConfigurationPlc";

            public static string GeneralSettingsConfigPage => "GeneralSettingsConfigPage";

            public static string GethProcessImage => "GethProcessImage";

            public static string LedCompactGreen => "LedCompactGreen";

            public static string LedCompactOrange => "LedCompactOrange";

            public static string LedCompactRed => "LedCompactRed";

            public static string LedExpandedGreen => "LedExpandedGreen";

            public static string LedExpandedOrange => "LedExpandedOrange";

            public static string LedExpandedRed => "LedExpandedRed";

            public static string LoadConfiguration => "LoadConfiguration";

            public static string ProcessImageBit => "ProcessImageBit";

            public static string Properties => "Properties";

            public static string Routing => "Routing";

            public static string RoutingLarge => "RoutingLarge";

            public static string SaveConfiguration => "SaveConfiguration";

            public static string SpecificSettingsConfigPage => "SpecificSettingsConfigPage";

            public static string Upload => "Upload";

            public static string CC_Link_Logo => "CC_Link_Logo";

            public static string ConfigOK => "ConfigOK";

            public static string Upload24 => "Upload24";

            public static string Warning24 => "Warning24";

            public static string Offline => "Offline";
        }

        private readonly Dictionary<string, Bitmap> _images = new Dictionary<string, Bitmap>();

        private readonly object _imagesLock = new object();

        public Bitmap CachedArrorLeft => GetCachedImage(ImageResourceHelper.ResourceIds.ArrorLeft);

        public Bitmap CachedArrorRight => GetCachedImage(ImageResourceHelper.ResourceIds.ArrorRight);

        public Bitmap CachedCritical => GetCachedImage(ImageResourceHelper.ResourceIds.Critical);

        public Bitmap Cachedfont_ascii_char49_16 => GetCachedImage(ImageResourceHelper.ResourceIds.font_ascii_char49_16);

        public Bitmap Cachedfont_ascii_char49_16_d => GetCachedImage(ImageResourceHelper.ResourceIds.font_ascii_char49_16_d);

        public Bitmap Cachedfont_ascii_char50_16 => GetCachedImage(ImageResourceHelper.ResourceIds.font_ascii_char50_16);

        public Bitmap Cachedfont_ascii_char50_16_d => GetCachedImage(ImageResourceHelper.ResourceIds.font_ascii_char50_16_d);

        public Bitmap Cachedfont_ascii_char51_16 => GetCachedImage(ImageResourceHelper.ResourceIds.font_ascii_char51_16);

        public Bitmap Cachedfont_ascii_char51_16_d => GetCachedImage(ImageResourceHelper.ResourceIds.font_ascii_char51_16_d);

        public Bitmap CachedGCCL_aktiv => GetCachedImage(ImageResourceHelper.ResourceIds.GCCL_aktiv);

        public Bitmap CachedGCCL_compact => GetCachedImage(ImageResourceHelper.ResourceIds.GCCL_compact);

        public Bitmap CachedGCCL_DragDrop => GetCachedImage(ImageResourceHelper.ResourceIds.GCCL_DragDrop);

        public Bitmap CachedGCCL_expanded => GetCachedImage(ImageResourceHelper.ResourceIds.GCCL_expanded);

        public Bitmap CachedGCCL_inaktiv => GetCachedImage(ImageResourceHelper.ResourceIds.GCCL_inaktiv);

        public Bitmap CachedGCCL_PMLViewer => GetCachedImage(ImageResourceHelper.ResourceIds.GCCL_PMLViewer);

        public Bitmap CachedGeneralConfigurationModule => GetCachedImage(ImageResourceHelper.ResourceIds.GeneralConfigurationModule);

        public Bitmap CachedGeneralConfigurationPlc => GetCachedImage(ImageResourceHelper.ResourceIds.GeneralConfigurationPlc);

        public Bitmap CachedGeneralSettingsConfigPage => GetCachedImage(ImageResourceHelper.ResourceIds.GeneralSettingsConfigPage);

        public Bitmap CachedGethProcessImage => GetCachedImage(ImageResourceHelper.ResourceIds.GethProcessImage);

        public Bitmap CachedLedCompactGreen => GetCachedImage(ImageResourceHelper.ResourceIds.LedCompactGreen);

        public Bitmap CachedLedCompactOrange => GetCachedImage(ImageResourceHelper.ResourceIds.LedCompactOrange);

        public Bitmap CachedLedCompactRed => GetCachedImage(ImageResourceHelper.ResourceIds.LedCompactRed);

        public Bitmap CachedLedExpandedGreen => GetCachedImage(ImageResourceHelper.ResourceIds.LedExpandedGreen);

        public Bitmap CachedLedExpandedOrange => GetCachedImage(ImageResourceHelper.ResourceIds.LedExpandedOrange);

        public Bitmap CachedLedExpandedRed => GetCachedImage(ImageResourceHelper.ResourceIds.LedExpandedRed);

        public Bitmap CachedLoadConfiguration => GetCachedImage(ImageResourceHelper.ResourceIds.LoadConfiguration);

        public Bitmap CachedProcessImageBit => GetCachedImage(ImageResourceHelper.ResourceIds.ProcessImageBit);

        public Bitmap CachedProperties => GetCachedImage(ImageResourceHelper.ResourceIds.Properties);

        public Bitmap CachedRouting => GetCachedImage(ImageResourceHelper.ResourceIds.Routing);

        public Bitmap CachedRoutingLarge => GetCachedImage(ImageResourceHelper.ResourceIds.RoutingLarge);

        public Bitmap CachedSaveConfiguration => GetCachedImage(ImageResourceHelper.ResourceIds.SaveConfiguration);

        public Bitmap CachedSpecificSettingsConfigPage => GetCachedImage(ImageResourceHelper.ResourceIds.SpecificSettingsConfigPage);

        public Bitmap CachedUpload => GetCachedImage(ImageResourceHelper.ResourceIds.Upload);

        public Bitmap CachedCC_Link_Logo => GetCachedImage(ImageResourceHelper.ResourceIds.CC_Link_Logo);

        public Bitmap CachedConfigOK => GetCachedImage(ImageResourceHelper.ResourceIds.ConfigOK);

        public Bitmap CachedUpload24 => GetCachedImage(ImageResourceHelper.ResourceIds.Upload24);

        public Bitmap CachedWarning24 => GetCachedImage(ImageResourceHelper.ResourceIds.Warning24);

        public Bitmap CachedOffline => GetCachedImage(ImageResourceHelper.ResourceIds.Offline);

        public static Bitmap ArrorLeft => GetImage(ImageResourceHelper.ResourceIds.ArrorLeft);

        public static Bitmap ArrorRight => GetImage(ImageResourceHelper.ResourceIds.ArrorRight);

        public static Bitmap Critical => GetImage(ImageResourceHelper.ResourceIds.Critical);

        public static Bitmap font_ascii_char49_16 => GetImage(ImageResourceHelper.ResourceIds.font_ascii_char49_16);

        public static Bitmap font_ascii_char49_16_d => GetImage(ImageResourceHelper.ResourceIds.font_ascii_char49_16_d);

        public static Bitmap font_ascii_char50_16 => GetImage(ImageResourceHelper.ResourceIds.font_ascii_char50_16);

        public static Bitmap font_ascii_char50_16_d => GetImage(ImageResourceHelper.ResourceIds.font_ascii_char50_16_d);

        public static Bitmap font_ascii_char51_16 => GetImage(ImageResourceHelper.ResourceIds.font_ascii_char51_16);

        public static Bitmap font_ascii_char51_16_d => GetImage(ImageResourceHelper.ResourceIds.font_ascii_char51_16_d);

        public static Bitmap GCCL_aktiv => GetImage(ImageResourceHelper.ResourceIds.GCCL_aktiv);

        public static Bitmap GCCL_compact => GetImage(ImageResourceHelper.ResourceIds.GCCL_compact);

        public static Bitmap GCCL_DragDrop => GetImage(ImageResourceHelper.ResourceIds.GCCL_DragDrop);

        public static Bitmap GCCL_expanded => GetImage(ImageResourceHelper.ResourceIds.GCCL_expanded);

        public static Bitmap GCCL_inaktiv => GetImage(ImageResourceHelper.ResourceIds.GCCL_inaktiv);

        public static Bitmap GCCL_PMLViewer => GetImage(ImageResourceHelper.ResourceIds.GCCL_PMLViewer);

        public static Bitmap GeneralConfigurationModule => GetImage(ImageResourceHelper.ResourceIds.GeneralConfigurationModule);

        public static Bitmap GeneralConfigurationPlc => GetImage(ImageResourceHelper.ResourceIds.GeneralConfigurationPlc);

        public static Bitmap GeneralSettingsConfigPage => GetImage(ImageResourceHelper.ResourceIds.GeneralSettingsConfigPage);

        public static Bitmap GethProcessImage => GetImage(ImageResourceHelper.ResourceIds.GethProcessImage);

        public static Bitmap LedCompactGreen => GetImage(ImageResourceHelper.ResourceIds.LedCompactGreen);

        public static Bitmap LedCompactOrange => GetImage(ImageResourceHelper.ResourceIds.LedCompactOrange);

        public static Bitmap LedCompactRed => GetImage(ImageResourceHelper.ResourceIds.LedCompactRed);

        public static Bitmap LedExpandedGreen => GetImage(ImageResourceHelper.ResourceIds.LedExpandedGreen);

        public static Bitmap LedExpandedOrange => GetImage(ImageResourceHelper.ResourceIds.LedExpandedOrange);

        public static Bitmap LedExpandedRed => GetImage(ImageResourceHelper.ResourceIds.LedExpandedRed);

        public static Bitmap LoadConfiguration => GetImage(ImageResourceHelper.ResourceIds.LoadConfiguration);

        public static Bitmap ProcessImageBit => GetImage(ImageResourceHelper.ResourceIds.ProcessImageBit);

        public static Bitmap Properties => GetImage(ImageResourceHelper.ResourceIds.Properties);

        public static Bitmap Routing => GetImage(ImageResourceHelper.ResourceIds.Routing);

        public static Bitmap RoutingLarge => GetImage(ImageResourceHelper.ResourceIds.RoutingLarge);

        public static Bitmap SaveConfiguration => GetImage(ImageResourceHelper.ResourceIds.SaveConfiguration);

        public static Bitmap SpecificSettingsConfigPage => GetImage(ImageResourceHelper.ResourceIds.SpecificSettingsConfigPage);

        public static Bitmap Upload => GetImage(ImageResourceHelper.ResourceIds.Upload);

        public static Bitmap CC_Link_Logo => GetImage(ImageResourceHelper.ResourceIds.CC_Link_Logo);

        public static Bitmap ConfigOK => GetImage(ImageResourceHelper.ResourceIds.ConfigOK);

        public static Bitmap Upload24 => GetImage(ImageResourceHelper.ResourceIds.Upload24);

        public static Bitmap Warning24 => GetImage(ImageResourceHelper.ResourceIds.Warning24);

        public static Bitmap Offline => GetImage(ImageResourceHelper.ResourceIds.Offline);

        public ImageResourceHelper()
        {
        }

        public ImageResourceHelper(IContainer container)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    foreach (KeyValuePair<string, Bitmap> image in _images)
                    {
                        image.Value.Dispose();
                    }
                    _images.Clear();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        public override string ToString()
        {
            return $"{_images.Count} cached images";
        }

        public Bitmap GetCachedImage(string resourceId)
        {
            lock (_imagesLock)
            {
                if (_images.TryGetValue(resourceId, out Bitmap result))
                {
                    return result;
                }

                result = ResourcePackage.GetImage(resourceId);
                _images.Add(resourceId, result);
                return result;
            }
        }
    }
}
