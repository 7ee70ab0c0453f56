/*
 * Creates an unknown-element template for a type id in the given mode.
 */
using SolsaTra.V1.Element;
using SolsaTra.V1.ChannelParameter;

namespace SolsaTra.V1.Station.Element
{
    public interface IElementFactory
    {
        IElement CreateUnknownElementTemplate(int typeId, Mode mode);
    }
}
