using System.Drawing;
using System.Windows.Forms;

namespace Norvatec.SyteVo.Misc.ConfigDialog
{
    /// <summary>An entry of a configuration dialog's navigation: title, image and the page it shows.</summary>
    public class ConfigPageItem
    {
        public ConfigPageItem(Control configPage, Image image)
        {
            ConfigPage = configPage;
            Image = image;
        }

        public string Title { get; set; }
        public Image Image { get; set; }
        public Control ConfigPage { get; }
    }
}
