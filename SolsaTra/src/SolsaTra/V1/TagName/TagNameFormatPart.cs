/*
 * Names the pieces a tag name format can be built from, numbered 0 to 6.
 */
namespace SolsaTra.V1.TagName
{
    public enum TagNameFormatPart
    {
        Clamp,
        ModuleAddress,
        ModuleTitle,
        ModuleTagName,
        ElementTagName,
        ElementTitle,
        ChannelCount
    }
}
