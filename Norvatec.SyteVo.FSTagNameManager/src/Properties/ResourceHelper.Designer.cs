#pragma warning disable 1591

namespace Norvatec.SyteVo.FSTagNameManager.Properties {
    using System;
    using System.Reflection;
    using System.IO;
    using FSResourceManagement;
    using Norvatec.SyteVo.Misc.Utils;
    
    
    /// <summary>
    ///   Stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Dieser Code wurde automatisch von der ResourceCodeGenerator-Programmbibliothek generiert.
    // Änderungen sind beim Neugenerieren unten stehendem Code daher verloren.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Norvatec.SyteVo.Tools.ResourceCodeGen.ResourceCodeGenerator", "1.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class ResourceHelper {
        
        private static readonly string _resourcesPath =
            String.Concat(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Path.DirectorySeparatorChar, "Resources");
        
        private static readonly string _resourcesBaseName =
            @"FSTagNameManager";
        
        private static readonly FSResourcePackage _resourcePackage =
            FSResourceManager.GetResourcePackage(_resourcesBaseName, _resourcesPath);
        
        /// <summary>
        ///   Die für die ResourceManager-Klasse verwendete zwischengespeicherte Ressourcenklasse zurück.
        /// </summary>
        public static FSResourcePackage ResourcePackage {
            get {
                return _resourcePackage;
            }
        }

        public static class ResourceIds {
            
            public static global::System.Collections.Generic.IEnumerable<string> AvailableResourceIds {
                get {
                    yield return cl1ByteTitle;
                    yield return cl0Gw1Group;
                    yield return cl0Gw2Group;
                    yield return cl0EfiAGroup;
                    yield return cl0EfiBGroup;
                    yield return cl0RS232Group;
                    yield return cl0MarkerGroup;
                    yield return cl0LocalIOGroup;
                    yield return cl0SyteVoLogic;
                    yield return cl0InfoForGw1Group;
                    yield return cl0InfoForGw2Group;
                    yield return cl0InfoForEfiAGroup;
                    yield return cl0InfoForEfiBGroup;
                    yield return cl0InfoForRS232Group;
                    yield return cl0InfoForMarkerGroup;
                    yield return cl0InfoForLocalIOGroup;
                    yield return cl0InfoForTree;
                    yield return cl0NameObjects;
                    yield return cl0LogicResults;
                    yield return cl0CpuMarker;
                    yield return cl0InputLocation;
                    yield return cl0OutputLocation;
                    yield return cl0InputOutputLocation;
                    yield return cl0CombinedElementsLocation;
                    yield return cl1BitClamp;
                }
            }
            
            public static string cl1ByteTitle {
                get {
                    return "cl1ByteTitle";
                }
            }
            
            public static string cl0Gw1Group {
                get {
                    return "cl0Gw1Group";
                }
            }
            
            public static string cl0Gw2Group {
                get {
                    return "cl0Gw2Group";
                }
            }
            
            public static string cl0EfiAGroup {
                get {
                    return "cl0EfiAGroup";
                }
            }
            
            public static string cl0EfiBGroup {
                get {
                    return "cl0EfiBGroup";
                }
            }
            
            public static string cl0RS232Group {
                get {
                    return "cl0RS232Group";
                }
            }
            
            public static string cl0MarkerGroup {
                get {
                    return "cl0MarkerGroup";
                }
            }
            
            public static string cl0LocalIOGroup {
                get {
                    return "cl0LocalIOGroup";
                }
            }
            
            public static string cl0SyteVoLogic {
                get {
                    return "cl0SyteVoLogic";
                }
            }
            
            public static string cl0InfoForGw1Group {
                get {
                    return "cl0InfoForGw1Group";
                }
            }
            
            public static string cl0InfoForGw2Group {
                get {
                    return "cl0InfoForGw2Group";
                }
            }
            
            public static string cl0InfoForEfiAGroup {
                get {
                    return "cl0InfoForEfiAGroup";
                }
            }
            
            public static string cl0InfoForEfiBGroup {
                get {
                    return "cl0InfoForEfiBGroup";
                }
            }
            
            public static string cl0InfoForRS232Group {
                get {
                    return "cl0InfoForRS232Group";
                }
            }
            
            public static string cl0InfoForMarkerGroup {
                get {
                    return "cl0InfoForMarkerGroup";
                }
            }
            
            public static string cl0InfoForLocalIOGroup {
                get {
                    return "cl0InfoForLocalIOGroup";
                }
            }
            
            public static string cl0InfoForTree {
                get {
                    return "cl0InfoForTree";
                }
            }
            
            public static string cl0NameObjects {
                get {
                    return "cl0NameObjects";
                }
            }
            
            public static string cl0LogicResults {
                get {
                    return "cl0LogicResults";
                }
            }
            
            public static string cl0CpuMarker {
                get {
                    return "cl0CpuMarker";
                }
            }
            
            public static string cl0InputLocation {
                get {
                    return "cl0InputLocation";
                }
            }
            
            public static string cl0OutputLocation {
                get {
                    return "cl0OutputLocation";
                }
            }
            
            public static string cl0InputOutputLocation {
                get {
                    return "cl0InputOutputLocation";
                }
            }
            
            public static string cl0CombinedElementsLocation {
                get {
                    return "cl0CombinedElementsLocation";
                }
            }
            
            public static string cl1BitClamp {
                get {
                    return "cl1BitClamp";
                }
            }
        }
        
        /// <summary>
        ///   Durchsucht im Debug-Build die bekannten Ressourcen-IDs nach der angegebenen ID.
        /// </summary>
        [global::System.Diagnostics.Conditional("DEBUG")]
        public static void AssertValidResourceId(string resourceId) {
            // ReSharper disable UnusedVariable
            foreach (string rId in ResourceIds.AvailableResourceIds) {
                if (resourceId == rId) {
                    return;
                }
            }
            global::System.Diagnostics.Debug.Fail("Unknown resource ID: " + resourceId);
            // ReSharper restore UnusedVariable
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap GetImage(string resourceId) {
            return ResourcePackage.GetImage(resourceId);
        }
        
        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string GetString(string resourceId) {
            return ResourcePackage.GetString(resourceId);
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte ResourceLocalizable-Instanzen.
        /// </summary>
        public static ResourceLocalizable GetLocalizable(string resourceId) {
            return new ResourceLocalizable(ResourcePackage, resourceId);
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl1ByteTitle {
            get {
                return ResourcePackage.GetString(ResourceIds.cl1ByteTitle);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl0Gw1Group {
            get {
                return ResourcePackage.GetString(ResourceIds.cl0Gw1Group);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl0Gw2Group {
            get {
                return ResourcePackage.GetString(ResourceIds.cl0Gw2Group);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl0EfiAGroup {
            get {
                return ResourcePackage.GetString(ResourceIds.cl0EfiAGroup);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl0EfiBGroup {
            get {
                return ResourcePackage.GetString(ResourceIds.cl0EfiBGroup);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl0RS232Group {
            get {
                return ResourcePackage.GetString(ResourceIds.cl0RS232Group);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl0MarkerGroup {
            get {
                return ResourcePackage.GetString(ResourceIds.cl0MarkerGroup);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl0LocalIOGroup {
            get {
                return ResourcePackage.GetString(ResourceIds.cl0LocalIOGroup);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl0SyteVoLogic {
            get {
                return ResourcePackage.GetString(ResourceIds.cl0SyteVoLogic);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl0InfoForGw1Group {
            get {
                return ResourcePackage.GetString(ResourceIds.cl0InfoForGw1Group);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl0InfoForGw2Group {
            get {
                return ResourcePackage.GetString(ResourceIds.cl0InfoForGw2Group);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl0InfoForEfiAGroup {
            get {
                return ResourcePackage.GetString(ResourceIds.cl0InfoForEfiAGroup);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl0InfoForEfiBGroup {
            get {
                return ResourcePackage.GetString(ResourceIds.cl0InfoForEfiBGroup);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl0InfoForRS232Group {
            get {
                return ResourcePackage.GetString(ResourceIds.cl0InfoForRS232Group);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl0InfoForMarkerGroup {
            get {
                return ResourcePackage.GetString(ResourceIds.cl0InfoForMarkerGroup);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl0InfoForLocalIOGroup {
            get {
                return ResourcePackage.GetString(ResourceIds.cl0InfoForLocalIOGroup);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl0InfoForTree {
            get {
                return ResourcePackage.GetString(ResourceIds.cl0InfoForTree);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl0NameObjects {
            get {
                return ResourcePackage.GetString(ResourceIds.cl0NameObjects);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl0LogicResults {
            get {
                return ResourcePackage.GetString(ResourceIds.cl0LogicResults);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl0CpuMarker {
            get {
                return ResourcePackage.GetString(ResourceIds.cl0CpuMarker);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl0InputLocation {
            get {
                return ResourcePackage.GetString(ResourceIds.cl0InputLocation);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl0OutputLocation {
            get {
                return ResourcePackage.GetString(ResourceIds.cl0OutputLocation);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl0InputOutputLocation {
            get {
                return ResourcePackage.GetString(ResourceIds.cl0InputOutputLocation);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl0CombinedElementsLocation {
            get {
                return ResourcePackage.GetString(ResourceIds.cl0CombinedElementsLocation);
            }
        }

        /// <summary>
        ///   Sucht eine stark typisierte Zeichenfolge.
        /// </summary>
        public static string cl1BitClamp {
            get {
                return ResourcePackage.GetString(ResourceIds.cl1BitClamp);
            }
        }
    }
}
