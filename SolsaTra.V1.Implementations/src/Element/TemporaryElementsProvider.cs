/*
 * Keeps a list of temporary elements, hands it out read-only, answers membership by list lookup
 * and raises ElementsChanged after each added batch.
 */
using System;
using System.Collections.Generic;
using SolsaTra.V1.Element;
using SolsaTra.V1_4_0.Element;

namespace SolsaTra.V1.Implementations.Element
{
    /// <summary>Holds elements that exist only for the time being (not stored with a station).</summary>
    public class TemporaryElementsProvider : ITemporaryElementsProvider
    {
        private readonly List<IElement> _elements = new List<IElement>();

        public IList<IElement> Elements
        {
            // A read-only wrapper over the live list, not a snapshot, so it shows later additions.
            get { return _elements.AsReadOnly(); }
        }

        public void Add(ICollection<IElement> elements)
        {
            // Duplicates are kept, and the event fires even when the collection is empty.
            _elements.AddRange(elements);
            // Copied to a local so that the handler cannot become null between the check and the
            // call.
            EventHandler handler = ElementsChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public bool IsTemporaryElement(IElement element)
        {
            return _elements.Contains(element);
        }

        public event EventHandler ElementsChanged;
    }
}
