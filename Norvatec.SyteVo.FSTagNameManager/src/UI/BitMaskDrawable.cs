/*
 * Renders a row of eight square cells for an item that has a bit mask with showing turned on. The
 * cells whose bit offsets appear in the item's available bits are filled, and all eight are
 * outlined. Draw first builds an availability array from those offsets, then lays the cells out
 * from the left edge of BoundingRectangle, highest offset first. Dispose releases the pen and
 * brush that Draw paints with.
 */
using System;
using System.Drawing;
using SolsaTra.V1.Misc;
using SolsaTra.V1.PI;
using Norvatec.SyteVo.FSTagNameManager.Interfaces;
using Norvatec.SyteVo.Misc.Utils;

namespace Norvatec.SyteVo.FSTagNameManager.UI
{
    /// <summary>
    /// Draws the 8 bits of an item with a bit mask, bit 7 first, filled where the bit is available;
    /// left-aligned and vertically centred in the bounding rectangle. Items without a mask draw nothing.
    /// </summary>
    internal sealed class BitMaskDrawable : IDrawable, IDisposable
    {
        /// <summary>
        /// Cells are 8 pixels wide on a 10-pixel pitch, so a 2-pixel gap separates them and the row
        /// spans 7 * 10 + 8 = 78 pixels.
        /// </summary>
        private const int CellSize = 8;
        private const int CellDistance = 10;

        private readonly ITnmItem _item;
        private Pen _pen = new Pen(Color.FromArgb(120, 120, 120));
        private Brush _brush = new SolidBrush(Color.FromArgb(60, 60, 60));

        public BitMaskDrawable(ITnmItem item)
        {
            _item = item;
        }

        public Rectangle BoundingRectangle { get; set; }

        public int ZIndex { get; set; }

        public void Draw(Graphics graphics)
        {
            ITnmItemWithBitmask mask = _item as ITnmItemWithBitmask;
            if (mask == null || !mask.ShowBitMask)
            {
                return;
            }
            bool[] available = new bool[8];
            foreach (BitLocation bit in mask.AvailableBits)
            {
                // OffsetWithinByte indexes the eight-slot array directly, so it must lie in 0..7;
                // a duplicate offset just sets the same slot again.
                available[bit.OffsetWithinByte] = true;
            }
            // With a height of 20, integer division gives y = Y + (20 - 8) / 2 = Y + 6; a height
            // below 8 gives a negative offset and puts the cells above the rectangle's top.
            int y = BoundingRectangle.Y + (BoundingRectangle.Height - CellSize) / 2;
            for (int i = 0; i < 8; i++)
            {
                Rectangle cell = new Rectangle(BoundingRectangle.X + i * CellDistance, y, CellSize, CellSize);
                // Column i shows bit 7 - i, so column 0 is bit 7 and column 7 is bit 0, reading
                // the byte from its most significant bit.
                if (available[7 - i])
                {
                    graphics.FillRectangle(_brush, cell);
                }
                // The outline is drawn after the fill so it stays visible on top of it.
                graphics.DrawRectangle(_pen, cell);
            }
        }

        public void Dispose()
        {
            MemberDisposer.Dispose(ref _pen);
            MemberDisposer.Dispose(ref _brush);
        }
    }
}
