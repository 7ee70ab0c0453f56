/*
 * Check how ModuleManager finds module types in the folder of the CPU module assembly and reads
 * their catalogue. Registration is static state shared across tests. Each test that registers the
 * CPU0 type therefore unregisters it in a finally block with an equal strategy. The last test
 * loads a catalogue from an Assembly subclass that serves one in-memory resource.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Schema;
using FSModuleManager;
using Norvatec.SyteVo.FSStation.Module.Cpu;
using SolsaTra.V1.Implementations.Module.FdtCatalog;
using SolsaTra.V1.Implementations.ModuleManager;
using SolsaTra.V1.Module.FdtCatalog;
using Xunit;

namespace ModuleManagerTests
{
    public class ModuleManagerTests
    {
        /// <summary>
        /// Bus category identifiers, compared with the type's required and supported lists below.
        /// </summary>
        private const string Rk512 = "D11D6D03-A90D-412C-B797-29ECE8FF2D87";
        private const string FlexiLink = "452188F6-8D13-4B17-A9AF-455C90653A3F";
        private const string Backplane = "814B5205-91AC-477A-ABB6-68AE20F1E291";
        private const string Efi = "B0B2042D-5382-43F7-AFE1-832C45A4102A";
        private static readonly string Folder = Path.GetDirectoryName(typeof(CpuModuleFactory).Assembly.Location);

        /// <summary>
        /// Registers the types in Folder that have the given category among their required bus
        /// categories.
        /// </summary>
        private static RequiredBusCategoryRegistrationStrategy Strategy(string category)
        {
            return new RequiredBusCategoryRegistrationStrategy { Directory = Folder, NeededRequiredBusCategories = new[] { category } };
        }

        /// <summary>
        /// Keeps only the CPU0 type, so other types in the folder do not change the counts.
        /// </summary>
        private static List<IFdtModuleType> Cpu(IModuleTypeFilter filter)
        {
            return ModuleManager.GetModuleTypes(filter).Where(t => t.RegistrationKey == "CPU0").ToList();
        }

        [Fact]
        public void HeadTypeIsFoundInItsFolderWithItsCatalogue()
        {
            ModuleManager.RegisterModuleTypes(Strategy(Rk512));
            try
            {
                var type = (FdtModuleType)Cpu(new DirectoryModuleTypeFilter { Directory = Folder }).Single();
                var info = (IFdtCatalogInfo)type.FdtCatalogInfo;
                Assert.Same(CpuModuleType.Instance, type.ModuleType);
                Assert.True(type.IsHead && info.IsHead && info.AsUninitialized);
                Assert.Equal("CPU0", info.FdtName);
                Assert.Equal(new[] { "Backplane", "EFI1", "EFI2" }, info.Channels.Select(c => c.Name));
                Assert.True(info.Channels[0].IsBackplane);
                // Both lists are compared in order: required Rk512 then FlexiLink, and supported
                // Backplane then Efi.
                Assert.Equal(new[] { Rk512, FlexiLink }, type.RequiredBusCategories);
                Assert.Equal(new[] { Backplane, Efi }, type.SupportedBusCategories);
            }
            finally
            {
                ModuleManager.UnregisterModuleTypes(Strategy(Rk512));
            }
        }

        [Fact]
        public void RequiredCategoryFilterIgnoresCaseAndRefusesOtherCategories()
        {
            ModuleManager.RegisterModuleTypes(Strategy(Rk512));
            try
            {
                // The lower-cased identifier still matches, so the comparison ignores case.
                Assert.Single(Cpu(new RequiredBusCategoryModuleTypeFilter { NeededRequiredBusCategories = new[] { Rk512.ToLowerInvariant() } }));
                // Efi is only a supported category of CPU0, so a filter on required categories
                // finds nothing.
                Assert.Empty(Cpu(new RequiredBusCategoryModuleTypeFilter { NeededRequiredBusCategories = new[] { Efi } }));
            }
            finally
            {
                ModuleManager.UnregisterModuleTypes(Strategy(Rk512));
            }
        }

        [Fact]
        public void RegistrationIsCancelledWithoutANeededRequiredCategory()
        {
            // Efi is not among CPU0's required categories, so nothing is registered and no
            // unregistering is needed.
            ModuleManager.RegisterModuleTypes(Strategy(Efi));
            Assert.Empty(Cpu(new DirectoryModuleTypeFilter { Directory = Folder }));
        }
    
        [Fact]
        public void CatalogueWithAnAttributeOutsideItsSchemaIsRefused()
        {
            var assembly = new CatalogAssembly(
                "<FdtModuleCatalog xmlns='http://www.norvatec.de/sytevo/1.0/fdtmodulecatalog'><Devices>"
                + "<Device Name='CPU0' IsHead='true' /></Devices></FdtModuleCatalog>");
            // The schema error escapes TryLoadConfig as an exception instead of a false result; no
            // cultures are passed.
            Assert.Throws<XmlSchemaValidationException>(() => new FdtCatalogLoader().TryLoadConfig(assembly, new System.Globalization.CultureInfo[0]));
        }

        /// <summary>An assembly whose one resource is a catalogue.</summary>
        private sealed class CatalogAssembly : Assembly
        {
            private readonly string _catalog;

            public CatalogAssembly(string catalog)
            {
                _catalog = catalog;
            }

            public override string[] GetManifestResourceNames() => new[] { "Test.FdtCatalog.xml" };

            /// <summary>
            /// Every name returns a new stream over the same catalogue text, so each read starts at
            /// the beginning.
            /// </summary>
            public override Stream GetManifestResourceStream(string name) => new MemoryStream(Encoding.UTF8.GetBytes(_catalog));
        }
    }
}
