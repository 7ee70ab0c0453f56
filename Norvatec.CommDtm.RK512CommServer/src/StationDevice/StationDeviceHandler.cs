using System.Collections.Generic;
using System.Linq;
using Norvatec.CommDtm.RK512CommServer.Interfaces;
using Norvatec.CommDtm.RK512CommServer.Interfaces.Descriptions;
using Norvatec.CommDtm.RK512CommServer.Interfaces.DeviceScan;

namespace Norvatec.CommDtm.RK512CommServer.StationDevice
{
    /// <summary>Device handler plug-in for the safety station (its CPU answers at the station's bus address).</summary>
    public sealed class StationDeviceHandlerFactory : IDeviceHandlerFactory
    {
        public IEnumerable<IDeviceHandler> CreateHandlers()
        {
            yield return new StationDeviceHandler();
        }
    }

    /// <summary>The safety station's head: device type CPU0, the head DTM's device name. It has no children on the bus.</summary>
    internal sealed class StationDeviceHandler : IDeviceHandler
    {
        public const string HeadDeviceType = "CPU0";

        public DeviceTypeInfo DeviceTypeInfo => new DeviceTypeInfo(HeadDeviceType, 0, HeadDeviceType);

        public string DeviceName => HeadDeviceType;

        public IEnumerable<DeviceInfo> GetAllowedChildren(DeviceInfo parentDevice) => Enumerable.Empty<DeviceInfo>();

        public IDeviceScanHandler CreateScanHandler(IScanDeviceArgs args) => new StationDeviceScanHandler(args);

        public bool SupportsBusAddress(byte busAddress) => busAddress <= RK512CommServer.MaxBusAddress;

        public TokenHandlingDefinition TokenHandling => null;

        /// <summary>After the scanner handlers, which own their bus addresses.</summary>
        public int Order => 1;
    }

    /// <summary>
    /// Recognises the station by the type key of its CPU (block 6: designation 7, module type CPU 0…3) and reports it
    /// with the blocks the head DTM creates its station from: 6 type key, 10 serial number, 12 hardware release,
    /// 22 software release, 32 CRCs, 33 system module list.
    /// </summary>
    internal sealed class StationDeviceScanHandler : BaseDeviceScanHandler
    {
        private const string HeadDtmClassId = "77B25B10-A56B-4AAA-A6FC-6C6D078022AF";

        private static readonly BlockDescription[] Blocks =
        {
            Block(6, 4), Block(10, 2), Block(12, 2), Block(22, 2), Block(32, 16), Block(33, 60)
        };

        public StationDeviceScanHandler(IScanDeviceArgs args) : base(args)
        {
        }

        public override ScanResult Scan()
        {
            TypeKeyBlock typeKey;
            try
            {
                typeKey = new TypeKeyBlock(OnReadBlock(Blocks[0], ScannedBusAddress));
            }
            catch (RK512Exception)
            {
                return null;
            }
            if (typeKey.Designation.Value != 7 || typeKey.ModuleType.Value > 3)
                return null;

            var result = new ScanResult
            {
                ClassId = HeadDtmClassId,
                DeviceInfo = new DeviceInfo((byte)ScannedBusAddress, StationDeviceHandler.HeadDeviceType, 0, StationDeviceHandler.HeadDeviceType)
            };
            foreach (var block in Blocks)
                ReadBlockIntoResult(result, block, ScannedBusAddress);
            return result;
        }

        private static BlockDescription Block(int blockId, int words)
            => new BlockDescription(blockId, words, DataAccessChannel.Any, DataAccessChannel.Control, 0);

        private sealed class TypeKeyBlock : RIBlock
        {
            public TypeKeyBlock(byte[] data) : base(data)
            {
                Designation = new RIParameter("TypeKey_DeviceName", this, 0, 0, 4);
                ModuleType = new RIParameter("TypeKey_ModuleType", this, 0, 8, 8);
            }

            public RIParameter Designation { get; }

            public RIParameter ModuleType { get; }
        }
    }
}
