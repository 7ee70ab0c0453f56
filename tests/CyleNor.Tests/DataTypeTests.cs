/*
 * Checks the value rules of CWGenericDataType: range and enum limits in ValidateValue, a range
 * limit the value's type cannot hold, scaling, string padding, and byte order in
 * CWBinaryAccessMgr.
 */
using System;
using CWBaseDefinitions;
using Xunit;

namespace CyleNor.Tests
{
    public class DataTypeTests
    {
        [Fact]
        public void ValidateValueKeepsToRangesEnumsAndHandling()
        {
            // The range 0..10 is inclusive, so 10 passes and 11 fails. After SetValidEnums(1, 3)
            // only listed values pass, and 2 fails although it lies inside the range.
            var speed = new CWGenericDataType("Speed", 5, "rpm", 0, 10, PERSISTENT.VALUE);
            Assert.True(speed.ValidateValue(10));
            Assert.False(speed.ValidateValue(11));
            speed.SetValidEnums(1, 3);
            Assert.True(speed.ValidateValue(3));
            Assert.False(speed.ValidateValue(2));

            // For a string the upper limit 4 acts as a maximum length, so "abcd" passes and
            // "abcde" fails.
            var name = new CWGenericDataType("Name", "ab", "", null, 4, PERSISTENT.VALUE);
            Assert.True(name.ValidateValue("abcd"));
            Assert.False(name.ValidateValue("abcde"));

            // A read-only value is refused by ValidateValue even when the new value equals the
            // current one.
            var readOnly = new CWGenericDataType("Ro", 1, "", HANDLING.READONLY, true, PERSISTENT.VALUE);
            Assert.False(readOnly.ValidateValue(1));
        }

        [Fact]
        public void ARangeLimitThatDoesNotFitTheTypeDropsTheWholeRange()
        {
            // -1 cannot be held by a ushort, so no range is kept at all, and 60000, far above 10,
            // is accepted.
            var level = new CWGenericDataType("Level", (ushort)1, "", -1, 10, PERSISTENT.VALUE);
            Assert.Null(level.Ranges);
            Assert.True(level.ValidateValue(60000));
        }

        [Fact]
        public void ScaledValueIsTheFloatProductOnlyWithAScalingFactor()
        {
            var temp = new CWGenericDataType("Temp", (short)123, "C");
            Assert.Equal((short)123, temp.ScaledValue);
            temp.ScalingFactor = 0.5f;
            // 123 × 0.5 gives 61.5 as a float, while Value keeps the unscaled short 123.
            Assert.Equal(61.5f, temp.ScaledValue);
            Assert.Equal((short)123, temp.Value);
        }

        [Fact]
        public void PaddingPadsAndCutsStringsAndIsRefusedForNumbers()
        {
            var tag = new CWGenericDataType("Tag", "ab", "");
            tag.SetPaddingInformation(4, '_');
            Assert.Equal("ab__", tag.String);
            tag.Value = "abcdef";
            Assert.Equal("abcd", tag.String);
            // Padding to width 4 with '_' turns "ab" into "ab__" and cuts "abcdef" to "abcd". On a
            // number it throws.
            Assert.Throws<Exception>(() => new CWGenericDataType("N", 1, "").SetPaddingInformation(4, ' '));
        }

        [Fact]
        public void BinaryAccessSwapsNumbersButNotStringsForTheOtherByteOrder()
        {
            // The manager is set to the opposite of the host byte order, so 16-bit words are
            // swapped. On a little-endian host, 0x1234 is read as 12 34, and writing 56 78 gives
            // 0x5678.
            var mgr = new CWBinaryAccessMgr { IsLittleEndian = !BitConverter.IsLittleEndian };
            var word = new CWGenericDataType("W", (ushort)0x1234, "");
            byte[] device = mgr.ReadBinaryData(word);
            Assert.Equal(BitConverter.IsLittleEndian ? new byte[] { 0x12, 0x34 } : new byte[] { 0x34, 0x12 }, device);
            mgr.WriteBinaryData(word, new byte[] { 0x56, 0x78 });
            Assert.Equal(BitConverter.IsLittleEndian ? (ushort)0x5678 : (ushort)0x7856, word.UShort);

            var text = new CWGenericDataType("T", "AB", "");
            // Strings are expected as their character bytes in order, never swapped.
            Assert.Equal(new byte[] { 0x41, 0x42 }, mgr.ReadBinaryData(text));
        }
    }
}
