using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Norvatec.SyteVo.FSReporting.Infrastructure
{
    /// <summary>A part of a report that writes its XML.</summary>
    public interface IContentGenerator
    {
        string Generate();
    }

    /// <summary>A report chapter: its title and contents.</summary>
    public class Chapter : IContentGenerator
    {
        public Chapter()
        {
            ContentGenerators = new List<IContentGenerator>();
        }

        public string ChapterTitle { get; set; }
        public IList<IContentGenerator> ContentGenerators { get; }

        public string Generate()
        {
            return new XElement("Chapter", new XAttribute("Title", ChapterTitle ?? string.Empty),
                ContentGenerators.Select(c => XElement.Parse(c.Generate()))).ToString();
        }
    }
}
