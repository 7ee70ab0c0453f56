using System.Drawing;
using System.Drawing.Drawing2D;

namespace Norvatec.SyteVo.Misc.Utils.Misc
{
    /// <summary>Drawing helpers on one <see cref="Graphics"/>.</summary>
    public sealed class DrawHelper
    {
        private readonly Graphics _graphics;

        public DrawHelper(Graphics graphics)
        {
            _graphics = graphics;
        }

        /// <summary>
        /// Draws the image in its own size, aligned in the rectangle and clipped to it; a null image draws nothing.
        /// </summary>
        public void DrawImageUnscaledAndClipped(Image image, Rectangle rectangle, StringAlignment horizontal, StringAlignment vertical)
        {
            if (image == null)
            {
                return;
            }
            int x = rectangle.X + Offset(rectangle.Width - image.Width, horizontal);
            int y = rectangle.Y + Offset(rectangle.Height - image.Height, vertical);
            GraphicsState state = _graphics.Save();
            _graphics.SetClip(rectangle, CombineMode.Intersect);
            _graphics.DrawImage(image, new Rectangle(x, y, image.Width, image.Height));
            _graphics.Restore(state);
        }

        private static int Offset(int space, StringAlignment alignment)
        {
            return alignment == StringAlignment.Near ? 0 : alignment == StringAlignment.Center ? space / 2 : space;
        }
    }
}
