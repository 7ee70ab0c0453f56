/*
 * Adds string settings to IUIData: a typed Value, a length limit and optional ASCII-only
 * replacement.
 */
using System.Reflection;

namespace lib.WpfExtensions.Core.Data
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public interface IStringUIData : IUIData
    {
        string Value { get; set; }
        int MaxLength { get; }
        bool AllowOnlyAscii { get; set; }
        char NonAsciiReplacementCharacter { get; set; }
    }
}
