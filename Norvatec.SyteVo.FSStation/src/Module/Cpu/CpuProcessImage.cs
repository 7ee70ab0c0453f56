using System.Collections.Generic;
using SolsaTra.V1.Implementations.PI;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.PI;

namespace Norvatec.SyteVo.FSStation.Module.Cpu
{
    /// <summary>
    /// The CPU's group in the station's process image: its output bytes of the local application data that
    /// the gateways route to their networks, 4 alarm, 12 measurement and 12 evaluation bytes.
    /// </summary>
    public sealed class CpuProcessImage : PIGroup
    {
        private static readonly Dictionary<SourceType, string> AreaNames = new Dictionary<SourceType, string>
        {
            { SourceType.Alarms, "Alarms" }, { SourceType.Measurement, "Measurement" }, { SourceType.Evaluation, "Evaluation" }
        };

        public CpuProcessImage(IProcessImageEvents events, IModule cpu)
            : base(events, cpu)
        {
            Title = cpu.UIInfo.Title;
            CanEditTagName = true;
            AddBytes(events, SourceType.Alarms, 4);
            AddBytes(events, SourceType.Measurement, 12);
            AddBytes(events, SourceType.Evaluation, 12);
        }

        /// <summary>The name of a CPU byte ("Measurement 3"); another byte by its location.</summary>
        public static string GetTitle(ByteLocation location)
        {
            string area;
            return AreaNames.TryGetValue(location.SourceType, out area) ? area + " " + location.Offset : location.ToString();
        }

        private void AddBytes(IProcessImageEvents events, SourceType area, int count)
        {
            for (int offset = 0; offset < count; offset++)
            {
                var location = new ByteLocation(area, offset, false);
                var piByte = new EditablePIByte(events, location, GetTitle(location));
                for (int bit = 0; bit < 8; bit++)
                {
                    piByte.Bits.Add(new PIBit(events, ((int)area << 12) | (offset << 3) | bit, new BitLocation(location, bit), GetTitle(location) + "." + bit));
                }
                Bytes.Add(piByte);
            }
        }
    }
}
