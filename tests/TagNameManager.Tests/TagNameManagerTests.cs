/*
 * Tests the tag name manager's UI against a real ProcessImage. The constructor puts that process
 * image and a StationStatus into a CompositeUI WorkItem's services, registers one gateway group
 * built by Gateway, attaches the presenter to the UI hosted in a shown Form and selects the
 * Gateway1 segment. Each test then finds controls by walking the UI's control tree with All<T>,
 * edits their text boxes and triggers the protected validation or focus handlers through
 * reflection with Raise, and checks the process image or the tree. Locking travels as the global
 * LockUI event topic fired on the work item. xUnit builds a new instance for each test, so every
 * test starts from this fresh state and Dispose tears it down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Norvatec.SyteVo.FSStation.Station.Model;
using Norvatec.SyteVo.FSTagNameManager.Interfaces;
using Norvatec.SyteVo.FSTagNameManager.Presenter;
using Norvatec.SyteVo.FSTagNameManager.UI;
using SolsaTra.V1.Element;
using SolsaTra.V1.Implementations.Module.ModuleType;
using SolsaTra.V1.Implementations.PI;
using SolsaTra.V1.Implementations.Settings;
using SolsaTra.V1.Implementations.TagName;
using SolsaTra.V1.Module.Faceplate;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1.Module.Versions;
using SolsaTra.V1.PI;
using SolsaTra.V1.PI.Changes;
using SolsaTra.V1.Report;
using SolsaTra.V1.Station.Cab;
using SolsaTra.V1.Station.Status;
using SolsaTra.V1.TagName;
using Xunit;

namespace TagNameManager.Tests
{
    /// <summary>The tag name manager attached to a station work item whose process image holds a gateway (CC-Link) group.</summary>
    public sealed class TagNameManagerTests : IDisposable
    {
        private readonly ProcessImage _pi = new ProcessImage();
        private readonly WorkItem _wi = new WorkItem();
        private readonly Form _form = new Form();
        private readonly TagNameManagerUI _ui = new TagNameManagerUI { Dock = DockStyle.Fill };
        private readonly TagNameManagerPresenter _presenter;
        private readonly PIGroup _gateway;
        /// <summary>
        /// Counter for PIBit ids; Gateway pre-increments it, so the first group's 32 bits get ids 1
        /// to 32 and a second group built in the same test continues at 33.
        /// </summary>
        private int _bitIds;

        public TagNameManagerTests()
        {
            // Installed before the work item, presenter and controls are created, so the test
            // thread already has a WinForms SynchronizationContext when they start.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            // The same ProcessImage instance is registered under both service interfaces, so the
            // presenter reads the data and receives its change notifications from one object.
            _wi.Services.Add<IProcessImage>(_pi);
            _wi.Services.Add<IProcessImageEvents>(_pi);
            _wi.Services.Add<IStationStatus>(new StationStatus());
            // Address 13 on the Gateway1 source types; the expected group title in the tests is
            // built from this address.
            _gateway = Gateway(13, SourceType.InputObjectOfGateway1OnSbusPlus, SourceType.OutputObjectOfGateway1OnSbusPlus);
            _pi.RegisterExtension(_gateway);
            _form.Controls.Add(_ui);
            _presenter = TagNameManagerPresenter.AttachTo(_ui, _wi);
            // Showing the form and pumping messages once creates the controls' handles and lets
            // layout run before tests compare the rows' Top positions.
            _form.Show();
            Application.DoEvents();
            // The tree shows only the groups of the selected segment; a group registered on
            // Gateway2 appears only after that segment is selected.
            _ui.SelectSegment(TnmSegmentId.Gateway1);
        }

        public void Dispose()
        {
            // Presenter first, then the form (which disposes the UI in it), then the work item
            // that holds the services the presenter used.
            _presenter.Dispose();
            _form.Dispose();
            _wi.Dispose();
        }

        [Fact]
        public void ShowsTheGatewayGroupWithItsBytesAndBitsInBitOrder()
        {
            GroupTreeNode group = All<GroupTreeNode>().Single();
            // The group is expanded before its byte rows are queried.
            group.IsExpanded = true;
            Assert.Equal("CC-Link 13", group.Item.Title);
            // Gateway adds the input bytes (RY) before the output bytes (RX), and the rows are
            // expected top to bottom in that order.
            Assert.Equal(new[] { "RY0", "RY1", "RX0", "RX1" }, All<ByteTreeNode>().OrderBy(n => n.Top).Select(n => n.Item.Title));
            BitsTreeNode bits = All<BitsTreeNode>(All<ByteTreeNode>().First(n => n.Item.Title == "RX1")).Single();
            // Bits are listed from the highest to the lowest: Range(0, 8).Reverse() gives 7 down
            // to 0, so "RX1.7" is the top row.
            Assert.Equal(Enumerable.Range(0, 8).Reverse().Select(i => "RX1." + i), All<BitControl>(bits).OrderBy(c => c.Top).Select(c => c.Item.Title));
        }

        [Fact]
        public void EditingAByteAndABitTagNameWritesThemToTheProcessImage()
        {
            TextBox box = Box(All<ByteTreeNode>().First(n => n.Item.Title == "RY0"));
            box.Text = "Start";
            // A byte's name is committed on Validated, while a bit's name is committed on
            // LostFocus.
            Raise(box, "OnValidated");
            box = Box(All<BitControl>().First(c => c.Item.Title == "RY0.3"));
            box.Text = "Lamp";
            Raise(box, "OnLostFocus");
            // Bytes[0] is RY0, the first input byte; its name is read through EditablePIByte,
            // while the bit keeps the user's name in UserTagName.
            Assert.Equal("Start", ((EditablePIByte)_gateway.Bytes[0]).TagName);
            Assert.Equal("Lamp", _gateway.Bytes[0].Bits[3].UserTagName);
        }

        [Fact]
        public void ANameLongerThanTheMaximumIsCutToIt()
        {
            TextBox box = Box(All<GroupTreeNode>().Single());
            // WndProc is protected, so it is reached through reflection.
            MethodInfo wndProc = typeof(TextBox).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 0; i < GlobalSettings.MaxTextLength + 5; i++)
            {
                // 0x0102 is the Win32 WM_CHAR message; each call feeds one 'x' as typed input
                // rather than setting Text, MaxTextLength + 5 times in all, and the stored group
                // name must be cut to MaxTextLength.
                wndProc.Invoke(box, new object[] { Message.Create(box.Handle, 0x0102, (IntPtr)'x', IntPtr.Zero) });
            }
            Raise(box, "OnValidated");
            Assert.Equal(new string('x', GlobalSettings.MaxTextLength), _gateway.TagName);
        }

        [Fact]
        public void LockUIMakesTheTreeReadOnlyUntilUnlocked()
        {
            LockUI(true);
            Assert.All(All<TextBox>(), b => Assert.True(b.ReadOnly));
            // Text set by code still reaches the read-only box, but committing it on LostFocus
            // must leave every bit's UserTagName null.
            TextBox box = Box(All<BitControl>().First());
            box.Text = "Lamp";
            Raise(box, "OnLostFocus");
            Assert.All(_gateway.Bytes.SelectMany(b => b.Bits), b => Assert.Null(b.UserTagName));
            LockUI(false);
            Assert.All(All<TextBox>(), b => Assert.False(b.ReadOnly));
        }

        [Fact]
        public void TheTreeFollowsProcessImageChanges()
        {
            // Marking one bit unavailable and announcing BitsAddedOrRemoved drops its row: 4 bytes
            // × 8 bits = 32 rows become 31.
            _gateway.Bytes[0].Bits[0].IsAvailable = false;
            _pi.NotifyPIChange(new BitsAddedOrRemoved());
            Assert.Equal(31, All<BitControl>().Count());
            PIGroup second = Gateway(14, SourceType.InputObjectOfGateway2OnSbusPlus, SourceType.OutputObjectOfGateway2OnSbusPlus);
            _pi.RegisterExtension(second);
            _ui.SelectSegment(TnmSegmentId.Gateway2);
            Assert.Equal("CC-Link 14", All<GroupTreeNode>().Single().Item.Title);
            // After the group is unregistered, the Gateway2 segment stays selected and shows no
            // group at all.
            _pi.UnregisterExtension(second);
            Assert.Empty(All<GroupTreeNode>());
        }

        [Fact]
        public void ABitRowAddedWhileLockedIsReadOnly()
        {
            // The row for RY0.0 is first removed, then added back while locked, so the row is
            // created after the lock event and must still come up read-only.
            _gateway.Bytes[0].Bits[0].IsAvailable = false;
            _pi.NotifyPIChange(new BitsAddedOrRemoved());
            LockUI(true);
            _gateway.Bytes[0].Bits[0].IsAvailable = true;
            _pi.NotifyPIChange(new BitsAddedOrRemoved());
            Assert.True(Box(All<BitControl>().Single(c => c.Item.Title == "RY0.0")).ReadOnly);
        }

        /// <summary>
        /// Fires the global LockUI topic on the work item with the test as sender; true locks the
        /// tree and false unlocks it.
        /// </summary>
        private void LockUI(bool locked)
        {
            _wi.EventTopics[GlobalCabEvents.LockUI].Fire(this, new LockUIEventArgs(locked), _wi, PublicationScope.Global);
        }

        /// <summary>
        /// Looks only at the owner's direct child controls, and Single throws unless there is
        /// exactly one TextBox among them.
        /// </summary>
        private static TextBox Box(Control owner)
        {
            return owner.Controls.OfType<TextBox>().Single();
        }

        /// <summary>
        /// Calls a protected Control handler such as OnValidated or OnLostFocus with
        /// EventArgs.Empty; reflection invokes the virtual method on the control's own type, so
        /// overrides and the event's subscribers run as if the event happened.
        /// </summary>
        private static void Raise(Control control, string method)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Depth-first walk starting at the UI by default: each matching child is yielded before
        /// its own descendants, and the parent itself is never yielded; the cast goes through
        /// object because T is unconstrained.
        /// </summary>
        private IEnumerable<T> All<T>(Control parent = null)
        {
            foreach (Control c in (parent ?? _ui).Controls)
            {
                if (c is T) yield return (T)(object)c;
                foreach (T d in All<T>(c)) yield return d;
            }
        }

        /// <summary>
        /// Builds an editable group of four bytes: offsets 0 and 1 of the input source type named
        /// RY0 and RY1, then offsets 0 and 1 of the output source type named RX0 and RX1, each with
        /// eight bits named like "RY0.3" at the locations GetBit gives.
        /// </summary>
        private PIGroup Gateway(byte address, SourceType input, SourceType output)
        {
            PIGroup group = new PIGroup(_pi, new GatewayModule(address)) { Title = "CC-Link " + address, SortIndex = address, CanEditTagName = true };
            foreach (SourceType st in new[] { input, output })
            {
                for (int offset = 0; offset < 2; offset++)
                {
                    EditablePIByte piByte = new EditablePIByte(_pi, new ByteLocation(st, offset, st == input), st == input ? "RY" + offset : "RX" + offset);
                    for (int i = 0; i < 8; i++) piByte.Bits.Add(new PIBit(_pi, ++_bitIds, piByte.Location.GetBit(i), piByte.FixedName + "." + i));
                    group.Bytes.Add(piByte);
                }
            }
            return group;
        }

        private sealed class GatewayType : ModuleType
        {
            /// <summary>
            /// A module type with no revisions, marked only as a gateway.
            /// </summary>
            public GatewayType() : base(new ModuleRevision[0]) { Classification = ModuleClassification.Gateway; }
        }

        /// <summary>
        /// Minimal IModule for the group: only the type, address and tag name carry values; every
        /// other member gives null or a default, and ExportRI and Dispose do nothing.
        /// </summary>
        private sealed class GatewayModule : IModule
        {
            public GatewayModule(byte address) { ModuleAddress = address; }
            public IModuleType Type { get; } = new GatewayType();
            public byte ModuleAddress { get; set; }
            public IModuleTagName TagName { get; } = new ModuleTagName();
            public FirmwareVersion FirmwareVersion => null;
            public HardwareVersion HardwareVersion => default(HardwareVersion);
            public ModuleRevision Revision => null;
            public RIRevision RIRevision => default(RIRevision);
            public IDocumentation Documentation => null;
            public IModuleUIInfo UIInfo => null;
            public IBomInfo BomInfo => null;
            public IFaceplateDrawable CreateFaceplate() => null;
            public void ExportRI(string destinationPath) { }
            public void Dispose() { }
        }
    }
}
