/*
 * Builds the list of device types the frame can place. Load scans the assemblies of a folder. For
 * each class carrying a ProgIdAttribute it writes the COM registry keys and runs the class's
 * register function. Each such class that also implements IDtm is created, asked for its
 * information XML and released again, and every DtmDeviceType element in that XML becomes a
 * CatalogEntry. FrameHost then picks entries by device type and vendor through Find, and creates
 * DTMs and their controls by ProgId through FindProgId. Both lookups see only what Load has filled
 * in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;
using Microsoft.Win32;

namespace FdtFrame
{
    /// <summary>One device type a DTM class offers (from its GetInformation).</summary>
    public sealed class CatalogEntry
    {
        /// <summary>
        /// Set once in Describe; when one DTM offers several device types, its entries share
        /// DtmType, ProgId and DtmInfo.
        /// </summary>
        public Type DtmType;
        public string ProgId;
        public string DeviceType;
        public string Vendor;
        /// <summary>The DTM's DtmInfo element (for IFdtTopology.GetDtmInfoList).</summary>
        public XmlElement DtmInfo;
        /// <summary>The fdt:DtmDeviceType element, passed to IDtm.InitNew.</summary>
        public XmlElement DeviceTypeElement;

        /// <summary>
        /// Reads DeviceTypeElement on every call and wraps it in an FDT root that declares the
        /// init, data-type and information schema namespaces, giving the document that AddDtm
        /// passes to IDtm.InitNew.
        /// </summary>
        public string InitNewXml
        {
            get
            {
                return "<FDT xmlns=\"x-schema:DTMInitSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" xmlns:dtminfo=\"x-schema:DTMInformationSchema.xml\">"
                       + DeviceTypeElement.OuterXml + "</FDT>";
            }
        }

        /// <summary>
        /// Device type "T" of vendor "V" is shown as "T (V)".
        /// </summary>
        public override string ToString()
        {
            return DeviceType + " (" + Vendor + ")";
        }
    }

    /// <summary>
    /// The DTM classes in the frame's folder: classes carrying [ProgId] that implement IDtm. Each
    /// is registered as an installer would do it and asked for its device types.
    /// </summary>
    public sealed class DtmCatalog
    {
        /// <summary>
        /// The namespace of the FDT data-type elements; Describe and FrameHost use it to find
        /// DtmDeviceType and VersionInformation elements.
        /// </summary>
        public const string FdtNs = "x-schema:FDTDataTypesSchema.xml";

        private readonly List<CatalogEntry> _entries = new List<CatalogEntry>();
        /// <summary>
        /// ProgIds match regardless of case, and the first class seen for a ProgId keeps it.
        /// </summary>
        private readonly Dictionary<string, Type> _progIds = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        public IList<CatalogEntry> Entries
        {
            get { return _entries; }
        }

        /// <summary>The class carrying the ProgId (DTMs and their ActiveX controls).</summary>
        public Type FindProgId(string progId)
        {
            Type type;
            // A null ProgId returns null without reaching the dictionary, whose lookup throws on a
            // null key.
            return progId != null && _progIds.TryGetValue(progId, out type) ? type : null;
        }

        public CatalogEntry Find(string deviceType, string vendor)
        {
            // Returns the first match in load order. A null vendor matches any vendor. A null
            // device type matches nothing, because GetAttribute gives empty strings, never null.
            return _entries.FirstOrDefault(e => e.DeviceType == deviceType && (vendor == null || e.Vendor == vendor));
        }

        /// <summary>Loads every assembly of the folder and describes its DTM classes (call on the UI thread).</summary>
        public void Load(string folder, FrameHost host)
        {
            // Every .dll is visited before any .exe; GetFiles throws if the folder does not exist.
            foreach (string file in Directory.GetFiles(folder, "*.dll").Concat(Directory.GetFiles(folder, "*.exe")))
            {
                string name = Path.GetFileName(file);
                // Skips framework and test-runner assemblies by file name prefix; the comparison
                // is case-sensitive.
                if (name.StartsWith("System.") || name.StartsWith("Microsoft.") || name.StartsWith("xunit") || name.StartsWith("testhost"))
                {
                    continue;
                }
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    // When only some types fail to load, the ones that did load are still scanned.
                    types = e.Types.Where(t => t != null).ToArray();
                }
                catch (Exception)
                {
                    // Any other failure, such as a file that is not a .NET assembly, skips the
                    // whole file.
                    continue;
                }
                foreach (Type type in types)
                {
                    ProgIdAttribute progId = (ProgIdAttribute)Attribute.GetCustomAttribute(type, typeof(ProgIdAttribute));
                    // Abstract classes are skipped, and a ProgId already taken by an earlier type
                    // or file is neither registered nor described again.
                    if (progId == null || type.IsAbstract || _progIds.ContainsKey(progId.Value))
                    {
                        continue;
                    }
                    _progIds[progId.Value] = type;
                    // Every ProgId class is registered, not only DTMs, so the ActiveX control
                    // classes that OpenControl creates later through FindProgId are found too.
                    Register(type, progId.Value, host);
                    if (typeof(IDtm).IsAssignableFrom(type))
                    {
                        // Only IDtm classes are asked for device types.
                        Describe(type, progId.Value, host);
                    }
                }
            }
        }

        /// <summary>What regasm does: the class keys, then the class's own [ComRegisterFunction].</summary>
        private static void Register(Type type, string progId, FrameHost host)
        {
            try
            {
                // Type.GUID gives the class's GUID, formatted with braces and in upper case, for
                // use as the registry key name.
                string clsid = type.GUID.ToString("B").ToUpperInvariant();
                // Any exception from here on, such as a denied registry write, is caught below and
                // ends registration of this class.
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey("CLSID\\" + clsid))
                {
                    key.SetValue("", type.FullName);
                    // Links the CLSID to its ProgId; the next block writes the link from the
                    // ProgId back to the CLSID.
                    key.CreateSubKey("ProgId").SetValue("", progId);
                    key.CreateSubKey("Implemented Categories").Close();
                }
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(progId + "\\CLSID"))
                {
                    key.SetValue("", clsid);
                }
                // Static register functions of any visibility are invoked, one call per marked
                // method.
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (Attribute.IsDefined(method, typeof(ComRegisterFunctionAttribute)))
                    {
                        // A register function taking a Type gets the class itself, and any other
                        // gets the class key path as a string. A method without parameters throws
                        // here, and the throw ends registration of the class.
                        bool byType = method.GetParameters()[0].ParameterType == typeof(Type);
                        method.Invoke(null, new object[] { byType ? (object)type : "HKEY_CLASSES_ROOT\\CLSID\\" + clsid });
                    }
                }
            }
            catch (Exception e)
            {
                // Invoke wraps the register function's exception in a TargetInvocationException,
                // so the inner message is shown when there is one.
                host.WriteLog("Registration of " + progId + " failed: " + (e.InnerException ?? e).Message);
            }
        }

        private void Describe(Type type, string progId, FrameHost host)
        {
            // Declared outside the try so the finally can release whatever was created, or pass
            // null if creation failed.
            IDtm dtm = null;
            try
            {
                // Prepared in the same order AddDtm uses: created, initialised as a new persistent
                // object, then given the environment tag "Catalog" with this host as its frame.
                dtm = (IDtm)Activator.CreateInstance(type);
                ((UCOMIPersistPropertyBag)dtm).InitNew();
                dtm.Environment("Catalog", host);
                XmlDocument info = new XmlDocument();
                info.LoadXml(((IDtmInformation)dtm).GetInformation());
                // Matched by local name whatever the prefix; when absent it is null and goes into
                // every entry of this DTM.
                XmlElement dtmInfo = (XmlElement)info.DocumentElement.SelectSingleNode("*[local-name()='DtmInfo']");
                // Yields one entry per DtmDeviceType element anywhere in the information document.
                foreach (XmlElement deviceType in info.GetElementsByTagName("DtmDeviceType", FdtNs))
                {
                    // Takes the first VersionInformation element; when there is none the indexer
                    // gives null and the next line throws. Entries added before the throw stay in
                    // the catalogue.
                    XmlElement version = (XmlElement)deviceType.GetElementsByTagName("VersionInformation", FdtNs)[0];
                    _entries.Add(new CatalogEntry
                    {
                        DtmType = type, ProgId = progId, DtmInfo = dtmInfo, DeviceTypeElement = deviceType,
                        DeviceType = version.GetAttribute("name"), Vendor = version.GetAttribute("vendor")
                    });
                }
            }
            catch (Exception e)
            {
                // Logs the inner exception's message where there is one, as Register does.
                host.WriteLog("DTM " + progId + " gives no device types: " + (e.InnerException ?? e).Message);
            }
            finally
            {
                // Runs in every case; the entries keep only the type and the XML, never the
                // instance.
                FrameHost.ReleaseDtm(dtm);
            }
        }
    }
}
