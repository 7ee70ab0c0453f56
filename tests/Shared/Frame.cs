using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FdtFrame;
using Jigfdt.Fdt100;

namespace FdtFrame.Tests
{
    /// <summary>The frame example's host on the test thread, made a WinForms UI thread.</summary>
    internal sealed class Frame : IDisposable
    {
        public const string CommDtmType = "MELSEC Communication DTM";
        public readonly FrameHost Host;
        public readonly List<string> Log = new List<string>();
        public Control Shown;

        public Frame()
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Host = new FrameHost();
            Host.Log += text => { lock (Log) Log.Add(text); };
            Host.ShowControl = (title, control) => Shown = control;
            Host.Catalog.Load(AppDomain.CurrentDomain.BaseDirectory, Host);
        }

        public DtmNode AddCommDtm()
        {
            return Host.AddDtm(Host.Catalog.Entries.First(e => e.DeviceType == CommDtmType), null, null);
        }

        public CatalogEntry Entry(string deviceType)
        {
            return Host.Catalog.Entries.Single(e => e.DeviceType == deviceType);
        }

        /// <summary>The comm DTM at the root, its port set to the simulated controller in its panel, online.</summary>
        public DtmNode OnlineCommDtm()
        {
            DtmNode node = AddCommDtm();
            SelectSimulator(node);
            Host.Connect(node);
            WaitFor(() => node.Online);
            return node;
        }

        /// <summary>Opens the DTM's port-settings panel, picks the simulated controller's port there and closes it.</summary>
        public void SelectSimulator(DtmNode node)
        {
            string invokeId = Host.OpenControl(node, FrameHost.GetFunctions(node.Dtm).First(f => f.HasUI).CallXml);
            Descendants(Shown).OfType<ComboBox>().First().Text = "SIM";
            Host.CloseActiveXControlRequest(invokeId);
        }

        public bool LogHas(string text)
        {
            lock (Log) return Log.Any(l => l.Contains(text));
        }

        /// <summary>The text of the last log line that starts so, once there is one.</summary>
        public string WaitForLog(string start)
        {
            string line = null;
            WaitFor(() => { lock (Log) line = Log.LastOrDefault(l => l.StartsWith(start)); return line != null; });
            lock (Log) Log.RemoveAll(l => l.StartsWith(start));
            return line;
        }

        /// <summary>Pumps the UI thread until the condition holds (DTMs send to it from the server's thread).</summary>
        public static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 1000 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return condition();
        }

        public static IFdtChannel Channel(DtmNode node, string name)
        {
            return FrameHost.GetChannels(node.Dtm)[name];
        }

        public static IEnumerable<Control> Descendants(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        public void Dispose()
        {
            Host.Clear();
        }
    }
}
