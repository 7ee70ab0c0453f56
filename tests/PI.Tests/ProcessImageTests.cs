/*
 * Check the process image: grouped change notification in transactions, byte lookup across
 * registered groups, and the FlexiLink image's bit halves and change events. Each test gets a new
 * ProcessImage whose Changed events are all collected in _events.
 */
using System.Collections.Generic;
using System.Linq;
using SolsaTra.V1.Implementations.PI;
using SolsaTra.V1.PI;
using SolsaTra.V1.PI.Changes;
using SolsaTra.V1.Station.FlexiLink;
using Xunit;

namespace PI.Tests
{
    public class ProcessImageTests
    {
        private readonly ProcessImage _pi = new ProcessImage();
        private readonly List<PIChangedEventArgs> _events = new List<PIChangedEventArgs>();

        public ProcessImageTests()
        {
            _pi.Changed += (s, e) => _events.Add(e);
        }

        /// <summary>
        /// Builds a group with one byte per given type. Each byte's offset is its position in the
        /// group, counted by Bytes.Count before the add, and its fixed name is the type's name.
        /// </summary>
        private PIGroup Group(params SourceType[] types)
        {
            PIGroup group = new PIGroup(_pi, null);
            foreach (SourceType t in types) group.Bytes.Add(new PIByte(new ByteLocation(t, group.Bytes.Count, true), t.ToString()));
            return group;
        }

        [Fact]
        public void NestedTransactionsRaiseOneChangedWithAllChanges()
        {
            EditablePIByte piByte = new EditablePIByte(_pi, new ByteLocation(SourceType.CpuMarker, 0, true), "0");
            PIBit bit = new PIBit(_pi, 1, piByte.Location.GetBit(0), "0.0");
            using (_pi.BeginChangeTransaction())
            {
                // The inner transaction ends without raising Changed; only the end of the outer
                // one does.
                using (_pi.BeginChangeTransaction()) bit.UserTagName = "Start";
                piByte.TagName = "Marker";
                Assert.Empty(_events);
            }
            // The single event lists the bit change before the byte change, in the order the edits
            // were made.
            Assert.Equal(new object[] { bit, piByte }, _events.Single().GetChangesOfType<PIObjectChanged>().Select(c => c.ChangedObjects.Single()));
            // Outside any transaction a change notification is raised at once.
            _pi.NotifyPIChange("outside");
            Assert.Equal(2, _events.Count);
        }

        [Fact]
        public void GetBytesCollectsTheSourceTypeFromAllGroups()
        {
            _pi.RegisterExtension(Group(SourceType.CpuMarker, SourceType.SystemStatus));
            _pi.RegisterExtension(Group(SourceType.SystemStatus, SourceType.CpuMarker, SourceType.CpuMarker));
            // An object that is not a PIGroup is accepted but does not show in Groups.
            _pi.RegisterExtension(new object());
            // One CpuMarker byte comes from the first group and two from the second, in
            // registration order.
            Assert.Equal(new[] { "CpuMarker", "CpuMarker", "CpuMarker" }, _pi.GetBytes(SourceType.CpuMarker).Select(b => b.FixedName));
            Assert.Equal(2, _pi.Groups.Count());
        }

        [Fact]
        public void RegisteringAndUnregisteringAGroupRaisesChanged()
        {
            PIGroup group = Group(SourceType.LogicIntermediateOutputs);
            _pi.RegisterExtension(group);
            Assert.Same(group, _pi.Groups.Single());
            _pi.UnregisterExtension(group);
            Assert.Empty(_pi.Groups);
            // Registering and unregistering each raise one event carrying BitsAddedOrRemoved.
            Assert.Equal(2, _events.Count(e => e.ContainsChangesOfType<BitsAddedOrRemoved>()));
        }

        [Fact]
        public void FlexiLinkHalvesPerModeAndSetBitStatesRaisesChangedForChangedBits()
        {
            FlexiLinkProcessImage pi = new FlexiLinkProcessImage();
            Assert.Equal(new[] { 0, 15 }, new[] { pi.GetBits(FlexiLinkMode.Efi1).First().AbsoluteBitOffset, pi.GetBits(FlexiLinkMode.Efi1).Last().AbsoluteBitOffset });
            Assert.Equal(new[] { 16, 31 }, new[] { pi.GetBits(FlexiLinkMode.Efi2).First().AbsoluteBitOffset, pi.GetBits(FlexiLinkMode.Efi2).Last().AbsoluteBitOffset });
            Assert.Equal(32, pi.GetBits(FlexiLinkMode.Efi1And2).Count);
            List<FlexiLinkPIChangedEventArgs> events = new List<FlexiLinkPIChangedEventArgs>();
            pi.Changed += (s, e) => events.Add(e);
            // The first Bit argument is the byte, as ChangedBytes of 2 shows. Setting Bit(0, 1) to
            // false and setting Bit(2, 3) again change nothing, so only one event with one bit
            // follows.
            pi.SetBitStates(new Dictionary<Bit, bool> { { new Bit(2, 3), true }, { new Bit(0, 1), false } });
            pi.SetBitStates(new Dictionary<Bit, bool> { { new Bit(2, 3), true } });
            Assert.True(pi.GetBitState(new Bit(2, 3)));
            Assert.Equal(new[] { new Bit(2, 3) }, events.Single().ChangedBits);
            Assert.Equal(new[] { 2 }, events.Single().ChangedBytes);
        }
    }
}
