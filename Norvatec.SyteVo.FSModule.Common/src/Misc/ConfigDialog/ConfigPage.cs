using System.Windows.Forms;

namespace Norvatec.SyteVo.Misc.ConfigDialog
{
    /// <summary>Base of the pages shown in configuration dialogs.</summary>
    public class ConfigPage : UserControl
    {
    }
}
