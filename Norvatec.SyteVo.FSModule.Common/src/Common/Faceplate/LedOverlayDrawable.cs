using System.ComponentModel;
using System.Drawing;
using Norvatec.SyteVo.FSModule.Gateway.Common.Faceplate;
using SolsaTra.V1_6_1.Module.Online;

namespace Norvatec.SyteVo.FSModule.Common.Faceplate
{
    /// <summary>
    /// An LED drawn over a faceplate at <see cref="Bounds"/>: the image of its state (on, warning, error);
    /// nothing while it is off.
    /// </summary>
    public class LedOverlayDrawable : Component
    {
        private GWFaceplateDrawable _faceplate;

        public LedOverlayDrawable(IContainer container)
        {
            container.Add(this);
        }

        public string Key { get; set; }
        public Image OnLed { get; set; }
        public Image WarningLed { get; set; }
        public Image ErrorLed { get; set; }
        public LedStyle LedStyle { get; set; }
        public int ZIndex { get; set; }

        /// <summary>Which LED of the device this is.</summary>
        public object Data { get; set; }

        /// <summary>Position and size on the faceplate image.</summary>
        public Rectangle Bounds { get; set; }

        /// <summary>The faceplate the LED belongs to: setting it adds the LED to the faceplate's LEDs.</summary>
        public GWFaceplateDrawable Faceplate
        {
            get { return _faceplate; }
            set
            {
                _faceplate = value;
                _faceplate.Leds.Add(this);
            }
        }

        public void Draw(Graphics graphics, Point origin)
        {
            Image image = LedStyle == LedStyle.On ? OnLed : LedStyle == LedStyle.Warning ? WarningLed : LedStyle == LedStyle.Error ? ErrorLed : null;
            if (image != null)
            {
                graphics.DrawImage(image, new Rectangle(origin.X + Bounds.X, origin.Y + Bounds.Y, Bounds.Width, Bounds.Height));
            }
        }
    }
}
