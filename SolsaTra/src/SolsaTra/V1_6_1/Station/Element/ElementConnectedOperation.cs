/*
 * Records one connect of an element to a connectable module, keeping a snapshot of which
 * connection endpoint each sub-element was mapped to. The module and element are fixed at
 * construction. Lookups work in both directions by a linear search over the stored pairs.
 */
using System.Collections.Generic;
using System.Linq;
using SolsaTra.V1.Element;
using SolsaTra.V1.Module.ConnectableModule;

namespace SolsaTra.V1_6_1.Station.Element
{
    public class ElementConnectedOperation
    {
        /// <summary>
        /// Stored as a list of pairs rather than a dictionary, so duplicate endpoints or
        /// sub-elements are kept and the first match wins on lookup.
        /// </summary>
        private readonly List<KeyValuePair<ConnectionEndpoint, ISubElement>> _connectMappings;

        public ElementConnectedOperation(IConnectableModule module, IElement element, IEnumerable<KeyValuePair<ConnectionEndpoint, ISubElement>> connectMappings)
        {
            Module = module;
            Element = element;
            // ToList copies the pairs, so later changes to the caller's sequence don't alter this
            // record; a null sequence throws here.
            _connectMappings = connectMappings.ToList();
        }

        public IConnectableModule Module { get; private set; }
        public IElement Element { get; private set; }

        public ConnectionEndpoint GetEndpoint(ISubElement subElement)
        {
            // ISubElement is an interface, so == here is reference equality. With no match,
            // FirstOrDefault yields a default pair and the result is default(ConnectionEndpoint).
            return _connectMappings.FirstOrDefault(m => m.Value == subElement).Key;
        }

        public ISubElement GetSubElement(ConnectionEndpoint endpoint)
        {
            // With no match, the default pair gives a null sub-element; if several pairs share the
            // endpoint, the first one wins.
            return _connectMappings.FirstOrDefault(m => m.Key == endpoint).Value;
        }

        public override string ToString()
        {
            // Element title from its UI info, then the module's ToString, e.g. "A => B"; a null
            // Element or UIInfo throws.
            return string.Format("{0} => {1}", Element.UIInfo.Title, Module);
        }
    }
}
