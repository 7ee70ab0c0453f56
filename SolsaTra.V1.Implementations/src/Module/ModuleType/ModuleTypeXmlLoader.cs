using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using SolsaTra.V1.Module.Atab;

namespace SolsaTra.V1.Implementations.Module.ModuleType
{
    /// <summary>
    /// Reads the type key data of the module types of a module assembly, its embedded resource "ModuleTypes.xml":
    /// <c>ModuleTypes/ModuleType</c> elements with the module type value (Value) and its type key version
    /// (TypeKeyVersion, the brand line).
    /// </summary>
    public static class ModuleTypeXmlLoader
    {
        /// <summary>The TypeKeyVersion of the module type.</summary>
        /// <exception cref="InvalidOperationException">The assembly has no module type file or no such entry.</exception>
        public static VersionValue GetTypeKeyVersion(Assembly assembly, ModuleTypeValue moduleType)
        {
            string name = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("ModuleTypes.xml"));
            if (name == null)
            {
                throw new InvalidOperationException("No module type file in " + assembly.FullName);
            }
            XDocument types;
            using (Stream stream = assembly.GetManifestResourceStream(name))
            {
                types = XDocument.Load(stream);
            }
            XElement type = types.Root.Elements("ModuleType").First(t =>
                (ModuleTypeValue)Enum.Parse(typeof(ModuleTypeValue), (string)t.Attribute("Value")) == moduleType);
            return (VersionValue)Enum.Parse(typeof(VersionValue), (string)type.Attribute("TypeKeyVersion"));
        }
    }
}
