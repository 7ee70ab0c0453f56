/*
 * Sub-element contract that combines the sub-element, BOM info, property-change and
 * channel-parameter roles, and lists the INessyFE choices open to it.
 */
using System.Collections.Generic;
using SolsaTra.V1.ChannelParameter;
using SolsaTra.V1.Element;

namespace SolsaTra.V1_6_1.Element
{
    public interface INessyFESubElement : ISubElement, IObjectWithBomInfo, System.ComponentModel.INotifyPropertyChanged, IChannelParamContainer
    {
        IEnumerable<INessyFE> PossibleNessyFEs { get; } 
    }
}
