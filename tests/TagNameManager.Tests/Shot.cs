using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Norvatec.SyteVo.FSTagNameManager.UI;
using Xunit;
namespace TagNameManager.Tests
{
    public class Shot
    {
        [Fact]
        public void Take()
        {
            var t = new TagNameManagerTests();
            var f = (Form)typeof(TagNameManagerTests).GetField("_form", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(t);
            f.Size = new Size(1000, 700);
            var ui = f.Controls[0];
            foreach (var g in Find<GroupTreeNode>(ui)) g.IsExpanded = true;
            Application.DoEvents();
            using (var bmp = new Bitmap(f.ClientSize.Width, f.ClientSize.Height)) { ui.DrawToBitmap(bmp, new Rectangle(0,0,bmp.Width,bmp.Height)); bmp.Save("/tmp/tnm.png"); }
        }
        static System.Collections.Generic.IEnumerable<T> Find<T>(Control c) where T : Control { foreach (Control x in c.Controls) { if (x is T) yield return (T)x; foreach (var y in Find<T>(x)) yield return y; } }
    }
}
