/*
 * Tests SolsaTra value types for formatting, equality and ordering, one type or type family per
 * test.
 */
using System;
using System.Linq;
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1.Module.Versions;
using SolsaTra.V1.PI;
using SolsaTra.V1.Station.Fdt;
using Xunit;

namespace SolsaTra.Tests
{
    public class ValueTests
    {
        [Fact]
        public void FirmwareVersionFormatsAndOrdersIgnoringTheComponent()
        {
            // The leading character is ignored by equality and comparison; the minor part is
            // printed with two digits, so 3 becomes 03.
            var v = new FirmwareVersion('V', 2, 3, 7);
            Assert.Equal("V 2.03.7", v.ToString());
            Assert.Equal("V 2.03", v.ToShortString());
            Assert.Equal("V 2.xx", v.ToRevisionString());
            Assert.True(v == new FirmwareVersion('B', 2, 3, 7));
            Assert.True(v < new FirmwareVersion('V', 2, 4, 0));
            Assert.True(v > new FirmwareVersion('V', 2, 3, 6));
            // Any comparison with null is false in both directions.
            Assert.False(v < null || v > null);
        }

        [Fact]
        public void RevisionsParseCompareAndFormat()
        {
            // Only the first two parts are used, so 1.2.9 equals 1.2; a single part is rejected.
            Assert.Equal(new RIRevision(1, 2), new RIRevision("1.2.9"));
            Assert.Throws<ArgumentException>(() => new RIRevision("1"));
            Assert.Equal("-", ModuleRevision.Undefined.ToString());
            // A revision with firmware prints the firmware's revision string; without firmware it
            // prints its number.
            Assert.Equal("V 3.xx", new ModuleRevision(4, new FirmwareVersion('V', 3, 1, 0)).ToString());
            Assert.Equal("Revision 4", new ModuleRevision(4).ToString());
            Assert.True(new ModuleRevision(4) == 4 && new ModuleRevision(3) < new ModuleRevision(4));
            Assert.Equal("1.2.3.4", new ToolVersion("1.2.3.4").ToString());
            Assert.Equal("4.5", new HardwareVersion(4, 5).ToString());
        }

        [Fact]
        public void SerialNumberPadsYearWeekAndNumber()
        {
            // Year and week are padded to two digits and the number to four: 9, 3 and 42 give
            // "0903 0042".
            Assert.Equal("0903 0042", new SerialNumber(9, 3, 42).ToString());
            Assert.Equal(new SerialNumber(9, 3, 42), new SerialNumber(9, 3, 42));
            Assert.NotEqual(SerialNumber.Empty, new SerialNumber(9, 3, 42));
        }

        [Fact]
        public void DtmAddressComparesChannelAndAddress()
        {
            Assert.Equal(DtmAddress.Empty, default(DtmAddress));
            Assert.Equal("CPU.0", new DtmAddress("CPU", 0).ToString());
            // The channel name is compared case-sensitively.
            Assert.NotEqual(new DtmAddress("cpu", 0), new DtmAddress("CPU", 0));
            Assert.NotEqual(DtmAddress.Parent, DtmAddress.Self);
        }

        [Fact]
        public void BitLocationSplitsAFlatOffset()
        {
            // Flat bit offset 21 = 2 × 8 + 5, so byte 2 and bit 5.
            var bit = new BitLocation(SourceType.LocalApplicationDataAreaSection1, 21, true);
            Assert.Equal(2, bit.Byte.Offset);
            Assert.Equal(5, bit.OffsetWithinByte);
            Assert.Equal(21, bit.Offset);
            Assert.Equal(bit, bit.Byte.Bits.ElementAt(5));
            Assert.Equal(8, bit.Byte.Bits.Count());
            Assert.NotEqual(bit, new BitLocation(SourceType.LocalApplicationDataAreaSection1, 21, false));
            // A byte has bits 0 to 7 only, so index 8 is rejected.
            Assert.Throws<ArgumentException>(() => bit.Byte.GetBit(8));
        }
    }
}
