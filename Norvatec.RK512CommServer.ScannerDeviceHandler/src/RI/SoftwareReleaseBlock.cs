using System.Collections.Generic;
using Norvatec.CommDtm.RK512CommServer.Interfaces.DeviceScan;

namespace Norvatec.RK512CommServer.ScannerDeviceHandler.RI
{
    /// <summary>
    /// Provides access to bit encoded information in 'Software release' (Block 10) byte array.
    /// </summary>
    public class SoftwareReleaseBlock : RIBlock
    {
        private RIParameter _major;
        private RIParameter _minor;

        /// <summary>
        /// Creates a new object with the given byte array.
        /// </summary>
        /// <param name="blockData">Data of device information (block) read from device via RK512.</param>
        public SoftwareReleaseBlock(IEnumerable<byte> blockData)
            : base(blockData)
        {
            InitRIParameters();
        }

        /// <summary>
        /// Creates a new default object. All values will be preset with reasonable values.
        /// </summary>
        public SoftwareReleaseBlock()
            : base(10)
        {
            InitRIParameters();
        }

        private void InitRIParameters()
        {
            _major = new RIParameter("Major", this, 0, 0, 8);
            _minor = new RIParameter("Minor", this, 0, 8, 8);
        }

        /// <summary>
        /// Gets or sets the major version number.
        /// </summary>
        /// <value>The major version number.</value>
        public ulong Major
        {
            get { return _major.Value; }
            set { _major.Value = value; }
        }

        /// <summary>
        /// Gets or sets the minor version number.
        /// </summary>
        /// <value>The minor version number.</value>
        public ulong Minor
        {
            get { return _minor.Value; }
            set { _minor.Value = value; }
        }

        /// <summary>
        /// Gets an object with expert settings (0x0228) for SR10 encoding preset.
        /// </summary>
        /// <value>A 'SR10' object with expert preset.</value>
        public static SoftwareReleaseBlock SoftwareReleaseBlockExpert
        {
            get
            {
                var sr10 = new SoftwareReleaseBlock();

                sr10.Major = 2;
                sr10.Minor = 40;

                return sr10;
            }
        }
    }
}
