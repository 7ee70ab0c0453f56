/*
 * Wraps an RI event block and exposes four of its fields as typed properties. Each field is an
 * RIParameter bound to this block and created by InitRIParameters. The properties translate
 * between a parameter's raw numeric value and a ConfigKind or bool. A block is built either from
 * received bytes or through the base's one-argument constructor, and the value-taking constructors
 * then write the given settings through the properties.
 */
using System.Collections.Generic;
using Norvatec.CommDtm.RK512CommServer.Interfaces.DeviceScan;
using Norvatec.CommDtm.RK512CommServer.Interfaces.Descriptions;

namespace Norvatec.RK512CommServer.ScannerDeviceHandler.RI
{
    /// <summary>
    /// RI-Event block.
    /// </summary>
    internal sealed class EventBlock : RIBlock
    {
        private RIParameter _configCorrupted;
        private RIParameter _configurationFormat;
        private RIParameter _featureSupported;
        private RIParameter _configSize;

        public EventBlock(IEnumerable<byte> blockData)
            : base (blockData)
        {
            InitRIParameters();
        }
       
        public EventBlock()
            : base(1)
        {
            InitRIParameters();
        }

        public EventBlock(ConfigKind configFormat, bool configValid, ConfigKind configSupported)
            : base(1)
        {
            // This call must come before the property assignments below, because the setters write
            // through the parameter fields, which stay null until it runs.
            InitRIParameters();
            ConfigFormat = configFormat;
            ConfigValid = configValid;
            ConfigSupported = configSupported;
        }

        public EventBlock(ConfigKind configFormat, bool configValid, ConfigKind configSupported, bool configSize)
            : base(1)
        {
            InitRIParameters();
            ConfigFormat = configFormat;
            ConfigValid = configValid;
            ConfigSupported = configSupported;
            ConfigSize = configSize;
        }

        private void InitRIParameters()
        {
            _configCorrupted = new RIParameter("ConfigCorrupted", this, 0, 6, 1);
            _configurationFormat = new RIParameter("ConfigurationFormat", this, 0, 8, 2);
            _featureSupported = new RIParameter("FeatureSupported", this, 0, 15, 1);
            _configSize = new RIParameter("ConfigSize", this, 0, 10, 1);
        }

        /// <summary>
        /// A raw 1 reads as Conf32 and any other value reads as Conf16. Writing stores 1 for Conf32
        /// and 0 for anything else, so any kind other than Conf32 reads back as Conf16.
        /// </summary>
        public ConfigKind ConfigFormat
        {
            get
            {
                return (_configurationFormat.Value == 1 ? ConfigKind.Conf32 : ConfigKind.Conf16);
            }
            set
            {
                _configurationFormat.Value = (ulong)(value == ConfigKind.Conf32 ? 1 : 0);
            }
        }

        /// <summary>
        /// The mapping is inverted: the stored parameter marks corruption, so a raw 0 means valid
        /// and any nonzero value means invalid.
        /// </summary>
        public bool ConfigValid
        {
            get { return _configCorrupted.Value == 0; }
            set { _configCorrupted.Value = (ulong)(value ? 0 : 1); }
        }

        public ConfigKind ConfigSupported
        {
            get
            {
                return (_featureSupported.Value == 1 ? ConfigKind.Conf32 : ConfigKind.Conf16);
            }
            set
            {
                _featureSupported.Value = (ulong)(value == ConfigKind.Conf32 ? 1 : 0);
            }
        }

        public bool ConfigSize
        {
            get { return _configSize.Value == 1; }
            set { _configSize.Value = (ulong)(value ? 1 : 0); }
        }
    }
}
