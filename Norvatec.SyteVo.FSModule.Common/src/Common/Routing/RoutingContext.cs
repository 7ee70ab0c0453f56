/*
 * Collects the parts of one routing direction so that its providers, router and UI share them. The
 * work item, gateway, online monitor and a new RoutingBatch are fixed at construction; the field
 * block provider, router, update interval info, offset provider and import/export settings are set
 * afterwards and stay null until then.
 */
using Microsoft.Practices.CompositeUI;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;
using SolsaTra.V1.Module.Gateway;

namespace Norvatec.SyteVo.FSModule.Common.Routing
{
    /// <summary>The parts of one routing direction of a gateway.</summary>
    public abstract class RoutingContext
    {
        protected RoutingContext(WorkItem workItem, IGatewayModule module, RoutingOnlineMonitor onlineMonitor)
        {
            WorkItem = workItem;
            Module = module;
            OnlineMonitor = onlineMonitor;
            Batch = new RoutingBatch();
        }

        public WorkItem WorkItem { get; }
        public IGatewayModule Module { get; }
        public RoutingOnlineMonitor OnlineMonitor { get; }
        public RoutingBatch Batch { get; }
        public FBProvider FieldBlockProvider { get; set; }
        public IRouter Router { get; set; }
        public UpdateIntervalInfo UpdateIntervalInfo { get; set; }
        public OffsetProvider OffsetProvider { get; set; }
        public ImportExportSettings ImportExportSettings { get; set; }
    }
}
