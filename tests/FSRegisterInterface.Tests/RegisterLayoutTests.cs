/*
 * Checks how the register interface maps field values to the bytes of its blocks and back. Each
 * test reads a block's CurrentBinaryData, sets fields and reads the bytes again, or loads bytes as
 * DeviceBinaryData and copies them with DeviceToCurrent. The asserted offsets show 16-bit words
 * stored high byte first: word n has its high byte at 2n and its low byte at 2n+1. The last test
 * covers how RK512XmlCoder turns hex block text into bytes.
 */
using System;
using Norvatec.RK512Utilities;
using Norvatec.SyteVo.FSModule.Gccl.RI;
using Xunit;

namespace FSRegisterInterface.Tests
{
    public class RegisterLayoutTests
    {
        /// <summary>
        /// xUnit builds a new test class for every test, so each test starts from a fresh interface
        /// with default values.
        /// </summary>
        private readonly ExtendedFX0GCC1RegisterInterface_V0_01 _ri = new ExtendedFX0GCC1RegisterInterface_V0_01();

        [Fact]
        public void IntFieldsEncodeAtWordAndBitWithRegisterIndexAndDefaults()
        {
            var check = _ri.ConfigPart1.ConfigCheck;
            var data = _ri.ConfigPart1.CurrentBinaryData;
            // 224 bytes are 112 words.
            Assert.Equal(224, data.Length);
            Assert.Equal(0x37, data[1]);             // word 0 low byte: DeviceName 7 (bits 0-3) | SafetyCategory 3 (bits 4-7)
            Assert.Equal(86, data[8]);               // RequiredVer_Component 'V': word 4, bits 8-15 = high byte first

            check.CheckTypeKey_ModuleType.Value = 20;
            // Word 61 plus index 3 gives word 64, whose low byte is data[2 * 64 + 1] = data[129],
            // as asserted below.
            _ri.ConfigPart1.RtgNetOut[3].Network_Dest.Value = 7;   // word 61 + 3
            data = _ri.ConfigPart1.CurrentBinaryData;
            // ModuleType lands in data[0], the high byte of word 0, next to the defaults in its
            // low byte.
            Assert.Equal(20, data[0]);
            Assert.Equal(7, data[129]);
            // AddrWord gives the absolute word 64, not the index within RtgNetOut.
            Assert.Equal(64, _ri.ConfigPart1.RtgNetOut[3].Network_Dest.AddrWord);

            Assert.Throws<ArgumentOutOfRangeException>(() => check.RequiredVer_Component.Value = 64);   // min 65
            Assert.Throws<ArgumentOutOfRangeException>(() => check.RequiredVer_Component.Value = 91);   // max 90
            // SetToDefault brings both the plain field and the array element back to 0.
            _ri.ConfigPart1.SetToDefault();
            Assert.Equal(0, check.CheckTypeKey_ModuleType.Value);
            Assert.Equal(0, _ri.ConfigPart1.RtgNetOut[3].Network_Dest.Value);
        }

        [Fact]
        public void ThirtyTwoBitAndStringFieldsSpanWords()
        {
            var identity = _ri.Identity;
            var data = identity.CurrentBinaryData;
            // The 32-bit default takes bytes 8 to 11, that is words 4 and 5.
            Assert.Equal(new byte[] { 0xCD, 0x15, 0x07, 0x5B }, new[] { data[8], data[9], data[10], data[11] });

            identity.ProductNameDefinition.ProdName.Value = "GCC1";
            // 0xFFFFFFFE is stored as FF FE FF FF. The low half 0xFFFE goes into word 4 (bytes 8
            // and 9) and the high half 0xFFFF into word 5, each word high byte first.
            identity.IdentityObjectRegister.CipSerialNumber.Value = 0xFFFFFFFE;
            data = identity.CurrentBinaryData;
            // The name starts at byte 14, so its second character is byte 15, which the round trip
            // below changes.
            Assert.Equal((byte)'G', data[14]);
            Assert.Equal(new byte[] { 0xFF, 0xFE, 0xFF, 0xFF }, new[] { data[8], data[9], data[10], data[11] });

            // Only byte 15 changes. Passing the array back through DeviceBinaryData and
            // DeviceToCurrent turns "GCC1" into "GXC1" and keeps the serial number.
            data[15] = (byte)'X';
            identity.DeviceBinaryData = data;
            identity.DeviceToCurrent();
            Assert.Equal("GXC1", identity.ProductNameDefinition.ProdName.Value);
            Assert.Equal(0xFFFFFFFE, identity.IdentityObjectRegister.CipSerialNumber.Value);
        }

        [Fact]
        public void EnumValueIsRawValueApartFromOrdinal()
        {
            var speed = _ri.CCLinkStatus.CCLinkDeviceStatus.StatusTransmissionSpeed;
            // Three words: word 0 = 2 occupied stations, word 1 = 17 device address, word 2 =
            // 0xFFFF transmission speed.
            _ri.CCLinkStatus.DeviceBinaryData = new byte[] { 0, 2, 0, 17, 0xFF, 0xFF };
            _ri.CCLinkStatus.DeviceToCurrent();
            Assert.Equal(65535, speed.Value);
            // Value keeps the raw 65535, while Ordinal gives the choice's position 5 and
            // ChoiceName its name.
            Assert.Equal(5, speed.Ordinal);
            Assert.Equal("WaitingForMaster", speed.ChoiceName);
            Assert.Equal(17, _ri.StatusDeviceAddress);
            Assert.Equal(2, _ri.StatusNumberOfOccupiedStations);
            // A 2-bit field holds at most 3, so 4 throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => _ri.LEDMonitor.LEDMonitorRegister.State_Led_Ms_red.Value = 4); // 2 bits
        }

        [Fact]
        public void BlockDataIsUppercaseHexTwoDigitsPerByte()
        {
            // Two hex digits make one byte. Empty text gives an empty array, and an odd digit
            // count throws FormatException.
            Assert.Equal(new byte[] { 0x0A, 0x1B, 0xFF }, RK512XmlCoder.BlockData2Array("0A1BFF"));
            Assert.Empty(RK512XmlCoder.BlockData2Array(""));
            Assert.Throws<FormatException>(() => RK512XmlCoder.BlockData2Array("0A1"));
        }
    }
}
