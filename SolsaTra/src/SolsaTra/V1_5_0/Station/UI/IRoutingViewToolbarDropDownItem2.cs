/*
 * Extends the routing view toolbar drop-down item with a settable, untyped Owner.
 */
using SolsaTra.V1.Station.UI;

namespace SolsaTra.V1_5_0.Station.UI
{
    public interface IRoutingViewToolbarDropDownItem2 : IRoutingViewToolbarDropDownItem
    {
        object Owner { get; set; }
    }
}
