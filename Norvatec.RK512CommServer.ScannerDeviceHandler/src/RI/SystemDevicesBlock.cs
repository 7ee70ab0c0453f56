using System.Collections.Generic;
using Norvatec.CommDtm.RK512CommServer.Interfaces.DeviceScan;

namespace Norvatec.RK512CommServer.ScannerDeviceHandler.RI
{
    /// <summary>
    /// Provides access to bit encoded information in 'System Devices' (Block 2) byte array.
    /// </summary>
    /// <remarks>
    /// Block 2 provides usefull information for the scan of devices on BUS side. Block 
    /// 2 informs which left extension module is used. Block 2 will be transmitted always, when the sensor 
    /// establish a connection to a RK512 BUS.
    /// </remarks>
    internal sealed class SystemDevicesBlock : RIBlock
    {
        /// <summary>
        /// Creates a new object with the given byte array.
        /// </summary>
        /// <param name="blockData">Data of device information (block) read from device via RK512.</param>
        public SystemDevicesBlock(IEnumerable<byte> blockData)
            : base(blockData)
        {
            InitRIParameters();
        }

        /// <summary>
        /// Creates a new default object. All values will be preset with reasonable values.
        /// </summary>
        /// <param name="bridgeDetected">Indicates whether some other device was not detected with the current active configuration format.</param>
        public SystemDevicesBlock(bool bridgeDetected)
            : base(2)
        {
            InitRIParameters();

            BridgeDetected = bridgeDetected;
        }

        private void InitRIParameters()
        {
            _bridgeDetected = new RIParameter("BridgeDetected", this, 0, 4, 1);
        }

        /// <summary>
        /// Indicates whether some other device was not detected with the current active configuration format.
        /// </summary>
        /// <value><c>true</c> if bridge was detected; otherwise, <c>false</c>.</value>
        public bool BridgeDetected
        {
            get { return _bridgeDetected.Value == 1; }
            set { _bridgeDetected.Value = value ? 1u : 0u; }
        }

        private RIParameter _bridgeDetected;
    }
}
