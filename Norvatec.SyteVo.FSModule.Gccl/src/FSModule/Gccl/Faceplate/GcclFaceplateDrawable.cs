/*
 * Faceplate drawable for the gateway, with three LED overlays. OnBuiltUp creates the component
 * container, the image helper and the LEDs, selects the base image, tags each LED with its gateway
 * status index, and then applies the layout and LED images through GcclFaceplateConfiguration.
 * Setting FaceplateType reapplies that configuration. The base image is fetched through a
 * FaceplateImageCache keyed by faceplate type, with the online flag always passed as false.
 */
using System.ComponentModel;
using System.Drawing;
using SolsaTra.V1.Implementations.Module.Faceplate;
using SolsaTra.V1.Module.Faceplate;
using Norvatec.SyteVo.FSModule.Common.Faceplate;
using Norvatec.SyteVo.FSModule.Gateway.Common.Diagnostics;
using Norvatec.SyteVo.Misc.Utils;
using Norvatec.SyteVo.FSModule.Gccl.Properties;
using Norvatec.SyteVo.FSModule.Gateway.Common.Faceplate;

namespace Norvatec.SyteVo.FSModule.Gccl.Faceplate
{
    internal sealed class GcclFaceplateDrawable : GWFaceplateDrawable
    {
        // Holds compact and expanded faceplate images
        private readonly FaceplateImageCache _faceplateImages = new FaceplateImageCache();

        /// <summary>
        /// Owns the image helper and the three LED overlays; it is disposed together with them in
        /// Dispose.
        /// </summary>
        private IContainer components;

        private ImageResourceHelper _images;

        private LedOverlayDrawable _ledMS;
        private LedOverlayDrawable _ledPower;
        private LedOverlayDrawable _ledNet;

        public ImageResourceHelper Images
        {
            get { return _images; }
        }

        public override FaceplateType FaceplateType
        {
            get { return base.FaceplateType; }
            set
            {
                // The base value is set first so that ConfigureFaceplate reads the new type.
                base.FaceplateType = value;
                GcclFaceplateConfiguration.ConfigureFaceplate(this);
            }
        }

        public override void OnBuiltUp(string id)
        {
            base.OnBuiltUp(id);
            // InitializeComponent creates _images and the LED objects, which the three calls after
            // it read.
            InitializeComponent();
            UpdateCurrentFaceplateImage();
            InitLedOverlays();
            GcclFaceplateConfiguration.ConfigureFaceplate(this);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The finally block makes sure the base class is disposed even if disposing the
                // container throws.
                if(disposing)
                    MemberDisposer.Dispose(ref components);
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void InitLedOverlays()
        {
            _ledMS.Data = GatewayModuleLed.STATUSMODULE;
            // the Data contain the index of the led in the gateway status
            _ledNet.Data = GatewayModuleLed.STATUSCAN;
            _ledPower.Data = GatewayModuleLed.STATUSPOWER;
        }

        public override void UpdateCurrentFaceplateImage()
        {
            // isOnline is always false, and GetCurrentImage ignores it, so the chosen image
            // depends only on the faceplate type.
            CurrentFaceplateImage =
                _faceplateImages.Get(base.FaceplateType, false, GetCurrentImage);

        }

        /// <summary>
        /// Compact gives the compact image; any other type gives the expanded one.
        /// </summary>
        Image GetCurrentImage(FaceplateType faceplateType, bool isOnline)
        {
            if (faceplateType == FaceplateType.CompactFaceplate)
                return Images.CachedGCCL_compact;
            else
                return Images.CachedGCCL_expanded;
        }

        #region Designer Code Area

        /// <summary>
        /// Every LED starts with null on, warning and error images; ConfigureFaceplate fills them
        /// in after this method.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            
            _images = new ImageResourceHelper(components);

            this._ledMS = new FSModule.Common.Faceplate.LedOverlayDrawable(this.components);
            this._ledPower = new FSModule.Common.Faceplate.LedOverlayDrawable(this.components);
            this._ledNet = new FSModule.Common.Faceplate.LedOverlayDrawable(this.components);
        // 
        // _ledMS
        // 
        this._ledMS.Key = "LedMS";
        this._ledMS.ErrorLed = null;
        this._ledMS.Faceplate = this;
            this._ledMS.LedStyle = SolsaTra.V1_6_1.Module.Online.LedStyle.CircleLinear;
        this._ledMS.OnLed = null;
        this._ledMS.WarningLed = null;
        this._ledMS.ZIndex = 0;
        // 
        // _ledPower
        // 
        this._ledPower.Key = "LedPower";
        this._ledPower.ErrorLed = null;
        this._ledPower.Faceplate = this;
            this._ledPower.LedStyle = SolsaTra.V1_6_1.Module.Online.LedStyle.CircleLinear;
        this._ledPower.OnLed = null;
        this._ledPower.WarningLed = null;
        this._ledPower.ZIndex = 0;
        // 
        // _ledNet
        // 
        this._ledNet.Key = "LedNet";
        this._ledNet.ErrorLed = null;
        this._ledNet.Faceplate = this;
            this._ledNet.LedStyle = SolsaTra.V1_6_1.Module.Online.LedStyle.CircleLinear;
        this._ledNet.OnLed = null;
        this._ledNet.WarningLed = null;
        this._ledNet.ZIndex = 0;
    }

        #endregion

    }
}
