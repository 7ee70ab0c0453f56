/*
 * Tests the GCCL module register interface made by GCC1ModuleRIFactory, both through its interface
 * and through the concrete register class behind it (Blocks). Configuration tests prepare blocks
 * and check bytes of their current binary data. Routing tests check the routing and configuration
 * registers. Device-reading tests plug in a FakeProxy that answers reads at once from its block
 * table. xUnit creates a new instance per test, so each test starts from a fresh register
 * interface.
 */
using System.Linq;
using Norvatec.SyteVo.FSModule.Gateway.Common.RI;
using Norvatec.SyteVo.FSModule.Gccl.RI;
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;
using SolsaTra.V1.Module.Atab;
using SolsaTra.V1.Module.Faceplate;
using SolsaTra.V1.Module.Versions;
using SolsaTra.V1.PI;
using SolsaTra.V1_6_1.Module.Online;
using Xunit;
using TypeCode = SolsaTra.V1.Module.ModuleType.TypeCode;

namespace FSRegisterInterface.Tests
{
    public class GcclRITests
    {
        private readonly IGcclModuleRIRevision1 _ri = GCC1ModuleRIFactory.CreateRIRevision1();
        /// <summary>
        /// Casts to the concrete register class for block-level members the interface lacks. The
        /// cast throws if the factory returns another type.
        /// </summary>
        private ExtendedFX0GCC1RegisterInterface_V0_01 Blocks => (ExtendedFX0GCC1RegisterInterface_V0_01)_ri;

        [Theory]
        [InlineData(1, 0x0D2E)]
        [InlineData(2, 0x3D4D)]
        [InlineData(3, 0x2D6C)]
        [InlineData(4, 0x5D8B)]
        public void CCLinkConfigurationBlockCarriesItsCrc(int stations, int crc)
        {
            // The last part-1 block, number 102, is expected as 0, then the station count, then
            // the CRC high and low bytes. The CRC for each count comes from the inline data.
            _ri.ConfigNumberOfOccupiedStations = stations;
            _ri.PrepareDeviceConfigurationCCLink();

            var block = _ri.GWPart1ConfigurationBlocks.Last();
            Assert.Equal(102, block.BlockNr);
            Assert.Equal(new byte[] { 0, (byte)stations, (byte)(crc >> 8), (byte)(crc & 0xFF) }, block.CurrentBinaryData);
        }

        [Fact]
        public void ConfigurationPart1CarriesTypeKeyAndCrc()
        {
            var typeCode = new TypeCode { ModuleType = ModuleTypeValue.Gccl, ModuleId = 0x0C };
            // Byte 0 is expected as 20, byte 6 as module id 0x0C and byte 9 as the second argument
            // 1. Bytes 222 and 223 hold the CRC, high byte first.
            _ri.PrepareDeviceConfiguration(typeCode, 1);

            var data = _ri.GWPart1ConfigurationBlocks.First().CurrentBinaryData;
            Assert.Equal(20, data[0]);
            Assert.Equal(0x0C, data[6]);
            Assert.Equal(1, data[9]);
            Assert.Equal(0x6D16, data[222] << 8 | data[223]);   // CRC-16/CCITT-FALSE over bytes 0..221
        }

        [Fact]
        public void RoutingRegistersHoldCpuToNetworkAndNetworkToCpuRoutings()
        {
            var piByte = new ByteLocation(SourceType.Sdl1InputStatusMessage, 5, true);
            // Routes the PI byte to network byte 2, then sets up a device routing and a
            // network-to-CPU routing with their own arguments.
            _ri.RouteByte(piByte, 2, SourceType.InputObjectOfGateway1OnSbusPlus);
            _ri.SetupDeviceRouting(0, 2);
            _ri.SetupNetworkToCpuRouting(1, 4);

            var rtg = Blocks.CloneOfRoutingBlock.CurrentBinaryData;
            // Only bytes 12 to 17 of the routing block are checked.
            Assert.Equal(new byte[] { 0x00, 0xA8, 0x00, 0x12, 0x00, 0x02 }, rtg.Skip(12).Take(6).ToArray());
            Assert.Equal(piByte, _ri.GetRoutedPIByte(2));
            // Register word n is read at byte n*2+1, its second byte: word 61 at byte 123, word 12
            // at byte 25.
            Assert.Equal(3, Blocks.ConfigPart1.CurrentBinaryData[61 * 2 + 1]);
            Assert.Equal(5, Blocks.ConfigPart1.CurrentBinaryData[12 * 2 + 1]);
            // Exactly one device routing is expected, pointing at network byte 2 of the gateway 1
            // input object.
            var routing = Assert.Single(_ri.DeviceRoutings);
            Assert.Equal(new ByteLocation(SourceType.InputObjectOfGateway1OnSbusPlus, 2, true), routing.NetworkByte);

            // Removing device routings from index 0 and unrouting byte 2 must leave no routing and
            // no PI byte at 2.
            _ri.RemoveRemainingDeviceRoutings(0);
            _ri.UnrouteByte(2);
            Assert.Empty(_ri.DeviceRoutings);
            Assert.Null(_ri.GetRoutedPIByte(2));
        }

        [Fact]
        public void UpdateIntervalGivesPackages()
        {
            var packages = Blocks.ConfigPart1.SbusPlusCfg;
            // Worked numbers: a Tx interval of 15 gives Packages_FromMu 2, and an Rx interval of
            // 50 gives Packages_ToMu 5. A Tx interval of 0 gives 0 packages.
            _ri.SetTxUpdateInterval(15);
            _ri.SetRxUpdateInterval(50);
            Assert.Equal(2, packages.Packages_FromMu.Value);
            Assert.Equal(5, packages.Packages_ToMu.Value);
            _ri.SetTxUpdateInterval(0);
            Assert.Equal(0, packages.Packages_FromMu.Value);
        }

        private sealed class Tick : IOnlineMonitorTick
        {
            /// <summary>
            /// Phase drives both the 1 Hz and the 2 Hz flag, so one tick stands for the on or off
            /// moment of any flashing LED.
            /// </summary>
            public bool Phase;
            public decimal TickCount => 0;
            public bool Is1HzOn => Phase;
            public bool Is2HzOn => Phase;
        }

        [Fact]
        public void LedsAreDecodedFromTheLedMonitorBlock()
        {
            var proxy = new FakeProxy();
            // Pwr green on (3), Ms red off / green on (3 << 6), Net green off / red flashing sync (2 << 10)
            proxy.Blocks[23] = new byte[] { 0x08, 0x03 | 0xC0 };
            // The proxy holds only block 23 and answers at once, so ReadLeds has the LED bytes
            // before the assertions run.
            Blocks.CommunicationProxy = proxy;
            Blocks.ReadLeds();

            var on = new Tick { Phase = true };
            var off = new Tick { Phase = false };
            Assert.Equal(LedStyle.On, Blocks.GetPowerLedStyle(on));
            Assert.Equal(LedStyle.On, Blocks.GetMSLedStyle(on));
            // A flashing LED is expected as Error on the on phase and as Off on the off phase.
            Assert.Equal(LedStyle.Error, Blocks.GetNetLedStyle(on));
            Assert.Equal(LedStyle.Off, Blocks.GetNetLedStyle(off));

            // After ClearLeds, MS reads Off even on an on phase.
            Blocks.ClearLeds();
            Assert.Equal(LedStyle.Off, Blocks.GetMSLedStyle(on));
        }

        [Fact]
        public void StatusBitsResolveUnderBothNames()
        {
            var types = new[]
            {
                StatusBitType.StatusModule, StatusBitType.StatusCfgValid, StatusBitType.StatusInternalError,
                StatusBitType.StatusExternalError, StatusBitType.StatusErrorHistoryEntryExists,
                StatusBitType.ConnectedModuleInputStatus, StatusBitType.ConnectedModuleOutputStatus
            };
            // Each bit's offset is word*16+bit, so the seven types map in order to offsets 0, 4,
            // 1, 2, 3, 5 and 6.
            var offsets = types.Select(t => _ri.GetStatusBitParam(t)).Select(p => p.AddrWord * 16 + p.AddrBit);
            Assert.Equal(new[] { 0, 4, 1, 2, 3, 5, 6 }, offsets);

            // The bits are read after DeviceToCurrent. With only 0x10 set in byte 1,
            // ModuleConfigValidity is expected as 1 and ModuleOperatingStatus as 0.
            Blocks.Status.DeviceBinaryData = new byte[] { 0, 0x10, 0, 0 };
            Blocks.Status.DeviceToCurrent();
            Assert.Equal(1, _ri.GetStatusBitParam(StatusBitType.ModuleConfigValidity).Value);
            Assert.Equal(0, _ri.GetStatusBitParam(StatusBitType.ModuleOperatingStatus).Value);
        }

        [Fact]
        public void VersionsAndSerialNumberAreReadFromTheDevice()
        {
            var proxy = new FakeProxy();
            proxy.Blocks[10] = new byte[] { 42, 19, 0x05, 0x39 };      // week 42 | year 19, number 1337
            proxy.Blocks[11] = new byte[] { (byte)'V', 2, 3, 7 };       // 'V' | version 2, revision 3 | build 7
            Blocks.CommunicationProxy = proxy;

            // Serial number and firmware reads succeed from blocks 10 and 11. Because the hardware
            // read fails, the hardware version must keep its default.
            Assert.True(_ri.ReadSerialNumber());
            Assert.True(_ri.ReadFirmwareVersion());
            Assert.False(_ri.ReadHardwareVersion());                   // block 12 missing
            Assert.Equal(new SerialNumber(19, 42, 1337), _ri.SerialNumberValue);
            var fw = _ri.GetFirmwareVersion();
            // Version 2, revision 3, build 7 are formatted as "V 2.03.7", with the revision padded
            // to two digits.
            Assert.Equal("V 2.03.7", FirmwareVersion.ToString((byte)fw.Component, (byte)fw.Version, (byte)fw.Revision, (byte)fw.Build));
            Assert.Equal(_ri.DefaultHardwareVersion, _ri.HardwareVersion);
            Assert.Equal("V 1.00.0", _ri.DefaultFirmwareVersion);
        }
    }
}
