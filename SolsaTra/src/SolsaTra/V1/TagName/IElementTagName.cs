/*
 * Adds element details to a tag name: clamp, title, single-channel flag, position and the owning
 * module's tag name.
 */
namespace SolsaTra.V1.TagName
{
    public interface IElementTagName : ITagName
    {
        string Clamp { get; set; }
        string ElementTitle { get; set; }
        bool IsElementSingleChannel { get; set; }
        IModuleTagName ModuleTagName { get; set; }
        string Position { get; }
    }
}
