using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Norvatec.SyteVo.FSModule.Common.Routing.NetworkToCpu;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;
using Norvatec.SyteVo.Misc.Utils;
using SolsaTra.V1.Module.Gateway;
using SolsaTra.V1.PI;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.Routing.NetworkToCpu
{
    /// <summary>
    /// The network to CPU routings of a gateway: every visible field block byte goes to the CPU. The
    /// device's routing list holds them in offset order; it follows each change of the visible bytes.
    /// </summary>
    public class GWNetworkToCpuRouter : NetworkToCpuRouter, IBuilderAware
    {
        [ServiceDependency]
        public INetworkToCpuRI RI { get; set; }

        [ServiceDependency]
        public NetworkToCpuContext Context { get; set; }

        [ServiceDependency]
        public IGatewayModule Gateway { get; set; }

        public override event EventHandler RoutingsChanged;

        /// <summary>The gateway's input byte of the same offset, for a visible byte.</summary>
        public override ByteLocation? GetRouting(FBByteLocation fbByte)
        {
            return Context.FieldBlockProvider.IsVisible(fbByte) ? new ByteLocation(Gateway.InputSourceType, fbByte.Offset, true) : (ByteLocation?)null;
        }

        public override void LoadDefaultRoutings()
        {
            UpdateDeviceRouting();
        }

        public override void RemoveRouting(FBByteLocation fbByte)
        {
            UpdateDeviceRouting();
        }

        public void OnBuiltUp(string id)
        {
            Context.FieldBlockProvider.NumberOfVisibleBytesChanged += FieldBlockProvider_NumberOfVisibleBytesChanged;
            UpdateDeviceRouting();
        }

        public void OnTearingDown()
        {
            Context.FieldBlockProvider.NumberOfVisibleBytesChanged -= FieldBlockProvider_NumberOfVisibleBytesChanged;
        }

        private void FieldBlockProvider_NumberOfVisibleBytesChanged(object sender, EventArgs e)
        {
            UpdateDeviceRouting();
        }

        private void UpdateDeviceRouting()
        {
            int index = 0;
            foreach (FBByteLocation fbByte in Context.FieldBlockProvider.AllFieldBlockBytes)
            {
                if (Context.FieldBlockProvider.IsVisible(fbByte))
                {
                    RI.SetupNetworkToCpuRouting(index++, fbByte.Offset);
                }
            }
            RI.RemoveRemainingNetworkToCpuRoutings(index);
            EventHelper.Fire(RoutingsChanged, this, EventArgs.Empty);
        }
    }
}
