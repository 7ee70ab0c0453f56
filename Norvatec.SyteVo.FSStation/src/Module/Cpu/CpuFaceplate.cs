/*
 * Draws a module's faceplate. It uses the module's UI image stretched to BoundingRectangle or,
 * when there is no image, a control-coloured framed box with the module title centred near the
 * top. MinSize follows the same choice: the image's size, or a fixed 64 × 160. Hit testing returns
 * the module for any point inside the rectangle. The context menu, tooltip and double-click
 * contribute nothing, and both events drop their subscribers, so the faceplate never raises a
 * redraw or property change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SolsaTra.V1.Misc;
using SolsaTra.V1.Module.Faceplate;
using SolsaTra.V1.Module.Module;

namespace Norvatec.SyteVo.FSStation.Module.Cpu
{
    /// <summary>A plain faceplate: the module's image, or a framed rectangle with its title where it has none.</summary>
    public sealed class CpuFaceplate : IFaceplateDrawable
    {
        private static readonly Size PlainSize = new Size(64, 160);
        private readonly IModule _module;

        public CpuFaceplate(IModule module)
        {
            _module = module;
        }

        /// <summary>
        /// Empty accessors: handlers added here are not stored and are never called.
        /// </summary>
        public event EventHandler<NeedsRedrawEventArgs> NeedsRedraw { add { } remove { } }
        public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }

        public Rectangle BoundingRectangle { get; set; }
        public int ZIndex { get; set; }
        public FaceplateType FaceplateType { get; set; }
        public object SelectedData { get; set; }

        public IModule Module
        {
            get { return _module; }
        }

        public Size MinSize
        {
            // A missing image and an image without content both fall back to the plain size.
            get { return Image != null && Image.ContainsImage ? Image.Size : PlainSize; }
        }

        private IImageAccess Image
        {
            get { return _module.UIInfo.NormalImage; }
        }

        public void Draw(Graphics graphics)
        {
            if (Image != null && Image.ContainsImage)
            {
                // The lock is held only while drawing and is released by the using block, even if
                // DrawImage throws.
                using (IImageLock imageLock = Image.AcquireLock())
                {
                    graphics.DrawImage(imageLock.Image, BoundingRectangle);
                }
                return;
            }
            Rectangle frame = BoundingRectangle;
            graphics.FillRectangle(SystemBrushes.Control, frame);
            // Width and height are reduced by 1 because DrawRectangle draws its outline one pixel
            // past them; for a 64 × 160 frame at (0, 0) the outline covers pixels 0–63 and 0–159.
            graphics.DrawRectangle(SystemPens.ControlDarkDark, frame.X, frame.Y, frame.Width - 1, frame.Height - 1);
            using (var format = new StringFormat { Alignment = StringAlignment.Center })
            {
                // The text box starts 4 pixels below the top edge and is 4 pixels shorter, with
                // the text centred horizontally.
                graphics.DrawString(_module.UIInfo.Title.Current, SystemFonts.DefaultFont, SystemBrushes.ControlText, new RectangleF(frame.X, frame.Y + 4, frame.Width, frame.Height - 4), format);
            }
        }

        public void ExtendContextMenu(ContextMenuStrip menu, object item)
        {
        }

        public object GetToolTipInfo(object item)
        {
            return null;
        }

        public object HitTest(Point pt)
        {
            // Returns the module, not the faceplate, so callers receive the module as the hit
            // item.
            return BoundingRectangle.Contains(pt) ? _module : null;
        }

        public void OnDoubleClick(Point pt, out bool handled)
        {
            handled = false;
        }
    }
}
