/*
 * Holds what all backplane gateways share: tag name, address, slot, part-list line and UI info,
 * and setup of the routing interface. Members that read WI (HardwareVersion, Documentation,
 * RoutingOnlineMonitor and the Slot setter) work only after Initialize has set it. A subclass
 * calls InitializeRIBeforeServices with its RI service in the work item. It calls
 * InitializeRIAfterServices once both routing contexts are registered, so the default routings can
 * be loaded.
 */
using System;
using System.ComponentModel;
using FSResourceManagement;
using Microsoft.Practices.CompositeUI;
using Norvatec.SyteVo.FSModule.Common.Routing;
using Norvatec.SyteVo.FSModule.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSModule.Common.Routing.NetworkToCpu;
using Norvatec.SyteVo.FSModule.Gateway.Common.RI;
using Norvatec.SyteVo.FSModule.Gateway.Common.Routing.CpuToNetwork;
using SolsaTra.V1.Element;
using SolsaTra.V1.Implementations.Element;
using SolsaTra.V1.Implementations.Module.ModuleType;
using SolsaTra.V1.Implementations.Station.Cab;
using SolsaTra.V1.Implementations.TagName;
using SolsaTra.V1.Module.Faceplate;
using SolsaTra.V1.Module.Gateway;
using SolsaTra.V1.Module.Head;
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1.Module.Versions;
using SolsaTra.V1.PI;
using SolsaTra.V1.Report;
using SolsaTra.V1.TagName;
using SolsaTra.V1_9_0.Module.ModuleVariant;

namespace Norvatec.SyteVo.FSModule.G485Module.Module
{
    /// <summary>
    /// A gateway on the station's backplane. The station calls <see cref="Initialize"/> with its work item;
    /// the gateway builds its own work item (<see cref="PreProcessWorkItem"/>) and its services in it
    /// (<see cref="InitializeCore"/>). Its process-image areas follow its slot: gateway 1 or 2.
    /// </summary>
    public abstract class G485BackplaneModule : IGatewayModule, ICabModule
    {
        /// <summary>
        /// The tag name's title is set in Initialize. Its address and position both follow
        /// ModuleAddress.
        /// </summary>
        private readonly ModuleTagName _tagName = new ModuleTagName();
        /// <summary>
        /// Stays null until WriteTypeCodeToUiInfo runs; until then, UIInfo falls back to the type's
        /// UI info.
        /// </summary>
        private IModuleUIInfo _uiInfo;
        private byte _moduleAddress;
        private GatewaySlot _slot;

        public event EventHandler ModuleAddressChanged;

        public WorkItem WI { get; private set; }
        public ModuleRevision Revision { get; protected set; }
        public IModuleVariantInfo ModuleVariantInfo { get; protected set; }
        public IHeadModule Head { get; set; }
        public abstract IModuleType Type { get; }
        public abstract IBomInfo BomInfo { get; }

        public FirmwareVersion FirmwareVersion
        {
            // Revision is set by the subclass and must be in place before this is read.
            get { return Revision.MinFirmwareVersion; }
        }

        public HardwareVersion HardwareVersion
        {
            get { return WI.GetService<IGatewayRIRevision1>().HardwareVersion; }
        }

        public RIRevision RIRevision
        {
            get { return new RIRevision(1, 0); }
        }

        public IModuleTagName TagName
        {
            get { return _tagName; }
        }

        public IDocumentation Documentation
        {
            get { return WI.Services.Get<IDocumentation>(); }
        }

        public IModuleUIInfo UIInfo
        {
            get { return _uiInfo ?? Type.UIInfo; }
        }

        public RoutingOnlineMonitor RoutingOnlineMonitor
        {
            get { return WI.GetService<RoutingOnlineMonitor>(); }
        }

        public byte ModuleAddress
        {
            get { return _moduleAddress; }
            set
            {
                // Setting the same address again returns early, with no event and no change to the
                // tag name.
                if (_moduleAddress == value)
                {
                    return;
                }
                _moduleAddress = value;
                // Address 5 writes "5" to both the tag name's address and its position, before the
                // event fires.
                _tagName.ModuleAddress = _tagName.ModulePosition = value.ToString();
                Misc.Utils.EventHelper.Fire(ModuleAddressChanged, this, EventArgs.Empty);
            }
        }

        /// <summary>Gateway 1 or 2 of the station; the routed bytes get the new slot's output area.</summary>
        public GatewaySlot Slot
        {
            get { return _slot; }
            set
            {
                // Setting the same slot again sends no notification to the RI.
                if (_slot == value)
                {
                    return;
                }
                _slot = value;
                // The RI gets the new slot's output source type. This needs WI, so the slot can be
                // changed only after Initialize.
                WI.GetService<ICpuToNetworkRI>().OnSourceTypeChanged(OutputSourceType);
            }
        }

        public SourceType InputSourceType
        {
            // Every slot except Slot2, including the default value before a slot is set, maps to
            // gateway 1.
            get { return _slot == GatewaySlot.Slot2 ? SourceType.InputObjectOfGateway2OnSbusPlus : SourceType.InputObjectOfGateway1OnSbusPlus; }
        }

        public SourceType OutputSourceType
        {
            get { return _slot == GatewaySlot.Slot2 ? SourceType.OutputObjectOfGateway2OnSbusPlus : SourceType.OutputObjectOfGateway1OnSbusPlus; }
        }

        public void Initialize(WorkItem stationWorkItem)
        {
            WI = PreProcessWorkItem(stationWorkItem);
            // Takes the UI info as it stands at this point: the variant's type code if
            // WriteTypeCodeToUiInfo has already run, for example in PreProcessWorkItem, and the
            // type's code otherwise.
            _tagName.ModuleTitle = UIInfo.TypeCode;
            InitializeCore();
        }

        public abstract IFaceplateDrawable CreateFaceplate();

        public void ExportRI(string destinationPath)
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual WorkItem PreProcessWorkItem(WorkItem workItem)
        {
            return workItem;
        }

        protected virtual void InitializeCore()
        {
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>The part-list line of the module: the type's texts, the variant as extended name.</summary>
        protected IBomInfo CreateBomInfo(LocalizableBomInfo bomInfo, IModuleVariantInfo variant)
        {
            // Resource ids are turned into text once, when the line is created. ExtendedName stays
            // null without a variant, and InternalItemNumber is never set.
            FSResourcePackage package = bomInfo.ResourcePackage;
            return new ModuleBomInfo
            {
                Description = package.GetString(bomInfo.DescriptionResourceId),
                Manufacturer = package.GetString(bomInfo.ManufacturerResourceId),
                PartNumber = package.GetString(bomInfo.PartNumberResourceId),
                PieceCount = bomInfo.PieceCount,
                ExtendedName = variant == null ? null : variant.Name
            };
        }

        /// <summary>The module shows the type's UI info with the type code of its variant.</summary>
        protected void WriteTypeCodeToUiInfo()
        {
            // Copies every text and image from the type. Only TypeCode changes: type code "G4"
            // with variant "K2" gives "G4-K2", while a missing or standard variant keeps "G4".
            IModuleUIInfo type = Type.UIInfo;
            _uiInfo = new ModuleUIInfo
            {
                Title = type.Title,
                Description = type.Description,
                NormalImage = type.NormalImage,
                DisabledImage = type.DisabledImage,
                DragImage = type.DragImage,
                PIImage = type.PIImage,
                PmlViewerImage = type.PmlViewerImage,
                SortValue = type.SortValue,
                TypeCode = ModuleVariantInfo == null || ModuleVariantInfo.Name == ModuleVariantName.Standard
                    ? type.TypeCode : type.TypeCode + "-" + ModuleVariantInfo.Name
            };
        }

        protected void InitializeRIBeforeServices()
        {
            // Uses the type's own code, not the variant code from UIInfo, as the device type key.
            WI.GetService<IGatewayRIRevision1>().SetDeviceTypeKey(Type.TypeCode);
        }

        /// <summary>A new gateway starts with the default routings of its configuration.</summary>
        protected void InitializeRIAfterServices()
        {
            // Replaces any routings of both directions with the defaults. Both contexts must
            // already be in WI.
            WI.GetService<CpuToNetworkContext>().Router.LoadDefaultRoutings();
            WI.GetService<NetworkToCpuContext>().Router.LoadDefaultRoutings();
        }

        /// <summary>
        /// A plain value holder that CreateBomInfo fills once.
        /// </summary>
        private sealed class ModuleBomInfo : IBomInfo
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public string Description { get; set; }
            public string ExtendedName { get; set; }
            public string InternalItemNumber { get; set; }
            public string Manufacturer { get; set; }
            public string PartNumber { get; set; }
            public int PieceCount { get; set; }
        }
    }
}
