/*
 * Keeps a panel of nested user controls in step with a tree of items. Each node listens to its
 * item's Changed event, and UpdateUI reconciles the child controls against the item's current
 * children, reorders them by SortIndex and then lays the node out again. Layout runs through
 * LayoutNode, which picks the derived collapsed layout or the stacked expanded one. While that
 * pass runs it sets a flag, so child size changes fired by the pass itself don't start a nested
 * pass. Read-only state passes down to child nodes, while the tag name column is measured from the
 * outermost node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Norvatec.SyteVo.FSTagNameManager.Interfaces;
using Norvatec.SyteVo.Misc.UIControls.Buttons;
using Norvatec.SyteVo.Misc.Utils.Misc;

namespace Norvatec.SyteVo.FSTagNameManager.UI
{
    /// <summary>
    /// A node of the tag name tree: shows one item, keeps a child node per child item (removed when the
    /// item is deleted or gone), expands and collapses, and stacks its children when expanded.
    /// Derived nodes call <see cref="UpdateUI"/> at the end of their constructors.
    /// </summary>
    internal abstract class BaseTreeNode : UserControl
    {
        private readonly ITnmTreeItem _item;
        private ExpandButton _expandButton;
        /// <summary>
        /// Null until set, meaning the node follows IsDesignTimeExpanded.
        /// </summary>
        private bool? _isExpanded;
        private bool _readOnly;
        /// <summary>
        /// True only inside LayoutNode; Child_SizeChanged ignores child resizes while it is set,
        /// since the layout itself resizes the children.
        /// </summary>
        private bool _layingOut;
        /// <summary>
        /// Width at the last layout; -1 means never laid out, so OnSizeChanged does nothing before
        /// the first layout.
        /// </summary>
        private int _layoutWidth = -1;

        protected BaseTreeNode(ITnmTreeItem item)
        {
            _item = item;
            // Unsubscribed in Dispose, so a removed node no longer reacts to its item.
            _item.Changed += Item_Changed;
        }

        public ITnmTreeItem Item
        {
            get { return _item; }
        }

        public ExpandButton ExpandButton
        {
            get { return _expandButton; }
            set
            {
                // Detaches from the old button so it no longer toggles this node.
                if (_expandButton != null)
                {
                    _expandButton.Click -= ExpandButton_Click;
                }
                _expandButton = value;
                if (_expandButton != null)
                {
                    _expandButton.Click += ExpandButton_Click;
                }
            }
        }

        /// <summary>Shown only while the node is expanded.</summary>
        public Control ExpandView { get; set; }

        /// <summary>Whether the node starts expanded.</summary>
        public bool IsDesignTimeExpanded { get; set; }

        public bool AlwaysShowCollapseView { get; set; }

        public Padding ChildrenPadding { get; set; }

        public bool IsExpanded
        {
            get { return _isExpanded ?? IsDesignTimeExpanded; }
            set
            {
                // Compared with the effective value, so setting the same value as the design-time
                // default stores it without a relayout.
                bool changed = IsExpanded != value;
                _isExpanded = value;
                if (changed)
                {
                    OnExpandOrCollapse();
                }
            }
        }

        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                if (_readOnly != value)
                {
                    _readOnly = value;
                    // Pushes the new value down to every child node.
                    OnReadOnlyChanged(EventArgs.Empty);
                }
            }
        }

        protected virtual int SortIndex
        {
            get { return _item.SortIndex; }
        }

        private IEnumerable<BaseTreeNode> ChildNodes
        {
            get { return Iterator.IterateAs<BaseTreeNode>(Controls); }
        }

        public void UpdateUI()
        {
            SuspendLayout();
            // Both lists are snapshotted because removing controls while enumerating Controls
            // would change the collection under the loop.
            List<ITnmItem> items = _item.Items.ToList();
            foreach (BaseTreeNode node in ChildNodes.ToList())
            {
                // Nodes whose item is still listed are kept, and so is a child node showing this
                // node's own item.
                if (node._item != _item && !items.Contains(node._item))
                {
                    RemoveChildControl(node._item);
                }
            }
            foreach (ITnmItem child in items)
            {
                // A child flagged MustDelete loses its node even though it is still listed; every
                // other child gets a node if it lacks one.
                if (child.State == ItemState.MustDelete)
                {
                    RemoveChildControl(child);
                }
                else
                {
                    CreateChildControl(child);
                }
            }
            UpdateChildIndexes();
            UpdateUIContent();
            OnExpandOrCollapse();
            // false: no pending layout is run, since OnExpandOrCollapse has already positioned the
            // children.
            ResumeLayout(false);
        }

        protected virtual void UpdateUIContent()
        {
        }

        protected virtual void CreateChildControl(ITnmItem childItem)
        {
            // The lookup keeps one node per item, so repeated UpdateUI calls add no duplicates;
            // items the factory returns null for get no node.
            if (FindChildNode(childItem) == null)
            {
                BaseTreeNode node = UIFactory.CreateTreeNode(childItem);
                if (node != null)
                {
                    AddChild(node);
                }
            }
        }

        protected virtual void RemoveChildControl(ITnmItem childItem)
        {
            BaseTreeNode node = FindChildNode(childItem);
            if (node != null)
            {
                Controls.Remove(node);
                // Disposing also detaches the child's Changed handler.
                node.Dispose();
            }
        }

        protected virtual void UpdateChildIndexes()
        {
            // OrderBy is stable, so equal SortIndex values keep their current order; the control
            // order set here is the order ChildNodes yields and LayoutForExpandMode stacks in.
            List<BaseTreeNode> nodes = ChildNodes.OrderBy(n => n.SortIndex).ToList();
            for (int i = 0; i < nodes.Count; i++)
            {
                Controls.SetChildIndex(nodes[i], i);
            }
        }

        protected void AddChild(BaseTreeNode node)
        {
            node.ReadOnly = ReadOnly;
            // Lets a child that grows or shrinks trigger a relayout of this node while it is
            // expanded.
            node.SizeChanged += Child_SizeChanged;
            Controls.Add(node);
        }

        protected virtual void OnExpandOrCollapse()
        {
            if (_expandButton != null)
            {
                _expandButton.IsExpanded = IsExpanded;
            }
            if (ExpandView != null)
            {
                ExpandView.Visible = IsExpanded;
            }
            foreach (BaseTreeNode node in ChildNodes)
            {
                node.Visible = IsExpanded;
            }
            // Runs after visibility is set and in both states; LayoutNode picks the collapsed or
            // expanded layout.
            LayoutNode();
        }

        protected abstract void LayoutForCollapsedMode();

        /// <summary>Stacks the child nodes inside <see cref="ChildrenPadding"/>.</summary>
        protected virtual void LayoutForExpandMode()
        {
            int y = ChildrenPadding.Top;
            foreach (BaseTreeNode node in ChildNodes)
            {
                // Example: with padding top 4 and bottom 4 and children 20 and 30 high, they go to
                // y 4 and 24, y ends at 54 and this node becomes 58 high. Each child gets the full
                // inner width.
                node.SetBounds(ChildrenPadding.Left, y, Width - ChildrenPadding.Horizontal, node.Height);
                y = node.Bottom;
            }
            Height = y + ChildrenPadding.Bottom;
        }

        protected virtual void OnReadOnlyChanged(EventArgs args)
        {
            foreach (BaseTreeNode node in ChildNodes)
            {
                node.ReadOnly = ReadOnly;
            }
        }

        /// <summary>
        /// The left of the tag name boxes in this node: one column over the whole tree (55 % of the
        /// outermost node, at least 200 px), so that the boxes of all levels line up.
        /// </summary>
        protected int GetTagNameTextBoxLeft()
        {
            BaseTreeNode root = this;
            int offset = 0;
            while (root.Parent is BaseTreeNode)
            {
                offset += root.Left;
                root = (BaseTreeNode)root.Parent;
            }
            // Example: an outermost node 600 px wide gives 330, and a node 20 px in from it gets
            // 310. At 300 px wide, 165 is below the minimum, so the column sits at 200.
            return Math.Max(200, root.Width * 55 / 100) - offset;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Only width changes trigger a relayout; height changes, which the expanded layout
            // makes itself, do not.
            if (_layoutWidth >= 0 && _layoutWidth != Width)
            {
                LayoutNode();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _item.Changed -= Item_Changed;
            }
            base.Dispose(disposing);
        }

        private void LayoutNode()
        {
            _layingOut = true;
            try
            {
                _layoutWidth = Width;
                if (IsExpanded)
                {
                    LayoutForExpandMode();
                }
                else
                {
                    LayoutForCollapsedMode();
                }
            }
            finally
            {
                // Cleared even if a layout method throws, so later child resizes are not ignored
                // for good.
                _layingOut = false;
            }
        }

        private BaseTreeNode FindChildNode(ITnmItem item)
        {
            return ChildNodes.FirstOrDefault(n => n._item == item);
        }

        private void Child_SizeChanged(object sender, EventArgs e)
        {
            if (!_layingOut && IsExpanded)
            {
                LayoutNode();
            }
        }

        private void ExpandButton_Click(object sender, EventArgs e)
        {
            IsExpanded = !IsExpanded;
        }

        private void Item_Changed(object sender, EventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                // The event may come from another thread; the handler is queued on the UI thread
                // and reruns its checks there.
                BeginInvoke(new EventHandler(Item_Changed), sender, e);
                return;
            }
            // A node whose item is to be deleted does not rebuild; it is left for the parent's
            // UpdateUI to remove.
            if (_item.State != ItemState.MustDelete)
            {
                UpdateUI();
            }
        }
    }
}
