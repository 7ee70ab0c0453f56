/*
 * Supplies the gateway's network to CPU input process image. The byte provider names each field
 * block byte by its fixed network to CPU name or its default tag name. The bit provider gets its
 * bytes from the byte provider resolved through WI. It also refreshes which bits are available
 * whenever the shared field block provider's count of visible bytes changes. Both providers take
 * the network to CPU context and the default routing configuration as injected services. The bit
 * provider's event subscription lasts from build-up to tear-down.
 */
using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Norvatec.SyteVo.FSModule.Common.Routing;
using Norvatec.SyteVo.FSModule.Common.Routing.NetworkToCpu;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;
using SolsaTra.V1.Implementations.Station.Cab;
using SolsaTra.V1.PI;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.PI.Provider.InputObjectsOfGateway
{
    /// <summary>The gateway's input bytes of the CPU: the network to CPU field block bytes.</summary>
    public class InputObjectOfGatewayByteProvider : GWPIByteProvider
    {
        [ServiceDependency]
        public NetworkToCpuContext Context { get; set; }

        [ServiceDependency]
        public IDefaultRoutingConfiguration DefaultRoutingConfiguration { get; set; }

        public override SourceType SourceType
        {
            // The gateway's input source type, the same one GWNetworkToCpuRouter.GetRouting puts
            // into the input byte it routes each visible field block byte to.
            get { return Gateway.InputSourceType; }
        }

        public override FBProvider FieldBlockProvider
        {
            // Taken from the shared network to CPU context, so these bytes and the bit provider's
            // visibility event refer to the same field block provider.
            get { return Context.FieldBlockProvider; }
        }

        protected override bool IsInput
        {
            get { return true; }
        }

        protected override string GetFixedName(FBByteLocation fbByte)
        {
            // Byte and bit names both come from the network to CPU side of OffsetProvider.
            return OffsetProvider.GetNetworkToCpuFixedName(fbByte);
        }

        protected override string GetFixedName(FBBitLocation fbBit)
        {
            return OffsetProvider.GetNetworkToCpuFixedName(fbBit);
        }

        protected override string GetDefaultTagName(FBByteLocation fbByte)
        {
            return DefaultRoutingConfiguration.GetNetworkToCpuTagName(fbByte);
        }
    }

    /// <summary>The input bits exist for the visible network to CPU bytes.</summary>
    public class InputObjectOfGatewayBitProvider : GWPIBitProvider, IBuilderAware
    {
        [ServiceDependency]
        public NetworkToCpuContext Context { get; set; }

        [ServiceDependency]
        public IDefaultRoutingConfiguration DefaultRoutingConfiguration { get; set; }

        protected override GWPIByteProvider ByteProvider
        {
            // Resolved on every access instead of being held in a field.
            get { return WI.GetService<InputObjectOfGatewayByteProvider>(); }
        }

        public void OnBuiltUp(string id)
        {
            // Needs the injected Context, so it runs after build-up. OnTearingDown removes the
            // same handler, so the field block provider no longer calls into this object
            // afterwards.
            Context.FieldBlockProvider.NumberOfVisibleBytesChanged += FieldBlockProvider_NumberOfVisibleBytesChanged;
        }

        public void OnTearingDown()
        {
            Context.FieldBlockProvider.NumberOfVisibleBytesChanged -= FieldBlockProvider_NumberOfVisibleBytesChanged;
        }

        protected override string GetDefaultTagName(FBBitLocation fbBit)
        {
            return DefaultRoutingConfiguration.GetNetworkToCpuTagName(fbBit);
        }

        private void FieldBlockProvider_NumberOfVisibleBytesChanged(object sender, EventArgs e)
        {
            // Bits of bytes that were just shown or hidden follow the new count.
            UpdateBitAvailabilities();
        }
    }
}
