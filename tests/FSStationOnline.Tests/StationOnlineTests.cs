/*
 * Drives a safety station online through an FDT frame, with head DTMs under a communication DTM
 * that reaches a simulated controller. Head builds that chain and hooks the station's online
 * events into _events. Unless asked not to, it connects and waits for the "Connect ok" or "Connect
 * failed" entry. Run clears _events, starts an operation and waits until the expected "Type
 * ok/failed" entry appears. Window opens the station window through the head's configuration
 * function and shows its Routing view, and Answer closes the modal dialogs an action shows. The
 * tests cover identify, upload and download with checksums, the gateway page online and offline,
 * operation events and a network scan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using FdtFrame;
using FdtFrame.Tests;
using Norvatec.SyteVo.FSModule.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSModule.G485Module.ConfigPages;
using Norvatec.SyteVo.FSModule.G485Module.Module;
using Norvatec.SyteVo.FSModule.Gateway.Common.Faceplate;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;
using Norvatec.SyteVo.FSStation.Station.Fdt;
using Norvatec.SyteVo.FSStation.Station.UI;
using SolsaTra.V1.Module.Gateway;
using SolsaTra.V1.PI;
using Norvatec.CommDtm.RK512CommServer.FlexiLink;
using SolsaTra.V1.Station.Fdt.Online;
using SolsaTra.V1.Station.Online;
using SolsaTra.V1.Station.Status;
using SolsaTra.V1.Station.UI;
using SolsaTra.V1.Station.FlexiLink;
using SolsaTra.V1_6_1.Module.Online;
using Xunit;

namespace FSStationOnline.Tests
{
    /// <summary>The station behind head DTMs under the comm DTM, over the RK512 proxy to the simulated controller.</summary>
    public class StationOnlineTests
    {
        /// <summary>
        /// Filled by the station's event handlers and read by the waits, so every access locks the
        /// list.
        /// </summary>
        private readonly List<string> _events = new List<string>();

        private static SafetyStation Station(DtmNode head)
        {
            // The station is read from the head DTM's non-public "Station" property by reflection.
            return (SafetyStation)head.Dtm.GetType().GetProperty("Station", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(head.Dtm);
        }

        private static IStationStatus Status(DtmNode head)
        {
            return Station(head).QueryFdtInterface<IStationStatus>();
        }

        /// <summary>
        /// The comm DTM (online at the simulated controller, or offline), a head DTM added under its RK512 channel (with a
        /// Gccl module DTM tagged "Gateway West" on its backplane, if asked) and, unless not asked, given communication by
        /// the frame's Connect, which takes the station online (or fails to, with the comm DTM offline).
        /// </summary>
        private DtmNode Head(Frame frame, bool online = true, bool withGateway = false, bool connect = true)
        {
            DtmNode comm = online ? frame.OnlineCommDtm() : frame.AddCommDtm();
            DtmNode head = frame.Host.AddDtm(frame.Entry("CPU0"), comm, "RK512");
            // If the head cannot be added, the frame's log becomes the assertion message.
            Assert.True(head != null, string.Join("\n", frame.Log));
            if (withGateway)
            {
                Assert.True(frame.Host.SetTag(frame.Host.AddDtm(frame.Entry("Gccl"), head, "Backplane"), "Gateway West"));
            }
            SafetyStation station = Station(head);
            // Entries look like "Connect ok" or "Identify Ended failed": finished events add type
            // and result, and interceptions add operation, kind and " failed" when failed.
            station.OnlineOperationFinished += (s, e) => { lock (_events) _events.Add(e.Type + (e.Successfull ? " ok" : " failed")); };
            station.OnlineOperationInterception += (s, e) => { lock (_events) _events.Add(e.OnlineOperation + " " + e.Kind + (e.Failed ? " failed" : "")); };
            if (!connect)
            {
                return head;
            }
            // With the comm DTM offline the connect must end "Connect failed", and head.Online
            // then stays false.
            Run(head, o => Assert.True(frame.Host.Connect(head)), online ? "Connect ok" : "Connect failed");
            Assert.Equal(online, Frame.WaitFor(() => head.Online));
            // Cleared so each test starts without the connection's entries.
            lock (_events) _events.Clear();
            return head;
        }

        private static void SelectPort(Frame frame, DtmNode comm, string port)
        {
            // Opens the comm DTM's first function with a UI, puts the port name into the first
            // combo box shown, then closes the control again.
            string invokeId = frame.Host.OpenControl(comm, FrameHost.GetFunctions(comm.Dtm).First(f => f.HasUI).CallXml);
            Frame.Descendants(frame.Shown).OfType<ComboBox>().First().Text = port;
            frame.Host.CloseActiveXControlRequest(invokeId);
        }

        /// <summary>The station window that the head's configuration function opens in the frame (in a window), its Routing view on the gateway.</summary>
        private static StationWindow Window(Frame frame, DtmNode head)
        {
            Assert.NotNull(frame.Host.OpenControl(head, FrameHost.GetFunctions(head.Dtm).First(f => f.HasUI && f.Enabled).CallXml));
            // The shown control is placed on a new visible Form, so its controls are created
            // before the window is used.
            new Form { Controls = { frame.Shown } }.Show();
            var window = (StationWindow)Station(head).StationWindow;
            window.ShowView(StationView.Routing);
            // Picks the first entry of the Routing view's only drop-down button, the gateway in
            // these tests.
            window.Routing.ShowItem(window.Routing.Controls.OfType<ToolStrip>().Single().Items.OfType<ToolStripDropDownButton>().Single().DropDownItems[0]);
            return window;
        }

        /// <summary>Gives the answer to each dialog or message box (modal) that the action shows.</summary>
        private static void Answer(DialogResult answer, System.Action action)
        {
            // The WinForms timer ticks on the UI thread, whose messages a modal dialog's loop
            // keeps handling. Every 50 ms each open modal form gets the answer, which closes it.
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray()) f.DialogResult = answer; };
                timer.Start();
                action();
            }
        }

        /// <summary>
        /// Clearing first keeps an entry from an earlier operation from ending the wait. On
        /// timeout, the message lists the entries seen.
        /// </summary>
        private void Run(DtmNode head, System.Action<IOnlineOperations> operation, string finished)
        {
            lock (_events) _events.Clear();
            operation(Station(head));
            Assert.True(Frame.WaitFor(() => { lock (_events) return _events.Contains(finished); }), string.Join("; ", _events));
        }

        [Fact]
        public void Identify_TakesTheControllersCpuAndModulesIntoTheStationAndTheTopology()
        {
            using (Frame frame = new Frame())
            {
                DtmNode head = Head(frame);
                // Function 200 is run through the frame, and its log entry must end " ok".
                Assert.True(frame.Host.RunFunction(head, FrameHost.GetFunctions(head.Dtm).Single(f => f.Id == 200)));
                Assert.EndsWith(" ok", frame.WaitForLog("Function finished"));

                IStationStatus status = Status(head);
                // The firmware version, serial number and modules all come from the simulated
                // controller.
                Assert.Equal("V 2.01.0", status.HeadFirmwareVersion.ToString());
                Assert.Equal("1833 1234", status.HeadSerialNumber.ToString());
                Assert.Equal(new[] { "CPU0", "Gccl" }, Station(head).Cml.Select(m => m.Type.FdtCatalogInfo.FdtName));
                Assert.Equal("Gccl", head.Children.Single().DeviceType);
            }
        }

        [Fact]
        public void ConnectUploadDownload_RoundTripTheModulesAndTheChecksumWhileTheMonitorTicks_AndAnImplausibleRoutingRefusesTheDownload()
        {
            using (Frame frame = new Frame())
            {
                DtmNode head = Head(frame, withGateway: true);
                DtmNode module = head.Children.Single();
                IStationStatus status = Status(head);
                var ticks = 0;
                // Counts monitor ticks, of which more than two must arrive after the download.
                Station(head).QueryFdtInterface<IOnlineStation>().OnlineMonitorUITick += (s, e) => ticks++;

                Assert.True(status.OnlineState.IsSystemOnline); // the controller holds the project's Gccl
                Assert.True(frame.Host.Upload(head));
                Assert.EndsWith(" ok", frame.WaitForLog("Upload finished"));
                Assert.True(status.OnlineState.IsSystemOnline);
                // The upload keeps the existing child node, not only one of the same type.
                Assert.Same(module, head.Children.Single()); // the matching module keeps its DTM and its tag
                Assert.Equal("Gateway West", FrameHost.GetTag(module.Dtm));
                Assert.True(frame.Host.Download(head));
                Assert.EndsWith(" ok", frame.WaitForLog("Download finished"));
                Assert.True(Frame.WaitFor(() => ticks > 2));

                // Connected anew through the frame, the controller's checksum (block 32) is the one written by the download.
                Run(head, o => Assert.True(frame.Host.Disconnect(head)), "Disconnect ok");
                Assert.True(Frame.WaitFor(() => !head.Online) && status.OnlineState.IsOffline);
                Run(head, o => Assert.True(frame.Host.Connect(head)), "Connect ok");
                // The checksum read at connect must be nonzero and equal to the station's own.
                Assert.NotEqual(0L, status.DeviceChecksum);
                Assert.Equal(status.ConfigChecksum, status.DeviceChecksum);
                Assert.True(status.IsConfigCrcValid);
                Assert.True(status.OnlineState.IsSystemOnline);

                // A routed CPU byte the station lacks fails the gateway's plausibility check: the download is refused.
                var gateway = (G485BackplaneModule)Station(head).Cml[1];
                ((CpuToNetworkRouter)gateway.WI.Services.Get<CpuToNetworkContext>().Router).AddRouting((FBByteLocation)14, new ByteLocation(SourceType.Measurement, 12, false));
                // Download still returns true when started; the refusal shows only in the "
                // failed" log entry.
                Assert.True(frame.Host.Download(head));
                Assert.EndsWith(" failed", frame.WaitForLog("Download finished"));
            }
        }

        [Fact]
        public void GatewayPageOfTheRoutingView_StaysTheGatewaysAfterItsConfigurationDialog_OfflineAndOnline()
        {
            using (Frame frame = new Frame())
            {
                DtmNode head = Head(frame, withGateway: true, connect: false);
                StationWindow window = Window(frame, head);
                var page = Frame.Descendants(window.Routing.ShownUI).OfType<IGWConfigPage>().Single();
                // Cancel closes the gateway's configuration dialog, after which the page must
                // still be the gateway's.
                Answer(DialogResult.Cancel, () => window.Hardware.OpenConfiguration(window.Hardware.Faceplates[1], Point.Empty));

                // Offline, three stations with "Yes" on the page and leaving it load the defaults of three stations.
                var gateway = (IGatewayModule)Station(head).Cml[1];
                // Checking the radio button brings up a question, answered Yes. Selecting tab 0
                // then leaves the page, after which the head reads 24 routings.
                Answer(DialogResult.Yes, () => ((RadioButton)((Control)page).Controls.Find("_rb3StationOccupied", true).Single()).Checked = true);
                window.Routing.ShownUI.Controls.OfType<TabControl>().Single().SelectedIndex = 0;
                Assert.Equal(24, Station(head).QueryFdtInterface<IGatewaySupportingHead>().ReadRoutings(gateway).Count());

                Run(head, o => Assert.True(frame.Host.Connect(head)), "Connect ok");
                // Once connected the page turns read-only and, after a while, shows the
                // controller's station number.
                Assert.True(page.ReadOnly);
                Assert.True(Frame.WaitFor(() => Frame.Descendants((Control)page).Any(c => c.Text == "Station number: 5")));
            }
        }

        [Fact]
        public void Disconnect_MakesTheOpenWindowsGatewayPageEditableAndItsLedsDark()
        {
            using (Frame frame = new Frame())
            {
                DtmNode head = Head(frame, withGateway: true);
                StationWindow window = Window(frame, head);
                var page = Frame.Descendants(window.Routing.ShownUI).OfType<IGWConfigPage>().Single();
                var leds = ((GWFaceplateDrawable)window.Hardware.Faceplates[1]).Leds;
                Assert.True(page.ReadOnly);
                // At least one LED must light while online; after the disconnect all are Off and
                // the page is editable again.
                Assert.True(Frame.WaitFor(() => leds.Any(l => l.LedStyle == LedStyle.On)));

                Run(head, o => Assert.True(frame.Host.Disconnect(head)), "Disconnect ok");
                Assert.False(page.ReadOnly);
                Assert.All(leds, l => Assert.Equal(LedStyle.Off, l.LedStyle));
            }
        }

        [Fact]
        public void EveryOperation_EndsWithExactlyOneFinished_AndAStartedOneWithOneInterceptionPair()
        {
            using (Frame frame = new Frame())
            {
                // online is false, so the comm DTM stays offline and the head's connect has
                // already failed.
                DtmNode head = Head(frame, false);
                SafetyStation station = Station(head);

                station.Disconnect(); // offline: refused at once
                station.Identify(); // the comm DTM is offline: the connect for it fails
                station.Identify(); // refused at once while the first runs, else it fails the same way
                Func<string, int> count = name => { lock (_events) return _events.Count(e => e == name); };
                // Three failures end the wait: one Disconnect and two Identify.
                Assert.True(Frame.WaitFor(() => count("Disconnect failed") + count("Identify failed") == 3));
                Assert.Equal(2, count("Identify failed"));
                // The second Identify may be refused before starting, so one or two Starting
                // entries, each paired with an Ended failed.
                Assert.InRange(count("Identify Starting"), 1, 2);
                Assert.Equal(count("Identify Starting"), count("Identify Ended failed"));
                // The failed operations leave the configuration editable.
                Assert.True(Status(head).CanEditConfiguration);
            }
        }

        [Fact]
        public void ScanOverTheFlexiLinkNetwork_CreatesAHeadPerStationFromItsScannedBlocks()
        {
            using (Frame frame = new Frame())
            {
                DtmNode comm = frame.AddCommDtm();
                // The port is chosen before the comm DTM connects.
                SelectPort(frame, comm, "SIMFLEXILINK");
                frame.Host.Connect(comm);
                Assert.True(Frame.WaitFor(() => comm.Online));
                var network = (IFlexiLinkNetwork)comm.Dtm.GetType().GetProperty("FlexiLinkNetwork", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(comm.Dtm);
                Assert.True(Frame.WaitFor(() => network.IsAvailable)); // read from the host once the line is open
                Assert.True(frame.Host.RunFunction(comm, FrameHost.GetFunctions(comm.Dtm).Single(f => f.Label == "Scan")));
                Assert.EndsWith(" ok", frame.WaitForLog("Function finished"));
                // Waits until all heads together hold exactly one module DTM.
                Assert.True(Frame.WaitFor(() => comm.Children.Sum(c => c.Children.Count) == 1));

                Assert.All(comm.Children, c => Assert.Equal("DTM1/FlexiLink", c.ChannelPath));
                // Each scanned head shows its letter, firmware version and module types in scan
                // order.
                Assert.Equal(new[] { "StationA V 2.01.0 CPU0,Gccl", "StationB V 2.02.0 CPU0" }, comm.Children.Select(c =>
                    Status(c).Letter + " " + Status(c).HeadFirmwareVersion + " " + string.Join(",", Station(c).Cml.Select(m => m.Type.FdtCatalogInfo.FdtName))));
                Assert.Equal("Gccl", comm.Children[0].Children.Single().DeviceType);

                // The network's operations connect and disconnect a station by its letter.
                Assert.True(frame.Host.Connect(comm.Children[0])); // the frame hands the head its communication
                var operations = (IFlexiLinkOperations)((IServiceProvider)comm.Dtm).GetService(typeof(IFlexiLinkOperations));
                operations.ConnectStation(FlexiLinkLetter.StationA);
                // Only the station connected by letter goes online; the other head stays offline.
                Assert.True(Frame.WaitFor(() => !Status(comm.Children[0]).OnlineState.IsOffline));
                Assert.True(Status(comm.Children[1]).OnlineState.IsOffline);
                operations.DisconnectStation(FlexiLinkLetter.StationA);
                Assert.True(Frame.WaitFor(() => Status(comm.Children[0]).OnlineState.IsOffline));
            }
        }
    }
}
