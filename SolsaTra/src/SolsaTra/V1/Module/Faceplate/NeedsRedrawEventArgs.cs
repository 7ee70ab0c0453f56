/*
 * Immutable event data naming the rectangular area that must be redrawn; the Rectangle struct is
 * copied in the constructor and on each read, so handlers cannot alter the stored area.
 */
using System;
using System.Drawing;

namespace SolsaTra.V1.Module.Faceplate
{
    public class NeedsRedrawEventArgs : EventArgs
    {
        private readonly Rectangle _invalidatedRectangle;

        public Rectangle InvalidatedRectangle
        {
            get { return _invalidatedRectangle; }
        }

        public NeedsRedrawEventArgs(Rectangle invalidatedRectangle)
        {
            _invalidatedRectangle = invalidatedRectangle;
        }

        public override string ToString()
        {
            return InvalidatedRectangle.ToString();
        }
    }
}
