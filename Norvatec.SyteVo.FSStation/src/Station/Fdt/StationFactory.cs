using System.Collections.Generic;
using SolsaTra.V1.Station.Fdt;
using SolsaTra.V1.Station.FlexiLink;

namespace Norvatec.SyteVo.FSStation.Station.Fdt
{
    /// <summary>What the head DTM tells the station it creates.</summary>
    public sealed class CreateStationInfo
    {
        public string[] RequiredBusCategories { get; set; }
        public IList<string> SupportedBusCategories { get; set; }
        public IFlexiLinkOperations FlexiLinkOperations { get; set; }
        public FlexiLinkLetter Letter { get; set; }
    }

    /// <summary>Creates the safety station behind a head DTM.</summary>
    public static class StationFactory
    {
        public static IStation CreateStation(CreateStationInfo info)
        {
            return new SafetyStation(info);
        }
    }
}
