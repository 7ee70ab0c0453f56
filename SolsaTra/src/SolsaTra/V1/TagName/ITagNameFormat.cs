/*
 * Describes a tag name format as a delimiter and parts, applied to data through a formatter;
 * Changed signals edits.
 */
using System;
using System.Collections.Generic;

namespace SolsaTra.V1.TagName
{
    public interface ITagNameFormat
    {
        string Delimiter { get; }
        IEnumerable<TagNameFormatPart> FormatParts { get; }
        string ApplyFormat(ITagNameFormatter formatter, object data);

        event EventHandler Changed;
    }
}
