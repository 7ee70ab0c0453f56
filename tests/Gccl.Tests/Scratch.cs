using System.Linq;
using System.Windows.Forms;
using Norvatec.SyteVo.FSModule.G485Module.Module;
using Norvatec.SyteVo.FSModule.Gccl.ConfigPages;
using SolsaTra.V1.Module.ConfigPages;
using Xunit;
using Xunit.Abstractions;
namespace Gccl.Tests
{
    public class Scratch : IClassFixture<Registration>
    {
        private readonly ITestOutputHelper _o;
        public Scratch(ITestOutputHelper o) { _o = o; System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext()); }
        [Fact]
        public void Dialog()
        {
            var station = (Norvatec.SyteVo.FSStation.Station.Fdt.SafetyStation)Norvatec.SyteVo.FSStation.Station.Fdt.StationFactory.CreateStation(new Norvatec.SyteVo.FSStation.Station.Fdt.CreateStationInfo { RequiredBusCategories = new[] { GcclTests.Rk512 }, SupportedBusCategories = new[] { GcclTests.Backplane } });
            station.CreateInstance("CPU0", null);
            station.InsertDtm(new SolsaTra.V1.Station.Fdt.ModuleList.InsertDtmInfo(SolsaTra.PrivateInterfaces.Fdt.DtmAddresses.GetModuleAddress(0), "Gccl"));
            var gw = (G485BackplaneModule)station.Cml[1];
            station.SaveInstance(); station.UpdateIsDirty();
            int step = 0;
            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) => {
                var forms = Application.OpenForms.Cast<Form>().ToArray();
                _o.WriteLine(step + " forms: " + string.Join(",", forms.Select(f => f.GetType().Name + ":" + f.Text)));
                var dlg = forms.Last();
                if (step == 0) {
                    var all = Desc(dlg).ToArray();
                    _o.WriteLine(string.Join(",", all.OfType<TabPage>().Select(t => t.Text)));
                    _o.WriteLine(string.Join(",", all.OfType<RadioButton>().Select(t => t.Text + t.Checked)));
                    all.OfType<RadioButton>().First(r => r.Name == "_rb2StationOccupied").Checked = true;
                } else if (step == 1) { dlg.DialogResult = DialogResult.Yes; }
                else if (step == 2) { var ok = Desc(dlg).OfType<Button>().First(b => b.DialogResult == DialogResult.OK); _o.WriteLine("ok " + ok.Text); ok.PerformClick(); }
                else timer.Stop();
                step++;
            };
            timer.Start();
            gw.WI.Services.Get<IModuleConfigPageFactory>().ShowConfigDialog(new ShowConfigDialogOptions());
            timer.Stop();
            station.UpdateIsDirty();
            _o.WriteLine("stations " + ((Norvatec.SyteVo.FSModule.Gccl.RI.IGcclModuleRIRevision1)gw.WI.Services.Get<Norvatec.SyteVo.FSModule.Gccl.RI.IGcclModuleRIRevision1>()).ConfigNumberOfOccupiedStations + " dirty " + station.IsDirty);
            var fp = gw.CreateFaceplate();
            _o.WriteLine("fp " + fp.MinSize + " " + fp.FaceplateType);
        }
        static System.Collections.Generic.IEnumerable<Control> Desc(Control c) { foreach (Control x in c.Controls) { yield return x; foreach (var y in Desc(x)) yield return y; } }
    }
}
