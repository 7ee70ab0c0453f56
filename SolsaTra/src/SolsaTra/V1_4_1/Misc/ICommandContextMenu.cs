/*
 * Adds a Windows Forms tool strip item to a context menu, paired with its assigned ICommand.
 */
using System.Windows.Forms;
using SolsaTra.V1.Misc;

namespace SolsaTra.V1_4_1.Misc
{
    public interface ICommandContextMenu
    {
        void AddItem(ToolStripItem menuItem, ICommand assignedCommand);
    }
}
