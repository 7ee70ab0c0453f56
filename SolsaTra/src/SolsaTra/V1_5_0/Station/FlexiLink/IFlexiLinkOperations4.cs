/*
 * Extends FlexiLink operations with the read-only host device address.
 */
using SolsaTra.V1.Element;
using SolsaTra.V1.Station.FlexiLink;
using SolsaTra.V1_4_1.Station.FlexiLink;

namespace SolsaTra.V1_5_0.Station.FlexiLink
{
    public interface IFlexiLinkOperations4 : IFlexiLinkOperations3
    {
        int HostDeviceAddress { get; }
    }
}
