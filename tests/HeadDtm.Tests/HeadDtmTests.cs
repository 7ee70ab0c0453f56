/*
 * Drive a Frame test host that builds a project tree, and check the station object that a head
 * node exposes. Every test first adds a CPU0 head under a new comm DTM on its "RK512" channel. It
 * then adds child nodes on the head's channels and reads the station through interfaces obtained
 * with QueryFdtInterface. Edits made through the frame host must show in the station, and edits
 * made on the station's objects must show in the frame.
 */
using System.IO;
using System.Linq;
using FdtFrame;
using FdtFrame.Tests;
using SolsaTra.PrivateInterfaces.Fdt;
using SolsaTra.V1.Dtm;
using SolsaTra.V1.PI;
using SolsaTra.V1.Station.Cml;
using SolsaTra.V1.Station.Fdt;
using SolsaTra.V1.Station.Fdt.ModuleList;
using Xunit;

namespace HeadDtm.Tests
{
    /// <summary>The head DTM 020 and module DTM 021 under the comm DTM 022, hosted by the frame example as the frame hosts them.</summary>
    public class HeadDtmTests
    {
        /// <summary>
        /// Registration key of the module entries; the module's catalogue name in the Cml list
        /// equals it, as the FdtName assertions show.
        /// </summary>
        private const string ModuleType = "Gccl";

        /// <summary>
        /// Casts the node's Dtm to IHeadDtm, so any other node fails with an InvalidCastException;
        /// right after a load the station may still be null, which is why the load test waits for
        /// it.
        /// </summary>
        private static IStation StationOf(DtmNode head)
        {
            return ((IHeadDtm)head.Dtm).Station;
        }

        [Fact]
        public void HeadUnderCommDtm_HoldsModulesAndChains_AndTagsFlowBothWays()
        {
            using (Frame frame = new Frame())
            {
                DtmNode head = frame.Host.AddDtm(frame.Entry("CPU0"), frame.AddCommDtm(), "RK512");
                Assert.Equal(new[] { "Backplane", "EFI1", "EFI2" }, FrameHost.GetChannels(head.Dtm).Keys);
                IStation station = StationOf(head);
                IStationCml cml = station.QueryFdtInterface<IStationCml>();
                DtmNode module = frame.Host.AddDtm(frame.Entry(ModuleType), head, "Backplane");
                // The Cml list holds the head first, so index 0 is the head and index 1 the
                // module; the tag edits below rely on these indexes.
                Assert.Equal(new[] { "CPU0", ModuleType }, cml.Cml.Select(m => m.Type.FdtCatalogInfo.FdtName));
                Assert.Equal(13, cml.Cml[1].ModuleAddress); // a gateway: the first gateway address of the system bus
                DtmNode scanner = frame.Host.AddDtm(frame.Entry("S3000"), head, "EFI1");
                // The S300 goes under the scanner's own "Guest" channel, not under the head, yet
                // the station still learns of it.
                Assert.NotNull(frame.Host.AddDtm(frame.Entry("S300"), scanner, "Guest"));
                IStationModuleList moduleList = station.QueryFdtInterface<IStationModuleList>();
                Assert.True(moduleList.CanRemoveDtm(new DtmAddress("EFI1", 1))); // the guest's chain reached the station

                // Frame → station, and station → frame.
                Assert.True(frame.Host.SetTag(module, "Gateway 1"));
                Assert.True(frame.Host.SetTag(scanner, "Scanner A"));
                ITagNameExchange tags = station.QueryFdtInterface<ITagNameExchange>();
                // Module address 0 reaches the gateway although it sits at Cml index 1, so module
                // addresses do not count the head.
                Assert.Equal("Gateway 1", tags.GetTagName(DtmAddresses.GetModuleAddress(0)));
                Assert.Equal("Scanner A", tags.GetTagName(new DtmAddress("EFI1", 0)));
                // The counter is hooked up after the frame-side edits, so it counts only the
                // events from the station-side edits below.
                int treeChanges = 0;
                frame.Host.TreeChanged += () => treeChanges++;
                cml.Cml[0].TagName.UserTagName = "Head A";
                cml.Cml[1].TagName.UserTagName = "Gateway B";
                Assert.Equal("Head A", FrameHost.GetTag(head.Dtm));
                Assert.Equal("Gateway B", FrameHost.GetTag(module.Dtm));
                Assert.True(treeChanges >= 2); // the tree shows the new tags

                // The module DTM offers its station's configuration function.
                Assert.Contains(FrameHost.GetFunctions(module.Dtm), f => f.Label == "fdtConfiguration" && f.HasUI && f.Enabled);

                // Removing the node also removes the module from the station, leaving only the
                // head in the Cml list.
                Assert.True(frame.Host.RemoveDtm(module));
                Assert.Single(cml.Cml);
            }
        }

        [Fact]
        public void SavedProject_LoadsTheStationWithItsModulesAndTagNames()
        {
            using (Frame frame = new Frame())
            {
                DtmNode head = frame.Host.AddDtm(frame.Entry("CPU0"), frame.AddCommDtm(), "RK512");
                frame.Host.SetTag(frame.Host.AddDtm(frame.Entry(ModuleType), head, "Backplane"), "Gateway 1");
                frame.Host.SetTag(frame.Host.AddDtm(frame.Entry("S3000"), head, "EFI1"), "Scanner A");
                // Takes the first editable byte across all process image groups; its tag name must
                // survive the save and the load.
                IEditablePIByte piByte = StationOf(head).QueryFdtInterface<IProcessImage>().Groups.SelectMany(g => g.Bytes).OfType<IEditablePIByte>().First();
                piByte.TagName = "Conveyor running"; // as the tag name manager edits it

                string file = Path.GetTempFileName();
                frame.Host.Save(file);
                frame.Host.Load(file);
                // Single shows that loading replaces the tree instead of adding a second head
                // beside the first.
                DtmNode loaded = frame.Host.Nodes.Single(n => n.DeviceType == "CPU0");
                Assert.True(Frame.WaitFor(() => StationOf(loaded) != null)); // the head creates it once loaded, on the UI thread
                IStation station = StationOf(loaded);
                Assert.Equal(new[] { "CPU0", ModuleType }, station.QueryFdtInterface<IStationCml>().Cml.Select(m => m.Type.FdtCatalogInfo.FdtName));
                ITagNameExchange tags = station.QueryFdtInterface<ITagNameExchange>();
                Assert.Equal("Gateway 1", tags.GetTagName(DtmAddresses.GetModuleAddress(0)));
                Assert.Equal("Scanner A", tags.GetTagName(new DtmAddress("EFI1", 0)));
                Assert.Contains(station.QueryFdtInterface<IProcessImage>().Groups.SelectMany(g => g.Bytes).OfType<IEditablePIByte>(), b => b.TagName == "Conveyor running");
                Assert.False(station.QueryFdtInterface<SolsaTra.V1_6_1.Station.Configuration.IStationProject>().IsDirty);
            }
        }

        [Fact]
        public void Backplane_RefusesTheHeadTypeAndAThirdGateway()
        {
            using (Frame frame = new Frame())
            {
                DtmNode head = frame.Host.AddDtm(frame.Entry("CPU0"), frame.AddCommDtm(), "RK512");
                // A second CPU0 on the backplane is refused, and AddDtm returns null instead of
                // throwing.
                Assert.Null(frame.Host.AddDtm(frame.Entry("CPU0"), head, "Backplane"));
                Assert.NotNull(frame.Host.AddDtm(frame.Entry(ModuleType), head, "Backplane"));
                Assert.NotNull(frame.Host.AddDtm(frame.Entry(ModuleType), head, "Backplane"));
                IStationModuleList moduleList = StationOf(head).QueryFdtInterface<IStationModuleList>();
                // The third gateway goes straight to the station's module list at module address 2
                // and is refused with an exception; the count of 3 is the head plus the two
                // gateways.
                Assert.Throws<ModuleListException>(() => moduleList.InsertDtm(new InsertDtmInfo(DtmAddresses.GetModuleAddress(2), ModuleType)));
                Assert.Equal(3, StationOf(head).QueryFdtInterface<IStationCml>().Cml.Count);
            }
        }
    }
}
