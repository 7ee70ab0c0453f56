/*
 * Builds a plain-text station report into a read-only monospace text box. Reload writes each
 * module of the Cml with its default documentation, then each chain's devices in order, each with
 * the "CDSDocumentation" parameter from the DTM callback. StationWindow calls Reload whenever the
 * report view is shown, and ReportText returns the last result.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Norvatec.SyteVo.FSStation.Station.Fdt;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.Report;
using SolsaTra.V1.Station.Fdt;
using SolsaTra.V1.Station.Fdt.FdtParameters;

namespace Norvatec.SyteVo.FSStation.Station.UI
{
    /// <summary>
    /// The report: each module's documentation, then the documentation of each device on the EFI channels
    /// as its DTM gives it ("CDSDocumentation").
    /// </summary>
    public sealed class ReportView : UserControl
    {
        private readonly SafetyStation _station;
        private readonly TextBox _text = new TextBox
        {
            Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, WordWrap = false, ScrollBars = ScrollBars.Both, Font = new Font(FontFamily.GenericMonospace, 9f)
        };

        public ReportView(SafetyStation station)
        {
            _station = station;
            Dock = DockStyle.Fill;
            Controls.Add(_text);
        }

        public string ReportText
        {
            get { return _text.Text; }
        }

        public void Reload()
        {
            var report = new StringBuilder();
            foreach (IModule module in _station.Cml)
            {
                report.AppendFormat("{0} ({1})", module.UIInfo.Title.Current, module.TagName.FormattedTagName).AppendLine();
                // Falls back to the module's service when the property is null; with neither, or
                // without the Default option, only the heading line is written.
                IDocumentation documentation = module.Documentation ?? SafetyStation.GetModuleServiceOf<IDocumentation>(module);
                if (documentation != null && documentation.SupportsOption(DocumentationOption.Default))
                {
                    report.AppendLine(documentation.GetDocumentation(DocumentationOption.Default));
                }
            }
            var parameters = _station.GetDtmCallback<IDtmFdtParameters>();
            foreach (KeyValuePair<string, List<SafetyStation.SdlDevice>> chain in _station.Chains)
            {
                // Depth is the device's index in its chain and forms its address with the chain
                // key: key "A" with index 2 gives the heading "A.2: ..." and DtmAddress("A", 2).
                for (int depth = 0; depth < chain.Value.Count; depth++)
                {
                    report.AppendFormat("{0}.{1}: {2} ({3})", chain.Key, depth, chain.Value[depth].FdtName, chain.Value[depth].TagName).AppendLine();
                    report.AppendLine(parameters.RequestParameter(new DtmAddress(chain.Key, depth), "CDSDocumentation"));
                }
            }
            // Normalizes line ends for the multiline text box: each CRLF first becomes LF, then
            // every LF becomes CRLF, so "a\r\nb\nc" ends as "a\r\nb\r\nc"; replacing LF alone
            // would turn an existing CRLF into CR CR LF.
            _text.Text = report.ToString().Replace("\r\n", "\n").Replace("\n", "\r\n");
        }
    }
}
