/*
 * Shows the bit-level children of a tree item as a vertical stack of BitControl rows inside a
 * single tree node. Create builds a node only when the containing item has at least one
 * ITnmBitItem child. The child-control overrides add or drop one BitControl per bit item, matched
 * by item identity so no item gets two rows. UpdateChildIndexes orders the rows by SortIndex, and
 * the layout methods stack them and line up their tag-name text boxes. Back colour and read-only
 * state set on the node are pushed to every existing row, and new rows copy them when created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norvatec.SyteVo.Misc.UIControls;
using SolsaTra.V1.Misc;
using FSResourceManagement;
using Norvatec.SyteVo.Misc.Utils;
using Norvatec.SyteVo.Misc.Utils.Misc;
using Norvatec.SyteVo.FSTagNameManager.Interfaces;
using Norvatec.SyteVo.FSTagNameManager.Properties;
using Norvatec.SyteVo.FSTagNameManager.UI;

namespace Norvatec.SyteVo.FSTagNameManager.UI
{
    internal sealed class BitsTreeNode : BaseTreeNode
    {
        private IContainer components;

        private TextLocalizer _textLocalizer;


        /// <summary>
        /// Private so that Create is the way in and can refuse items without bit children; the
        /// localizer only exists after InitializeComponent, so that call must come before the
        /// resource package is set.
        /// </summary>
        private BitsTreeNode(ITnmTreeItem containingItem) : base(containingItem)
        {
            InitializeComponent();

            DoubleBuffered = true;

            // Set the Resource Package at the Text Localizer instance
            _textLocalizer.ResourcePackage = ResourceHelper.ResourcePackage;

            UpdateUI();
        }

        public static BitsTreeNode Create(ITnmTreeItem containingItem)
        {
            // The loop body runs at most once: it returns a node for the first element the
            // iteration yields, and null when it yields none.
            foreach (var item in Iterator.IterateAs<ITnmBitItem>(containingItem.Items))
            {
                return new BitsTreeNode(containingItem);
            }

            return null;
        }

        /// <summary>
        /// Rows keep the node's colour because the setter copies the value onto each BitControl.
        /// </summary>
        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                base.BackColor = value;

                foreach (BitControl child in BitControls)
                {
                    child.BackColor = value;
                }
            }
        }
        
        private IEnumerable<BitControl> BitControls
        {
            get { return Iterator.IterateAs<BitControl>(Controls); }
        }


        /// <summary>
        /// The node sorts by the smallest index among the item and its bit children: item 5 with
        /// bits at 7 and 3 gives 3.
        /// </summary>
        protected override int SortIndex
        {
            get
            {
                int result = Item.SortIndex;
                foreach (ITnmItem item in Item.Items)
                {
                    if (item is ITnmBitItem)
                    {
                        result = Math.Min(result, item.SortIndex);
                    }
                }

                return result;
            }
        }

        #region Disposing

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    // The container owns the text localizer, so disposing it releases that too.
                    MemberDisposer.Dispose(ref components);
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #endregion


        #region Layout

        protected override void LayoutForCollapsedMode()
        {
            // Display "Expanded", otherwise the bits cannot be seen

            LayoutForExpandMode();
        }


        /// <summary>
        /// Rows are placed one below the other with a 1-pixel gap: two rows of height 20 sit at 0
        /// and 21, offset ends at 42 and Height becomes 45; with no rows Height is 3.
        /// </summary>
        protected override void LayoutForExpandMode()
        {
            SuspendLayout();

            int offset = 0;
            foreach (BitControl bitControl in BitControls)
            {
                bitControl.Bounds = new Rectangle(0, offset, Width, bitControl.Height);
                offset = bitControl.Bottom + 1;
            }

            Height = offset + 3;

            LayoutTagNameTextBox();
            ResumeLayout(false);
        }


        private void LayoutTagNameTextBox()
        {
            int newLeft = GetTagNameTextBoxLeft();
            // The text boxes start where the base class says and stop 5 pixels short of the right
            // edge.
            int newWidth = Width - newLeft - 5;

            foreach (BitControl bitControl in BitControls)
            {
                bitControl.AlignTagNameTextBox(newLeft, newWidth);
            }
        }
        #endregion


        protected override void OnReadOnlyChanged(EventArgs args)
        {
            base.OnReadOnlyChanged(args);

            foreach (BitControl bitControl in BitControls)
            {
                bitControl.ReadOnly = ReadOnly;
            }
        }


        protected override void UpdateChildIndexes()
        {
            SuspendLayout();

            // Sorting a copy lets IndexOf on that copy give each row its target position in
            // Controls.
            List<BitControl> children = new List<BitControl>(BitControls);
            children.Sort((a, b) => a.Item.SortIndex.CompareTo(b.Item.SortIndex));
            foreach (BitControl child in children)
            {
                // Rows follow the order of the bit items.
                Controls.SetChildIndex(child, children.IndexOf(child));
            }

            ResumeLayout();
        }

        protected override void CreateChildControl(ITnmItem childItem)
        {
            ITnmBitItem bitItem = childItem as ITnmBitItem;
            if (bitItem == null)
            {
                return;
            }

            // Reusing an existing row for the same item keeps repeated calls from adding
            // duplicates.
            BitControl control = FindBitControl(childItem);
            if (control == null)
            {
                control = new BitControl(bitItem);                
                // A new row must take over the node's current colour and read-only state, since
                // the property setters only reach rows that already exist.
                control.BackColor = BackColor;
                control.ReadOnly = ReadOnly;

                Controls.Add(control);
            }
        }

        protected override void RemoveChildControl(ITnmItem childItem)
        {
            BitControl control = FindBitControl(childItem);
            if (control != null)
            {
                Controls.Remove(control);
            }
        }


        /// <summary>
        /// Matches rows by reference equality of their items; returns null when no row shows the
        /// item.
        /// </summary>
        private BitControl FindBitControl(ITnmItem item)
        {
            foreach (BitControl child in BitControls)
            {
                if (child.Item == item)
                {
                    return child;
                }
            }

            return null;
        }

        public override string ToString()
        {
            return "Bits of " + Item;
        }


        #region UI

        /// <summary>
        /// The container is created first because the localizer registers with it and Dispose later
        /// releases it through that container.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _textLocalizer = new TextLocalizer(components);

            SuspendLayout();

            AlwaysShowCollapseView = false;
            BackColor = Color.FromArgb(224, 224, 224);
            ForeColor = Color.FromArgb(153, 153, 153);
            IsDesignTimeExpanded = true;
            Name = "BitsTreeNode";
            Size = new Size(487, 28);

            ResumeLayout(false);
        }

        #endregion
    }
}
