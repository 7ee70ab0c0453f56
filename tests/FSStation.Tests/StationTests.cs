/*
 * Tests the safety station offline, with the head DTM replaced by Head and one test module type.
 * Registration is the class fixture that registers the module types found beside the test assembly
 * for the RK512 and backplane categories, and unregisters them at the end. Head records each
 * function call and DTM insertion as "name address", so tests can compare what the station asked
 * of the head. NewStation builds a station and wires Head in as all three DTM interfaces;
 * StationWithModule adds the CPU, TEST0 in slot 0 and a tagged device on EFI1. The tests cover
 * saving and loading, dirty tracking, the FDT functions, the station window and its views,
 * read-only mode, language switching and refused data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using FSModuleManager;
using Microsoft.Practices.CompositeUI.EventBroker;
using Norvatec.SyteVo.FSStation.Station.Fdt;
using Norvatec.SyteVo.FSStation.Station.UI;
using SolsaTra.PrivateInterfaces.Fdt;
using SolsaTra.V1.Implementations.ModuleManager;
using SolsaTra.V1.Station.Cab;
using SolsaTra.V1.Station.Fdt;
using SolsaTra.V1.Station.Fdt.FdtFunctions;
using SolsaTra.V1.Station.Fdt.FdtParameters;
using SolsaTra.V1.Station.Fdt.ModuleList;
using SolsaTra.V1.Station.UI;
using Xunit;

namespace FSStation.Tests
{
    /// <summary>Registers the head type and the test module type of this folder with the module manager.</summary>
    public sealed class Registration : IDisposable
    {
        /// <summary>
        /// Module types are looked up in the folder holding the test assembly, limited to the two
        /// categories the tests use.
        /// </summary>
        private readonly RequiredBusCategoryRegistrationStrategy _strategy = new RequiredBusCategoryRegistrationStrategy
        {
            Directory = Path.GetDirectoryName(typeof(Registration).Assembly.Location),
            NeededRequiredBusCategories = new[] { StationTests.Rk512, StationTests.Backplane }
        };

        /// <summary>
        /// Registration lives as long as the fixture, which xUnit shares across all tests of
        /// StationTests and disposes after the last one.
        /// </summary>
        public Registration() => ModuleManager.RegisterModuleTypes(_strategy);

        public void Dispose() => ModuleManager.UnregisterModuleTypes(_strategy);
    }

    /// <summary>The head DTM's call-backs, recording what the station asks of them.</summary>
    internal sealed class Head : IDtmFdtFunctions, IDtmFdtParameters, IDtmModuleList
    {
        /// <summary>
        /// Entries look like "TEST0 Backplane.1" or "Parameter Backplane.1", in the order the
        /// station called.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// Every address is offered one enabled function, "Parameter", which the context-menu test
        /// clicks.
        /// </summary>
        public FdtFunctionInfoCollection GetFdtFunctions(DtmAddress a) => new FdtFunctionInfoCollection { new FdtFunctionInfo { Label = "Parameter", Enabled = true } };
        public void InvokeFdtFunction(DtmAddress a, FdtFunctionInfo f) => Calls.Add(f.Label + " " + a);
        public string RequestParameter(DtmAddress a, string name) => name + " " + a;
        public string GetChildDtm(DtmAddress a) => "";
        public void InsertDtm(InsertDtmInfo i) => Calls.Add(i.FdtName + " " + i.InsertAddress);
        public void RemoveDtm(DtmAddress a) { }
        public void MoveDtm(DtmAddress a, DtmAddress b) { }
    }

    public sealed class RoutingItem : IRoutingViewToolbarDropDownItem
    {
        /// <summary>
        /// Each topic event adds e.ToString(); the routing test expects "Register &lt;site&gt;" and
        /// then "Unregister &lt;site&gt;".
        /// </summary>
        public readonly List<string> Topics = new List<string>();
        public Control RoutingUI { get; } = new Panel();
        public bool IsUIVisible => true;
        /// <summary>
        /// Empty accessors accept and drop subscribers, so these two events never reach anyone.
        /// </summary>
        public event EventHandler<CreateUIEventArgs> CreateUI { add { } remove { } }
        public event EventHandler IsUIVisibleChanged { add { } remove { } }
        public void OnTopic(object sender, EventArgs e) => Topics.Add(e.ToString());
    }

    public class StationTests : IClassFixture<Registration>
    {
        public const string Rk512 = "D11D6D03-A90D-412C-B797-29ECE8FF2D87";
        public const string Backplane = "814B5205-91AC-477A-ABB6-68AE20F1E291";
        /// <summary>
        /// In the head's calls, Slot0 shows as "Backplane.1" and Efi1 as "EFI1.0".
        /// </summary>
        private static readonly DtmAddress Slot0 = DtmAddresses.GetModuleAddress(0), Efi1 = new DtmAddress("EFI1", 0);
        private readonly Head _head = new Head();

        public StationTests()
        {
            // Runs in every test's constructor, so each station is created on a thread with a
            // WinForms context.
            WinForms.InstallSyncContext();
        }

        /// <summary>
        /// supported defaults to Backplane. BadStationDataIsRefused passes another category to get
        /// a station that must refuse data saved under Backplane.
        /// </summary>
        private SafetyStation NewStation(string supported = Backplane)
        {
            var station = (SafetyStation)StationFactory.CreateStation(new CreateStationInfo { RequiredBusCategories = new[] { Rk512 }, SupportedBusCategories = new[] { supported } });
            // One Head serves all three interfaces, so its Calls list collects function calls and
            // DTM insertions alike.
            station.SetDtmInterface<IDtmFdtFunctions>(_head);
            station.SetDtmInterface<IDtmFdtParameters>(_head);
            station.SetDtmInterface<IDtmModuleList>(_head);
            return station;
        }

        /// <summary>The CPU, a test module (configured, tagged) in slot 0 and a tagged device on EFI1.</summary>
        private SafetyStation StationWithModule()
        {
            SafetyStation station = NewStation();
            station.CreateInstance("CPU0", null);
            // The inserted module becomes Cml[1] after the CPU at Cml[0], which the cast on the
            // next line relies on.
            station.InsertDtm(new InsertDtmInfo(Slot0, "TEST0"));
            ((TestModule)station.Cml[1]).Setting = "abc";
            station.SetTagName(Slot0, "Gateway1");
            station.InsertDtm(new InsertDtmInfo(Efi1, "CDS0"));
            station.SetTagName(Efi1, "Sensor");
            return station;
        }

        [Fact]
        public void SavedStationLoadsWithItsModulesAndTagNamesAndInsertsTheMissingDtms()
        {
            SafetyStation saved = StationWithModule();
            // Only the saved station gets a CPU tag, to show that the tags of all three addresses
            // survive the round trip.
            saved.SetTagName(DtmAddresses.CpuAddress, "Head");
            SafetyStation loaded = NewStation();
            // _head serves both stations, and its Calls hold just three entries after
            // AfterChildrenLoaded. So neither the stations' InsertDtm calls nor LoadInstance reach
            // the head; AfterChildrenLoaded inserts DTMs for the CPU, the module and the EFI
            // device.
            loaded.LoadInstance(saved.SaveInstance());
            Assert.Equal(new[] { "CPU0", "TEST0" }, loaded.Cml.Select(m => m.Type.FdtCatalogInfo.FdtName));
            Assert.Equal("abc", ((TestModule)loaded.Cml[1]).Setting);
            Assert.Equal(new[] { "Head", "Gateway1", "Sensor" }, new[] { DtmAddresses.CpuAddress, Slot0, Efi1 }.Select(loaded.GetTagName));
            var tags = new Dictionary<DtmAddress, string>();
            // The handler copies the dictionary it is given, so the check reads the tags of the
            // last TagNamesChanged.
            loaded.TagNamesChanged += t => tags = new Dictionary<DtmAddress, string>(t);
            loaded.AfterChildrenLoaded();
            Assert.Equal(new[] { "CPU0 Backplane.0", "TEST0 Backplane.1", "CDS0 EFI1.0" }, _head.Calls);
            Assert.Equal("Gateway1", tags[DtmAddresses.GetModuleAddress(1)]);
        }

        [Fact]
        public void DirtyStateFollowsChangesAndIsClearedBySaveAndLoad()
        {
            SafetyStation station = StationWithModule();
            var raised = new List<bool>();
            // Every change of IsDirty is recorded in order; nothing is raised before the first
            // save, although the station starts dirty.
            station.IsDirtyChanged += raised.Add;
            Assert.True(station.IsDirty);
            string data = station.SaveInstance();
            station.UpdateIsDirty();
            Assert.False(station.IsDirty);
            station.SetTagName(Efi1, "Other");
            station.SaveInstance();
            ((TestModule)station.Cml[1]).IsModified = true;
            station.UpdateIsDirty();
            Assert.True(station.IsDirty);
            // Trace: the save with UpdateIsDirty gives false, the tag change true, the second save
            // false, and the module's IsModified with UpdateIsDirty true.
            Assert.Equal(new[] { false, true, false, true }, raised);
            SafetyStation loaded = NewStation();
            // data was saved before the later changes, and a freshly loaded station starts clean.
            loaded.LoadInstance(data);
            Assert.False(loaded.IsDirty);
        }

        [Fact]
        public void FunctionsAreTheStationWindowAndIdentifyWhichNeedsACommunicationProxy()
        {
            IList<FdtFunctionInfo> functions = NewStation().FdtFunctions;
            // Exactly two functions: 100 is the standard configuration function with a UI and
            // enabled; 200 is none of these.
            Assert.Equal(new[] { 100, 200 }, functions.Select(f => f.FunctionId));
            Assert.True(functions[0].IsStandardFunction && functions[0].HasUI && functions[0].Enabled);
            Assert.Equal("fdtConfiguration", functions[0].Label);
            Assert.False(functions[1].IsStandardFunction || functions[1].HasUI || functions[1].Enabled);
        }

        [Fact]
        public void Function100OpensTheStationWindowWithFaceplatesDtmFunctionsAndReport()
        {
            SafetyStation station = StationWithModule();
            // Creating function 100's presentation object also sets StationWindow, and releasing
            // it clears it again.
            var window = (StationWindow)station.CreatePresentationObject(100);
            Assert.Same(window, station.StationWindow);
            Assert.Equal(StationView.HardwareConfiguration, window.ActiveView);
            // One faceplate per module, in Cml order, so Faceplates[1] belongs to TEST0.
            Assert.Equal(station.Cml, window.Hardware.Faceplates.Select(f => f.Module));
            // The menu's first item comes from Head.GetFdtFunctions. Clicking it reaches
            // InvokeFdtFunction with TEST0's address, recorded as "Parameter Backplane.1".
            window.Hardware.CreateContextMenu(window.Hardware.Faceplates[1], Point.Empty).Items[0].PerformClick();
            Assert.Equal("Parameter Backplane.1", _head.Calls.Single());
            station.WI.Services.Get<IStationUI>().Activate(StationView.Reporting);
            // The report holds TEST0's GetDocumentation text and, for the EFI device, its type,
            // tag and a line in the form Head.RequestParameter returns.
            Assert.Contains("Setting abc", window.Report.ReportText);
            Assert.Contains("EFI1.0: CDS0 (Sensor)\r\nCDSDocumentation EFI1.0", window.Report.ReportText);
            station.ReleasePresentationObject(window);
            Assert.Null(station.StationWindow);
        }

        [Fact]
        public void RoutingViewHoldsTheRoutingSiteUntilItsWindowIsReleased()
        {
            SafetyStation station = StationWithModule();
            var routing = new RoutingItem();
            // ThreadOption.Publisher makes OnTopic run on the thread that fires the topic, so the
            // topics are recorded without waiting for the UI.
            foreach (string topic in new[] { GlobalCabEvents.RegisteredUIExtensionSite, GlobalCabEvents.UnregisteringUIExtensionSite })
            {
                station.WI.EventTopics[topic].AddSubscription(routing, "OnTopic", station.WI, ThreadOption.Publisher);
            }
            var window = (StationWindow)station.CreatePresentationObject(100);
            const string site = StationUIExtensionSites.RoutingViewToolbarDropDown;
            // The menu item's Tag carries the RoutingItem, whose RoutingUI the window then shows
            // for that item.
            ToolStripItem item = station.WI.UIExtensionSites[site].Add(new ToolStripMenuItem("GW") { Tag = routing });
            station.WI.Services.Get<IStationUI>().ActivateRoutingItem(item);
            Assert.Equal(StationView.Routing, window.ActiveView);
            Assert.Same(routing.RoutingUI, window.Routing.ShownUI);
            station.ReleasePresentationObject(window);
            // Releasing the window unregisters the site, yet the routing item's UI and its menu
            // item stay undisposed even after the window is disposed.
            window.Dispose();
            Assert.Equal(new[] { "Register " + site, "Unregister " + site }, routing.Topics);
            Assert.False(station.WI.UIExtensionSites.Contains(site));
            Assert.False(routing.RoutingUI.IsDisposed || item.IsDisposed);
        }

        [Fact]
        public void ReadOnlyStationLocksTheConfigurationDialog()
        {
            SafetyStation station = StationWithModule();
            var window = (StationWindow)station.CreatePresentationObject(100);
            var module = (TestModule)station.Cml[1];
            // The save clears the dirty state, so the IsDirty check shows that the dialog's
            // IsModified made the station dirty again.
            station.SaveInstance();
            window.Hardware.OpenConfiguration(window.Hardware.Faceplates[1], Point.Empty);
            Assert.True(station.IsDirty);
            station.SetReadOnly(true);
            window.Hardware.OpenConfiguration(window.Hardware.Faceplates[1], Point.Empty);
            // The second OpenConfiguration, made while read-only, never reaches ShowConfigDialog,
            // so the count stays at 1.
            Assert.Equal(1, module.DialogsShown);
        }

        [Fact]
        public void LanguageSwitchRelabelsTheWindow()
        {
            SafetyStation station = StationWithModule();
            var window = (StationWindow)station.CreatePresentationObject(100);
            ToolStrip viewBar = window.Controls.OfType<ToolStrip>().Single();
            try
            {
                // 1031 is the Windows locale ID for German and 1033 for US English. The finally
                // block restores English even if the assert fails, so other tests see English
                // labels.
                station.SetLanguage(1031);
                // Item 3 of the view bar is the report view's button.
                Assert.Equal("Bericht", viewBar.Items[3].Text);
            }
            finally
            {
                station.SetLanguage(1033);
            }
            Assert.Equal("Report", viewBar.Items[3].Text);
        }

        [Fact]
        public void BadStationDataIsRefused()
        {
            string data = StationWithModule().SaveInstance();
            // Text that is not base64, base64 of bytes that are not station data, and valid data
            // loaded by a station of another supported category all throw SerializationException.
            Assert.Throws<SerializationException>(() => NewStation().LoadInstance("no station!"));
            Assert.Throws<SerializationException>(() => NewStation().LoadInstance(Convert.ToBase64String(new byte[] { 0, 1, 2, 3, 4, 5, 6, 7 })));
            Assert.Throws<SerializationException>(() => NewStation("B0B2042D-5382-43F7-AFE1-832C45A4102A").LoadInstance(data));
        }
    }
}
