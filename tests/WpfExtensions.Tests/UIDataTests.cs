/*
 * Tests how UIData stores and reads values through its set and get callbacks, how values of
 * different number types compare, and the range and clean-up rules of the numeric, string and
 * structured variants.
 */
using System.Collections.Generic;
using lib.WpfExtensions.Core.Data;
using Xunit;

namespace WpfExtensions.Tests
{
    public class UIDataTests
    {
        [Fact]
        public void CallbacksDecideWhatIsStoredAndRead()
        {
            var data = new UIData<int>();
            var changes = new List<string>();
            data.PropertyChanged += (s, e) => changes.Add(e.PropertyName);

            // The set callback stores a value only by calling CommitValue, here only for
            // non-negative values: 5 is stored and raises "Value", while -1 is dropped and raises
            // nothing.
            data.SetValueCallback = set => { if ((int)set.NewValue >= 0) set.CommitValue(); };
            data.Value = 5;
            data.Value = -1;
            Assert.Equal(5, data.Value);
            Assert.Equal(new[] { "Value" }, changes);

            // The short 5 equals the stored int 5, so no second notification is raised.
            data.Value = (short)5; // equal after conversion: no change
            Assert.Single(changes);

            // The get callback replaces what is read without changing what is stored: the stored 5
            // reads as 50.
            data.GetValueCallback = get => get.OverrideReturnValue((int)get.OriginalValue * 10);
            Assert.Equal(50, data.Value);
        }

        [Fact]
        public void ValuesCompareAcrossNumberTypes()
        {
            Assert.True(UIData.AreValuesEqual(2012, (short)2012));
            Assert.False(UIData.AreValuesEqual(null, 0));
            Assert.False(UIData.AreValuesEqual(new object(), 1));
            Assert.False(UIData.AreValuesEqual(5, "abc"));
        }

        [Fact]
        public void NumericAndStringRules()
        {
            // The asserts show 1 and 10 as the inclusive bounds, and 0 and 11 as outside them.
            var n = NumericUIData.Int(0, 1, 10);
            Assert.True(n.IsBetweenMinMax(1) && n.IsBetweenMinMax(10));
            Assert.False(n.IsBetweenMinMax(0) || n.IsBetweenMinMax(11));

            var s = new StringUIData { MaxLength = 4, AllowOnlyAscii = true };
            // Each non-ASCII character becomes '?' and the text is then cut to four characters:
            // "a", "é", "€", "b", "c", "d" gives "a??b".
            Assert.Equal("a??b", s.CleanUpValue("a\u00e9\u20acbcd"));
            Assert.Null(s.CleanUpValue(null));
        }

        [Fact]
        public void StructuredMemberIsFoundByBoxedId()
        {
            var data = new StructuredUIData();
            var member = new StructuredUIDataMember(7, new UIData());
            data.Value.Add(member);
            // The member is found by its id 7; an id that no member has gives null.
            Assert.Same(member, data.MemberByID(7));
            Assert.Null(data.MemberByID(8));
        }
    }
}
