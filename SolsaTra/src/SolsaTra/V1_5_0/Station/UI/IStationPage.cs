/*
 * A disposable page that creates its UI control, gets a hook before activation, and can veto
 * deactivation through an out flag.
 */
using System;
using System.Windows.Forms;

namespace SolsaTra.V1_5_0.Station.UI
{
    public interface IStationPage : IDisposable
    {
        void BeforeActivated();
        void BeforeDeactivated(out bool cancel);
        Control CreateUI();
        object Owner { get; }
    }
}
