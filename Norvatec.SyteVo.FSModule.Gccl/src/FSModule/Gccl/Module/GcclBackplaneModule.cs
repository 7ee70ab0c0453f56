/*
 * Builds the service graph of a GCCL backplane module on top of the G485 backplane module. The
 * constructor fixes the revision and variant, and derives a BOM from the shared module type.
 * InitializeCore then fills the work item in a set order: the module itself, resource helpers and
 * the RI object come first. Next come two routing contexts, CPU to network and network to CPU,
 * each wired with its field block, bit and byte providers, router and a shared offset provider.
 * Configuration, online, diagnostics, process image and UI services follow, and the method ends
 * with base initialization and the post-service RI step. PreProcessWorkItem makes a child work
 * item that this module holds and disposes.
 */
using SolsaTra.V1.Element;
using SolsaTra.V1.Implementations.Station.Cab;
using SolsaTra.V1.Module.ConfigPages;
using SolsaTra.V1.Module.Configuration;
using SolsaTra.V1.Module.Faceplate;
using SolsaTra.V1.Module.Gateway;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1.Module.Online;
using SolsaTra.V1.Module.Report;
using SolsaTra.V1.PlausibilityCheck;
using SolsaTra.V1.Report;
using SolsaTra.V1_4_0.Module.Configuration;
using SolsaTra.V1_4_0.Module.Diagnostics;
using SolsaTra.V1_4_0.Module.Logic;
using SolsaTra.V1_5_0.Module.Configuration;
using Microsoft.Practices.CompositeUI;
using Norvatec.SyteVo.FSModule.Common.ConfigPages;
using Norvatec.SyteVo.FSModule.Common.Diagnostics;
using Norvatec.SyteVo.FSModule.Common.Diagnostics.AlarmBitMask;
using Norvatec.SyteVo.FSModule.Common.Logic;
using Norvatec.SyteVo.FSModule.Common.PI.Provider.ModuleStatus;
using Norvatec.SyteVo.FSModule.Common.PI.Provider.SummarizedStatus;
using Norvatec.SyteVo.FSModule.Common.Routing;
using Norvatec.SyteVo.FSModule.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSModule.Common.Routing.NetworkToCpu;
using Norvatec.SyteVo.FSModule.G485Module.ConfigPages;
using Norvatec.SyteVo.FSModule.G485Module.Module;
using Norvatec.SyteVo.FSModule.G485Module.Online;
using Norvatec.SyteVo.FSModule.Gateway.Common.Configuration;
using Norvatec.SyteVo.FSModule.Gateway.Common.Diagnostics;
using Norvatec.SyteVo.FSModule.Gateway.Common.Module;
using Norvatec.SyteVo.FSModule.Gateway.Common.Online;
using Norvatec.SyteVo.FSModule.Gateway.Common.PI;
using Norvatec.SyteVo.FSModule.Gateway.Common.PI.Provider.DirectOut;
using Norvatec.SyteVo.FSModule.Gateway.Common.PI.Provider.InputObjectsOfGateway;
using Norvatec.SyteVo.FSModule.Gateway.Common.PI.Provider.SummarizedStatus;
using Norvatec.SyteVo.FSModule.Gateway.Common.RI;
using Norvatec.SyteVo.FSModule.Gateway.Common.Report;
using Norvatec.SyteVo.FSModule.Gateway.Common.Routing;
using Norvatec.SyteVo.FSModule.Gateway.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSModule.Gateway.Common.Routing.NetworkToCpu;
using Norvatec.SyteVo.FSModule.Gccl.Configuration;
using Norvatec.SyteVo.FSModule.Gccl.ConfigPages;
using Norvatec.SyteVo.FSModule.Gccl.Diagnostics;
using Norvatec.SyteVo.FSModule.Gccl.Faceplate;
using Norvatec.SyteVo.FSModule.Gccl.ModuleType;
using Norvatec.SyteVo.FSModule.Gccl.Online;
using Norvatec.SyteVo.FSModule.Gccl.PlausibilityCheck;
using Norvatec.SyteVo.FSModule.Gccl.RI;
using Norvatec.SyteVo.FSModule.Gccl.Report;
using Norvatec.SyteVo.FSModule.Gccl.Routing;
using Norvatec.SyteVo.FSModule.Gccl.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSModule.Gccl.Routing.NetworkToCpu;
using Norvatec.SyteVo.FSRouting.BusinessLogic.Common;
using Norvatec.SyteVo.Misc.Utils;

namespace Norvatec.SyteVo.FSModule.Gccl.Module
{
    /// <summary>
    /// Backplane module for the GCCL type; it registers itself under its own type,
    /// G485BackplaneModule, IGatewayModule and IModule, so a lookup by any of them yields this
    /// instance.
    /// </summary>
    internal sealed class GcclBackplaneModule : G485BackplaneModule
    {
        /// <summary>
        /// Computed once in the constructor and returned unchanged by BomInfo.
        /// </summary>
        private readonly IBomInfo _bomInfo;
        /// <summary>
        /// Child work item created in PreProcessWorkItem and released in Dispose; it stays null if
        /// PreProcessWorkItem received null.
        /// </summary>
        private WorkItem _moduleWorkItem;

        public GcclBackplaneModule( ModuleRevision revision, SolsaTra.V1_9_0.Module.ModuleVariant.IModuleVariantInfo moduleVariantInfo )
        {
            this.Revision = revision;
            this.ModuleVariantInfo = moduleVariantInfo;
            // The base BOM comes from the singleton module type, read through the implementation
            // ModuleType class, and is combined with the variant info passed in.
            this._bomInfo = this.CreateBomInfo( ( ( global::SolsaTra.V1.Implementations.Module.ModuleType.ModuleType )GcclModuleType.Instance ).BomInfo, moduleVariantInfo );
        }

        protected override void InitializeCore()
        {
            WorkItemExtensions.AddService<GcclBackplaneModule, G485BackplaneModule, IGatewayModule, IModule>(
                this.WI,
                this );

            // The G485 helper classes are built over the GCCL resource package, so inherited G485
            // code that resolves these helpers reads GCCL texts and images.
            global::Norvatec.SyteVo.FSModule.G485Module.Properties.ResourceHelper resourceHelper = new global::Norvatec.SyteVo.FSModule.G485Module.Properties.ResourceHelper( global::Norvatec.SyteVo.FSModule.Gccl.Properties.ResourceHelper.ResourcePackage );
            global::Norvatec.SyteVo.FSModule.G485Module.Properties.ImageResourceHelper imageResourceHelper = new global::Norvatec.SyteVo.FSModule.G485Module.Properties.ImageResourceHelper( global::Norvatec.SyteVo.FSModule.Gccl.Properties.ResourceHelper.ResourcePackage );

            WorkItemExtensions.AddService<global::Norvatec.SyteVo.FSModule.G485Module.Properties.ResourceHelper>( this.WI, resourceHelper );
            WorkItemExtensions.AddService<global::Norvatec.SyteVo.FSModule.G485Module.Properties.ImageResourceHelper>( this.WI, imageResourceHelper );

            this.WriteTypeCodeToUiInfo();

            IGcclModuleRIRevision1 ri = GCC1ModuleRIFactory.CreateRIRevision1();

            // The RI object goes in under four interfaces before InitializeRIBeforeServices and
            // before any of the services added below, so it is already in the work item when they
            // run.
            WorkItemExtensions.AddService<IGcclModuleRIRevision1, IGatewayRIRevision1, ICpuToNetworkRI, INetworkToCpuRI>( this.WI, ri );

            this.InitializeRIBeforeServices();

            WorkItemExtensions.AddNewService<ModuleWithAlarmBitMask, IModuleWithAlarmBitMask>( this.WI );
            WorkItemExtensions.AddNewService<GWModuleState>( this.WI );
            WorkItemExtensions.AddNewService<GWImportExportModule, IImportExportModule, IImportExportModule2>( this.WI );
            WorkItemExtensions.AddNewService<GWStringManager>( this.WI );
            WorkItemExtensions.AddNewService<GWConfigurationChangeTracking>( this.WI );
            // The routing online monitor is added before the two routing contexts, whose
            // constructors take this.RoutingOnlineMonitor.
            WorkItemExtensions.AddNewService<GWRoutingOnlineMonitor, FSModule.Common.Routing.RoutingOnlineMonitor>( this.WI );

            // The context is registered first and its providers are assigned afterwards, so its
            // provider properties are unset until the lines below run.
            CpuToNetworkContext cpuToNetworkContext = new CpuToNetworkContext( this.WI, this, this.RoutingOnlineMonitor );
            WorkItemExtensions.AddService<CpuToNetworkContext>( this.WI, cpuToNetworkContext );

            // The GCCL field block provider is registered under its own type and the generic
            // CpuToNetworkFBProvider, and is also attached directly to the context.
            GcclCpuToNetworkFBProvider gcclCpuToNetworkFBProvider = WorkItemExtensions.AddNewService<GcclCpuToNetworkFBProvider, GcclCpuToNetworkFBProvider, CpuToNetworkFBProvider>( this.WI );
            cpuToNetworkContext.FieldBlockProvider = gcclCpuToNetworkFBProvider;

            NetworkToCpuContext networkToCpuContext = new NetworkToCpuContext( this.WI, this, this.RoutingOnlineMonitor );
            WorkItemExtensions.AddService<NetworkToCpuContext>( this.WI, networkToCpuContext );

            GcclNetworkToCpuFBProvider gcclNetworkToCpuFBProvider = WorkItemExtensions.AddNewService<GcclNetworkToCpuFBProvider, GcclNetworkToCpuFBProvider, NetworkToCpuFBProvider>( this.WI );
            networkToCpuContext.FieldBlockProvider = gcclNetworkToCpuFBProvider;

            // Both field block providers take their occupied-station count from this one default
            // configuration, so the two directions cover the same number of stations.
            GcclDefaultDefaultRoutingConfiguration gcclDefaultConfig = WorkItemExtensions.AddNewService<GcclDefaultDefaultRoutingConfiguration, GcclDefaultDefaultRoutingConfiguration, IDefaultRoutingConfiguration>( this.WI );
            gcclCpuToNetworkFBProvider.SetNumberOfOccupiedStations( gcclDefaultConfig.NumberOfOccupiedStations );
            gcclNetworkToCpuFBProvider.SetNumberOfOccupiedStations( gcclDefaultConfig.NumberOfOccupiedStations );

            // Bit and byte providers and the update interval info are gateway-generic, while the
            // CPU-to-network router is GCCL specific.
            cpuToNetworkContext.BitProvider = WorkItemExtensions.AddNewService<GWCpuToNetworkFBBitProvider, CpuToNetworkFBBitProvider>( this.WI );
            cpuToNetworkContext.ByteProvider = WorkItemExtensions.AddNewService<GWCpuToNetworkFBByteProvider, CpuToNetworkFBByteProvider>( this.WI );
            cpuToNetworkContext.Router = WorkItemExtensions.AddNewService<GcclCpuToNetworkRouter, CpuToNetworkRouter>( this.WI );
            cpuToNetworkContext.UpdateIntervalInfo = WorkItemExtensions.AddNewService<GWCpuToNetworkUpdateIntervalInfo>( this.WI );

            networkToCpuContext.BitProvider = WorkItemExtensions.AddNewService<GWNetworkToCpuFBBitProvider, NetworkToCpuFBBitProvider>( this.WI );
            networkToCpuContext.ByteProvider = WorkItemExtensions.AddNewService<GWNetworkToCpuFBByteProvider, NetworkToCpuFBByteProvider>( this.WI );
            // Unlike the CPU-to-network side, this direction uses the generic gateway router.
            networkToCpuContext.Router = WorkItemExtensions.AddNewService<GWNetworkToCpuRouter, NetworkToCpuRouter>( this.WI );
            networkToCpuContext.UpdateIntervalInfo = WorkItemExtensions.AddNewService<GWNetworkToCpuUpdateIntervalInfo>( this.WI );

            // One offset provider instance is shared by both contexts, so both directions compute
            // offsets the same way.
            OffsetProvider offsetProvider = WorkItemExtensions.AddNewService<GcclOffsetProvider, OffsetProvider>( this.WI );
            cpuToNetworkContext.OffsetProvider = offsetProvider;
            networkToCpuContext.OffsetProvider = offsetProvider;

            // Both contexts point at the same static settings object declared at the bottom of the
            // class.
            networkToCpuContext.ImportExportSettings = cpuToNetworkContext.ImportExportSettings = ImportExportSettings;

            WorkItemExtensions.AddNewService<GWRoutableByteOverride, IRoutableByteOverride>( this.WI );

            WorkItemExtensions.AddNewService<GWOnlineOperations, IBackplaneOnlineOperations>( this.WI );
            // The GCCL configuration is also registered as GWModuleConfiguration and
            // IModuleConfiguration<IModuleData>, so gateway code resolving either type gets the
            // GCCL implementation.
            WorkItemExtensions.AddNewService<GcclModuleConfiguration, GWModuleConfiguration, IModuleConfiguration<IModuleData>>( this.WI );
            WorkItemExtensions.AddNewService<GWModuleReporting, IModuleReporting<ModuleReportInfo>>( this.WI );
            WorkItemExtensions.AddNewService<ModuleConfigPageFactory, IModuleConfigPageFactory>( this.WI );
            WorkItemExtensions.AddNewService<G485OnlineOperationInterceptorHandler>( this.WI );

            WorkItemExtensions.AddNewService<GcclOnlineMonitor, GWOnlineMonitor>( this.WI );
            WorkItemExtensions.AddNewService<FunctionBlockSupportInfo, IFunctionBlockSupportInfo>( this.WI );
            WorkItemExtensions.AddNewService<GcclStatusBits, GWStatusBits>( this.WI );
            WorkItemExtensions.AddNewService<GWStatusBitReader, IStatusBitReader>( this.WI );
            WorkItemExtensions.AddNewService<GcclPlausibilityCheck, IPlausibilityCheck>( this.WI );
            WorkItemExtensions.AddNewService<GcclAddressConfigurationHandler, AddressConfigurationHandler>( this.WI );
            WorkItemExtensions.AddNewService<GcclDocumentation, IDocumentation, IOnlineSummaryDocumentation>( this.WI );

            WorkItemExtensions.AddNewService<InputObjectOfGatewayBitProvider>( this.WI );
            WorkItemExtensions.AddNewService<InputObjectOfGatewayByteProvider>( this.WI );
            WorkItemExtensions.AddNewService<DirectOutBitProvider>( this.WI );
            WorkItemExtensions.AddNewService<DirectOutByteProvider>( this.WI );

            WorkItemExtensions.AddNewService<GWSummarizedStatusBitProvider, SummarizedStatusBitProvider>( this.WI );
            WorkItemExtensions.AddNewService<SummarizedStatusByteProvider>( this.WI );

            WorkItemExtensions.AddNewService<ModuleStatusBitProvider>( this.WI );
            WorkItemExtensions.AddNewService<ModuleStatusByteProvider>( this.WI );

            WorkItemExtensions.AddNewService<GWProcessImage>( this.WI );

            // The strategy needs this module as context; AddUIExtension binds it to the toolbar
            // extension for this module.
            GcclRoutingConfigurationUIExtensionStrategy strategy = WorkItemExtensions.AddNewService<GcclRoutingConfigurationUIExtensionStrategy, GWRoutingConfigurationUIExtensionStrategy>( this.WI );
            RoutingToolbarUIExtension extension = WorkItemExtensions.AddNewService<RoutingToolbarUIExtension>( this.WI );
            extension.AddUIExtension( strategy, this );

            // The base initialization runs only after every GCCL service above is in the work
            // item, and InitializeRIAfterServices runs last, after the base.
            base.InitializeCore();

            this.InitializeRIAfterServices();
        }

        /// <summary>
        /// On null input, returns null and creates no child. Otherwise it adds a new child work
        /// item under the given one and returns that child, keeping a reference for disposal.
        /// </summary>
        protected override WorkItem PreProcessWorkItem( WorkItem workItem )
        {
            if ( workItem == null )
            {
                return null;
            }

            this._moduleWorkItem = workItem.WorkItems.AddNew<WorkItem>();
            return this._moduleWorkItem;
        }

        public override IBomInfo BomInfo
        {
            get { return this._bomInfo; }
        }

        public override IModuleType Type
        {
            get { return GcclModuleType.Instance; }
        }

        /// <summary>
        /// The base is disposed first, then the child work item field is released through
        /// MemberDisposer, which takes the field by reference.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );
            MemberDisposer.Dispose<WorkItem>( ref this._moduleWorkItem );
        }

        /// <summary>
        /// The faceplate is created through the module's work item rather than with new.
        /// </summary>
        public override IFaceplateDrawable CreateFaceplate()
        {
            return WorkItemExtensions.CreateNew<GcclFaceplateDrawable>( this.WI );
        }

        /// <summary>
        /// Shared by every GCCL module instance; it tags import and export with "GCCL", allows the
        /// two Excel formats and passes the individual-routing format again as the third argument.
        /// </summary>
        private static readonly ImportExportSettings ImportExportSettings =
            new ImportExportSettings( "GCCL",
                                      new[] { FSRouting.ImportExport.FileFormats.ImportExportFormat.ExcelIndividualRouting, FSRouting.ImportExport.FileFormats.ImportExportFormat.ExcelOverview },
                                      FSRouting.ImportExport.FileFormats.ImportExportFormat.ExcelIndividualRouting );
    }
}
