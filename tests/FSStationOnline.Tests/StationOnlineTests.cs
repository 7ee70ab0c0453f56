using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FdtFrame;
using FdtFrame.Tests;
using Norvatec.SyteVo.FSModule.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSModule.G485Module.Module;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;
using Norvatec.SyteVo.FSStation.Station.Fdt;
using SolsaTra.V1.PI;
using Norvatec.CommDtm.RK512CommServer.FlexiLink;
using SolsaTra.V1.Station.Fdt.Online;
using SolsaTra.V1.Station.Online;
using SolsaTra.V1.Station.Status;
using SolsaTra.V1.Station.FlexiLink;
using Xunit;

namespace FSStationOnline.Tests
{
    /// <summary>The station behind head DTMs under the comm DTM, over the RK512 proxy to the simulated controller.</summary>
    public class StationOnlineTests
    {
        private readonly List<string> _events = new List<string>();

        private static SafetyStation Station(DtmNode head)
        {
            return (SafetyStation)head.Dtm.GetType().GetProperty("Station", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(head.Dtm);
        }

        private static IStationStatus Status(DtmNode head)
        {
            return Station(head).QueryFdtInterface<IStationStatus>();
        }

        /// <summary>The comm DTM (online at the simulated controller, or offline), a head DTM added under its RK512 channel with communication.</summary>
        private DtmNode Head(Frame frame, bool online = true)
        {
            DtmNode comm = online ? frame.OnlineCommDtm() : frame.AddCommDtm();
            DtmNode head = frame.Host.AddDtm(frame.Entry("CPU0"), comm, "RK512");
            Assert.True(head != null, string.Join("\n", frame.Log));
            Assert.True(frame.Host.Connect(head));
            SafetyStation station = Station(head);
            station.OnlineOperationFinished += (s, e) => { lock (_events) _events.Add(e.Type + (e.Successfull ? " ok" : " failed")); };
            station.OnlineOperationInterception += (s, e) => { lock (_events) _events.Add(e.OnlineOperation + " " + e.Kind + (e.Failed ? " failed" : "")); };
            return head;
        }

        private static void SelectPort(Frame frame, DtmNode comm, string port)
        {
            string invokeId = frame.Host.OpenControl(comm, FrameHost.GetFunctions(comm.Dtm).First(f => f.HasUI).CallXml);
            Frame.Descendants(frame.Shown).OfType<ComboBox>().First().Text = port;
            frame.Host.CloseActiveXControlRequest(invokeId);
        }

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
                Assert.True(frame.Host.RunFunction(head, FrameHost.GetFunctions(head.Dtm).Single(f => f.Id == 200)));
                Assert.EndsWith(" ok", frame.WaitForLog("Function finished"));

                IStationStatus status = Status(head);
                Assert.Equal("V 2.01.0", status.HeadFirmwareVersion.ToString());
                Assert.Equal("1833 1234", status.HeadSerialNumber.ToString());
                Assert.True(status.OnlineState.IsOffline);
                Assert.Equal(new[] { "CPU0", "Gccl" }, Station(head).Cml.Select(m => m.Type.FdtCatalogInfo.FdtName));
                Assert.Equal("Gccl", head.Children.Single().DeviceType);
            }
        }

        [Fact]
        public void ConnectUploadDownload_RoundTripTheModulesAndTheChecksumWhileTheMonitorTicks_AndAnImplausibleRoutingRefusesTheDownload()
        {
            using (Frame frame = new Frame())
            {
                DtmNode head = Head(frame);
                IStationStatus status = Status(head);
                var ticks = 0;
                Station(head).QueryFdtInterface<IOnlineStation>().OnlineMonitorUITick += (s, e) => ticks++;

                Run(head, o => o.Connect(), "Connect ok");
                Assert.True(status.OnlineState.IsHeadOnline); // the controller holds a Gccl the project lacks
                Assert.True(frame.Host.Upload(head));
                Assert.EndsWith(" ok", frame.WaitForLog("Upload finished"));
                Assert.True(status.OnlineState.IsSystemOnline);
                Assert.Equal("Gccl", head.Children.Single().DeviceType);
                Assert.True(frame.Host.Download(head));
                Assert.EndsWith(" ok", frame.WaitForLog("Download finished"));
                Assert.True(Frame.WaitFor(() => ticks > 2));

                // Connected anew, the controller's checksum (block 32) is the one written by the download.
                Run(head, o => o.Disconnect(), "Disconnect ok");
                Run(head, o => o.Connect(), "Connect ok");
                Assert.NotEqual(0L, status.DeviceChecksum);
                Assert.Equal(status.ConfigChecksum, status.DeviceChecksum);
                Assert.True(status.IsConfigCrcValid);
                Assert.True(status.OnlineState.IsSystemOnline);

                // A routed CPU byte the station lacks fails the gateway's plausibility check: the download is refused.
                var gateway = (G485BackplaneModule)Station(head).Cml[1];
                ((CpuToNetworkRouter)gateway.WI.Services.Get<CpuToNetworkContext>().Router).AddRouting((FBByteLocation)14, new ByteLocation(SourceType.Measurement, 12, false));
                Assert.True(frame.Host.Download(head));
                Assert.EndsWith(" failed", frame.WaitForLog("Download finished"));
            }
        }

        [Fact]
        public void EveryOperation_EndsWithExactlyOneFinished_AndAStartedOneWithOneInterceptionPair()
        {
            using (Frame frame = new Frame())
            {
                DtmNode head = Head(frame, false);
                SafetyStation station = Station(head);

                station.Disconnect(); // offline: refused at once
                station.Identify(); // the comm DTM is offline: its channel refuses the connect
                station.Identify(); // one is running: refused at once
                Assert.True(Frame.WaitFor(() => { lock (_events) return _events.Count == 5; }));
                Assert.Equal(new[] { "Disconnect failed", "Identify Ended failed", "Identify Starting", "Identify failed", "Identify failed" }, _events.OrderBy(e => e, System.StringComparer.Ordinal));
                Assert.True(Status(head).CanEditConfiguration);
            }
        }

        [Fact]
        public void ScanOverTheFlexiLinkNetwork_CreatesAHeadPerStationFromItsScannedBlocks()
        {
            using (Frame frame = new Frame())
            {
                DtmNode comm = frame.AddCommDtm();
                SelectPort(frame, comm, "SIMFLEXILINK");
                frame.Host.Connect(comm);
                Assert.True(Frame.WaitFor(() => comm.Online));
                var network = (IFlexiLinkNetwork)comm.Dtm.GetType().GetProperty("FlexiLinkNetwork", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(comm.Dtm);
                Assert.True(Frame.WaitFor(() => network.IsAvailable)); // read from the host once the line is open
                Assert.True(frame.Host.RunFunction(comm, FrameHost.GetFunctions(comm.Dtm).Single(f => f.Label == "Scan")));
                Assert.EndsWith(" ok", frame.WaitForLog("Function finished"));
                Assert.True(Frame.WaitFor(() => comm.Children.Sum(c => c.Children.Count) == 1));

                Assert.All(comm.Children, c => Assert.Equal("DTM1/FlexiLink", c.ChannelPath));
                Assert.Equal(new[] { "StationA V 2.01.0 CPU0,Gccl", "StationB V 2.02.0 CPU0" }, comm.Children.Select(c =>
                    Status(c).Letter + " " + Status(c).HeadFirmwareVersion + " " + string.Join(",", Station(c).Cml.Select(m => m.Type.FdtCatalogInfo.FdtName))));
                Assert.Equal("Gccl", comm.Children[0].Children.Single().DeviceType);

                // The network's operations connect and disconnect a station by its letter.
                Assert.True(frame.Host.Connect(comm.Children[0])); // the frame hands the head its communication
                var operations = (IFlexiLinkOperations)((IServiceProvider)comm.Dtm).GetService(typeof(IFlexiLinkOperations));
                operations.ConnectStation(FlexiLinkLetter.StationA);
                Assert.True(Frame.WaitFor(() => !Status(comm.Children[0]).OnlineState.IsOffline));
                Assert.True(Status(comm.Children[1]).OnlineState.IsOffline);
                operations.DisconnectStation(FlexiLinkLetter.StationA);
                Assert.True(Frame.WaitFor(() => Status(comm.Children[0]).OnlineState.IsOffline));
            }
        }
    }
}
