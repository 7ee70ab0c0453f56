/*
 * Creates Windows Forms presentation controls by function id, lists them, exposes the station
 * window, and releases a control when it is handed back.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace SolsaTra.V1.Station.Fdt.UI
{
    public interface IPresentationObjectAccess
    {
        IList<Control> PresentationObjects { get; }
        Control StationWindow { get; }
        Control CreatePresentationObject(int functionId);
        void ReleasePresentationObject(Control presentationObject);
    }
}
