/*
 * Represents the station's head module at fixed address 0, holding its type, its revision and a
 * tag name built from the catalogue name. Initialize must run with the station's work item before
 * ProcessImage is used. It creates a child work item, builds the CPU's process-image group from
 * that item's services and registers the group as a process-image extension. Dispose undoes this
 * in reverse order and does nothing if Initialize never ran.
 */
using Microsoft.Practices.CompositeUI;
using SolsaTra.V1.Element;
using SolsaTra.V1.Implementations.Station.Cab;
using SolsaTra.V1.Implementations.TagName;
using SolsaTra.V1.Module.Faceplate;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1.Module.Versions;
using SolsaTra.V1.PI;
using SolsaTra.V1.Station.PI;
using SolsaTra.V1.Report;
using SolsaTra.V1.TagName;

namespace Norvatec.SyteVo.FSStation.Module.Cpu
{
    /// <summary>The head (CPU) module of a station, always at module address 0; it brings its process-image group.</summary>
    public sealed class CpuModule : IModule, ICabModule
    {
        private readonly IModuleType _type;
        private readonly ModuleRevision _revision;
        private readonly ModuleTagName _tagName;

        public CpuModule(IModuleType type, ModuleRevision revision)
        {
            _type = type;
            _revision = revision;
            // Position and address in the tag name are both fixed at "0", matching ModuleAddress.
            _tagName = new ModuleTagName { ModuleTitle = type.FdtCatalogInfo.FdtName, ModulePosition = "0", ModuleAddress = "0" };
        }

        public IModuleType Type { get { return _type; } }
        public FirmwareVersion FirmwareVersion { get; set; }
        public HardwareVersion HardwareVersion { get; set; }
        public ModuleRevision Revision { get { return _revision; } }
        /// <summary>
        /// The setter ignores every assignment, so the address stays 0.
        /// </summary>
        public byte ModuleAddress { get { return 0; } set { } }
        public RIRevision RIRevision { get; set; }
        public IModuleTagName TagName { get { return _tagName; } }
        public IDocumentation Documentation { get { return null; } }
        /// <summary>
        /// UI info comes from the module type, so all CPU modules of one type share it.
        /// </summary>
        public IModuleUIInfo UIInfo { get { return _type.UIInfo; } }
        public IBomInfo BomInfo { get { return null; } }
        public WorkItem WI { get; private set; }
        public CpuProcessImage ProcessImage { get; private set; }

        public void Initialize(WorkItem stationWorkItem)
        {
            // A child of the station's work item; the services for the process image are taken
            // from it.
            WI = stationWorkItem.WorkItems.AddNew<WorkItem>();
            ProcessImage = new CpuProcessImage(WI.Services.Get<IProcessImageEvents>(), this);
            // Registered only after the group is fully built, so the extension service never sees
            // a partly filled group.
            WI.Services.Get<IProcessImageExtensions>().RegisterExtension(ProcessImage);
        }

        public IFaceplateDrawable CreateFaceplate()
        {
            return new CpuFaceplate(this);
        }

        public void ExportRI(string destinationPath)
        {
        }

        public void Dispose()
        {
            if (WI != null)
            {
                // The group is unregistered before WI is disposed, while the extension service can
                // still be reached through WI.
                WI.Services.Get<IProcessImageExtensions>().UnregisterExtension(ProcessImage);
                WI.Dispose();
            }
        }
    }
}
