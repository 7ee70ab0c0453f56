using System.Drawing;
using System.Windows.Forms;

namespace SolsaTra.V1.Station.UI
{
    /// <summary>
    /// Use this <see cref="ToolStripItem"/> to display the views in your routing-faceplate.
    /// </summary>
    public class RoutingViewToolStripItem : ToolStripMenuItem
    {
        /// <summary>
        /// Only stored here. ToolStripMenuItem itself never paints it, so the hosting view decides
        /// how it is shown.
        /// </summary>
        private Image _largeImage;

        /// <summary>
        /// Gets or sets the large image that is displayed to give this menu-item more importance.
        /// </summary>
        public Image LargeImage
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _largeImage; }
            [System.Diagnostics.DebuggerStepThrough]
            set { _largeImage = value; }
        }
    }
}
