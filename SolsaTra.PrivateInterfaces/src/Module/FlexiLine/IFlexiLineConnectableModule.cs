/*
 * Extends a connectable module with connecting a sub-element at an endpoint using FlexiLine
 * connection info, and with reading back the endpoint-to-sub-element mapping for that info.
 */
using System.Collections.Generic;
using SolsaTra.V1.Element;
using SolsaTra.V1.Module.ConnectableModule;

namespace SolsaTra.PrivateInterfaces.Module.FlexiLine
{
    public interface IFlexiLineConnectableModule : IConnectableModule
    {
        void Connect(ISubElement subElem, ConnectionEndpoint endpoint, FlexiLineConnection connectInfo);
        IDictionary<ConnectionEndpoint, ISubElement> GetConnectMapping(FlexiLineConnection connectInfo);
    }
}
