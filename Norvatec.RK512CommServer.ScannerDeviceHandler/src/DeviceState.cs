using System.Collections.Generic;
using Norvatec.RK512CommServer.ScannerDeviceHandler.RI;

namespace Norvatec.RK512CommServer.ScannerDeviceHandler
{
    internal sealed class DeviceState
    {
        private bool _configValid;
        private ConfigKind _configFormat;
        private bool _isS3HDevice;
        private bool _isS3TDevice;
        private bool _isS3HDeviceMini;    // A smaller form factor.
        private bool _isS3TColdStore;     // The refrigerated S3000.

        private List<ConfigKind> _supportedConfigFormats;
        private bool _bridgeDetected;

        internal DeviceState()
        {
            _supportedConfigFormats = new List<ConfigKind>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:DeviceState"/> class using the <see cref="SoftwareReleaseBlock"/> information.
        /// </summary>
        /// <param name="typeKeyBlock">The <see cref="TypeKeyBlock"/> information.</param>
        /// <param name="eventBlock">The <see cref="EventBlock"/> information.</param>
        /// <param name="softwareReleaseBlock">The <see cref="SoftwareReleaseBlock"/> information.</param>
        public DeviceState(TypeKeyBlock typeKeyBlock, EventBlock eventBlock, SoftwareReleaseBlock softwareReleaseBlock)
        {
            Initialize(typeKeyBlock, eventBlock, false);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:DeviceState"/> class using any reasonable information.
        /// </summary>
        /// <param name="typeKeyBlock">The <see cref="TypeKeyBlock"/> information.</param>
        /// <param name="eventBlock">The <see cref="EventBlock"/> information.</param>
        /// <param name="bridgeDetected">
        /// Indicates whether some device was not detected with the current active configuration format. If this value is <see langword="true"/> it
        /// typically indicates that <paramref name="typeKeyBlock"/> information will display an
        /// unknown device type because it was not (easily) possible to perform a valid handshake at this
        /// time. The assumption in this case, is that one can only get from an CID scanner back to an CMS
        /// scanner via an intermedient MDP bridge.
        /// </param>
        public DeviceState(TypeKeyBlock typeKeyBlock, EventBlock eventBlock, bool bridgeDetected)
        {
            Initialize(typeKeyBlock, eventBlock, bridgeDetected);
        }

        private void Initialize(TypeKeyBlock typeKeyBlock, EventBlock eventBlock, bool bridgeDetected)
        {
            ConfigValid = eventBlock.ConfigValid;
            ConfigFormat = eventBlock.ConfigFormat;

            IsS3HDevice = typeKeyBlock.IsS3HDevice;
            IsS3HDeviceMini = typeKeyBlock.IsS3HDeviceMini;

            IsS3TDevice = typeKeyBlock.IsS3TDevice;
            IsS3TColdStore = typeKeyBlock.IsS3TDeviceColdStore;

            BridgeDetected = bridgeDetected;

            SupportedConfigFormats = DetermineSupportedConfigFormats(typeKeyBlock, eventBlock);
        }

        private static IEnumerable<ConfigKind> DetermineSupportedConfigFormats(TypeKeyBlock typeKeyBlock, EventBlock eventBlock)
        {
            const ConfigKind conf16 = ConfigKind.Conf16;
            const ConfigKind conf32 = ConfigKind.Conf32;

            /* Use the information from the EventBlock primarily.
             * Only use the TypeKeyBlock information if the EventBlock gave a invalid value. */

            if (eventBlock.ConfigSupported == conf16)
            {
                yield return ConfigKind.Conf16;
                yield break;
            }
            else
            {
                if (typeKeyBlock.IsS3HDevice)
                {
                    if (typeKeyBlock.IsS3HDeviceMini)
                    {
                        // Mini: CMS (vor CID in der Kette):  Unterstützt 16 and 32 Bit-> aber kann nur mit 32 Bit gelesen werden !
                        //       CDF ohne E-Mux
                        //       CDF ohne Netzteil + E00-Adapter + CMC
                        //       CDF mit E-Mux an A1 !
                        yield return conf32;
                    }
                    else
                    {
                        // CMS über lokalem MDPErweiterungsmodul, bzw. CMS über MDP_Bridge bzw. CMS vor der CID kommend:  Conf16

                        // CMS ohne E00Adapter:(das ist kein gültiges Messsystem !!)  Conf16 
                        //     -> 3000: Das CID mit E00 liest per Bridge den U/I mit Conf 16 aus der Kaskade vor sich.  
                        //     -> 300:  Das CDF liest per Bridge die Firmware mit RK512 ConfigFormat 16 aus (da die CID unter ihm nicht im RK512 Normalbetrieb sein könnte (C01))

                        yield return ConfigKind.Conf16;

                        if (eventBlock.ConfigSize)
                        {
                            yield return conf32;
                        }
                    }
                }
            }

            if (typeKeyBlock.IsS3TDevice)
            {
                // CMC ohne Netzteil:( das ist kein gültiges Messsystem !!)  Conf16
                //     -> 3000: Das CID mit E00 liest per Bridge den U/I mit Conf 16 aus der Kaskade vor sich.  
                //     -> 300:  Das CID mit E00 liest per Bridge die Firmware mit RK512 ConfigFormat 16 aus (da die CID unter ihm nicht im RK512 Normalbetrieb sein könnte (C01)

                // CMC ohne E00Adapter:(das ist kein gültiges Messsystem !!)  Conf16
                //     -> 3000: Das CID mit E00 nimmt die 4 Port der CMC mit 16 Bit in einem Byte im E05-Kanal durch

                // CMC mit E00Adapter:  Conf16
                yield return conf16;
                yield return conf32;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this device is a S3H device.
        /// </summary>
        /// <value><c>true</c> if this device is a S3H device; otherwise, <c>false</c>.</value>
        public bool IsS3HDevice
        {
            get { return _isS3HDevice; }
            internal set { _isS3HDevice = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this device is a small S3H device. Valid only if <see cref="IsS3HDevice"/> returns <see langword="true"/>.
        /// </summary>
        /// <value><c>true</c> if this device is a small S3H device; otherwise, <c>false</c>.</value>
        public bool IsS3HDeviceMini
        {
            get { return _isS3HDeviceMini; }
            internal set { _isS3HDeviceMini = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this device is a S3T device.
        /// </summary>
        /// <value><c>true</c> if this device is a S3T device; otherwise, <c>false</c>.</value>
        public bool IsS3TDevice
        {
            get { return _isS3TDevice; }
            internal set { _isS3TDevice = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this device is the refrigerated S3T device. Valid only if <see cref="IsS3TDevice"/> returns <see langword="true"/>.
        /// </summary>
        /// <value><c>true</c> if this device is the refrigerated S3T device; otherwise, <c>false</c>.</value>
        public bool IsS3TColdStore
        {
            get { return _isS3TColdStore; }
            internal set { _isS3TColdStore = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the addressed block has data, which is also the case for system events that will naturally occur at a time.
        /// </summary>
        /// <value><c>true</c> if configKind data is valid; otherwise, <c>false</c>.</value>
        public bool ConfigValid
        {
            get { return _configValid; }
            internal set { _configValid = value; }
        }

        /// <summary>
        /// Gets the current active configuration format.
        /// </summary>
        /// <value>The current active configuration format.</value>
        public ConfigKind ConfigFormat
        {
            get { return _configFormat; }
            internal set { _configFormat = value; }
        }

        /// <summary>
        /// Gets a value indicating whether some device was not detected with the current active configuration format.
        /// </summary>
        /// <value>
        /// <c>true</c> if bridge was detected; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>
        /// If this value is <see langword="true"/> it
        /// typically indicates that only some information is available for this device since it was not (easily) possible to perform a valid handshake.
        /// </remarks>
        public bool BridgeDetected
        {
            get { return _bridgeDetected; }
            set { _bridgeDetected = value; }
        }

        /// <summary>
        /// Gets the supported config formats, sorted by priority.
        /// </summary>
        /// <value>The supported config formats, sorted by priority.</value>
        public IEnumerable<ConfigKind> SupportedConfigFormats
        {
            get { return _supportedConfigFormats; }

            internal set
            {
                _supportedConfigFormats = new List<ConfigKind>(value);
                _supportedConfigFormats.Sort(CompareConfigKinds);
            }
        }

        /// <summary>
        /// Gets the highest <see cref="ConfigKind"/> format that this device supports.
        /// </summary>
        /// <value>The highest <see cref="ConfigKind"/> format that this device supports.</value>
        public ConfigKind HighestSupportedConfigFormat
        {
            get
            {
                // Without known formats, the current active format is the only one seen working.
                if (_supportedConfigFormats.Count == 0)
                    return _configFormat;

                // The last is the highest...
                return _supportedConfigFormats[_supportedConfigFormats.Count - 1];
            }
        }

        /// <summary>Gets a value indicating whether this device supports only the given <see cref="ConfigKind"/>.</summary>
        /// <param name="configFormat">The <see cref="ConfigKind"/>.</param>
        /// <returns><c>true</c> if this instance supports only the specified configuration format; otherwise, <c>false</c>.</returns>
        public bool SupportsOnly(ConfigKind configFormat)
        {
            return (_supportedConfigFormats.Count == 1) && _supportedConfigFormats.Contains(configFormat);
        }

        /// <summary>Gets a value indicating whether this device supports the given <see cref="ConfigKind"/>.</summary>
        /// <param name="configFormat">The <see cref="ConfigKind"/>.</param>
        /// <returns><c>true</c> if the device supports the given <see cref="ConfigKind"/>; otherwise, <c>false</c>.</returns>
        public bool SupportsConfigFormat(ConfigKind configFormat)
        {
            return _supportedConfigFormats.Contains(configFormat);
        }

        public static IList<ConfigKind> CombineSupportedConfigFormats(DeviceState deviceState1, DeviceState deviceState2)
        {
            List<ConfigKind> result = new List<ConfigKind>(Intersect(deviceState1._supportedConfigFormats,
                                                                     deviceState2._supportedConfigFormats));

            result.Sort(CompareConfigKinds);
            
            return result;
        }

        private static IEnumerable<T> Intersect<T>(ICollection<T> lhs, ICollection<T> rhs)
        {
            if (lhs == null)
                throw new System.ArgumentNullException("lhs");
            if (rhs == null)
                throw new System.ArgumentNullException("rhs");

            if (lhs.Count > rhs.Count)
            {
                ICollection<T> tmp = rhs;
                rhs = lhs;
                lhs = tmp;
            }

            Dictionary<T, bool> lookup = new Dictionary<T, bool>();
            foreach (T t in lhs)
            {
                if (!lookup.ContainsKey(t))
                    lookup.Add(t, true);
            }

            foreach (T t in rhs)
            {
                if (lookup.ContainsKey(t))
                {
                    lookup.Remove(t);
                    yield return t;
                }
            }
        }

        private static int CompareConfigKinds(ConfigKind configKind1, ConfigKind configKind2)
        {
            return ((int)configKind1).CompareTo((int)configKind2);
        }

        public override string ToString()
        {
            string typeName = "<Unknown>";
            
            if (_isS3HDevice)
            {
                typeName = "Any S300";
            }
            else if (_isS3TDevice)
            {
                typeName = "Any S3000";
            }

            return string.Format("{0}: {1} {2}", typeName, _configFormat, _configValid ? "valid" : "invalid");
        }
    }
}
