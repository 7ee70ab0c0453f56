using Norvatec.CommDtm.RK512CommServer.Interfaces.DeviceScan;

namespace Norvatec.RK512CommServer.ScannerDeviceHandler
{
    /// <summary>
    /// Represents the system configuration while scanning.
    /// </summary>
    /// <remarks>
    /// While scanning system configuration is determined by the handlers 
    /// <see cref="ScannerDeviceScanHandler.ScannedBusAddress"/> and
    /// <see cref="ScannerDeviceScanHandler.OtherDeviceState"/>.
    /// </remarks>
    internal sealed class SystemConfiguration
    {
        #region private_members
        /// <summary>
        /// The device state of the scanned device.
        /// </summary>
        private readonly DeviceState _scannedDevice;
        
        /// <summary>
        /// The bus address of the scanned device.
        /// </summary>
        private readonly ScannerBusAddress _scannedBusAddress;

        /// <summary>
        /// The parent.
        /// </summary>
        /// <remarks>
        /// <c>null</c>: currently unknown (scanning is not finished yet)
        /// <c>not null</c>: device we got at the profibus address with no yet scanned devices. 
        /// <c>Subtype == 0</c>: no parent on profibus address because behaviour reset pressed.
        /// </remarks>
        private readonly DeviceInfo? _parentDevice;

        /// <summary>
        /// The other device.
        /// </summary>
        /// <remarks>
        /// <c>null</c>: No valid devices (scanning not finished yet or devices are structural invalid)
        /// <c>not null</c>: current other device. Can be the one detected by checking the RI or the 
        /// at a later point a guest device.
        /// </remarks>
        private readonly DeviceState _otherDevice;
        #endregion private_members

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemConfiguration"/> class.
        /// </summary>
        /// <param name="scanHandler">The current scan handler state.</param>
        /// <param name="scannedDevice">The device being scanned (may not there - <c>null</c>).</param>
        /// <param name="otherDevice">The other device (may not there - <c>null</c>).</param>
        public SystemConfiguration(
            ScannerDeviceScanHandler scanHandler,
            DeviceState scannedDevice,
            DeviceState otherDevice)
        {
            this._scannedBusAddress = (ScannerBusAddress)scanHandler.ScannedBusAddress;
            this._parentDevice = scanHandler.ParentDevice;
            this._otherDevice = otherDevice;
            this._scannedDevice = scannedDevice;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemConfiguration"/> class.
        /// </summary>
        /// <param name="scannedBusAddress">The scanner bus address of <paramref name="scannedDevice"/>.</param>
        /// <param name="parentDevice">The parent.</param>
        /// <param name="scannedDevice">The device being scanned (may not there - <c>null</c>).</param>
        /// <param name="otherDevice">The other device (may not there - <c>null</c>).</param>
        public SystemConfiguration(
            ScannerBusAddress scannedBusAddress,
            DeviceInfo parentDevice,
            DeviceState scannedDevice,
            DeviceState otherDevice)
        {
            this._scannedBusAddress = scannedBusAddress;
            this._parentDevice = parentDevice;
            this._otherDevice = otherDevice;
            this._scannedDevice = scannedDevice;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemConfiguration"/> class.
        /// </summary>
        /// <param name="scannedBusAddress">The scanner bus address of <paramref name="scannedDevice"/>.</param>
        /// <param name="scannedDevice">The device being scanned (may not there - <c>null</c>).</param>
        /// <param name="otherDevice">The other device (may not there - <c>null</c>).</param>
        public SystemConfiguration(
            ScannerBusAddress scannedBusAddress,
            DeviceState scannedDevice,
            DeviceState otherDevice)
        {
            this._scannedBusAddress = scannedBusAddress;
            this._parentDevice = null;
            this._otherDevice = otherDevice;
            this._scannedDevice = scannedDevice;
        }

        /// <summary>
        /// Gets the PROFIBUS address of the scanned device.
        /// </summary>
        public ScannerBusAddress ScannedBusAddress 
        {
            get { return this._scannedBusAddress; }
        }

        /// <summary>
        /// Gets the device that is currently scanned.
        /// </summary>
        public DeviceState ScannedDevice
        {
            get { return this._scannedDevice; }
        }

        /// <summary>
        /// Gets the device that is currently available.
        /// </summary>
        /// <remarks>
        /// The <see cref="ScannedDevice"/> does not return the same device until the
        /// scanning progress is finished.
        /// </remarks>
        public DeviceState OtherDevice
        {
            get { return this._otherDevice; }
        }

        /// <summary>
        /// Gets the device at the host address.
        /// </summary>
        public DeviceState Host
        {
            get 
            {
                return this.ScannedBusAddress.IsHostAddress 
                       ? this.ScannedDevice 
                       : this.OtherDevice;
            }
        }

        /// <summary>
        /// Gets the device at the guest address.
        /// </summary>
        public DeviceState Guest
        {
            get
            {
                return this.ScannedBusAddress.IsGuestAddress
                       ? this.ScannedDevice
                       : this.OtherDevice;
            }
        }

        /// <summary>
        /// Gets the parent device.
        /// </summary>
        public DeviceInfo? ParentDevice
        {
            get { return this._parentDevice; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a host-guest system.
        /// </summary>
        public bool IsHostGuestSystem
        {
            get
            {
                return this.Host != null && this.Guest != null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a stand alone system 
        /// (no guest or host available).
        /// </summary>
        public bool IsStandaloneSystem
        {
            get
            {
                return this.ScannedDevice != null && this.OtherDevice == null;
            }
        }
    }

    /// <summary>
    /// Represents the state of "Systemkonfiguration", more or less "Type Key" of S3T device.
    /// </summary>
    public enum ConfigKind
    {
        /// <summary> state unknown </summary>
        Unknown = 0,

        /// <summary> 16 Bit Format supportet, aka "Standard".</summary>
        Conf16 = 1,

        /// <summary> 32 Bit Format supportet, aka "Kompakt" </summary>
        Conf32 = 2,
    }
}
