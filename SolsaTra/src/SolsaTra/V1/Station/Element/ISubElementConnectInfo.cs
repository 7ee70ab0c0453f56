/*
 * Narrows element connection info to one sub-element and the connection endpoint it uses.
 */
using SolsaTra.V1.Module.ConnectableModule;
using SolsaTra.V1.Element;

namespace SolsaTra.V1.Station.Element
{
    public interface ISubElementConnectInfo : IElementConnectInfo
    {
        ISubElement SubElement { get; }
        ConnectionEndpoint Endpoint { get; }
    }
}
