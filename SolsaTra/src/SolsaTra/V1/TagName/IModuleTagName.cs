/*
 * Adds the module address, position and title to a tag name, and whether users may edit it.
 */
namespace SolsaTra.V1.TagName
{
    public interface IModuleTagName : ITagName
    {
        bool IsUserTagNameEditable { get; }
        string ModuleAddress { get; set; }
        string ModulePosition { get; set; }
        string ModuleTitle { get; set; }
    }
}
