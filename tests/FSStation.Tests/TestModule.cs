/*
 * Provides the "TEST0" backplane module that StationTests put into the station. TestModuleFactory
 * offers the single TestModuleType both as a module type and as an FDT module type for version V1,
 * and creates TestModule instances. TestModuleType takes its catalog entry from the test assembly.
 * TestModule keeps one text setting, saves and loads it through TestData and reports it as
 * documentation. In Initialize it registers itself as configuration service and config page
 * factory in its own WorkItem. ShowConfigDialog only counts calls and sets IsModified, which the
 * dirty-state and read-only tests read back.
 */
using System;
using System.Collections.Generic;
using FSModuleManager;
using FSResourceManagement;
using Microsoft.Practices.CompositeUI;
using Norvatec.SyteVo.FSStation.Module.Cpu;
using Norvatec.SyteVo.FSStation.Station.Resources;
using SolsaTra;
using SolsaTra.V1.Element;
using SolsaTra.V1.Implementations.Module.FdtCatalog;
using SolsaTra.V1.Implementations.Module.ModuleType;
using SolsaTra.V1.Implementations.ModuleManager;
using SolsaTra.V1.Implementations.Station.Cab;
using SolsaTra.V1.Implementations.TagName;
using SolsaTra.V1.Module.ConfigPages;
using SolsaTra.V1.Module.ConnectableModule;
using SolsaTra.V1.Module.Configuration;
using SolsaTra.V1.Module.Factory;
using SolsaTra.V1.Module.Faceplate;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1.Module.Online;
using SolsaTra.V1.Module.Versions;
using SolsaTra.V1.Report;
using SolsaTra.V1.TagName;
using TypeCode = SolsaTra.V1.Module.ModuleType.TypeCode;

namespace FSStation.Tests
{
    /// <summary>A backplane module type of the tests ("TEST0"), registered for the backplane category.</summary>
    public sealed class TestModuleFactory : IModuleFactory, IFdtModuleTypeProvider
    {
        /// <summary>
        /// A new array on each read, holding the same single Instance.
        /// </summary>
        public IEnumerable<IModuleType> ModuleTypes => new IModuleType[] { TestModuleType.Instance };
        public string Title => "Test";
        public string Version => "1.0.0";
        public IModule CreateModule(IModuleType type, ModuleRevision revision) => new TestModule(type, revision);

        /// <summary>
        /// The explicit interface member wraps that same type as an FDT module type for V1 only.
        /// </summary>
        IEnumerable<IFdtModuleType> IFdtModuleTypeProvider.ModuleTypes =>
            new[] { new FdtModuleType(TestModuleType.Instance, new[] { SolsaTraVersions.V1 }) };
    }

    public sealed class TestModuleType : ModuleType
    {
        /// <summary>
        /// The constructor is private, so this field holds the only instance.
        /// </summary>
        public static readonly TestModuleType Instance = new TestModuleType();

        /// <summary>
        /// One revision, 1, with firmware version 'V' 1.0.0.
        /// </summary>
        private TestModuleType() : base(new[] { new ModuleRevision(1, new FirmwareVersion('V', 1, 0, 0)) })
        {
            var loader = new FdtCatalogLoader();
            // Reads the catalog configuration from this assembly with no extra cultures; the
            // station tests expect the entry found to be named "TEST0".
            loader.TryLoadConfig(GetType().Assembly, new System.Globalization.CultureInfo[0]);
            FdtCatalogInfo = loader.FindCatalogInfo("TEST0");
            // The title is the "TestTitle" text of the station's resource package.
            UIInfo = new ModuleUIInfo { Title = new ResourceLocalizable(ResourceHelper.ResourcePackage, "TestTitle") };
        }
    }

    [Serializable]
    public sealed class TestData : IModuleData
    {
        public string Setting;
        public ModuleClassification Classification => default(ModuleClassification);
        public ModuleDataConfiguration Configuration => null;
        public bool IsDefined => true;
        public FirmwareVersion FirmwareVersion => null;
        public byte ModuleAddress => 0;
        public RIRevision RIRevision => default(RIRevision);
        public ToolVersion ToolVersion => default(ToolVersion);
        public TypeCode TypeCode => null;
    }

    /// <summary>Its configuration is one text; its configuration dialog counts its calls and marks it modified.</summary>
    public sealed class TestModule : IModule, ICabModule, IModuleConfiguration<IModuleData>, IModuleConfigPageFactory, IDocumentation
    {
        private readonly ModuleTagName _tagName = new ModuleTagName();
        public string Setting;
        /// <summary>
        /// Counts calls of ShowConfigDialog; the read-only test expects 1.
        /// </summary>
        public int DialogsShown;

        public TestModule(IModuleType type, ModuleRevision revision)
        {
            Type = type;
            Revision = revision;
        }

        public IModuleType Type { get; }
        public ModuleRevision Revision { get; }
        public FirmwareVersion FirmwareVersion => null;
        public HardwareVersion HardwareVersion => default(HardwareVersion);
        public byte ModuleAddress { get; set; }
        public RIRevision RIRevision => default(RIRevision);
        public IModuleTagName TagName => _tagName;
        public IDocumentation Documentation => this;
        public IModuleUIInfo UIInfo => Type.UIInfo;
        public IBomInfo BomInfo => null;
        /// <summary>
        /// Set only by Initialize, so Dispose needs Initialize to have run first.
        /// </summary>
        public WorkItem WI { get; private set; }
        public bool IsModified { get; set; }
        public AssemblyFileVersion CurrentAssemblyFileVersion => default(AssemblyFileVersion);
        DocumentationType IDocumentation.Type => DocumentationType.Gateway;

        public void Initialize(WorkItem stationWorkItem)
        {
            // The module gets a child WorkItem of the station's, and its two services are
            // registered there rather than in the station's own.
            WI = stationWorkItem.WorkItems.AddNew<WorkItem>();
            WI.Services.Add<IModuleConfiguration<IModuleData>>(this);
            WI.Services.Add<IModuleConfigPageFactory>(this);
        }

        /// <summary>
        /// Reuses the CPU faceplate for drawing this module.
        /// </summary>
        public IFaceplateDrawable CreateFaceplate() => new CpuFaceplate(this);
        public void ExportRI(string destinationPath) { }
        public void Dispose() => WI.Dispose();
        /// <summary>
        /// Expects data produced by SaveConfiguration; any other IModuleData throws
        /// InvalidCastException at the cast.
        /// </summary>
        public void LoadConfiguration(ILoadContext context, IModuleData configuration) => Setting = ((TestData)configuration).Setting;
        public IModuleData SaveConfiguration() => new TestData { Setting = Setting };
        public void CreateConfigPages(IList<object> list, ConnectionEndpoint endpoint, ISubElement original, ISubElement cloned) { }
        /// <summary>
        /// Shows no dialog. Each call is counted and marks the module modified, which makes the
        /// station dirty once it checks.
        /// </summary>
        public void ShowConfigDialog(ShowConfigDialogOptions options) { DialogsShown++; IsModified = true; }
        /// <summary>
        /// Gives "Setting abc" for the module StationTests configure, which the report test looks
        /// for.
        /// </summary>
        public string GetDocumentation(DocumentationOption option) => "Setting " + Setting;
        public bool SupportsOption(DocumentationOption option) => true;
    }
}
