using System;
using System.Collections.Generic;
using System.Linq;
using Norvatec.CommDtm.RK512CommServer.FlexiLink;
using SolsaTra.V1.Station.FlexiLink;

namespace Norvatec.CommDtm.RK512CommServer
{
    /// <summary>
    /// The FlexiLink network as the host station reports it. <see cref="Scan"/> reads the network block
    /// <see cref="NetworkBlockId"/> of the station at <see cref="HostAddress"/>: word 0 = configured stations, word 1 =
    /// connected stations (bit 0 = A … bit 3 = D), word 2 = EFI connection type (FlexiLinkMode). Without that block
    /// (no FlexiLink host at the line) the network is not available and the scan goes to the RK512 bus.
    /// </summary>
    internal sealed class FlexiLinkNetwork : IFlexiLinkNetwork
    {
        public const int NetworkBlockId = 90;

        private readonly RK512CommServer _server;
        private volatile Network _network = new Network();

        public FlexiLinkNetwork(RK512CommServer server)
        {
            _server = server;
        }

        /// <summary>Not raised in this build: the server downloads no network settings.</summary>
        public event EventHandler NetworkSettingsDownloaded;

        public int HostAddress => 0;

        public bool IsAvailable => _network.Devices.Count > 0;

        public IEnumerable<IFlexiLinkDeviceInfo> Devices => _network.Devices;

        public IEnumerable<IFlexiLinkDeviceInfo> ConnectedFlexiLinkDevices => _network.Connected;

        public FlexiLinkMode NetworkEfiConnectionType => _network.Mode;

        public bool CheckEnabled(FlexiLinkOnlineOperation operation) => IsAvailable;

        public bool CheckCanPerform(FlexiLinkOnlineOperation operation)
            => _server.IsOpen && (operation == FlexiLinkOnlineOperation.Scan ? Devices : ConnectedFlexiLinkDevices).Any();

        /// <summary>Reads the network from the host station on the server's thread.</summary>
        public void Scan()
        {
            _server.Post(() =>
            {
                try
                {
                    var data = _server.Transport.ReadBlock(HostAddress, 0, NetworkBlockId, 0, 3);
                    _network = new Network(data[0] << 8 | data[1], data[2] << 8 | data[3], (FlexiLinkMode)(data[4] << 8 | data[5]));
                }
                catch (Interfaces.RK512Exception)
                {
                    Reset();
                }
            });
        }

        public void Reset() => _network = new Network();

        private sealed class Network
        {
            public Network(int configured = 0, int connected = 0, FlexiLinkMode mode = default(FlexiLinkMode))
            {
                Devices = Stations(configured);
                Connected = Stations(connected & configured);
                Mode = mode;
            }

            public List<IFlexiLinkDeviceInfo> Devices { get; }

            public List<IFlexiLinkDeviceInfo> Connected { get; }

            public FlexiLinkMode Mode { get; }

            private static List<IFlexiLinkDeviceInfo> Stations(int mask)
                => Enumerable.Range(0, 4).Where(i => (mask & (1 << i)) != 0).Select(i => (IFlexiLinkDeviceInfo)new DeviceInfo((FlexiLinkLetter)(i + 1))).ToList();
        }

        private sealed class DeviceInfo : IFlexiLinkDeviceInfo
        {
            public DeviceInfo(FlexiLinkLetter letter)
            {
                AssignedLetter = letter;
            }

            public FlexiLinkLetter AssignedLetter { get; }
        }
    }
}
