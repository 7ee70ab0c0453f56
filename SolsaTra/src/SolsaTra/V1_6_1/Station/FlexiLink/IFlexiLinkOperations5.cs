/*
 * Adds a generic lookup that returns a station Fdt interface of the requested type T for a
 * FlexiLinkLetter.
 */
using SolsaTra.V1.Station.FlexiLink;
using SolsaTra.V1_4_0.Station.FlexiLink;
using SolsaTra.V1_4_1.Station.FlexiLink;
using SolsaTra.V1_5_0.Station.FlexiLink;

namespace SolsaTra.V1_6_1.Station.FlexiLink
{
    public interface IFlexiLinkOperations5 : IFlexiLinkOperations4
    {
        T GetStationFdtInterface<T>(FlexiLinkLetter letter);
    }
}
