using System.Linq;
using FdtFrame;
using FdtFrame.Tests;
using SolsaTra.PrivateInterfaces.Fdt;
using SolsaTra.V1.Dtm;
using SolsaTra.V1.Station.Fdt;
using Xunit;

namespace HeadDtm.Tests
{
    public class HeadDtmTests
    {
        [Fact]
        public void HeadUnderCommDtm_CreatesItsStation_WithChannelsAndChildren()
        {
            using (Frame frame = new Frame())
            {
                try {
                DtmNode comm = frame.AddCommDtm();
                DtmNode head = frame.Host.AddDtm(frame.Entry("CPU0"), comm, "RK512");
                Assert.NotNull(head);
                Assert.Equal(new[] { "Backplane", "EFI1", "EFI2" }, FrameHost.GetChannels(head.Dtm).Keys);
                IStation station = ((IHeadDtm)head.Dtm).Station;
                Assert.NotNull(station);
                var ml = station.QueryFdtInterface<SolsaTra.V1.Station.Fdt.ModuleList.IStationModuleList>();
                System.Console.WriteLine("CanInsert " + ml.CanInsertDtm(new SolsaTra.V1.Station.Fdt.ModuleList.InsertDtmInfo(new DtmAddress("EFI1", 0), "S3000")));
                System.Console.WriteLine("Cml " + station.QueryFdtInterface<SolsaTra.V1.Station.Cml.IStationCml>().Cml.Count);
                DtmNode root = frame.Host.AddDtm(frame.Entry("S3000"), null, null);
                System.Console.WriteLine("PARAMS " + ((Jigfdt.Fdt100.IDtmParameter)root.Dtm).GetParameters("FDT"));
                System.Console.WriteLine("HEADPARAMS " + ((Jigfdt.Fdt100.IDtmParameter)head.Dtm).GetParameters("FDT"));
                DtmNode scanner = frame.Host.AddDtm(frame.Entry("S3000"), head, "EFI1");
                Assert.NotNull(scanner);
                } finally { System.Console.WriteLine(string.Join("\n", frame.Log)); }
            }
        }
    }
}
