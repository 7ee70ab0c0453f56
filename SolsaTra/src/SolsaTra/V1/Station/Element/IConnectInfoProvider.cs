/*
 * Looks up connection information by data object or connect id. It also finds connected elements
 * and sub-elements, filtered by caller predicates, with overloads that also take a module.
 */
using System.Collections.Generic;
using SolsaTra.V1.Module.ConnectableModule;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.Element;

namespace SolsaTra.V1.Station.Element
{
    public interface IConnectInfoProvider
    {
        IConnectInfo GetConnectInfo(object data);
        IConnectInfo GetConnectInfo(int connectId);

        IEnumerable<IElement> GetConnectedElements(System.Predicate<IElement> predicate);
        IEnumerable<IElement> GetConnectedElements(IModule module, System.Predicate<IElement> predicate);

        IEnumerable<ISubElement> GetConnectedSubElements(System.Predicate<ISubElement> predicate);
        IEnumerable<ISubElement> GetConnectedSubElements(IModule module, System.Predicate<ISubElement> predicate);

        /// <summary>
        /// Gives the connection endpoint that a sub-element is attached to.
        /// </summary>
        ConnectionEndpoint GetConnectedEndpoint(ISubElement subElement);
        
        /// <summary>
        /// Maps connection endpoints to sub-elements for a module; the two predicates filter
        /// endpoints and sub-elements separately.
        /// </summary>
        IDictionary<ConnectionEndpoint, ISubElement> GetConnections(IModule module,
            System.Predicate<ConnectionEndpoint> connectionEndpointPredicate,
            System.Predicate<ISubElement> subElementPredicate);

        /// <summary>
        /// Same endpoint-to-sub-element map, taken for one element and with no filters.
        /// </summary>
        IDictionary<ConnectionEndpoint, ISubElement> GetConnections(IElement element);
    }
}
