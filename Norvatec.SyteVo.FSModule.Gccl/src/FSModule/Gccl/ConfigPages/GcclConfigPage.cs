/*
 * Configuration page for the gateway. It embeds CCLinkSettings for the occupied-station choice and
 * a status panel for values read from the live device. DataSource, ReadOnly and the two routing
 * flags pass straight through to the embedded control, so the presenter reads the user's answers
 * from here. UpdateOnlineDeviceStatus refreshes the three status labels from the config's nullable
 * status properties. The presenter calls it on each online-monitor tick, after loading device
 * status.
 */
using Norvatec.SyteVo.FSModule.G485Module.ConfigPages;
using Norvatec.SyteVo.FSModule.Gccl.Properties;
using Norvatec.SyteVo.Misc.ConfigDialog;
using Norvatec.SyteVo.Misc.UIControls;
using Norvatec.SyteVo.Misc.Utils;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Norvatec.SyteVo.FSModule.Gccl.ConfigPages
{
    internal sealed partial class GcclConfigPage : ConfigPage, IGWConfigPage
    {
        /// <summary>
        /// Mirrors the value last passed on to the embedded control.
        /// </summary>
        private bool _readOnly = false;

        /// <summary>
        /// Only stored and returned here; setting it also refreshes the status labels.
        /// </summary>
        private bool _isReadEnabled = true;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool NumberOfOccupiedStationsChanged
        {
            get
            {
                // Read by the presenter on save to decide whether routings beyond each field
                // block's visible bytes are removed.
                return _ccLinkSettings.NumberOfOccupiedStationsChanged;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ResetToDefaultRoutings
        {
            get
            {
                return _ccLinkSettings.ResetToDefaultRoutings;
            }

            set
            {
                // The presenter writes false here after resetting routings, so a later save does
                // not reset them again.
                _ccLinkSettings.ResetToDefaultRoutings = value;
            }
        }

        public GcclConfigPage()
        {
            InitializeComponent();
            _genericLocalizer.ResourcePackage = ResourceHelper.ResourcePackage;
            // Images come from the image helper created in InitializeComponent, so these
            // assignments must run after it.
            _pbModuleImage.Image = _images.CachedGCCL_PMLViewer;
            _pbArrorLeft.Image = _images.CachedArrorLeft;
            _pbArrorRight.Image = _images.CachedArrorRight;
            _pbProfibusLogo.Image = _images.CachedCC_Link_Logo;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    MemberDisposer.Dispose(ref components);
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        public void UpdateOnlineDeviceStatus()
        {
            // Runs the refresh through UIContext.Send, so the labels are updated on the UI context
            // whichever thread calls this.
            UIContext.Send(UpdateOnlineDeviceStatusCore);
        }

        private void UpdateOnlineDeviceStatusCore()
        {
            // Any exception during the refresh is caught and ignored, and the labels keep whatever
            // text they already had.
            try
            {
                // DataSource is typed as object. Null or any other type leaves the labels
                // unchanged.
                var gcclConfig = DataSource as GcclSpecificConfig;

                if (gcclConfig == null)
                {
                    return;
                }

                // Each label is written only when its status has a value; otherwise it keeps its
                // previous text.
                if (gcclConfig.StatusNumberOfOccupiedStations.HasValue)
                {
                    _lblStatusNumberOfOccupiedStations.Text = StringHelper.Format(
                        ResourceHelper.cl1GcclStatusNumberOfOccupiedStations,
                        gcclConfig.StatusNumberOfOccupiedStations);
                }

                if (gcclConfig.StatusStationNumber.HasValue)
                {
                    _lblStatusStationNumber.Text = StringHelper.Format(
                        ResourceHelper.cl1GcclStatusStationNumber,
                        gcclConfig.StatusStationNumber);
                }

                if (gcclConfig.StatusTransmissionSpeed.HasValue)
                {
                    // The raw speed code is turned into display text first. For example, 2 becomes
                    // the cl0GcclBaudrate2dot5Mbps resource string and 0xFFFF the
                    // waiting-for-master string.
                    var displayBaudrate = BaudrateHelper.GetDisplayBaudrate(gcclConfig.StatusTransmissionSpeed.Value);

                    _lblStatusTransmissionSpeed.Text = StringHelper.Format(
                        ResourceHelper.cl1GcclStatusTransmissionSpeed,
                        displayBaudrate);
                }
            }
            catch (Exception)
            {
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object DataSource
        {
            get
            {
                return _ccLinkSettings.DataSource;
            }

            set
            {
                // A value of any other type is passed on as null, which unbinds the settings
                // control.
                _ccLinkSettings.DataSource = value as GcclSpecificConfig;
            }
        }

        [Description("If true, the page is read-only.")]
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }

            set
            {
                UIContext.Send(delegate 
                {
                    _readOnly = value;
                    // Passed on so the radio-button panel is disabled as well.
                    _ccLinkSettings.ReadOnly = value;
                });
            }
        }

        [Description("Enables / disables the \"read\"-button.")]
        [Category("Action")]
        [DefaultValue(true)]
        public bool IsReadEnabled
        {
            get
            {
                return _isReadEnabled;
            }

            set
            {
                UIContext.Send(delegate 
                {
                    _isReadEnabled = value;
                    // Changing this flag also refreshes the status labels.
                    UpdateOnlineDeviceStatus();
                });
            }
        }
    }
}
