using System.Collections.Generic;
using Norvatec.CommDtm.RK512CommServer.Interfaces.DeviceScan;
using Norvatec.CommDtm.RK512CommServer.Interfaces.Descriptions;

namespace Norvatec.RK512CommServer.ScannerDeviceHandler
{
    /// <summary>
    /// This is the base abstract class for device handlers.
    /// </summary>
    internal abstract class ScannerDeviceHandler : IDeviceHandler
    {
        /// <summary>
        /// Gets the device type information.
        /// </summary>
        /// <value>The information related to the device type.</value>
        public abstract DeviceTypeInfo DeviceTypeInfo { get; }

        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        /// <value>The name of the device.</value>
        public abstract string DeviceName { get; }

        /// <summary>
        /// Gets the allowed children.
        /// </summary>
        /// <param name="parentDevice">The parent device.</param>
        /// <returns>Array with <see cref="DeviceInfo"></see> objects or null if here are no allowed children.</returns>
        public abstract IEnumerable<DeviceInfo> GetAllowedChildren(DeviceInfo parentDevice);

        /// <summary>
        /// Creates the scan handler.
        /// </summary>
        /// <param name="args">The arguments related to this specific scan.</param>
        /// <returns>The scan handler scans the specified device instance.</returns>
        public abstract IDeviceScanHandler CreateScanHandler(IScanDeviceArgs args);

        /// <summary>
        /// Determines whether the device supports the specified address. Often the <paramref name="busAddress"/> is as expected, 
        /// however for CMC flavour devices eg CMS is used at address{7,8} whereas CMC is found at address {104,105}.
        /// </summary>
        /// <param name="busAddress">The bus address.</param>
        /// <returns><c>true</c> if this address is supported; otherwise, <c>false</c>.</returns>
        public virtual bool SupportsBusAddress(byte busAddress)
        {
            var busAddressBase = 7;
            return busAddress == busAddressBase || busAddress == (busAddressBase + 1);
        }

        /// <summary>
        /// Get details about how tokens are used to indicate the validity of block data.
        /// This enables "early" detection of IO errors.
        /// BasicToken is used as "id token" indicating block data can be read without problems - eg reading block 1 on P2000
        /// in cases with too high load.
        /// </summary>
        public virtual TokenHandlingDefinition TokenHandling
        {
            get
            {
                var tokenBlockDescription = new BlockDescription(25, 1, DataAccessChannel.DAC_48_3, unchecked((DataAccessChannel)(-1)), 0);
                return new TokenHandlingDefinition(tokenBlockDescription, null, null, 0);
            }
        }

        public int Order
        {
            get
            {
                return 0;
            }
        }
    }
}
