using System.Linq;
using FdtFrame;
using FdtFrame.Tests;
using Xunit;
using Xunit.Abstractions;

public class Scratch
{
    private readonly ITestOutputHelper _out;
    public Scratch(ITestOutputHelper o) { _out = o; }

    [Fact]
    public void Explore()
    {
        using (Frame frame = new Frame())
        {
            try
            {
                foreach (var e in frame.Host.Catalog.Entries) _out.WriteLine("entry " + e);
                DtmNode comm = frame.OnlineCommDtm();
                DtmNode head = frame.Host.AddDtm(frame.Entry("CPU0"), comm, "RK512");
                _out.WriteLine("head " + head);
                foreach (var f in FrameHost.GetFunctions(head.Dtm)) _out.WriteLine("fn " + f.Id + " " + f.Label + " " + f.Enabled);
                _out.WriteLine("connect " + frame.Host.Connect(head));
                foreach (var f in FrameHost.GetFunctions(head.Dtm)) _out.WriteLine("fn " + f.Id + " " + f.Label + " " + f.Enabled);
                var identify = FrameHost.GetFunctions(head.Dtm).FirstOrDefault(f => f.Id == 200);
                if (identify != null)
                {
                    _out.WriteLine("run " + frame.Host.RunFunction(head, identify));
                    Frame.WaitFor(() => frame.LogHas("Function finished"));
                }
                Frame.WaitFor(() => false);
                _out.WriteLine("children " + string.Join(",", head.Children));
            }
            finally
            {
                lock (frame.Log) foreach (var l in frame.Log) _out.WriteLine(l);
            }
        }
    }
}
