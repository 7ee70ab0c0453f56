namespace Norvatec.SyteVo.FSTagNameManager.Properties
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Reflection;

    using FSResourceManagement;

    [GeneratedCode("Norvatec.SyteVo.Tools.ImageResourceCodeGen.CodeGenerator", "1.0.0.0"), DebuggerNonUserCode]
    public class ImageResourceHelper : Component
    {
        #region ResourceIds

        /// <summary>
        /// A list of all IDs of the resources contained in the assembly.
        /// </summary>
        public static class ResourceIds
        {
            /// <summary>
            /// Gets the list of all available resource IDs.
            /// </summary>
            public static IEnumerable<string> AvailableResourceIds
            {
                get
                {
                    yield return Donut_01_active;
                    yield return Donut_01_normal;
                    yield return Donut_02_active;
                    yield return Donut_02_normal;
                    yield return Donut_03_active;
                    yield return Donut_03_normal;
                    yield return Donut_04_active;
                    yield return Donut_04_normal;
                    yield return Donut_05_active;
                    yield return Donut_05_normal;
                    yield return Donut_06_active;
                    yield return Donut_06_normal;
                    yield return Donut_07_active;
                    yield return Donut_07_normal;
                    yield return Donut_inactive;
                    yield return Efi1_active;
                    yield return Efi1_inactive;
                    yield return Efi2_active;
                    yield return Efi2_inactive;
                    yield return GW1_active;
                    yield return GW1_inactive;
                    yield return GW2_active;
                    yield return GW2_inactive;
                    yield return InfoArea;
                    yield return Input;
                    yield return InputOutput;
                    yield return LocalIO_active;
                    yield return LocalIO_inactive;
                    yield return Marker_active;
                    yield return Marker_inactive;
                    yield return Output;
                    yield return RS232_active;
                    yield return RS232_inactive;
                }
            }

            /// <summary>
            /// The ID of the 'Donut_01_active' resource.
            /// </summary>
            public static string Donut_01_active
            {
                get
                {
                    return "Donut_01_active";
                }
            }

            /// <summary>
            /// The ID of the 'Donut_01_normal' resource.
            /// </summary>
            public static string Donut_01_normal
            {
                get
                {
                    return "Donut_01_normal";
                }
            }

            /// <summary>
            /// The ID of the 'Donut_02_active' resource.
            /// </summary>
            public static string Donut_02_active
            {
                get
                {
                    return "Donut_02_active";
                }
            }

            /// <summary>
            /// The ID of the 'Donut_02_normal' resource.
            /// </summary>
            public static string Donut_02_normal
            {
                get
                {
                    return "Donut_02_normal";
                }
            }

            /// <summary>
            /// The ID of the 'Donut_03_active' resource.
            /// </summary>
            public static string Donut_03_active
            {
                get
                {
                    return "Donut_03_active";
                }
            }

            /// <summary>
            /// The ID of the 'Donut_03_normal' resource.
            /// </summary>
            public static string Donut_03_normal
            {
                get
                {
                    return "Donut_03_normal";
                }
            }

            /// <summary>
            /// The ID of the 'Donut_04_active' resource.
            /// </summary>
            public static string Donut_04_active
            {
                get
                {
                    return "Donut_04_active";
                }
            }

            /// <summary>
            /// The ID of the 'Donut_04_normal' resource.
            /// </summary>
            public static string Donut_04_normal
            {
                get
                {
                    return "Donut_04_normal";
                }
            }

            /// <summary>
            /// The ID of the 'Donut_05_active' resource.
            /// </summary>
            public static string Donut_05_active
            {
                get
                {
                    return "Donut_05_active";
                }
            }

            /// <summary>
            /// The ID of the 'Donut_05_normal' resource.
            /// </summary>
            public static string Donut_05_normal
            {
                get
                {
                    return "Donut_05_normal";
                }
            }

            /// <summary>
            /// The ID of the 'Donut_06_active' resource.
            /// </summary>
            public static string Donut_06_active
            {
                get
                {
                    return "Donut_06_active";
                }
            }

            /// <summary>
            /// The ID of the 'Donut_06_normal' resource.
            /// </summary>
            public static string Donut_06_normal
            {
                get
                {
                    return "Donut_06_normal";
                }
            }

            /// <summary>
            /// The ID of the 'Donut_07_active' resource.
            /// </summary>
            public static string Donut_07_active
            {
                get
                {
                    return "Donut_07_active";
                }
            }

            /// <summary>
            /// The ID of the 'Donut_07_normal' resource.
            /// </summary>
            public static string Donut_07_normal
            {
                get
                {
                    return "Donut_07_normal";
                }
            }

            /// <summary>
            /// The ID of the 'Donut_inactive' resource.
            /// </summary>
            public static string Donut_inactive
            {
                get
                {
                    return "Donut_inactive";
                }
            }

            /// <summary>
            /// The ID of the 'Efi1_active' resource.
            /// </summary>
            public static string Efi1_active
            {
                get
                {
                    return "Efi1_active";
                }
            }

            /// <summary>
            /// The ID of the 'Efi1_inactive' resource.
            /// </summary>
            public static string Efi1_inactive
            {
                get
                {
                    return "Efi1_inactive";
                }
            }

            /// <summary>
            /// The ID of the 'Efi2_active' resource.
            /// </summary>
            public static string Efi2_active
            {
                get
                {
                    return "Efi2_active";
                }
            }

            /// <summary>
            /// The ID of the 'Efi2_inactive' resource.
            /// </summary>
            public static string Efi2_inactive
            {
                get
                {
                    return "Efi2_inactive";
                }
            }

            /// <summary>
            /// The ID of the 'GW1_active' resource.
            /// </summary>
            public static string GW1_active
            {
                get
                {
                    return "GW1_active";
                }
            }

            /// <summary>
            /// The ID of the 'GW1_inactive' resource.
            /// </summary>
            public static string GW1_inactive
            {
                get
                {
                    return "GW1_inactive";
                }
            }

            /// <summary>
            /// The ID of the 'GW2_active' resource.
            /// </summary>
            public static string GW2_active
            {
                get
                {
                    return "GW2_active";
                }
            }

            /// <summary>
            /// The ID of the 'GW2_inactive' resource.
            /// </summary>
            public static string GW2_inactive
            {
                get
                {
                    return "GW2_inactive";
                }
            }

            /// <summary>
            /// The ID of the 'InfoArea' resource.
            /// </summary>
            public static string InfoArea
            {
                get
                {
                    return "InfoArea";
                }
            }

            /// <summary>
            /// The ID of the 'Input' resource.
            /// </summary>
            public static string Input
            {
                get
                {
                    return "Input";
                }
            }

            /// <summary>
            /// The ID of the 'InputOutput' resource.
            /// </summary>
            public static string InputOutput
            {
                get
                {
                    return "InputOutput";
                }
            }

            /// <summary>
            /// The ID of the 'LocalIO_active' resource.
            /// </summary>
            public static string LocalIO_active
            {
                get
                {
                    return "LocalIO_active";
                }
            }

            /// <summary>
            /// The ID of the 'LocalIO_inactive' resource.
            /// </summary>
            public static string LocalIO_inactive
            {
                get
                {
                    return "LocalIO_inactive";
                }
            }

            /// <summary>
            /// The ID of the 'Marker_active' resource.
            /// </summary>
            public static string Marker_active
            {
                get
                {
                    return "Marker_active";
                }
            }

            /// <summary>
            /// The ID of the 'Marker_inactive' resource.
            /// </summary>
            public static string Marker_inactive
            {
                get
                {
                    return "Marker_inactive";
                }
            }

            /// <summary>
            /// The ID of the 'Output' resource.
            /// </summary>
            public static string Output
            {
                get
                {
                    return "Output";
                }
            }

            /// <summary>
            /// The ID of the 'RS232_active' resource.
            /// </summary>
            public static string RS232_active
            {
                get
                {
                    return "RS232_active";
                }
            }

            /// <summary>
            /// The ID of the 'RS232_inactive' resource.
            /// </summary>
            public static string RS232_inactive
            {
                get
                {
                    return "RS232_inactive";
                }
            }
        }

        #endregion

        private static readonly string _resourcesPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)
            + @"\Resources";

        private static readonly string _resourcesBaseName = "FSTagNameManager";

        private static readonly FSResourcePackage _resourcePackage = FSResourceManager.GetResourcePackage(
            _resourcesBaseName,
            _resourcesPath);

        /// <summary>
        /// Gets the root package which gives access to the resources.
        /// </summary>
        public static FSResourcePackage ResourcePackage
        {
            get
            {
                return _resourcePackage;
            }
        }

        [Conditional("DEBUG")]
        public static void AssertValidResourceId(string resourceId)
        {
            foreach (var availableResourceId in ResourceIds.AvailableResourceIds)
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

        private readonly Dictionary<string, Bitmap> _images
            = new Dictionary<string, Bitmap>();

        private readonly object _imagesLock = new object();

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
                    foreach (var entry in _images)
                    {
                        entry.Value.Dispose();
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
            return string.Format("{0} cached images", _images.Count);
        }

        public Bitmap GetCachedImage(string resourceId)
        {
            lock (_imagesLock)
            {
                Bitmap image;
                if (_images.TryGetValue(
                    resourceId,
                    out image))
                {
                    return image;
                }

                image = ResourcePackage.GetImage(resourceId);
                _images.Add(
                    resourceId,
                    image);

                return image;
            }
        }

        public Bitmap CachedDonut_01_active { get { return GetCachedImage(ResourceIds.Donut_01_active); } }
        public Bitmap CachedDonut_01_normal { get { return GetCachedImage(ResourceIds.Donut_01_normal); } }
        public Bitmap CachedDonut_02_active { get { return GetCachedImage(ResourceIds.Donut_02_active); } }
        public Bitmap CachedDonut_02_normal { get { return GetCachedImage(ResourceIds.Donut_02_normal); } }
        public Bitmap CachedDonut_03_active { get { return GetCachedImage(ResourceIds.Donut_03_active); } }
        public Bitmap CachedDonut_03_normal { get { return GetCachedImage(ResourceIds.Donut_03_normal); } }
        public Bitmap CachedDonut_04_active { get { return GetCachedImage(ResourceIds.Donut_04_active); } }
        public Bitmap CachedDonut_04_normal { get { return GetCachedImage(ResourceIds.Donut_04_normal); } }
        public Bitmap CachedDonut_05_active { get { return GetCachedImage(ResourceIds.Donut_05_active); } }
        public Bitmap CachedDonut_05_normal { get { return GetCachedImage(ResourceIds.Donut_05_normal); } }
        public Bitmap CachedDonut_06_active { get { return GetCachedImage(ResourceIds.Donut_06_active); } }
        public Bitmap CachedDonut_06_normal { get { return GetCachedImage(ResourceIds.Donut_06_normal); } }
        public Bitmap CachedDonut_07_active { get { return GetCachedImage(ResourceIds.Donut_07_active); } }
        public Bitmap CachedDonut_07_normal { get { return GetCachedImage(ResourceIds.Donut_07_normal); } }
        public Bitmap CachedDonut_inactive { get { return GetCachedImage(ResourceIds.Donut_inactive); } }
        public Bitmap CachedEfi1_active { get { return GetCachedImage(ResourceIds.Efi1_active); } }
        public Bitmap CachedEfi1_inactive { get { return GetCachedImage(ResourceIds.Efi1_inactive); } }
        public Bitmap CachedEfi2_active { get { return GetCachedImage(ResourceIds.Efi2_active); } }
        public Bitmap CachedEfi2_inactive { get { return GetCachedImage(ResourceIds.Efi2_inactive); } }
        public Bitmap CachedGW1_active { get { return GetCachedImage(ResourceIds.GW1_active); } }
        public Bitmap CachedGW1_inactive { get { return GetCachedImage(ResourceIds.GW1_inactive); } }
        public Bitmap CachedGW2_active { get { return GetCachedImage(ResourceIds.GW2_active); } }
        public Bitmap CachedGW2_inactive { get { return GetCachedImage(ResourceIds.GW2_inactive); } }
        public Bitmap CachedInfoArea { get { return GetCachedImage(ResourceIds.InfoArea); } }
        public Bitmap CachedInput { get { return GetCachedImage(ResourceIds.Input); } }
        public Bitmap CachedInputOutput { get { return GetCachedImage(ResourceIds.InputOutput); } }
        public Bitmap CachedLocalIO_active { get { return GetCachedImage(ResourceIds.LocalIO_active); } }
        public Bitmap CachedLocalIO_inactive { get { return GetCachedImage(ResourceIds.LocalIO_inactive); } }
        public Bitmap CachedMarker_active { get { return GetCachedImage(ResourceIds.Marker_active); } }
        public Bitmap CachedMarker_inactive { get { return GetCachedImage(ResourceIds.Marker_inactive); } }
        public Bitmap CachedOutput { get { return GetCachedImage(ResourceIds.Output); } }
        public Bitmap CachedRS232_active { get { return GetCachedImage(ResourceIds.RS232_active); } }
        public Bitmap CachedRS232_inactive { get { return GetCachedImage(ResourceIds.RS232_inactive); } }

        public static Bitmap Donut_01_active { get { return GetImage(ResourceIds.Donut_01_active); } }
        public static Bitmap Donut_01_normal { get { return GetImage(ResourceIds.Donut_01_normal); } }
        public static Bitmap Donut_02_active { get { return GetImage(ResourceIds.Donut_02_active); } }
        public static Bitmap Donut_02_normal { get { return GetImage(ResourceIds.Donut_02_normal); } }
        public static Bitmap Donut_03_active { get { return GetImage(ResourceIds.Donut_03_active); } }
        public static Bitmap Donut_03_normal { get { return GetImage(ResourceIds.Donut_03_normal); } }
        public static Bitmap Donut_04_active { get { return GetImage(ResourceIds.Donut_04_active); } }
        public static Bitmap Donut_04_normal { get { return GetImage(ResourceIds.Donut_04_normal); } }
        public static Bitmap Donut_05_active { get { return GetImage(ResourceIds.Donut_05_active); } }
        public static Bitmap Donut_05_normal { get { return GetImage(ResourceIds.Donut_05_normal); } }
        public static Bitmap Donut_06_active { get { return GetImage(ResourceIds.Donut_06_active); } }
        public static Bitmap Donut_06_normal { get { return GetImage(ResourceIds.Donut_06_normal); } }
        public static Bitmap Donut_07_active { get { return GetImage(ResourceIds.Donut_07_active); } }
        public static Bitmap Donut_07_normal { get { return GetImage(ResourceIds.Donut_07_normal); } }
        public static Bitmap Donut_inactive { get { return GetImage(ResourceIds.Donut_inactive); } }
        public static Bitmap Efi1_active { get { return GetImage(ResourceIds.Efi1_active); } }
        public static Bitmap Efi1_inactive { get { return GetImage(ResourceIds.Efi1_inactive); } }
        public static Bitmap Efi2_active { get { return GetImage(ResourceIds.Efi2_active); } }
        public static Bitmap Efi2_inactive { get { return GetImage(ResourceIds.Efi2_inactive); } }
        public static Bitmap GW1_active { get { return GetImage(ResourceIds.GW1_active); } }
        public static Bitmap GW1_inactive { get { return GetImage(ResourceIds.GW1_inactive); } }
        public static Bitmap GW2_active { get { return GetImage(ResourceIds.GW2_active); } }
        public static Bitmap GW2_inactive { get { return GetImage(ResourceIds.GW2_inactive); } }
        public static Bitmap InfoArea { get { return GetImage(ResourceIds.InfoArea); } }
        public static Bitmap Input { get { return GetImage(ResourceIds.Input); } }
        public static Bitmap InputOutput { get { return GetImage(ResourceIds.InputOutput); } }
        public static Bitmap LocalIO_active { get { return GetImage(ResourceIds.LocalIO_active); } }
        public static Bitmap LocalIO_inactive { get { return GetImage(ResourceIds.LocalIO_inactive); } }
        public static Bitmap Marker_active { get { return GetImage(ResourceIds.Marker_active); } }
        public static Bitmap Marker_inactive { get { return GetImage(ResourceIds.Marker_inactive); } }
        public static Bitmap Output { get { return GetImage(ResourceIds.Output); } }
        public static Bitmap RS232_active { get { return GetImage(ResourceIds.RS232_active); } }
        public static Bitmap RS232_inactive { get { return GetImage(ResourceIds.RS232_inactive); } }
    }
}
