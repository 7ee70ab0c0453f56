/*
 * Describes a routing-view drop-down item: its UI control and visibility, with events for creating
 * the UI and for visibility changes.
 */
using System;
using System.Windows.Forms;

namespace SolsaTra.V1.Station.UI
{
    public interface IRoutingViewToolbarDropDownItem
    {
        Control RoutingUI { get; }
        bool IsUIVisible { get; }
        event EventHandler<CreateUIEventArgs> CreateUI;
        event EventHandler IsUIVisibleChanged;
    }
}
