/*
 * Appends each format part for the data into a StringBuilder; PostProcess then adjusts the
 * finished string.
 */
using System.Text;

namespace SolsaTra.V1.TagName
{
    public interface ITagNameFormatter
    {
        void AppendPart(StringBuilder result, TagNameFormatPart part, object data);
        string PostProcess(string formattedTagName, object data);
    }
}
