/*
 * A plain settable property bag implementing IModuleUIInfo for one module type: its localizable
 * title and description, its images for normal, disabled, drag, PI and viewer display, a sort
 * value and a type code.
 */
using SolsaTra.V1.Misc;
using SolsaTra.V1.Module.ModuleType;

namespace SolsaTra.V1.Implementations.Module.ModuleType
{
    /// <summary>The texts and images with which a module type is shown.</summary>
    public class ModuleUIInfo : IModuleUIInfo
    {
        public Localizable<string> Description { get; set; }
        public IImageAccess DisabledImage { get; set; }
        public IImageAccess DragImage { get; set; }
        public IImageAccess NormalImage { get; set; }
        public IImageAccess PIImage { get; set; }
        public IImageAccess PmlViewerImage { get; set; }
        public int SortValue { get; set; }
        public Localizable<string> Title { get; set; }
        public string TypeCode { get; set; }
    }
}
