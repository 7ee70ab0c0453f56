/*
 * Connectable module that, for a FlexiLoopConnection, maps each ConnectionEndpoint to a
 * sub-element and connects a given sub-element to an endpoint under that connection.
 */
using System.Collections.Generic;
using SolsaTra.V1.Element;
using SolsaTra.V1.Module.ConnectableModule;
using SolsaTra.V1.Module.Module;

namespace SolsaTra.V1_6_1.Module.FlexiLoop
{
    public interface IFlexiLoopConnectableModule : IConnectableModule
    {
        IDictionary<ConnectionEndpoint, ISubElement> GetConnectMapping(FlexiLoopConnection flexiLoopConnectInfo);
        void Connect(ISubElement subElem, ConnectionEndpoint endpoint, FlexiLoopConnection connectInfo);
    }
}
