using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Norvatec.SyteVo.FSModule.Common.Routing;
using Norvatec.SyteVo.FSModule.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;
using Norvatec.SyteVo.Misc.Utils;
using SolsaTra.V1.Module.Gateway;
using SolsaTra.V1.PI;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.Routing.CpuToNetwork
{
    /// <summary>
    /// The CPU to network routings of a gateway: which CPU byte is sent in a field block byte. They are
    /// kept in the gateway's routing registers; the device's routing list (the routed field block bytes
    /// in offset order, without gaps) is rewritten after each change, or once at the end of a batch, and
    /// written to the head.
    /// </summary>
    public class GWCpuToNetworkRouter : CpuToNetworkRouter, IBuilderAware
    {
        [ServiceDependency]
        public ICpuToNetworkRI RI { get; set; }

        [ServiceDependency]
        public CpuToNetworkContext Context { get; set; }

        [ServiceDependency]
        public IDefaultRoutingConfiguration DefaultRoutingConfiguration { get; set; }

        [ServiceDependency]
        public IGatewayModule Gateway { get; set; }

        [ServiceDependency]
        public IGatewaySupportingHead Head { get; set; }

        public override event EventHandler RoutingsChanged;

        public IEnumerable<FBByteLocation> AllFieldBlockBytes
        {
            get { return Context.FieldBlockProvider.AllFieldBlockBytes; }
        }

        public override ByteLocation? GetRouting(FBByteLocation fbByte)
        {
            return RI.GetRoutedPIByte(fbByte.Offset);
        }

        /// <summary>The gateway's output byte that the logic writes into the field block byte, while no CPU byte is routed there.</summary>
        public virtual ByteLocation? GetPIByteForDirectEditing(FBByteLocation fbByte)
        {
            return GetRouting(fbByte) == null ? new ByteLocation(Gateway.OutputSourceType, fbByte.Offset, false) : (ByteLocation?)null;
        }

        public override void LoadDefaultRoutings()
        {
            foreach (FBByteLocation fbByte in AllFieldBlockBytes)
            {
                RI.UnrouteByte(fbByte.Offset);
            }
            foreach (KeyValuePair<FBByteLocation, ByteLocation> routing in DefaultRoutingConfiguration.CpuToNetworkRoutings)
            {
                if (Context.FieldBlockProvider.IsVisible(routing.Key))
                {
                    RI.RouteByte(routing.Value, routing.Key.Offset, Gateway.OutputSourceType);
                }
            }
            OnRoutingsChanged();
        }

        public override void AddRouting(FBByteLocation fbByte, ByteLocation piByte)
        {
            RI.RouteByte(piByte, fbByte.Offset, Gateway.OutputSourceType);
            OnRoutingsChanged();
        }

        public override void RemoveRouting(FBByteLocation fbByte)
        {
            RI.UnrouteByte(fbByte.Offset);
            OnRoutingsChanged();
        }

        public void OnBuiltUp(string id)
        {
            Context.Batch.Ended += Batch_Ended;
        }

        public void OnTearingDown()
        {
            Context.Batch.Ended -= Batch_Ended;
        }

        private void OnRoutingsChanged()
        {
            if (!Context.Batch.IsActive)
            {
                UpdateDeviceRouting();
            }
        }

        private void Batch_Ended(object sender, EventArgs e)
        {
            UpdateDeviceRouting();
        }

        private void UpdateDeviceRouting()
        {
            int index = 0;
            foreach (FBByteLocation fbByte in AllFieldBlockBytes)
            {
                if (GetRouting(fbByte) != null)
                {
                    RI.SetupDeviceRouting(index++, fbByte.Offset);
                }
            }
            RI.RemoveRemainingDeviceRoutings(index);
            Head.WriteRoutings(Gateway, RI.DeviceRoutings);
            EventHelper.Fire(RoutingsChanged, this, EventArgs.Empty);
        }
    }
}
