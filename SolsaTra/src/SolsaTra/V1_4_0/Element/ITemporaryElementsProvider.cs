/*
 * Keeps a list of temporary elements, accepts additions as a batch, answers whether a given
 * element is one of them, and exposes an ElementsChanged event.
 */
using System;
using System.Collections.Generic;
using SolsaTra.V1.Element;

namespace SolsaTra.V1_4_0.Element
{
    public interface ITemporaryElementsProvider
    {
        IList<IElement> Elements { get; }
        void Add(ICollection<IElement> elements);
        bool IsTemporaryElement(IElement element);
        event EventHandler ElementsChanged;
    }
}
