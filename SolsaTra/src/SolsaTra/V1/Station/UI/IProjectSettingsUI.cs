/*
 * Supplies a project settings control together with a Save call for it.
 */
using System.Windows.Forms;

namespace SolsaTra.V1.Station.UI
{
    public interface IProjectSettingsUI
    {
        Control Control { get; }
        void Save();
    }
}
