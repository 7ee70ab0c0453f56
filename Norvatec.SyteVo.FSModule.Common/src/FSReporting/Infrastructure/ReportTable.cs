using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Norvatec.SyteVo.FSReporting.Infrastructure
{
    /// <summary>A table of a report: rows of cells, with an optional title.</summary>
    public class ReportTable : IContentGenerator
    {
        public ReportTable()
        {
            Rows = new List<string[]>();
        }

        public string Title { get; set; }
        public IList<string[]> Rows { get; }

        public virtual string Generate()
        {
            return new XElement("Table", Title == null ? null : new XAttribute("Title", Title),
                Rows.Select(r => new XElement("Row", r.Select(c => new XElement("Cell", c))))).ToString();
        }
    }

    /// <summary>
    /// Renders report XML (chapters, tables with rows of cells) as text: each title on a line of its own,
    /// each row as its cells separated by " | ", indented by depth.
    /// </summary>
    public static class ReportText
    {
        public static string Render(string xml)
        {
            var text = new StringBuilder();
            Render(XElement.Parse(xml), 0, text);
            return text.ToString();
        }

        private static void Render(XElement element, int depth, StringBuilder text)
        {
            if (element.Name == "Row")
            {
                text.Append(' ', 2 * depth).AppendLine(string.Join(" | ", element.Elements("Cell").Select(c => c.Value)));
                return;
            }
            string title = (string)element.Attribute("Title");
            if (!string.IsNullOrEmpty(title))
            {
                text.Append(' ', 2 * depth).AppendLine(title);
            }
            foreach (XElement child in element.Elements())
            {
                Render(child, depth + 1, text);
            }
        }
    }
}
