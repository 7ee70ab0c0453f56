/*
 * Picks the tree node class for an item by testing its interfaces in order: items that are not
 * tree items and bit items get no node, groups and bytes get their own node types, and every other
 * tree item becomes a LocationTreeNode.
 */
using System.Diagnostics.CodeAnalysis;
using Norvatec.SyteVo.FSTagNameManager.Interfaces;

namespace Norvatec.SyteVo.FSTagNameManager.UI
{
    internal static class UIFactory
    {
        public static BaseTreeNode CreateTreeNode(ITnmItem item)
        {
            ITnmTreeItem treeItem = item as ITnmTreeItem;
            if (treeItem == null) return null;

            // Groups are tested before bytes, so an item implementing both becomes a
            // GroupTreeNode.
            ITnmGroupItem group = item as ITnmGroupItem;
            if (group != null)
            {
                return new GroupTreeNode(group);
            }

            ITnmByteItem byteItem = item as ITnmByteItem;
            if (byteItem != null)
            {
                return new ByteTreeNode(byteItem);
            }

            ITnmBitItem bitItem = item as ITnmBitItem;
            if (bitItem != null)
            {
                // Do not allow bit items at root level
                return null;
            }

            return new LocationTreeNode(treeItem);
        }
    }
}
