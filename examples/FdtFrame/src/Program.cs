using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Jigfdt.Fdt100;
using SolsaTra.V1.Dtm;
using SolsaTra.V1.Station.Status;

namespace FdtFrame
{
    internal static class Program
    {
        /// <summary>The device type of the safety station's head DTM.</summary>
        private const string HeadDeviceType = "CPU0";

        /// <summary>The head DTM's function that reads the station from the controller.</summary>
        private const int IdentifyFunctionId = 200;

        /// <summary>
        /// Starts the frame. With --demo [device type] it runs the frame's jobs once by itself
        /// (add the DTM, open its first UI, connect, scan, disconnect, save, load, export) and exits.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            FrameHost host = new FrameHost();
            host.Log += text => Console.WriteLine(text);
            // The host's part for the DTMs' log4net messages: warnings and errors go to the log pane.
            log4net.Config.BasicConfigurator.Configure(new LogPaneAppender(host) { Threshold = log4net.Core.Level.Warn });
            MainForm form = new MainForm(host);
            host.Catalog.Load(AppDomain.CurrentDomain.BaseDirectory, host);
            host.WriteLog("Catalogue: " + string.Join(", ", host.Catalog.Entries.Select(e => e.ToString())));
            int exitCode = 0;
            if (args.Length > 0 && args[0] == "--demo")
            {
                form.Shown += async delegate
                {
                    exitCode = await Demo(host, args.Length > 1 ? args[1] : null) ? 0 : 1;
                    form.Close();
                };
            }
            Application.Run(form);
            return exitCode;
        }

        private static async Task<bool> Demo(FrameHost host, string deviceType)
        {
            string finished = null;
            host.Log += text => { if (text.StartsWith("Function finished")) finished = text; };
            // By default a bus master: a DTM with channels that requires no bus itself.
            CatalogEntry entry = host.Catalog.Entries.FirstOrDefault(e => deviceType == null ? typeof(IDtmChannel).IsAssignableFrom(e.DtmType) && !e.DeviceTypeElement.OuterXml.Contains("\"required\"") : e.DeviceType == deviceType);
            DtmNode node = entry == null ? null : host.AddDtm(entry, null, null);
            if (node == null)
            {
                return false;
            }
            Control shown = null;
            Action<string, Control> show = host.ShowControl;
            host.ShowControl = (title, control) => { shown = control; show(title, control); };
            DtmFunction ui = FrameHost.GetFunctions(node.Dtm).FirstOrDefault(f => f.HasUI && f.Enabled);
            string invokeId = ui == null ? null : host.OpenControl(node, ui.CallXml);
            await Task.Delay(1000);
            // As the user would: the first text box of the panel (the port) gets the simulated controller's port.
            Control port = shown == null ? null : Descendants(shown).FirstOrDefault(c => c is ComboBox || c is TextBox);
            if (port != null) port.Text = "SIM";
            host.Connect(node);
            for (int i = 0; i < 50 && !node.Online; i++) await Task.Delay(100);
            foreach (DtmFunction scan in FrameHost.GetFunctions(node.Dtm).Where(f => !f.HasUI && f.Enabled && f.Label.IndexOf("scan", StringComparison.OrdinalIgnoreCase) >= 0))
            {
                host.RunFunction(node, scan);
                for (int i = 0; i < 300 && finished == null; i++) await Task.Delay(100);
            }
            await Task.Delay(500);
            bool transfers = await DemoDevices(host, node);
            bool station = await DemoStation(host, entry);
            if (invokeId != null) host.CloseActiveXControlRequest(invokeId);
            host.Disconnect(node);
            for (int i = 0; i < 50 && node.Online; i++) await Task.Delay(100);
            await Task.Delay(500);
            string file = Path.Combine(Path.GetTempPath(), "FdtFrameDemo.xml");
            int count = host.Nodes.Count;
            host.Save(file);
            host.Load(file);
            await Task.Delay(500);
            host.Export(Path.Combine(Path.GetTempPath(), "FdtFrameDemo.structure.xml"));
            host.WriteLog("Demo: " + count + " DTM(s) saved, " + host.Nodes.Count(n => n.Dtm != null) + " loaded; scan " + (finished ?? "did not finish"));
            return node.Online == false && host.Nodes.Count == count && transfers && station;
        }

        /// <summary>
        /// The devices the scan found: each goes online, shows its first UI (the data it holds), uploads and downloads.
        /// A device with channels then gets a guest placed on each channel (the first device type of its vendor the channel
        /// accepts), which does the same through its host before the host goes offline.
        /// </summary>
        private static async Task<bool> DemoDevices(FrameHost host, DtmNode parent, bool placeGuests = true)
        {
            bool ok = true;
            foreach (DtmNode device in parent.Children.ToList())
            {
                string done = null;
                Control shown = null;
                Action<string> log = text => { if (text.StartsWith("Upload finished") || text.StartsWith("Download finished")) done = text; };
                Action<string, Control> show = host.ShowControl;
                host.Log += log;
                host.ShowControl = (title, control) => { shown = control; show(title, control); };
                host.Connect(device);
                DtmFunction ui = FrameHost.GetFunctions(device.Dtm).FirstOrDefault(f => f.HasUI && f.Enabled);
                string invokeId = ui == null ? null : host.OpenControl(device, ui.CallXml);
                host.ShowControl = show;
                foreach (Func<DtmNode, bool> request in new Func<DtmNode, bool>[] { host.Upload, host.Download })
                {
                    done = null;
                    if (request(device))
                        for (int i = 0; i < 100 && done == null; i++) await Task.Delay(100);
                    ok &= done != null && done.EndsWith(" ok");
                }
                host.Log -= log;
                await Task.Delay(200);
                TextBox data = shown == null ? null : Descendants(shown).OfType<TextBox>().FirstOrDefault();
                if (invokeId != null && data != null) host.WriteLog(device.SystemTag + " shows: " + data.Text.Replace(Environment.NewLine, "; "));
                if (invokeId != null) host.CloseActiveXControlRequest(invokeId);
                if (placeGuests)
                {
                    CatalogEntry own = host.Catalog.Find(device.DeviceType, null);
                    foreach (string channel in FrameHost.GetChannels(device.Dtm).Keys)
                        host.Catalog.Entries.Where(e => e.Vendor == own.Vendor && e.DeviceType != device.DeviceType).Any(e => host.AddDtm(e, device, channel) != null);
                    ok &= await DemoDevices(host, device, false);
                }
                host.Disconnect(device);
                for (int i = 0; i < 50 && device.Online; i++) await Task.Delay(100);
            }
            return ok;
        }

        /// <summary>
        /// A safety station under a second bus master: its head DTM on the RK512 channel, a module DTM of each other device
        /// type of the head's vendor on its backplane, a scanner on its first EFI channel; the scanner's tag set in the frame
        /// is read back from the head's station.
        /// </summary>
        private static async Task<bool> DemoStation(FrameHost host, CatalogEntry master)
        {
            CatalogEntry headEntry = host.Catalog.Find(HeadDeviceType, null);
            DtmNode comm = headEntry == null ? null : host.AddDtm(master, null, null);
            await Task.Delay(500);
            DtmNode head = comm == null ? null : host.AddDtm(headEntry, comm, FrameHost.GetChannels(comm.Dtm).Keys.First());
            if (head == null)
            {
                return false;
            }
            List<string> channels = FrameHost.GetChannels(head.Dtm).Keys.ToList();
            foreach (CatalogEntry module in host.Catalog.Entries.Where(e => e.Vendor == headEntry.Vendor && e != headEntry).ToList())
            {
                host.AddDtm(module, head, channels[0]);
            }
            DtmNode scanner = host.Catalog.Entries.Where(e => e.Vendor != headEntry.Vendor).Select(e => host.AddDtm(e, head, channels[1])).FirstOrDefault(n => n != null);
            bool ok = scanner != null && host.SetTag(scanner, "Scanner 1") && FrameHost.GetTag(scanner.Dtm) == "Scanner 1";
            // The configuration function of the head and of each module DTM opens the station's window.
            foreach (DtmNode device in new[] { head }.Concat(head.Children.Where(c => c.ChannelName == channels[0])))
            {
                DtmFunction configuration = FrameHost.GetFunctions(device.Dtm).FirstOrDefault(f => f.HasUI && f.Enabled);
                string invokeId = configuration == null ? null : host.OpenControl(device, configuration.CallXml);
                ok &= invokeId != null && host.CloseActiveXControlRequest(invokeId);
            }
            // Online: the bus master on the simulated line; the head's Connect takes the station online, its Identify reads
            // the station from the controller (its module DTMs follow), then the station is downloaded and uploaded.
            ok &= await SelectPort(host, comm, "SIM") && host.Connect(comm);
            for (int i = 0; i < 50 && !comm.Online; i++) await Task.Delay(100);
            ok &= host.Connect(head);
            for (int i = 0; i < 50 && !head.Online; i++) await Task.Delay(100);
            IStationStatus status = ((IHeadDtm)head.Dtm).Station.QueryFdtInterface<IStationStatus>();
            host.WriteLog("Station read online: " + status.OnlineState + ", head firmware " + status.HeadFirmwareVersion);
            ok &= head.Online && !status.OnlineState.IsOffline;
            ok &= await Finished(host, "Function finished", () => host.RunFunction(head, FrameHost.GetFunctions(head.Dtm).First(f => f.Id == IdentifyFunctionId)));
            ok &= await Finished(host, "Download finished", () => host.Download(head));
            ok &= await Finished(host, "Upload finished", () => host.Upload(head));
            host.WriteLog("Station: " + string.Join(", ", head.Children));
            // The FlexiLink network of the second simulated bus: a scan creates a head DTM per station.
            DtmNode network = host.AddDtm(master, null, null);
            ok &= await SelectPort(host, network, "SIMFLEXILINK") && host.Connect(network);
            for (int i = 0; i < 50 && !network.Online; i++) await Task.Delay(100);
            await Task.Delay(1000);
            ok &= await Finished(host, "Function finished", () => host.RunFunction(network, FrameHost.GetFunctions(network.Dtm).First(f => f.Label == "Scan")));
            ok &= network.Children.Count(c => c.DeviceType == HeadDeviceType) == 2;
            host.Disconnect(network);
            host.Disconnect(head);
            for (int i = 0; i < 50 && head.Online; i++) await Task.Delay(100);
            ok &= !head.Online && status.OnlineState.IsOffline;
            host.Disconnect(comm);
            return ok;
        }

        /// <summary>Sets the port in the bus master's port settings, as the user does in its panel, and waits until it is online.</summary>
        private static async Task<bool> SelectPort(FrameHost host, DtmNode master, string port)
        {
            await Task.Delay(500);
            Control shown = null;
            Action<string, Control> show = host.ShowControl;
            host.ShowControl = (title, control) => { shown = control; show(title, control); };
            string invokeId = host.OpenControl(master, FrameHost.GetFunctions(master.Dtm).First(f => f.HasUI).CallXml);
            host.ShowControl = show;
            Control box = shown == null ? null : Descendants(shown).FirstOrDefault(c => c is ComboBox || c is TextBox);
            if (box == null)
            {
                return false;
            }
            box.Text = port;
            host.CloseActiveXControlRequest(invokeId);
            await Task.Delay(200);
            return true;
        }

        /// <summary>Runs the request and waits for the log line that starts so; true when it ends with " ok".</summary>
        private static async Task<bool> Finished(FrameHost host, string start, Func<bool> request)
        {
            string done = null;
            Action<string> log = text => { if (text.StartsWith(start)) done = text; };
            host.Log += log;
            bool ok = request();
            for (int i = 0; ok && i < 300 && done == null; i++) await Task.Delay(100);
            host.Log -= log;
            return done != null && done.EndsWith(" ok");
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }
    }
    /// <summary>Writes the log4net messages of the DTMs and the station to the frame's log pane.</summary>
    internal sealed class LogPaneAppender : log4net.Appender.AppenderSkeleton
    {
        private readonly FrameHost _host;

        public LogPaneAppender(FrameHost host)
        {
            _host = host;
        }

        protected override void Append(log4net.Core.LoggingEvent loggingEvent)
        {
            _host.WriteLog(loggingEvent.Level + ": " + loggingEvent.RenderedMessage
                + (loggingEvent.ExceptionObject == null ? "" : " (" + loggingEvent.ExceptionObject.Message + ")"));
        }
    }
}
