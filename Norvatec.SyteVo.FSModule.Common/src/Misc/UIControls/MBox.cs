/*
 * Shows an owned message box with an empty caption and returns the button the user chose.
 */
using System.Windows.Forms;

namespace Norvatec.SyteVo.Misc.UIControls
{
    /// <summary>The product's message boxes.</summary>
    public static class MBox
    {
        public static DialogResult Question(IWin32Window owner, string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, string.Empty, buttons, icon);
        }
    }
}
