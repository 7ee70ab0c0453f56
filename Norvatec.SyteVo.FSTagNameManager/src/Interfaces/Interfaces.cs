/*
 * Defines the contracts that tree items offer to the tag-name UI: a state, child items, a sort
 * position and a change event, plus opt-in extensions for an image and title, a segment id,
 * per-bit tag names and group or byte tag names. UI code finds these capabilities by casting an
 * item to the more specific interfaces, so one object can implement several of them and be treated
 * differently depending on which one is tested first.
 */
using System.Collections.Generic;
using SolsaTra.V1.Misc;
using SolsaTra.V1.PI;

namespace Norvatec.SyteVo.FSTagNameManager.Interfaces
{
    internal enum ItemState
    {
        New,
        Normal,
        MustDelete
    }
}

namespace Norvatec.SyteVo.FSTagNameManager.Interfaces
{
    /// <summary>
    /// Base interface for elements that can be displayed in the TreeView.
    /// </summary>
    internal interface ITnmItem
    {
        ItemState State { get; }

        /// <summary>
        /// Children of mixed kinds live in this one sequence, and consumers pick out the kind they
        /// need by interface type.
        /// </summary>
        IEnumerable<ITnmItem> Items { get; }


        /// <summary>
        /// Lower values come first; BitsTreeNode orders its rows by ascending SortIndex.
        /// </summary>
        int SortIndex { get; }
        event System.EventHandler Changed;
    }
}

namespace Norvatec.SyteVo.FSTagNameManager.Interfaces
{
    internal interface ITnmItemWithBitmask
    {
        IEnumerable<BitLocation> AvailableBits { get; }

        bool ShowBitMask { get; }
    }
}

namespace Norvatec.SyteVo.FSTagNameManager.Interfaces
{
    /// <summary>
    /// Opt-in interface for TnmItems wishing to display an image and a title in the TreeView.
    /// </summary>
    internal interface ITnmTreeItem : ITnmItem
    {
        IImageAccess Image { get; }

        string Title { get; }
    }
}

namespace Norvatec.SyteVo.FSTagNameManager.Interfaces
{
    internal interface ITnmSegmentItem : ITnmItem
    {
        string Id { get; }
    }
}

namespace Norvatec.SyteVo.FSTagNameManager.Interfaces
{
    internal interface ITnmBitItem : ITnmTreeItem, ITnmItem
    {
        BitLocation Location { get; }

        string UserTagName { get; set; }

        bool IsUserTagNameEditable { get; }

        string Clamp { get; }

        bool IsInput { get; }

        bool IsOutput { get; }
    }
}

namespace Norvatec.SyteVo.FSTagNameManager.Interfaces
{
    internal interface ITnmGroupItem : ITnmTreeItem, ITnmItem
    {
        bool CanEditTagName { get; }
        string TagName { get; set; }
    }
}

namespace Norvatec.SyteVo.FSTagNameManager.Interfaces
{
    internal interface ITnmByteItem : ITnmTreeItem, ITnmItem
    {
        bool CanEditTagName { get; }
        string TagName { get; set; }
    }
}
