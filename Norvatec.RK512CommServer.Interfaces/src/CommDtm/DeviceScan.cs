using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvatec.CommDtm.RK512CommServer.Interfaces.Descriptions;

namespace Norvatec.CommDtm.RK512CommServer.Interfaces.DeviceScan
{
    /// <summary>A plug-in assembly's entry: the device handlers it brings.</summary>
    public interface IDeviceHandlerFactory
    {
        IEnumerable<IDeviceHandler> CreateHandlers();
    }

    public interface IDeviceHandler
    {
        DeviceTypeInfo DeviceTypeInfo { get; }

        string DeviceName { get; }

        /// <summary>The devices that may sit below <paramref name="parentDevice"/> (scanned with it as their parent).</summary>
        IEnumerable<DeviceInfo> GetAllowedChildren(DeviceInfo parentDevice);

        IDeviceScanHandler CreateScanHandler(IScanDeviceArgs args);

        bool SupportsBusAddress(byte busAddress);

        TokenHandlingDefinition TokenHandling { get; }

        /// <summary>Handlers are tried in ascending order.</summary>
        int Order { get; }
    }

    public interface IDeviceScanHandler
    {
        /// <summary>The device found at the scanned address, or null if it is not this handler's device.</summary>
        ScanResult Scan();
    }

    /// <summary>What the server gives a scan handler: the address, the parent and access to the bus and the user.</summary>
    public interface IScanDeviceArgs
    {
        int BusAddress { get; }

        DeviceInfo? ParentDevice { get; }

        byte[] ReadBlock(BlockDescription block, int busAddress);

        DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);
    }

    public delegate DialogResult ShowMessageDelegate(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);

    public abstract class BaseDeviceScanHandler : IDeviceScanHandler
    {
        private readonly IScanDeviceArgs _args;

        protected BaseDeviceScanHandler(IScanDeviceArgs args)
        {
            _args = args;
        }

        public int ScannedBusAddress => _args.BusAddress;

        public DeviceInfo? ParentDevice => _args.ParentDevice;

        public abstract ScanResult Scan();

        /// <summary>Reads a block; throws <see cref="RK512Exception"/> if the device cannot deliver it.</summary>
        protected byte[] OnReadBlock(BlockDescription block, int busAddress) => _args.ReadBlock(block, busAddress);

        protected void ReadBlockIntoResult(ScanResult result, BlockDescription block, int busAddress)
        {
            result.Blocks[block.BlockId] = OnReadBlock(block, busAddress);
        }

        protected DialogResult OnShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
            => _args.ShowMessage(text, caption, buttons, icon);
    }

    public class ScanResult
    {
        public string ClassId { get; set; }

        public DeviceInfo DeviceInfo { get; set; }

        /// <summary>The blocks read from the device, by block id.</summary>
        public SortedDictionary<int, byte[]> Blocks { get; } = new SortedDictionary<int, byte[]>();

        public override string ToString() => $"{DeviceInfo} ClassId {ClassId}, blocks {string.Join(",", Blocks.Keys)}";
    }

    public struct DeviceInfo
    {
        public DeviceInfo(byte busAddress, string deviceType, int subDeviceType, string topologyNodeType)
        {
            BusAddress = busAddress;
            DeviceType = deviceType;
            SubDeviceType = subDeviceType;
            TopologyNodeType = topologyNodeType;
        }

        public byte BusAddress { get; }

        public string DeviceType { get; }

        public int SubDeviceType { get; }

        public string TopologyNodeType { get; }

        public override string ToString() => $"{DeviceType} ({SubDeviceType}) at bus address {BusAddress}";
    }

    public class DeviceTypeInfo
    {
        public DeviceTypeInfo(string deviceType, int subDeviceType, string topologyNodeType)
        {
            DeviceType = deviceType;
            SubDeviceType = subDeviceType;
            TopologyNodeType = topologyNodeType;
        }

        public string DeviceType { get; }

        public int SubDeviceType { get; }

        public string TopologyNodeType { get; }

        public override string ToString() => DeviceType;
    }

    /// <summary>How a device marks its block data valid: a token block and the token values.</summary>
    public class TokenHandlingDefinition
    {
        public TokenHandlingDefinition(BlockDescription tokenBlock, byte[] basicToken, byte[] idToken, int tokenOffset)
        {
            TokenBlock = tokenBlock;
            BasicToken = basicToken;
            IdToken = idToken;
            TokenOffset = tokenOffset;
        }

        public BlockDescription TokenBlock { get; }

        public byte[] BasicToken { get; }

        public byte[] IdToken { get; }

        public int TokenOffset { get; }
    }

    /// <summary>A scan rule refused the device system; the message is for the user.</summary>
    public class RK512ScanException : RK512Exception
    {
        public RK512ScanException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// An RI block: 16-bit words as RK512 sends them (high byte first). The word buffer grows when a parameter
    /// beyond its end is written.
    /// </summary>
    public abstract class RIBlock
    {
        private readonly List<byte> _data;

        protected RIBlock(IEnumerable<byte> data)
        {
            _data = new List<byte>(data);
        }

        /// <summary>A block of <paramref name="words"/> zero words.</summary>
        protected RIBlock(int words)
        {
            _data = new List<byte>(new byte[words * 2]);
        }

        public byte[] Data => _data.ToArray();

        internal int GetWord(int index) => index * 2 + 1 < _data.Count ? (_data[index * 2] << 8) | _data[index * 2 + 1] : 0;

        internal void SetWord(int index, int value)
        {
            while (_data.Count < index * 2 + 2)
                _data.Add(0);
            _data[index * 2] = (byte)(value >> 8);
            _data[index * 2 + 1] = (byte)value;
        }
    }

    /// <summary>A bit field inside one 16-bit word of an <see cref="RIBlock"/>; bit 0 is the least significant bit.</summary>
    public class RIParameter
    {
        private readonly RIBlock _block;
        private readonly int _wordIndex;
        private readonly int _bitOffset;
        private readonly int _mask;

        public RIParameter(string name, RIBlock block, int wordIndex, int bitOffset, int bitLength)
        {
            Name = name;
            _block = block;
            _wordIndex = wordIndex;
            _bitOffset = bitOffset;
            _mask = ((1 << bitLength) - 1) << bitOffset;
        }

        public string Name { get; }

        public ulong Value
        {
            get => (ulong)((_block.GetWord(_wordIndex) & _mask) >> _bitOffset);
            set => _block.SetWord(_wordIndex, (_block.GetWord(_wordIndex) & ~_mask) | (((int)value << _bitOffset) & _mask));
        }

        public override string ToString() => $"{Name}={Value}";
    }
}
