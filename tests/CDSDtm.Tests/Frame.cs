using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FdtFrame;

namespace CDSDtm.Tests
{
    /// <summary>The frame example's host on the test thread, made a WinForms UI thread (PLAN §7).</summary>
    internal sealed class Frame : IDisposable
    {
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

        public CatalogEntry Entry(string deviceType)
        {
            return Host.Catalog.Entries.Single(e => e.DeviceType == deviceType);
        }

        /// <summary>The comm DTM at the root, its port set to the simulated controller in its panel, online.</summary>
        public DtmNode OnlineCommDtm()
        {
            DtmNode node = Host.AddDtm(Host.Catalog.Entries.First(e => e.Vendor != "NORVATEC AG"), null, null);
            string invokeId = Host.OpenControl(node, FrameHost.GetFunctions(node.Dtm).First(f => f.HasUI).CallXml);
            Descendants(Shown).OfType<ComboBox>().First().Text = "SIM";
            Host.CloseActiveXControlRequest(invokeId);
            Host.Connect(node);
            WaitFor(() => node.Online);
            return node;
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
