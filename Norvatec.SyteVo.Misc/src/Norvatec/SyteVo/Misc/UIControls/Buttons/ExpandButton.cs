/*
 * Custom-paints a Button as a square box with a horizontal stroke, adding a vertical stroke when
 * collapsed, so it reads as a minus or a plus; setting IsExpanded repaints it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norvatec.SyteVo.Misc.UIControls.Buttons
{
    /// <summary>A small button showing a boxed "-" when expanded and "+" when collapsed.</summary>
    public class ExpandButton : Button
    {
        private bool _isExpanded;

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                // Invalidates on every set, even with an unchanged value.
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Clears the whole client area and does not call base.OnPaint, so neither the standard
            // button look nor Paint event handlers are drawn.
            e.Graphics.Clear(BackColor);
            // Largest square that fits, minus 1 because DrawRectangle's outline reaches one pixel
            // past the width and height. A 15x11 button gives size 10 at (2, 0).
            int size = Math.Min(Width, Height) - 1;
            Rectangle box = new Rectangle((Width - size) / 2, (Height - size) / 2, size, size);
            int middleX = box.X + size / 2;
            int middleY = box.Y + size / 2;
            using (Pen pen = new Pen(ForeColor))
            {
                e.Graphics.DrawRectangle(pen, box);
                // Strokes stop 2 pixels inside the box so they do not touch the border.
                e.Graphics.DrawLine(pen, box.X + 2, middleY, box.Right - 2, middleY);
                if (!_isExpanded)
                {
                    e.Graphics.DrawLine(pen, middleX, box.Y + 2, middleX, box.Bottom - 2);
                }
            }
        }
    }
}
