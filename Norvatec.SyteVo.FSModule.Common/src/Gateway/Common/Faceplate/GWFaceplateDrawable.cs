/*
 * Draws a gateway faceplate: the current image scaled into BoundingRectangle, then the LED
 * overlays in ascending ZIndex. Setting FaceplateType makes the subclass pick an image through
 * UpdateCurrentFaceplateImage. Setting that image resizes the bounds and asks for a redraw.
 * Online, RefreshOnlineStatus reads the LEDs through the register interface and maps each
 * overlay's GatewayModuleLed to a style. When the station monitor stops, every overlay turns off.
 * OnBuiltUp and OnTearingDown subscribe and unsubscribe the monitor-state handler, so they must be
 * called in pairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Norvatec.SyteVo.FSModule.Common.Faceplate;
using Norvatec.SyteVo.FSModule.Gateway.Common.Diagnostics;
using Norvatec.SyteVo.FSModule.Gateway.Common.RI;
using SolsaTra.V1.Module.Faceplate;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.Station.Online;
using SolsaTra.V1_6_1.Module.Online;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.Faceplate
{
    /// <summary>
    /// A gateway's faceplate: the image of its faceplate type with its LEDs over it. Online, each refresh
    /// reads the device's LED monitor and shows the state of each LED (its <see cref="LedOverlayDrawable.Data"/>
    /// tells which <see cref="GatewayModuleLed"/> it is).
    /// </summary>
    public abstract class GWFaceplateDrawable : IFaceplateDrawable, IOnlineFaceplateDrawable, IBuilderAware, IDisposable
    {
        /// <summary>
        /// Each overlay's Data is unboxed to GatewayModuleLed in RefreshOnlineStatus, so it must
        /// hold one.
        /// </summary>
        private readonly List<LedOverlayDrawable> _leds = new List<LedOverlayDrawable>();
        private FaceplateType _faceplateType;
        private Image _currentFaceplateImage;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<NeedsRedrawEventArgs> NeedsRedraw;

        [ServiceDependency]
        public IModule Module { get; set; }

        [ServiceDependency]
        public IGatewayRIRevision1 RI { get; set; }

        [ServiceDependency]
        public IOnlineStation OnlineStation { get; set; }

        /// <summary>
        /// Returns the live list, so callers add and remove overlays directly.
        /// </summary>
        public IList<LedOverlayDrawable> Leds
        {
            get { return _leds; }
        }

        public virtual FaceplateType FaceplateType
        {
            get { return _faceplateType; }
            set
            {
                _faceplateType = value;
                // The subclass picks the image for the new type. Setting CurrentFaceplateImage
                // there also resizes the bounds and raises NeedsRedraw.
                UpdateCurrentFaceplateImage();
            }
        }

        public Rectangle BoundingRectangle { get; set; }
        public int ZIndex { get; set; }
        public object SelectedData { get; set; }

        public Size MinSize
        {
            // Without an image the minimum size is empty.
            get { return _currentFaceplateImage == null ? Size.Empty : _currentFaceplateImage.Size; }
        }

        protected Image CurrentFaceplateImage
        {
            get { return _currentFaceplateImage; }
            set
            {
                _currentFaceplateImage = value;
                // Keeps the location and takes the image's size. The value must not be null, since
                // its Size is read.
                BoundingRectangle = new Rectangle(BoundingRectangle.Location, value.Size);
                OnNeedsRedraw();
            }
        }

        public abstract void UpdateCurrentFaceplateImage();

        public void Draw(Graphics graphics)
        {
            if (_currentFaceplateImage != null)
            {
                // DrawImage scales the image to fill the rectangle.
                graphics.DrawImage(_currentFaceplateImage, BoundingRectangle);
            }
            // Overlays with a higher ZIndex are drawn later, so they appear on top. Each overlay
            // is positioned relative to the faceplate's top-left corner.
            foreach (LedOverlayDrawable led in _leds.OrderBy(l => l.ZIndex))
            {
                led.Draw(graphics, BoundingRectangle.Location);
            }
        }

        public void RefreshOnlineStatus(IOnlineMonitorTick tick)
        {
            // The LED state is read from the device once per tick, before any overlay's style is
            // computed from it.
            RI.ReadLeds();
            foreach (LedOverlayDrawable led in _leds)
            {
                // The tick is passed on so the register interface can choose a style for this
                // particular tick.
                led.LedStyle = GetLedStyle((GatewayModuleLed)led.Data, tick);
            }
            OnNeedsRedraw();
        }

        public object HitTest(Point pt)
        {
            // Any point inside the bounds hits the whole module. Individual LEDs are not
            // hit-tested.
            return BoundingRectangle.Contains(pt) ? Module : null;
        }

        /// <summary>Not handled: the station opens the gateway's configuration dialog.</summary>
        public void OnDoubleClick(Point pt, out bool handled)
        {
            handled = false;
        }

        public void ExtendContextMenu(ContextMenuStrip menu, object item)
        {
        }

        public object GetToolTipInfo(object item)
        {
            // The tooltip is the module's tag name, whatever item is passed.
            return Module.TagName.FormattedTagName;
        }

        public virtual void OnBuiltUp(string id)
        {
            OnlineStation.OnlineMonitorStateChanged += OnlineStation_OnlineMonitorStateChanged;
        }

        public virtual void OnTearingDown()
        {
            OnlineStation.OnlineMonitorStateChanged -= OnlineStation_OnlineMonitorStateChanged;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        private LedStyle GetLedStyle(GatewayModuleLed led, IOnlineMonitorTick tick)
        {
            switch (led)
            {
                case GatewayModuleLed.STATUSMODULE:
                    return RI.GetMSLedStyle(tick);
                case GatewayModuleLed.STATUSCAN:
                    return RI.GetNetLedStyle(tick);
                // The default branch covers STATUSPOWER and any other value.
                default:
                    return RI.GetPowerLedStyle(tick);
            }
        }

        /// <summary>When the station's monitor stops (offline), the LEDs are dark again, as before the station was connected.</summary>
        private void OnlineStation_OnlineMonitorStateChanged(object sender, OnlineMonitorStateChangedEventArgs e)
        {
            // Only a stopping monitor is handled here. When the monitor starts, the LEDs stay off
            // until the first RefreshOnlineStatus.
            if (!e.Running)
            {
                foreach (LedOverlayDrawable led in _leds)
                {
                    led.LedStyle = LedStyle.Off;
                }
                OnNeedsRedraw();
            }
        }

        private void OnNeedsRedraw()
        {
            // The local copy guards against a handler being removed between the null check and the
            // call. The whole bounding rectangle is given as the area to redraw.
            EventHandler<NeedsRedrawEventArgs> handler = NeedsRedraw;
            if (handler != null)
            {
                handler(this, new NeedsRedrawEventArgs(BoundingRectangle));
            }
        }
    }
}
