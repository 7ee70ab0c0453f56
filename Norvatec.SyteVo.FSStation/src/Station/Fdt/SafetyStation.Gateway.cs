/*
 * Implements the head's side of gateway routing for the safety station, keeping routings and
 * update intervals in memory on the station instance. Routable bytes come from the CPU's
 * process-image group, with one wrapper per byte. WriteRoutings replaces a gateway's stored table,
 * ReadRoutings returns it, and CheckRoutingsForPlausibility checks it against the routable bytes.
 * Update intervals are stored by module address and read back as 0 for addresses never written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norvatec.SyteVo.FSStation.Module.Cpu;
using SolsaTra.V1.Implementations.PI;
using SolsaTra.V1.Misc;
using SolsaTra.V1.Module.Gateway;
using SolsaTra.V1.Module.Routing;
using SolsaTra.V1.PI;

namespace Norvatec.SyteVo.FSStation.Station.Fdt
{
    /// <summary>
    /// The head's part of gateway routing: the CPU bytes a gateway may route (the CPU's process-image group),
    /// and the optimised routing table each gateway wrote last (which the head checks before a download) and
    /// the update intervals by module address.
    /// </summary>
    public sealed partial class SafetyStation : IGatewaySupportingHead
    {
        /// <summary>
        /// Keyed by the gateway module object itself, holding the last table written for it.
        /// </summary>
        private readonly Dictionary<IGatewayModule, RoutingInfo[]> _gatewayRoutings = new Dictionary<IGatewayModule, RoutingInfo[]>();
        /// <summary>
        /// Keyed by module address, so modules sharing an address share one entry.
        /// </summary>
        private readonly Dictionary<int, int> _rxUpdateIntervals = new Dictionary<int, int>();
        private readonly Dictionary<int, int> _txUpdateIntervals = new Dictionary<int, int>();

        public IEnumerable<IRoutableByte> GetAllRoutableBytes()
        {
            // A head that is not a CpuModule, or whose ProcessImage is not yet built by
            // Initialize, gives no routable bytes.
            var cpu = _cpu as CpuModule;
            return cpu == null || cpu.ProcessImage == null
                ? Enumerable.Empty<IRoutableByte>()
                : cpu.ProcessImage.Bytes.Select(b => new RoutableByte(cpu.ProcessImage, b)).ToArray();
        }

        public bool HasDefaultRoutings(IGatewayModule module)
        {
            // Returns true for every module.
            return true;
        }

        /// <summary>None: the controller's register interface has no block with the routed process data.</summary>
        public RoutingOnlineMonitorData ReadOnlineMonitorData(IGatewayModule module, bool cpuToNetwork)
        {
            return null;
        }

        public IEnumerable<RoutingInfo> ReadRoutings(IGatewayModule module)
        {
            RoutingInfo[] routings;
            // A gateway with no stored table gets an empty array, never null.
            return _gatewayRoutings.TryGetValue(module, out routings) ? routings : new RoutingInfo[0];
        }

        public void WriteRoutings(IGatewayModule module, IEnumerable<RoutingInfo> optimizedRoutings)
        {
            // ToArray copies the sequence, so later changes to the caller's collection do not
            // reach the stored table; any earlier table is replaced.
            _gatewayRoutings[module] = optimizedRoutings.ToArray();
        }

        public void WriteUpdateIntervals(IGatewayModule module, int? rxUpdateInterval, int? txUpdateInterval)
        {
            // A null interval leaves the stored value alone; e.g. after (5, 20), writing (10,
            // null) gives rx 10 and tx 20.
            if (rxUpdateInterval.HasValue)
            {
                _rxUpdateIntervals[module.ModuleAddress] = rxUpdateInterval.Value;
            }
            if (txUpdateInterval.HasValue)
            {
                _txUpdateIntervals[module.ModuleAddress] = txUpdateInterval.Value;
            }
        }

        public int ReadUpdateRXUpdateInterval(int moduleAddress)
        {
            int interval;
            // 0 means no interval was written for that address.
            return _rxUpdateIntervals.TryGetValue(moduleAddress, out interval) ? interval : 0;
        }

        public int ReadUpdateTXUpdateInterval(int moduleAddress)
        {
            int interval;
            return _txUpdateIntervals.TryGetValue(moduleAddress, out interval) ? interval : 0;
        }

        /// <summary>One line per routing of the gateway whose CPU byte is not a routable byte of the station; empty if none.</summary>
        public string CheckRoutingsForPlausibility(IGatewayModule module)
        {
            // The membership test below uses ByteLocation's own equality.
            var routable = new HashSet<ByteLocation>(GetAllRoutableBytes().Select(b => b.PIBasedLocation));
            // The resource text is a format string taking the byte title as {0} and the network
            // byte offset as {1}.
            string text = Resources.ResourceHelper.ResourcePackage.GetString("cl2RoutedByteIsNoCpuByte");
            // With no mismatch, Join yields an empty string. Example: the CPU has alarm bytes 0–3,
            // so a routing to alarm offset 5 is reported with the title "Alarms 5". If there are
            // no routable bytes, every routing is reported.
            return string.Join(Environment.NewLine, ReadRoutings(module).Where(r => !routable.Contains(r.PIByte))
                .Select(r => string.Format(text, CpuProcessImage.GetTitle(r.PIByte), r.NetworkByte.Offset)));
        }

        public bool SupportsDirectOuts(IGatewayModule module)
        {
            return true;
        }

        /// <summary>
        /// Adapts one PIByte of the CPU group to IRoutableByte, taking the image and tooltip from
        /// the group.
        /// </summary>
        private sealed class RoutableByte : IRoutableByte
        {
            private readonly PIGroup _group;
            private readonly PIByte _byte;

            public RoutableByte(PIGroup group, PIByte piByte)
            {
                _group = group;
                _byte = piByte;
            }

            public IEnumerable<IProcessImageBit> Bits { get { return _byte.Bits; } }
            /// <summary>
            /// Every CPU byte is reported as available.
            /// </summary>
            public bool IsAvailable { get { return true; } }
            public ByteLocation PIBasedLocation { get { return _byte.Location; } }
            public IImageAccess Image { get { return _group.Image; } }
            public string Title { get { return _byte.FixedName; } }
            public string Tooltip { get { return _group.Title; } }

            public bool IsBitAvailable(int offsetWithinByte)
            {
                // offsetWithinByte indexes the byte's bit list, which CpuProcessImage fills with 8
                // bits (0–7).
                return _byte.Bits[offsetWithinByte].IsAvailable;
            }
        }
    }
}
