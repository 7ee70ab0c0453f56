/*
 * Extends FlexiLink operations with a GPPro item provider for the station selected by a FlexiLink
 * letter, and with a temporary elements provider.
 */
using SolsaTra.V1.Station.FlexiLink;
using SolsaTra.V1_3_2.GPPro;
using SolsaTra.V1_4_0.Element;

namespace SolsaTra.V1_4_0.Station.FlexiLink
{
    public interface IFlexiLinkOperations2 : IFlexiLinkOperations
    {
        IGPProItemProvider GetStationGPProItemProvider(FlexiLinkLetter letter);
        ITemporaryElementsProvider TemporaryElementsProvider { get; }
    }
}
