/*
 * Concrete providers for the gateway's direct output area: the CPU to network field block bytes in
 * the gateway's output source type, named through OffsetProvider and the default routing
 * configuration. DirectOutBitProvider makes a byte's bits available only when the byte is visible
 * and the router offers a PI byte for direct editing. It recomputes this whenever the number of
 * visible bytes or the routings change.
 */
using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Norvatec.SyteVo.FSModule.Common.Routing;
using Norvatec.SyteVo.FSModule.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSModule.Gateway.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;
using SolsaTra.V1.Implementations.Station.Cab;
using SolsaTra.V1.PI;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.PI.Provider.DirectOut
{
    /// <summary>The gateway's output bytes of the CPU: the CPU to network field block bytes the logic writes directly.</summary>
    public class DirectOutByteProvider : GWPIByteProvider
    {
        [ServiceDependency]
        public CpuToNetworkContext Context { get; set; }

        [ServiceDependency]
        public IDefaultRoutingConfiguration DefaultRoutingConfiguration { get; set; }

        public override SourceType SourceType
        {
            // Read from the gateway on each access, so bytes created later pick up the gateway's
            // current output source type.
            get { return Gateway.OutputSourceType; }
        }

        public override FBProvider FieldBlockProvider
        {
            get { return Context.FieldBlockProvider; }
        }

        protected override bool IsInput
        {
            // Marks every created byte location as an output.
            get { return false; }
        }

        protected override string GetFixedName(FBByteLocation fbByte)
        {
            return OffsetProvider.GetCpuToNetworkFixedName(fbByte);
        }

        protected override string GetFixedName(FBBitLocation fbBit)
        {
            return OffsetProvider.GetCpuToNetworkFixedName(fbBit);
        }

        protected override string GetDefaultTagName(FBByteLocation fbByte)
        {
            return DefaultRoutingConfiguration.GetDirectOutByteTagName(fbByte);
        }
    }

    /// <summary>The output bits exist for the visible CPU to network bytes that no CPU byte is routed to.</summary>
    public class DirectOutBitProvider : GWPIBitProvider, IBuilderAware
    {
        [ServiceDependency]
        public CpuToNetworkContext Context { get; set; }

        private GWCpuToNetworkRouter Router
        {
            // The cast throws if the context's router is not a GWCpuToNetworkRouter.
            get { return (GWCpuToNetworkRouter)Context.Router; }
        }

        protected override GWPIByteProvider ByteProvider
        {
            // Resolved from the work item on each access rather than stored.
            get { return WI.GetService<DirectOutByteProvider>(); }
        }

        public void OnBuiltUp(string id)
        {
            Context.FieldBlockProvider.NumberOfVisibleBytesChanged += Routing_Changed;
            // Both events lead to the same full recompute over all bytes of the area.
            Router.RoutingsChanged += Routing_Changed;
        }

        public void OnTearingDown()
        {
            // Unsubscribes the same handler from both events, mirroring OnBuiltUp.
            Context.FieldBlockProvider.NumberOfVisibleBytesChanged -= Routing_Changed;
            Router.RoutingsChanged -= Routing_Changed;
        }

        protected override bool IsAvailable(FBProvider fieldBlockProvider, FBByteLocation fbByte)
        {
            // Example: a visible byte for which GetPIByteForDirectEditing returns null stays
            // unavailable, and so does a hidden byte whatever its routing.
            return base.IsAvailable(fieldBlockProvider, fbByte) && Router.GetPIByteForDirectEditing(fbByte) != null;
        }

        private void Routing_Changed(object sender, EventArgs e)
        {
            UpdateBitAvailabilities();
        }
    }
}
