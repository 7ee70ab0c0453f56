/*
 * Holds one process-wide tag name format, starting with a do-nothing format so that Format is
 * never null; the setter rejects null with ArgumentNullException.
 */
using System;
using System.Collections.Generic;

namespace SolsaTra.V1.TagName
{
    public static class TagNameFormatProvider
    {
        private static ITagNameFormat _format = new NullTagNameFormat();

        private sealed class NullTagNameFormat : ITagNameFormat
        {
            #region ITagNameFormat Members

            public string Delimiter
            {
                get { return null; }
            }
            public IEnumerable<TagNameFormatPart> FormatParts
            {
                get { return new TagNameFormatPart[0]; }
            }

            /// <summary>
            /// Returns null for any input, so callers receive null until a real format is assigned.
            /// </summary>
            public string ApplyFormat(ITagNameFormatter formatter, object data)
            {
                return null;
            }

#pragma warning disable 67
            public event EventHandler Changed = (x, y) => { };
#pragma warning restore 67

            #endregion
        }

        public static ITagNameFormat Format
        {
            get { return _format; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                _format = value;
            }
        }
    }
}
