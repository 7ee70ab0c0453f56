using System.Collections.Generic;

using SolsaTra.V1.Misc;
using SolsaTra.V1.Module.Module;

namespace SolsaTra.V1.PI
{
    /// <summary>
    /// Interface addressing a group in the process image area. The implementing
    /// class can access the process image area and show informations about it.
    /// </summary>
    public interface IProcessImageGroup
    {
        /// <summary>
        /// Collection of process image bytes the group provides
        /// </summary>
        IEnumerable<IProcessImageByte> Bytes { get; }

        /// <summary>
        /// Icon for this group of bytes
        /// </summary>
        IImageAccess Image { get; }

        /// <summary>
        /// The module this group belongs to
        /// </summary>
        IModule Container { get; }

        /// <summary>
        /// Index to sort process image data with. Items with lower index
        /// shall appear first, items with same index shall appear in arbitrary
        /// order.
        /// </summary>
        int SortIndex { get; }

        /// <summary>
        /// Title of the group
        /// </summary>
        string Title { get; }

        /// <summary>
        /// True if this group provides bytes that can receive channel tag names,
        /// otherwise false.
        /// </summary>
        bool CanEditTagName { get; }

        /// <summary>
        /// Tag name of the group
        /// </summary>
        string TagName { get; set; }

        /// <summary>
        /// Tooltip text of the group
        /// </summary>
        string Tooltip { get; }

        /// <summary>
        /// Gets IProcessImageByte collection according to specified SourceType
        /// </summary>
        /// <param name="sourceType"></param>
        IEnumerable<IProcessImageByte> GetBytes(SourceType sourceType);
    }
}
