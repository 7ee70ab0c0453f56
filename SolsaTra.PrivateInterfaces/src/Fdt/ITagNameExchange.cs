/*
 * Declares getting and setting a tag name per DTM address, plus an event that delivers the changed
 * tag names as a dictionary keyed by address.
 */
using System.Collections.Generic;
using SolsaTra.V1.Station.Fdt;

namespace SolsaTra.PrivateInterfaces.Fdt
{
    public interface ITagNameExchange
    {
        string GetTagName(DtmAddress dtmAddress);

        void SetTagName(DtmAddress dtmAddress, string tagName);

        event TagNamesChangedCallback TagNamesChanged;
    }

    public delegate void TagNamesChangedCallback(IDictionary<DtmAddress, string> newTagNames);
}
