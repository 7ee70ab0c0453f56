/*
 * Declares a holding area for elements, with emptiness and membership queries and batch add and
 * remove. Separate events report changes to emptiness and to the element set.
 */
using System;
using System.Collections.Generic;
using SolsaTra.V1.Element;

namespace SolsaTra.PrivateInterfaces.Station
{
    public interface IStationParkingArea
    {
        bool IsEmpty { get; }

        event EventHandler IsEmptyChanged;

        IEnumerable<IElement> Elements { get; }

        bool Contains(IElement element);

        event EventHandler ElementsChanged;

        void Add(IList<IElement> elements);

        void Remove(IList<IElement> elements);

    }
}
