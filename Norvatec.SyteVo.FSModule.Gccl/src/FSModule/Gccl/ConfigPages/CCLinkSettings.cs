/*
 * User control that lets the user choose how many stations, from 1 to 4, the gateway occupies, and
 * writes that choice into a GcclSpecificConfig. Setting DataSource binds the config and subscribes
 * to its Loaded event. Each load redraws the radio buttons without running their handlers and
 * clears the change flag. When the user picks a different count, SaveUINumberOfOccupiedStations
 * asks whether routings should be reset and stores the answer in two flags, which the page passes
 * on to the presenter at save time. ReadOnly disables the whole panel.
 */
using Norvatec.SyteVo.FSModule.Gccl.Properties;
using Norvatec.SyteVo.Misc.UIControls;
using Norvatec.SyteVo.Misc.Utils;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Norvatec.SyteVo.FSModule.Gccl.ConfigPages
{
    internal sealed partial class CCLinkSettings : UserControl
    {
        /// <summary>
        /// Config currently shown. While it is null, selections are ignored and Loaded is not
        /// subscribed.
        /// </summary>
        private GcclSpecificConfig _config;

        /// <summary>
        /// Set once the user answers Yes or No to the change prompt. While it is true, later
        /// selections are written without asking again. Setting DataSource and each Loaded event
        /// clear it.
        /// </summary>
        private bool _numberOfOccupiedStationsChanged;

        private bool _readOnly = false;

        /// <summary>
        /// True only after a Yes answer. The presenter reloads default routings on save when it
        /// sees this flag, then clears it through the setter.
        /// </summary>
        private bool _resetToDefaultRoutings = false;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GcclSpecificConfig DataSource
        {
            get
            {
                return _config;
            }

            set
            {
                // Done through UIContext.Send, as ReadOnly is, so the binding source and event
                // wiring change on the UI context.
                UIContext.Send(delegate 
                {
                    // Unhook the previous config first so its Loaded event no longer redraws this
                    // control.
                    if (_config != null)
                    {
                        _config.Loaded -= Config_Loaded;
                    }

                    _config = value;

                    if (_config != null)
                    {
                        _bindingSource.DataSource = _config;
                        _config.Loaded += Config_Loaded;
                    }
                    else
                    {
                        // With no config, the binding source falls back to the type, matching the
                        // designer default.
                        _bindingSource.DataSource = typeof(GcclSpecificConfig);
                    }

                    // A newly bound config starts with no pending station change and no routing
                    // reset.
                    _numberOfOccupiedStationsChanged = false;
                    _resetToDefaultRoutings = false;
                });
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool NumberOfOccupiedStationsChanged
        {
            get
            {
                return _numberOfOccupiedStationsChanged;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ResetToDefaultRoutings
        {
            get
            {
                return _resetToDefaultRoutings;
            }

            set
            {
                _resetToDefaultRoutings = value;
            }
        }

        [Description("If true, the control is read-only.")]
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
                    // Disabling the panel disables every radio button, so the change prompt cannot
                    // appear while the control is read-only.
                    _pnlNumberOfOccupiedStations.Enabled = !value;
                });
            }
        }

        public CCLinkSettings()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the localizer.
            _genericLocalizer.ResourcePackage = ResourceHelper.ResourcePackage;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (_config != null)
                    {
                        // Detach so the config's event no longer holds a reference to this
                        // disposed control.
                        _config.Loaded -= Config_Loaded;
                    }

                    MemberDisposer.Dispose(ref components);
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void LoadUINumberOfOccupiedStations(int number)
        {
            // Handlers are detached while Checked is set, so redrawing from the config does not
            // reach SaveUINumberOfOccupiedStations and does not prompt.
            _rb1StationOccupied.CheckedChanged -= RB1StationOccupied_CheckedChanged;
            _rb2StationOccupied.CheckedChanged -= RB2StationOccupied_CheckedChanged;
            _rb3StationOccupied.CheckedChanged -= RB3StationOccupied_CheckedChanged;
            _rb4StationOccupied.CheckedChanged -= RB4StationOccupied_CheckedChanged;

            switch (number)
            {
                case 1:
                    _rb1StationOccupied.Checked = true;
                    break;
                case 2:
                    _rb2StationOccupied.Checked = true;
                    break;
                case 3:
                    _rb3StationOccupied.Checked = true;
                    break;
                case 4:
                    _rb4StationOccupied.Checked = true;
                    break;
                // Any out-of-range count, such as 0 or 5, is shown as one station.
                default:
                    _rb1StationOccupied.Checked = true;
                    break;
            }

            _rb1StationOccupied.CheckedChanged += RB1StationOccupied_CheckedChanged;
            _rb2StationOccupied.CheckedChanged += RB2StationOccupied_CheckedChanged;
            _rb3StationOccupied.CheckedChanged += RB3StationOccupied_CheckedChanged;
            _rb4StationOccupied.CheckedChanged += RB4StationOccupied_CheckedChanged;
        }

        private void SaveUINumberOfOccupiedStations(int number)
        {
            if (_config == null)
            {
                return;
            }

            // After a confirmed change, further selections go straight to the config without
            // another prompt.
            if (NumberOfOccupiedStationsChanged)
            {
                _config.NumberOfOccupiedStations = number;
            }
            else if (_config.NumberOfOccupiedStations != number)
            {
                // Only a real change of value prompts. Yes also flags a routing reset, No changes
                // the count but keeps routings, and Cancel leaves the config as it is.
                var res = MBox.Question(this, ResourceHelper.cl0GcclConfirmNumberOfOccupiedStationsChange, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                if (res == DialogResult.Yes)
                {
                    _numberOfOccupiedStationsChanged = true;
                    _resetToDefaultRoutings = true;
                    _config.NumberOfOccupiedStations = number;
                }
                else if (res == DialogResult.No)
                {
                    _numberOfOccupiedStationsChanged = true;
                    _resetToDefaultRoutings = false;
                    _config.NumberOfOccupiedStations = number;
                }
                else if (res == DialogResult.Cancel)
                {
                    _resetToDefaultRoutings = false;
                    // Puts the radio buttons back to the stored count.
                    // LoadUINumberOfOccupiedStations detaches the handlers while doing so, so no
                    // second prompt appears.
                    LoadUINumberOfOccupiedStations(_config.NumberOfOccupiedStations);
                }
            }
        }

        private void Config_Loaded(object sender, EventArgs e)
        {
            // Queued through UIContext.Post. The delegate reads _config when it runs, not when
            // Loaded was raised. Clearing the flag makes the next differing selection prompt
            // again.
            UIContext.Post(this, delegate
            {
                LoadUINumberOfOccupiedStations(_config.NumberOfOccupiedStations);
                _numberOfOccupiedStationsChanged = false;
            });
        }

        /// <summary>
        /// Each handler passes a fixed station count. That value alone, not the sender or its
        /// Checked state, decides what is saved.
        /// </summary>
        private void RB1StationOccupied_CheckedChanged(object sender, EventArgs e)
        {
            SaveUINumberOfOccupiedStations(1);
        }

        private void RB2StationOccupied_CheckedChanged(object sender, EventArgs e)
        {
            SaveUINumberOfOccupiedStations(2);
        }

        private void RB3StationOccupied_CheckedChanged(object sender, EventArgs e)
        {
            SaveUINumberOfOccupiedStations(3);
        }

        private void RB4StationOccupied_CheckedChanged(object sender, EventArgs e)
        {
            SaveUINumberOfOccupiedStations(4);
        }
    }
}
