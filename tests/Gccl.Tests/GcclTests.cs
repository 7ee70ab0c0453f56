/*
 * Tests a backplane gateway module type that is registered from the test assembly's folder. A
 * class fixture registers the module types once and unregisters them after the last test. Each
 * test builds its own station, inserts the gateway at module address 0 and checks it through its
 * register interface, routing services, head and UI. Message boxes and modal dialogs are answered
 * by Windows Forms timers that tick inside the modal message loop while the blocking call runs.
 * The constructor must set a Windows Forms synchronization context first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FSModuleManager;
using Norvatec.SyteVo.FSModule.Common.Module;
using Norvatec.SyteVo.FSModule.Common.PlausibilityChecks;
using Norvatec.SyteVo.FSModule.Common.RI;
using Norvatec.SyteVo.FSModule.Common.Routing;
using Norvatec.SyteVo.FSModule.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;
using Norvatec.SyteVo.FSRouting.UI.Common;
using Norvatec.SyteVo.FSModule.G485Module.Module;
using Norvatec.SyteVo.FSModule.Gateway.Common.Faceplate;
using Norvatec.SyteVo.FSModule.Gccl.ConfigPages;
using Norvatec.SyteVo.FSModule.Gccl.RI;
using Norvatec.SyteVo.FSStation.Station.Fdt;
using Norvatec.SyteVo.FSStation.Station.UI;
using Norvatec.SyteVo.Misc.ConfigDialog;
using SolsaTra.PrivateInterfaces.Fdt;
using SolsaTra.V1.Implementations.ModuleManager;
using SolsaTra.V1.Module.Atab;
using SolsaTra.V1.Module.ConfigPages;
using SolsaTra.V1.Module.Configuration;
using SolsaTra.V1.Module.FdtCatalog;
using SolsaTra.V1.Module.Faceplate;
using SolsaTra.V1.Module.Gateway;
using SolsaTra.V1.Module.ModuleType;
using SolsaTra.V1.Module.Online;
using SolsaTra.V1.Module.Report;
using SolsaTra.V1.Station.Online;
using SolsaTra.V1.PI;
using SolsaTra.V1.PlausibilityCheck;
using SolsaTra.V1.Station.Fdt.ModuleList;
using SolsaTra.V1_6_1.Module.Online;
using Xunit;

namespace Gccl.Tests
{
    /// <summary>Registers the head type and the Gccl type of this folder with the module manager.</summary>
    public sealed class Registration : IDisposable
    {
        /// <summary>
        /// The same strategy object goes to both register and unregister, so exactly the registered
        /// set is removed again. Directory limits it to the types beside the test assembly.
        /// </summary>
        private readonly RequiredBusCategoryRegistrationStrategy _strategy = new RequiredBusCategoryRegistrationStrategy
        {
            Directory = GcclTests.Folder,
            NeededRequiredBusCategories = new[] { GcclTests.Rk512, GcclTests.Backplane }
        };

        /// <summary>
        /// xUnit creates this fixture once before the first test of GcclTests and disposes it after
        /// the last one, so every test sees the registered types.
        /// </summary>
        public Registration() => ModuleManager.RegisterModuleTypes(_strategy);

        public void Dispose() => ModuleManager.UnregisterModuleTypes(_strategy);
    }

    /// <summary>
    /// xUnit creates a new instance for each test, and every test builds a fresh station, so no
    /// station state carries from one test to the next. Only the module type registration is
    /// shared.
    /// </summary>
    public class GcclTests : IClassFixture<Registration>
    {
        /// <summary>
        /// Bus category keys. NewStation makes a station that requires Rk512 and supports
        /// Backplane, and the gateway type requires Backplane (see the registration test), which
        /// lets the gateway be inserted.
        /// </summary>
        public const string Rk512 = "D11D6D03-A90D-412C-B797-29ECE8FF2D87";
        public const string Backplane = "814B5205-91AC-477A-ABB6-68AE20F1E291";
        /// <summary>
        /// The directory of the test assembly. It is used both to register module types and to
        /// filter them in the registration test.
        /// </summary>
        public static readonly string Folder = Path.GetDirectoryName(typeof(GcclTests).Assembly.Location);
        /// <summary>
        /// The input and output process-image areas of gateway 1 that PIBytes counts.
        /// </summary>
        private const SourceType In = SourceType.InputObjectOfGateway1OnSbusPlus, Out = SourceType.OutputObjectOfGateway1OnSbusPlus;

        /// <summary>
        /// Minimal load context for LoadConfiguration. Its result collection lets the version test
        /// read the single refusal that loading reports.
        /// </summary>
        private sealed class LoadContext : ILoadContext
        {
            public PlausibilityOptions PlausibilityOptions { get; } = new PlausibilityOptions(true);
            public PlausibilityResultCollection PlausibilityResults { get; } = new PlausibilityResultCollection();
            public IDictionary<object, object> Store { get; } = new Dictionary<object, object>();
        }

        public GcclTests()
        {
            // Runs before each test on the test thread, so code that captures
            // SynchronizationContext.Current during the test finds a Windows Forms context.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        }

        /// <summary>
        /// The station's required and supported bus categories match the gateway type's needs.
        /// Without them InsertDtm would have no backplane to place the gateway on.
        /// </summary>
        private static SafetyStation NewStation() =>
            (SafetyStation)StationFactory.CreateStation(new CreateStationInfo { RequiredBusCategories = new[] { Rk512 }, SupportedBusCategories = new[] { Backplane } });

        private static G485BackplaneModule AddGateway(SafetyStation station)
        {
            // CreateInstance must run before InsertDtm. The gateway then sits at Cml index 1,
            // after the entry at index 0. Module address 0 becomes ModuleAddress 13 and Slot1, as
            // the insertion test asserts.
            station.CreateInstance("CPU0", null);
            station.InsertDtm(new InsertDtmInfo(DtmAddresses.GetModuleAddress(0), "Gccl"));
            return (G485BackplaneModule)station.Cml[1];
        }

        /// <summary>
        /// Casts the served revision interface to the concrete register interface so tests can
        /// reach its blocks and parameters. The cast throws if another class serves the interface.
        /// </summary>
        private static ExtendedFX0GCC1RegisterInterface_V0_01 RI(G485BackplaneModule gateway) =>
            (ExtendedFX0GCC1RegisterInterface_V0_01)gateway.WI.Services.Get<IGcclModuleRIRevision1>();

        /// <summary>The station's PI bytes of the area that have bits now.</summary>
        private static int PIBytes(SafetyStation station, SourceType area) =>
            station.QueryFdtInterface<IProcessImage>().Groups.SelectMany(g => g.GetBytes(area)).Count(b => b.InformationBits.Any());

        /// <summary>Answers the message box that the action shows.</summary>
        private static void Answer(DialogResult answer, Action action, Form except = null)
        {
            // A Windows Forms timer only ticks while a message loop runs. A message box shown by
            // the action runs one, so the tick fires while action() still blocks.
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                // Setting DialogResult on a modal form closes it. The forms are copied to an array
                // first because closing changes Application.OpenForms during the loop. The except
                // form stays open, so a box raised from inside a dialog can be answered without
                // closing that dialog.
                timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != except).ToArray()) f.DialogResult = answer; };
                // The timer starts before the action because the action does not return until its
                // box is closed. The using block disposes the timer once the action returns.
                timer.Start();
                action();
            }
        }

        /// <summary>
        /// Finds the radio button for the station count by name, searching all nested controls.
        /// Single throws unless exactly one matches. Checking it runs the page's own handlers,
        /// which may raise the prompt that Answer replies to.
        /// </summary>
        private static void Check(GcclConfigPage page, int stations) =>
            ((RadioButton)page.Controls.Find("_rb" + stations + "StationOccupied", true).Single()).Checked = true;

        [Fact]
        public void TypeIsRegisteredForTheBackplaneWithItsCatalogue()
        {
            // Single fails if the test folder holds no type with key "Gccl", or more than one.
            var fdtType = (FdtModuleType)ModuleManager.GetModuleTypes(new DirectoryModuleTypeFilter { Directory = Folder }).Single(t => t.RegistrationKey == "Gccl");
            Assert.Equal("Gccl", ((IFdtCatalogInfo)fdtType.FdtCatalogInfo).FdtName);
            Assert.False(fdtType.IsHead);
            // The type needs only the backplane category, so it can go only on a station that
            // supports it, as NewStation's does.
            Assert.Equal(new[] { Backplane }, fdtType.RequiredBusCategories);
            IModuleType type = fdtType.ModuleType;
            Assert.Equal(ModuleClassification.Gateway, type.Classification);
            Assert.Equal(ModuleTypeValue.Gccl, type.TypeCode.ModuleType);
            Assert.Equal(VersionValue.Melvirix, type.TypeCode.Version);
            Assert.Equal("CC-Link", (string)type.UIInfo.Title);
            Assert.Equal(new Size(40, 140), type.UIInfo.NormalImage.Size);
        }

        [Fact]
        public void InsertedGatewayGetsItsServicesAndProcessImageWithTheDefaultRoutings()
        {
            SafetyStation station = NewStation();
            G485BackplaneModule gateway = AddGateway(station);
            // Module address 0 from AddGateway becomes address 13 and slot 1. The tag name is
            // built from that address.
            Assert.Equal(13, gateway.ModuleAddress);
            Assert.Equal(GatewaySlot.Slot1, gateway.Slot);
            Assert.Equal("GCC1[13]", gateway.TagName.FormattedTagName);
            Assert.NotNull(gateway.WI.Services.Get<IModuleConfigPageFactory>());
            ExtendedFX0GCC1RegisterInterface_V0_01 ri = RI(gateway);
            // 1 station: alarms 0, 1 in the 2 RX bytes (2, 3 are not shown), measurement/evaluation 0, 1 in RWr 0, 1
            Assert.Equal(new ByteLocation(SourceType.Alarms, 1, false), ri.GetRoutedPIByte(1));
            // With one station, RX byte 2 has no default routing.
            Assert.Null(ri.GetRoutedPIByte(2));
            Assert.Equal(new ByteLocation(SourceType.Evaluation, 1, false), ri.GetRoutedPIByte(17));
            // Default routings for one station: RX bytes 0 and 1, and RWr bytes 14 to 17.
            Assert.Equal(new[] { 0, 1, 14, 15, 16, 17 }, ri.DeviceRoutings.Select(r => r.NetworkByte.Offset));
            Assert.Equal(10, PIBytes(station, In));
            Assert.Equal(4, PIBytes(station, Out));
        }

        [Fact]
        public void SavedProjectLoadsTheGatewayWithItsStationsAndRoutings()
        {
            SafetyStation station = NewStation();
            G485BackplaneModule gateway = AddGateway(station);
            // Saving and updating the dirty flag first gives a clean baseline, so the later
            // IsDirty check shows the two changes below.
            station.SaveInstance();
            station.UpdateIsDirty();
            // The config item copies from the register interface on Load and writes back on Save,
            // so the station count reaches the interface only after Save.
            var config = gateway.WI.Items.AddNew<GcclSpecificConfig>();
            config.Load();
            config.NumberOfOccupiedStations = 3;
            config.Save();
            // Unrouting byte 0 goes straight through the register interface, bypassing the config
            // item.
            RI(gateway).UnrouteByte(0);
            station.UpdateIsDirty();
            Assert.True(station.IsDirty);
            SafetyStation loaded = NewStation();
            // Round trip through saved instance data into a fresh station, so nothing is shared
            // with the original.
            loaded.LoadInstance(station.SaveInstance());
            G485BackplaneModule loadedGateway = (G485BackplaneModule)loaded.Cml[1];
            Assert.Equal(3, RI(loadedGateway).ConfigNumberOfOccupiedStations);
            Assert.Null(RI(loadedGateway).GetRoutedPIByte(0));
            // Three stations add 24 input bytes to the 10 that one station has.
            Assert.Equal(10 + 24, PIBytes(loaded, In));
            // A freshly loaded station starts clean even though its data came from a dirty one.
            Assert.False(loaded.IsDirty);
        }

        [Fact]
        public void DeviceConfigurationCarriesTheStationsInBlocksSealedByTheirCrc()
        {
            G485BackplaneModule gateway = AddGateway(NewStation());
            var configuration = gateway.WI.Services.Get<IModuleConfiguration<IModuleData>>();
            var device = new ExtendedFX0GCC1RegisterInterface_V0_01();
            // Setting a reserved field to 5 shows that saving the configuration resets it. The
            // device copy reads 0 below.
            RI(gateway).ConfigPart1.ConfigCheck.CheckTypeKey_Reserved1.Value = 5;
            for (int stations = 1; stations <= 4; stations++)
            {
                RI(gateway).ConfigNumberOfOccupiedStations = stations;
                IList<BlockConfiguration> blocks = configuration.SaveConfiguration().Configuration.GatewayPart1Configuration.Blocks;
                // Every station count saves the same two blocks, numbered 4 and 102.
                Assert.Equal(new[] { 4, 102 }, blocks.Select(b => b.BlockNumber));
                // The blocks are loaded into a separate, fresh register interface to read them
                // back as a device would.
                device.ConfigPart1.CurrentBinaryData = blocks[0].BinaryData;
                device.CCLinkCfg.CurrentBinaryData = blocks[1].BinaryData;
                Assert.Equal(stations, device.ConfigNumberOfOccupiedStations);
                Assert.Equal((long)ModuleTypeValue.Gccl, device.ConfigPart1.ConfigCheck.CheckTypeKey_ModuleType.Value);
                Assert.Equal(0, device.ConfigPart1.ConfigCheck.CheckTypeKey_Reserved1.Value);
                // Sealed recomputes the CRC over the read-back block. Equality with the saved
                // bytes shows that the saved block already carried a correct CRC for its contents.
                Assert.Equal(blocks[0].BinaryData, Sealed(device.ConfigPart1, device.ConfigPart1.CfgCrc1.Part1_High, device.ConfigPart1.CfgCrc1.Part1_Low));
                Assert.Equal(blocks[1].BinaryData, Sealed(device.CCLinkCfg, device.CCLinkCfg.CfgCrc2.Part2_High, device.CCLinkCfg.CfgCrc2.Part2_Low));
            }
        }

        /// <summary>
        /// CalculateBlockCrc writes the CRC into the high and low parameters of the block, which
        /// changes the block, and then its binary data is returned for comparison.
        /// </summary>
        private static byte[] Sealed(Norvatec.SyteVo.FSRegisterInterface.RegisterInterface.BlockClass block,
            Norvatec.SyteVo.FSRegisterInterface.RegisterInterface.IntParamClass high, Norvatec.SyteVo.FSRegisterInterface.RegisterInterface.IntParamClass low)
        {
            RIHelper.CalculateBlockCrc(block, high, low);
            return block.CurrentBinaryData;
        }

        [Fact]
        public void ConfigPageChangesTheStationsLoadingTheDefaultsOrDroppingTheRoutingsBeyondThem()
        {
            SafetyStation station = NewStation();
            G485BackplaneModule gateway = AddGateway(station);
            // The presenter is bound to the page before LoadConfig fills the page from the
            // register interface.
            var presenter = gateway.WI.Items.AddNew<GcclConfigPagePresenter>();
            using (var page = new GcclConfigPage())
            {
                presenter.Control = page;
                presenter.LoadConfig();
                // Choosing 4 stations raises a prompt. Answering Yes loads the default routings
                // for 4 stations, which SaveConfig then writes.
                Answer(DialogResult.Yes, () => Check(page, 4));
                presenter.SaveConfig(new SaveConfigurationContext());
                // 4 stations: alarms in RX 0-3, 12 measurement and 12 evaluation bytes in RWr 0-23
                Assert.Equal(28, RI(gateway).DeviceRoutings.Count());
                // Four stations give 14+32 input and 10+8 output bytes, against 10 and 4 for one
                // station.
                Assert.Equal(14 + 32, PIBytes(station, In));
                Assert.Equal(10 + 8, PIBytes(station, Out));
                presenter.LoadConfig();
                // Going back to 1 station and answering No keeps the routings that still fit one
                // station and drops the rest.
                Answer(DialogResult.No, () => Check(page, 1));
                presenter.SaveConfig(new SaveConfigurationContext());
            }
            ExtendedFX0GCC1RegisterInterface_V0_01 ri = RI(gateway);
            Assert.Equal(1, ri.ConfigNumberOfOccupiedStations);
            // What remains: RX bytes 0 and 1, and the 8 RWr bytes 14 to 21 of the four-station
            // defaults.
            Assert.Equal(new[] { 0, 1 }.Concat(Enumerable.Range(14, 8)), ri.DeviceRoutings.Select(r => r.NetworkByte.Offset));
            Assert.Null(ri.GetRoutedPIByte(2));
            Assert.Equal(10, PIBytes(station, In));
            // No output bytes with bits are left after the drop.
            Assert.Equal(0, PIBytes(station, Out));
        }

        [Fact]
        public void FaceplateShowsTheLedStatesTheDeviceReports()
        {
            G485BackplaneModule gateway = AddGateway(NewStation());
            var faceplate = (GWFaceplateDrawable)gateway.CreateFaceplate();
            faceplate.FaceplateType = FaceplateType.DetailedView;
            var leds = RI(gateway).LEDMonitor;
            // The states are written to the current data, then copied to the device data, so the
            // faceplate reads them as reported by the device.
            leds.LEDMonitorRegister.State_Led_Ms_green.Value = 3;
            leds.LEDMonitorRegister.State_Led_Pwr_green.Value = 2;
            leds.LEDMonitorRegister.State_Led_Net_red.Value = 3;
            leds.DeviceBinaryData = leds.CurrentBinaryData;
            faceplate.RefreshOnlineStatus(null);
            // Traced: Ms green 3 gives On, Pwr green 2 gives Warning, Net red 3 gives Error, in
            // the order of the faceplate's LEDs.
            Assert.Equal(new[] { LedStyle.On, LedStyle.Warning, LedStyle.Error }, faceplate.Leds.Select(l => l.LedStyle).ToArray());
            Assert.Equal(new Rectangle(8, 18, 10, 10), faceplate.Leds[0].Bounds);
            using (var image = new Bitmap(64, 128))
            {
                using (Graphics graphics = Graphics.FromImage(image))
                {
                    faceplate.Draw(graphics);
                }
                // Pixel (13, 23) is the centre of the first LED: 8+5 by 18+5 from its bounds.
                // Being drawn On, it shows green.
                Assert.Equal(Color.FromArgb(0, 200, 0).ToArgb(), image.GetPixel(13, 23).ToArgb());
            }
        }

        [Fact]
        public void ConfigurationOfAnOtherToolVersionIsRefusedAndNotLoaded()
        {
            G485BackplaneModule gateway = AddGateway(NewStation());
            var configuration = gateway.WI.Services.Get<IModuleConfiguration<IModuleData>>();
            IModuleData data = configuration.SaveConfiguration();
            using (var stream = new MemoryStream())
            {
                // Stamps a tool version of 0.9 into the UI configuration bytes that
                // LoadConfiguration checks.
                ModuleConfigurationHelper.SaveVersion(stream, new Version(0, 9));
                data.Configuration.UIConfiguration.BinaryData = stream.ToArray();
            }
            // Set after saving, so a value still at 4 after loading shows that the refused data
            // was not applied.
            RI(gateway).ConfigNumberOfOccupiedStations = 4;
            var context = new LoadContext();
            configuration.LoadConfiguration(context, data);
            // The cast and Single fail unless exactly one result of this type was reported.
            var refusal = (NewerVersionLoadedPlausibility)context.PlausibilityResults.Single();
            Assert.Equal(PlausibilityState.Invalid, refusal.State);
            // The description combines the tag name with the module address 13.
            Assert.Equal("GCC1[13] (address 13)", refusal.Description);
            Assert.Equal(4, RI(gateway).ConfigNumberOfOccupiedStations);
        }

        /// <summary>
        /// The gateway's CPU-to-network context supplies the router, the batch control and the
        /// update interval used below.
        /// </summary>
        private static CpuToNetworkContext Tx(G485BackplaneModule gateway) => gateway.WI.Services.Get<CpuToNetworkContext>();

        /// <summary>The field block bytes of the routings the head got from the gateway.</summary>
        private static int[] Routed(SafetyStation station, G485BackplaneModule gateway) =>
            station.QueryFdtInterface<IGatewaySupportingHead>().ReadRoutings(gateway).Select(r => r.NetworkByte.Offset).ToArray();

        /// <summary>
        /// Null when the gateway has no plausibility result. SingleOrDefault throws if there is
        /// more than one.
        /// </summary>
        private static PlausibilityResult Implausible(G485BackplaneModule gateway) =>
            gateway.WI.Services.Get<IPlausibilityCheck>().CheckPlausibility(new PlausibilityOptions(true)).SingleOrDefault();

        [Fact]
        public void DefaultRoutingsOfEachStationCountFillTheVisibleBytesAndReachTheHead()
        {
            SafetyStation station = NewStation();
            G485BackplaneModule gateway = AddGateway(station);
            var config = gateway.WI.Items.AddNew<GcclSpecificConfig>();
            var routed = new List<int>();
            for (int stations = 1; stations <= 4; stations++)
            {
                // Each pass saves the station count first, then loads the defaults for it, then
                // records how many routings the head read.
                config.Load();
                config.NumberOfOccupiedStations = stations;
                config.Save();
                Tx(gateway).Router.LoadDefaultRoutings();
                routed.Add(Routed(station, gateway).Length);
            }
            // Defaults grow as 6, 16, 24 and 28 routings for 1 to 4 stations.
            Assert.Equal(new[] { 6, 16, 24, 28 }, routed);
            Assert.Equal(RI(gateway).DeviceRoutings, station.QueryFdtInterface<IGatewaySupportingHead>().ReadRoutings(gateway));
        }

        [Fact]
        public void RoutingsChangedInABatchAreWrittenOptimisedAtItsEnd()
        {
            SafetyStation station = NewStation();
            G485BackplaneModule gateway = AddGateway(station);
            var router = (CpuToNetworkRouter)Tx(gateway).Router;
            // Inside the batch, changes stay off the head until EndBatch, so the head still reads
            // the original routings.
            Tx(gateway).Batch.StartBatch();
            router.RemoveRouting((FBByteLocation)1);
            router.AddRouting((FBByteLocation)20, new ByteLocation(SourceType.Measurement, 7, false));
            Assert.Equal(new[] { 0, 1, 14, 15, 16, 17 }, Routed(station, gateway));
            Tx(gateway).Batch.EndBatch();
            // After EndBatch, byte 1 is gone and byte 20 is added, in offset order.
            Assert.Equal(new[] { 0, 14, 15, 16, 17, 20 }, Routed(station, gateway));
            ExtendedFX0GCC1RegisterInterface_V0_01 ri = RI(gateway);
            // Each entry holds the network offset plus one, with 0 after the last: offsets 0, 14,
            // 15, 16, 17, 20 become 1, 15, 16, 17, 18, 21.
            Assert.Equal(new long[] { 1, 15, 16, 17, 18, 21, 0 }, ri.ConfigPart1.RtgNetOut.Take(7).Select(r => r.Network_Dest.Value));
            // The routing of byte 20 is the sixth in the written list, index 5.
            Assert.Equal(5, ri.CloneOfRoutingBlock.RtgReg[20].Dst_Offset.Value);
            Assert.Equal(new ByteLocation(SourceType.Measurement, 7, false), ri.GetRoutedPIByte(20));
        }

        [Fact]
        public void UpdateIntervalIsRoundedUpToTenMsStepsOfAtMostFifty()
        {
            SafetyStation station = NewStation();
            G485BackplaneModule gateway = AddGateway(station);
            UpdateIntervalInfo interval = Tx(gateway).UpdateIntervalInfo;
            // 25 ms rounds up to 30. The package count is the interval in 10 ms steps: 30 gives 3.
            interval.UpdateInterval = 25;
            Assert.Equal(30, interval.UpdateInterval);
            Assert.Equal(3, RI(gateway).ConfigPart1.SbusPlusCfg.Packages_FromMu.Value);
            // 80 ms is capped at 50, giving 5 packages. The head reads 50 for module address 13.
            interval.UpdateInterval = 80;
            Assert.Equal(5, RI(gateway).ConfigPart1.SbusPlusCfg.Packages_FromMu.Value);
            Assert.Equal(50, station.QueryFdtInterface<IGatewaySupportingHead>().ReadUpdateTXUpdateInterval(13));
        }

        [Fact]
        public void ReportViewShowsTheGatewayChaptersWithoutDeviceDataOffline()
        {
            SafetyStation station = NewStation();
            AddGateway(station);
            var report = new ReportView(station);
            // Reload builds the report text from the current station.
            report.Reload();
            string text = report.ReportText;
            foreach (string part in new[] { "General information", "Hardware version | -", "CC-Link configuration", "Number of occupied stations | 1", "SyteVo to CC-Link", "| Alarms 1", "CC-Link to SyteVo" })
            {
                Assert.Contains(part, text);
            }
            // With no device connected, the report leaves out the device status chapter.
            Assert.DoesNotContain("Device status", text);
        }

        [Fact]
        public void RoutedCpuByteTheStationLacksIsImplausible()
        {
            G485BackplaneModule gateway = AddGateway(NewStation());
            // A fresh gateway with default routings gives no plausibility result.
            Assert.Null(Implausible(gateway));
            ((CpuToNetworkRouter)Tx(gateway).Router).AddRouting((FBByteLocation)14, new ByteLocation(SourceType.Measurement, 12, false));
            PlausibilityResult result = Implausible(gateway);
            // Routing a CPU byte the station lacks makes the result Invalid, and its text names
            // both bytes.
            Assert.Equal(PlausibilityState.Invalid, result.State);
            Assert.Contains("The CPU byte Measurement 12 routed to gateway byte 14", result.ReportXml);
        }

        [Fact]
        public void RoutedByteBeyondTheOccupiedStationsIsImplausible()
        {
            G485BackplaneModule gateway = AddGateway(NewStation());
            ((CpuToNetworkRouter)Tx(gateway).Router).AddRouting((FBByteLocation)2, new ByteLocation(SourceType.Alarms, 2, false));
            // With one station, byte 2 is routed but not used.
            Assert.Contains("is routed but not used", Implausible(gateway).ReportXml);
            var config = gateway.WI.Items.AddNew<GcclSpecificConfig>();
            config.Load();
            // Two stations make byte 2 used, so the result disappears.
            config.NumberOfOccupiedStations = 2;
            config.Save();
            Assert.Null(Implausible(gateway));
        }

        [Fact]
        public void OnlineTheStatusFollowsTheDeviceStatusBlocks()
        {
            SafetyStation station = NewStation();
            G485BackplaneModule gateway = AddGateway(station);
            // The fake proxy serves blocks 14, 23 and 103 with preset bytes for the online reads.
            var proxy = new FSRegisterInterface.Tests.FakeProxy();
            proxy.Blocks[14] = new byte[] { 0, 0x75, 0, 0 };
            proxy.Blocks[23] = new byte[] { 0x03, 0xC3 };
            proxy.Blocks[103] = new byte[] { 0, 2, 0, 9, 0, 4 };
            gateway.WI.Services.Get<IBackplaneOnlineOperations>().Connect(proxy, 0);
            var monitor = station.QueryFdtInterface<IOnlineStation>();
            // Reads the private event field by reflection and invokes it to run one monitor tick
            // without a timer. This fails if the field is renamed or has no subscribers.
            var tick = (EventHandler<OnlineMonitorTickEventArgs>)monitor.GetType().GetField("OnlineMonitorTick", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(monitor);
            tick(monitor, new OnlineMonitorTickEventArgs(1, 250, new SourceType[0]));
            var config = gateway.WI.Items.AddNew<GcclSpecificConfig>();
            config.Load();
            // The three status values asserted here come from the reply bytes of block 103.
            Assert.Equal(new int?[] { 2, 9, 4 }, new[] { config.StatusNumberOfOccupiedStations, config.StatusStationNumber, config.StatusTransmissionSpeed });
            OnlineSummaryDocumentationData summary = ((IOnlineSummaryDocumentation)gateway.Documentation).GetOnlineSummaryDocumentation(OnlineSummaryDocumentationFormats.Xml);
            Assert.True(summary.ContainsErrors);
            Assert.Contains("Internal error", summary.XmlDocumentation);
            var faceplate = (GWFaceplateDrawable)gateway.CreateFaceplate();
            faceplate.RefreshOnlineStatus(null);
            // With these status blocks, all three faceplate LEDs are On.
            Assert.Equal(new[] { LedStyle.On, LedStyle.On, LedStyle.On }, faceplate.Leds.Select(l => l.LedStyle).ToArray());
            gateway.WI.Services.Get<IBackplaneOnlineOperations>().Disconnect();
            config.Load();
            // After Disconnect, reloading the config item clears the online status.
            Assert.Null(config.StatusStationNumber);
        }

        [Fact]
        public void RoutingViewShowsTheGatewayItemWhosePagesEditTheRoutings()
        {
            SafetyStation station = NewStation();
            G485BackplaneModule gateway = AddGateway(station);
            var window = (StationWindow)station.CreatePresentationObject(100);
            // Single throws unless the routing toolbar has one drop-down button with one item.
            ToolStripItem item = window.Routing.Controls.OfType<ToolStrip>().Single().Items.OfType<ToolStripDropDownButton>().Single().DropDownItems.Cast<ToolStripItem>().Single();
            window.Routing.ShowItem(item);
            var control = (RoutingControl)window.Routing.ShownUI;
            DataGridView grid = control.CpuToNetworkItem.ConfigPage.Controls.OfType<DataGridView>().Single();
            Assert.Equal(10, grid.Rows.Count);
            // Editing the source cell of row 1 writes the routing to the register interface at
            // once.
            grid.Rows[1].Cells[2].Value = "Measurement 3";
            Assert.Equal(new ByteLocation(SourceType.Measurement, 3, false), RI(gateway).GetRoutedPIByte(1));
            station.ReleasePresentationObject(window);
            // Releasing the window removes the item from its toolbar.
            Assert.Null(item.Owner);
        }

        [Fact]
        public void ConfigDialogRoutingPagesFollowTheStationsAndKeepTheirEditsAfterOk()
        {
            SafetyStation station = NewStation();
            G485BackplaneModule gateway = AddGateway(station);
            var window = (StationWindow)station.CreatePresentationObject(100);
            window.Routing.ShowItem(window.Routing.Controls.OfType<ToolStrip>().Single().Items.OfType<ToolStripDropDownButton>().Single().DropDownItems.Cast<ToolStripItem>().Single());
            var view = (RoutingControl)window.Routing.ShownUI;
            // Set inside the tick handler and read after ShowConfigDialog returns.
            int rows = 0;
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                // The timer polls every 50 ms until the modal config dialog with a routing control
                // is open.
                timer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Controls.OfType<RoutingControl>().Any());
                    if (dialog == null) return;
                    // Stopping first keeps the handler from running again while the nested message
                    // boxes pump messages.
                    timer.Stop();
                    var control = dialog.Controls.OfType<RoutingControl>().Single();
                    TabControl tabs = control.Controls.OfType<TabControl>().Single();
                    try
                    {
                        // Tab 2 holds the config page. Passing the dialog as except lets Answer
                        // reply Yes to the station prompt without closing the dialog itself.
                        Answer(DialogResult.Yes, () => Check((GcclConfigPage)tabs.TabPages[2].Controls[0], 3), dialog);
                        tabs.SelectedIndex = 0;
                        DataGridView grid = control.CpuToNetworkItem.ConfigPage.Controls.OfType<DataGridView>().Single();
                        rows = grid.Rows.Count;
                        // The row labelled "RWr02 low" maps to network byte 18, which is where the
                        // asserts below read Alarms 3.
                        grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "RWr02 low").Cells[2].Value = "Alarms 3";
                        // Sets the update interval field to 7, which is rounded up to 10.
                        control.CpuToNetworkItem.ConfigPage.Controls.OfType<NumericUpDown>().Single().Value = 7;
                    }
                    finally
                    {
                        // Clicking OK in finally lets ShowConfigDialog return even if a step above
                        // throws, so the test cannot hang on the open dialog.
                        dialog.AcceptButton.PerformClick();
                    }
                };
                timer.Start();
                gateway.WI.Services.Get<IModuleConfigPageFactory>().ShowConfigDialog(new ShowConfigDialogOptions());
            }
            // Three stations give 34 routing rows, against 10 for one station.
            Assert.Equal(10 + 24, rows);
            Assert.Equal(new ByteLocation(SourceType.Alarms, 3, false), RI(gateway).GetRoutedPIByte(18));
            Assert.Equal(10, Tx(gateway).UpdateIntervalInfo.UpdateInterval);
            // The station window's own view shows the interval accepted through the dialog.
            Assert.Equal(10, view.CpuToNetworkItem.ConfigPage.Controls.OfType<NumericUpDown>().Single().Value);
            station.ReleasePresentationObject(window);
        }
    }
}
