/*
 * Supplies the default gateway routing for this module, keyed to the occupied-station count kept
 * in the injected RI object. The constructor prebuilds four CPU-to-network routing tables, one for
 * each station count from 1 to 4, and GetCpuToNetworkRoutings hands out the one that matches the
 * current count. The network-to-CPU tag name methods accept only bytes below a limit that also
 * follows the count. The direct-out byte tag name is formatted from an offset supplied by the
 * OffsetProvider service. The count is read from RI on every call, so changing it switches tables
 * and limits without rebuilding anything.
 */
using System;
using System.Collections.Generic;
using SolsaTra.V1.Implementations.Station.Cab;
using Microsoft.Practices.CompositeUI;
using Norvatec.SyteVo.FSModule.Common.Routing;
using Norvatec.SyteVo.FSModule.Gccl.Properties;
using Norvatec.SyteVo.FSModule.Gccl.RI;
using Norvatec.SyteVo.FSModule.Gateway.Common.Routing;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;
using Norvatec.SyteVo.Misc.Utils;

namespace Norvatec.SyteVo.FSModule.Gccl.Routing
{
    internal sealed class GcclDefaultDefaultRoutingConfiguration : GWDefaultRoutingConfiguration
    {
        /// <summary>
        /// Set by the CompositeUI container after construction. NumberOfOccupiedStations and every
        /// method that reads it need RI to be assigned first; the constructor does not touch it.
        /// </summary>
        [ServiceDependency]
        public IGcclModuleRIRevision1 RI { get; set; }

        /// <summary>
        /// Holds no local copy, because both accessors go straight to RI, so this property and the
        /// RI setting stay in step.
        /// </summary>
        public int NumberOfOccupiedStations
        {
            get { return RI.ConfigNumberOfOccupiedStations; }
            set { RI.ConfigNumberOfOccupiedStations = value; }
        }

        /// <summary>
        /// Each table is filled once in the constructor and not changed afterwards;
        /// GetCpuToNetworkRoutings returns their Routings directly.
        /// </summary>
        private readonly RoutingConfigCpuToNetworkRoutings _1StationRoutings = new RoutingConfigCpuToNetworkRoutings();
        private readonly RoutingConfigCpuToNetworkRoutings _2StationRoutings = new RoutingConfigCpuToNetworkRoutings();
        private readonly RoutingConfigCpuToNetworkRoutings _3StationRoutings = new RoutingConfigCpuToNetworkRoutings();
        private readonly RoutingConfigCpuToNetworkRoutings _4StationRoutings = new RoutingConfigCpuToNetworkRoutings();

        /// <summary>
        /// Fills all four tables up front, so a later change of the station count only has to pick
        /// a different table.
        /// </summary>
        public GcclDefaultDefaultRoutingConfiguration()
        {
            Init1StationRoutings();
            Init2StationRoutings();
            Init3StationRoutings();
            Init4StationRoutings();
        }

        /// <summary>
        /// All four tables share one layout. Gateway bytes 0 to 3 map to alarm indexes 0 to 3, and
        /// each Measurement index i maps to GC byte 4+2i while each Evaluation index i maps to
        /// 5+2i. With one station that gives indexes 0 and 1; for example, Measurement 1 is on
        /// Byte006 and Evaluation 1 is on Byte007.
        /// </summary>
        private void Init1StationRoutings()
        {
            _1StationRoutings.AddRouting(GWBytes.Byte0, SolsaTra.V1.PI.SourceType.Alarms, 0);
            _1StationRoutings.AddRouting(GWBytes.Byte1, SolsaTra.V1.PI.SourceType.Alarms, 1);
            _1StationRoutings.AddRouting(GWBytes.Byte2, SolsaTra.V1.PI.SourceType.Alarms, 2);
            _1StationRoutings.AddRouting(GWBytes.Byte3, SolsaTra.V1.PI.SourceType.Alarms, 3);
            _1StationRoutings.AddRouting(GCBytes.Byte004, SolsaTra.V1.PI.SourceType.Measurement, 0);
            _1StationRoutings.AddRouting(GCBytes.Byte006, SolsaTra.V1.PI.SourceType.Measurement, 1);
            _1StationRoutings.AddRouting(GCBytes.Byte005, SolsaTra.V1.PI.SourceType.Evaluation, 0);
            _1StationRoutings.AddRouting(GCBytes.Byte007, SolsaTra.V1.PI.SourceType.Evaluation, 1);
        }

        /// <summary>
        /// Extends the one-station table to indexes 0 to 5, ending at Byte014 for Measurement and
        /// Byte015 for Evaluation.
        /// </summary>
        private void Init2StationRoutings()
        {
            _2StationRoutings.AddRouting(GWBytes.Byte0, SolsaTra.V1.PI.SourceType.Alarms, 0);
            _2StationRoutings.AddRouting(GWBytes.Byte1, SolsaTra.V1.PI.SourceType.Alarms, 1);
            _2StationRoutings.AddRouting(GWBytes.Byte2, SolsaTra.V1.PI.SourceType.Alarms, 2);
            _2StationRoutings.AddRouting(GWBytes.Byte3, SolsaTra.V1.PI.SourceType.Alarms, 3);
            _2StationRoutings.AddRouting(GCBytes.Byte004, SolsaTra.V1.PI.SourceType.Measurement, 0);
            _2StationRoutings.AddRouting(GCBytes.Byte006, SolsaTra.V1.PI.SourceType.Measurement, 1);
            _2StationRoutings.AddRouting(GCBytes.Byte008, SolsaTra.V1.PI.SourceType.Measurement, 2);
            _2StationRoutings.AddRouting(GCBytes.Byte010, SolsaTra.V1.PI.SourceType.Measurement, 3);
            _2StationRoutings.AddRouting(GCBytes.Byte012, SolsaTra.V1.PI.SourceType.Measurement, 4);
            _2StationRoutings.AddRouting(GCBytes.Byte014, SolsaTra.V1.PI.SourceType.Measurement, 5);
            _2StationRoutings.AddRouting(GCBytes.Byte005, SolsaTra.V1.PI.SourceType.Evaluation, 0);
            _2StationRoutings.AddRouting(GCBytes.Byte007, SolsaTra.V1.PI.SourceType.Evaluation, 1);
            _2StationRoutings.AddRouting(GCBytes.Byte009, SolsaTra.V1.PI.SourceType.Evaluation, 2);
            _2StationRoutings.AddRouting(GCBytes.Byte011, SolsaTra.V1.PI.SourceType.Evaluation, 3);
            _2StationRoutings.AddRouting(GCBytes.Byte013, SolsaTra.V1.PI.SourceType.Evaluation, 4);
            _2StationRoutings.AddRouting(GCBytes.Byte015, SolsaTra.V1.PI.SourceType.Evaluation, 5);
        }

        /// <summary>
        /// Covers indexes 0 to 9, up to Byte022 for Measurement 9 and Byte023 for Evaluation 9.
        /// </summary>
        private void Init3StationRoutings()
        {
            _3StationRoutings.AddRouting(GWBytes.Byte0, SolsaTra.V1.PI.SourceType.Alarms, 0);
            _3StationRoutings.AddRouting(GWBytes.Byte1, SolsaTra.V1.PI.SourceType.Alarms, 1);
            _3StationRoutings.AddRouting(GWBytes.Byte2, SolsaTra.V1.PI.SourceType.Alarms, 2);
            _3StationRoutings.AddRouting(GWBytes.Byte3, SolsaTra.V1.PI.SourceType.Alarms, 3);
            _3StationRoutings.AddRouting(GCBytes.Byte004, SolsaTra.V1.PI.SourceType.Measurement, 0);
            _3StationRoutings.AddRouting(GCBytes.Byte006, SolsaTra.V1.PI.SourceType.Measurement, 1);
            _3StationRoutings.AddRouting(GCBytes.Byte008, SolsaTra.V1.PI.SourceType.Measurement, 2);
            _3StationRoutings.AddRouting(GCBytes.Byte010, SolsaTra.V1.PI.SourceType.Measurement, 3);
            _3StationRoutings.AddRouting(GCBytes.Byte012, SolsaTra.V1.PI.SourceType.Measurement, 4);
            _3StationRoutings.AddRouting(GCBytes.Byte014, SolsaTra.V1.PI.SourceType.Measurement, 5);
            _3StationRoutings.AddRouting(GCBytes.Byte016, SolsaTra.V1.PI.SourceType.Measurement, 6);
            _3StationRoutings.AddRouting(GCBytes.Byte018, SolsaTra.V1.PI.SourceType.Measurement, 7);
            _3StationRoutings.AddRouting(GCBytes.Byte020, SolsaTra.V1.PI.SourceType.Measurement, 8);
            _3StationRoutings.AddRouting(GCBytes.Byte022, SolsaTra.V1.PI.SourceType.Measurement, 9);
            _3StationRoutings.AddRouting(GCBytes.Byte005, SolsaTra.V1.PI.SourceType.Evaluation, 0);
            _3StationRoutings.AddRouting(GCBytes.Byte007, SolsaTra.V1.PI.SourceType.Evaluation, 1);
            _3StationRoutings.AddRouting(GCBytes.Byte009, SolsaTra.V1.PI.SourceType.Evaluation, 2);
            _3StationRoutings.AddRouting(GCBytes.Byte011, SolsaTra.V1.PI.SourceType.Evaluation, 3);
            _3StationRoutings.AddRouting(GCBytes.Byte013, SolsaTra.V1.PI.SourceType.Evaluation, 4);
            _3StationRoutings.AddRouting(GCBytes.Byte015, SolsaTra.V1.PI.SourceType.Evaluation, 5);
            _3StationRoutings.AddRouting(GCBytes.Byte017, SolsaTra.V1.PI.SourceType.Evaluation, 6);
            _3StationRoutings.AddRouting(GCBytes.Byte019, SolsaTra.V1.PI.SourceType.Evaluation, 7);
            _3StationRoutings.AddRouting(GCBytes.Byte021, SolsaTra.V1.PI.SourceType.Evaluation, 8);
            _3StationRoutings.AddRouting(GCBytes.Byte023, SolsaTra.V1.PI.SourceType.Evaluation, 9);
        }

        /// <summary>
        /// Covers indexes 0 to 11, up to Byte026 and Byte027, so this largest table holds 4 alarm
        /// entries plus 12 Measurement and 12 Evaluation entries.
        /// </summary>
        private void Init4StationRoutings()
        {
            _4StationRoutings.AddRouting(GWBytes.Byte0, SolsaTra.V1.PI.SourceType.Alarms, 0);
            _4StationRoutings.AddRouting(GWBytes.Byte1, SolsaTra.V1.PI.SourceType.Alarms, 1);
            _4StationRoutings.AddRouting(GWBytes.Byte2, SolsaTra.V1.PI.SourceType.Alarms, 2);
            _4StationRoutings.AddRouting(GWBytes.Byte3, SolsaTra.V1.PI.SourceType.Alarms, 3);
            _4StationRoutings.AddRouting(GCBytes.Byte004, SolsaTra.V1.PI.SourceType.Measurement, 0);
            _4StationRoutings.AddRouting(GCBytes.Byte006, SolsaTra.V1.PI.SourceType.Measurement, 1);
            _4StationRoutings.AddRouting(GCBytes.Byte008, SolsaTra.V1.PI.SourceType.Measurement, 2);
            _4StationRoutings.AddRouting(GCBytes.Byte010, SolsaTra.V1.PI.SourceType.Measurement, 3);
            _4StationRoutings.AddRouting(GCBytes.Byte012, SolsaTra.V1.PI.SourceType.Measurement, 4);
            _4StationRoutings.AddRouting(GCBytes.Byte014, SolsaTra.V1.PI.SourceType.Measurement, 5);
            _4StationRoutings.AddRouting(GCBytes.Byte016, SolsaTra.V1.PI.SourceType.Measurement, 6);
            _4StationRoutings.AddRouting(GCBytes.Byte018, SolsaTra.V1.PI.SourceType.Measurement, 7);
            _4StationRoutings.AddRouting(GCBytes.Byte020, SolsaTra.V1.PI.SourceType.Measurement, 8);
            _4StationRoutings.AddRouting(GCBytes.Byte022, SolsaTra.V1.PI.SourceType.Measurement, 9);
            _4StationRoutings.AddRouting(GCBytes.Byte024, SolsaTra.V1.PI.SourceType.Measurement, 10);
            _4StationRoutings.AddRouting(GCBytes.Byte026, SolsaTra.V1.PI.SourceType.Measurement, 11);
            _4StationRoutings.AddRouting(GCBytes.Byte005, SolsaTra.V1.PI.SourceType.Evaluation, 0);
            _4StationRoutings.AddRouting(GCBytes.Byte007, SolsaTra.V1.PI.SourceType.Evaluation, 1);
            _4StationRoutings.AddRouting(GCBytes.Byte009, SolsaTra.V1.PI.SourceType.Evaluation, 2);
            _4StationRoutings.AddRouting(GCBytes.Byte011, SolsaTra.V1.PI.SourceType.Evaluation, 3);
            _4StationRoutings.AddRouting(GCBytes.Byte013, SolsaTra.V1.PI.SourceType.Evaluation, 4);
            _4StationRoutings.AddRouting(GCBytes.Byte015, SolsaTra.V1.PI.SourceType.Evaluation, 5);
            _4StationRoutings.AddRouting(GCBytes.Byte017, SolsaTra.V1.PI.SourceType.Evaluation, 6);
            _4StationRoutings.AddRouting(GCBytes.Byte019, SolsaTra.V1.PI.SourceType.Evaluation, 7);
            _4StationRoutings.AddRouting(GCBytes.Byte021, SolsaTra.V1.PI.SourceType.Evaluation, 8);
            _4StationRoutings.AddRouting(GCBytes.Byte023, SolsaTra.V1.PI.SourceType.Evaluation, 9);
            _4StationRoutings.AddRouting(GCBytes.Byte025, SolsaTra.V1.PI.SourceType.Evaluation, 10);
            _4StationRoutings.AddRouting(GCBytes.Byte027, SolsaTra.V1.PI.SourceType.Evaluation, 11);
        }

        /// <summary>
        /// Resolves the byte's CPU-to-network offset through the OffsetProvider service obtained
        /// from WI and inserts that offset into the shared direct-out tag name format.
        /// </summary>
        protected override string GetDirectOutByteTagNameCore(FBByteLocation fbByte)
        {
            var cpuToNetworkOffset = WI.GetService<OffsetProvider>().GetCpuToNetworkOffset(fbByte);

            return Norvatec.SyteVo.FSModule.Common.Properties.ResourceHelper.cl1DirectOutByteTagName.Format(cpuToNetworkOffset);
        }

        /// <summary>
        /// Selects the prebuilt table for the count currently held by RI; any value outside 1 to 4,
        /// including 0 or a negative, gets the four-station table.
        /// </summary>
        protected override IEnumerable<KeyValuePair<FBByteLocation, SolsaTra.V1.PI.ByteLocation>> GetCpuToNetworkRoutings()
        {
            switch (NumberOfOccupiedStations)
            {
                case 1:
                    return _1StationRoutings.Routings;

                case 2:
                    return _2StationRoutings.Routings;

                case 3:
                    return _3StationRoutings.Routings;

                case 4:
                    return _4StationRoutings.Routings;

                default:
                    return _4StationRoutings.Routings;
            }
        }

        /// <summary>
        /// Names a bit only if its byte index lies from 0 up to, but not including,
        /// NumberOfNetworkToCpuRoutings. For example, with one station the limit is 2, so bits of
        /// bytes 0 and 1 get the default bit name with their offset inside the byte, while bits of
        /// byte 2 get null.
        /// </summary>
        protected override string GetNetworkToCpuTagNameCore(FBBitLocation fbBit)
        {
            if ((Int32)fbBit.Byte >= 0 && (Int32)fbBit.Byte < NumberOfNetworkToCpuRoutings)
            {
                return Properties.ResourceHelper.cl1GWDefaultBitTagName.Format(fbBit.OffsetWithinByte);
            }

            return null;
        }

        /// <summary>
        /// Uses the same range check as the bit overload, but formats the name from the byte's
        /// Offset; with two to four stations, bytes 0 to 3 are named.
        /// </summary>
        protected override string GetNetworkToCpuTagNameCore(FBByteLocation fbByte)
        {
            if ((Int32)fbByte >= 0 && (Int32)fbByte < NumberOfNetworkToCpuRoutings)
            {
                return Properties.ResourceHelper.cl1GcclRYDefaultByteTagName.Format(fbByte.Offset);
            }

            return null;
        }

        /// <summary>
        /// Exclusive upper bound for the network-to-CPU tag name checks: 2 for one station and 4
        /// for every other value, including values outside 1 to 4.
        /// </summary>
        private int NumberOfNetworkToCpuRoutings
        {
            get
            {
                switch (NumberOfOccupiedStations)
                {
                    case 1:         return 2;
                    case 2: case 3: case 4: return 4;
                    default:       return 4;
                }
            }
        }

        /// <summary>
        /// Yields an empty sequence, so this configuration supplies no default direct-out bytes.
        /// </summary>
        protected override IEnumerable<FBByteLocation> GetDefaultDirectOutBytes()
        {
            yield break;
        }
    }
}
