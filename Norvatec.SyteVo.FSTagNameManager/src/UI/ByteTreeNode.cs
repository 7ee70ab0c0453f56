/*
 * Draws one byte of an item as an expandable tree node. Collapsed, it is a 24-pixel row with
 * image, title and bit mask. Expanded, it adds a grey box, an optional tag name text box and, when
 * one exists, a BitsTreeNode child placed below. The overrides here position this node's own
 * controls and paint it, while expansion and content refresh come in through the base class hooks.
 * The tag name is committed to the item when the text box is validated, and only if the item
 * allows editing. Child items get no controls here; the BitsTreeNode child handles them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SolsaTra.V1.Implementations.Settings;
using SolsaTra.V1.Misc;
using FSResourceManagement;
using Norvatec.SyteVo.FSTagNameManager.Interfaces;
using Norvatec.SyteVo.FSTagNameManager.Properties;
using Norvatec.SyteVo.Misc.UIControls.Buttons;
using Norvatec.SyteVo.Misc.Utils;

namespace Norvatec.SyteVo.FSTagNameManager.UI
{
    /// <summary>
    /// A <see cref="BaseTreeNode"/> for a byte.
    /// </summary>
    internal sealed class ByteTreeNode : BaseTreeNode
    {
        /// <summary>
        /// Used both for the expanded box and as the bits child's background, so the two look like
        /// one area.
        /// </summary>
        private static readonly Color BoxColor = Color.FromArgb(232, 232, 232);

        /// <summary>
        /// Height of the title row, and of the whole node when collapsed.
        /// </summary>
        private const int TitleHeight = 24;
        private const int LeftMargin = 14;
        private const int RightMargin = 14;
        /// <summary>
        /// Top of the bits child when the tag name box is hidden; the larger value leaves room for
        /// the box, which the designer places at y 25.
        /// </summary>
        private const int BitControlYWhenTagNameInvisible = 30;
        private const int BitControlYWhenTagNameVisible = 55;
        private const int BitControlX = 20;

        private readonly BitsTreeNode _bitsNode;
        private readonly ITnmByteItem _item;
        private BitMaskDrawable _bitMaskDrawable;
        private Brush _boxBrush;

        Font _titleFont = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Regular);
        #region Properties.

        /// <summary>
        /// Created on first use, during the first expanded paint, and disposed with the node.
        /// </summary>
        private Brush BoxBrush
        {
            get
            {
                if (_boxBrush == null)
                {
                    _boxBrush = new SolidBrush(BoxColor);
                }
                return _boxBrush;
            }
        }
        #endregion Properties.

        /// <summary>
        /// Create a <see cref="ByteTreeNode"/> with the given <see cref="ITnmByteItem"/>.
        /// </summary>
        /// <param name="item">The item from which the UI is generated.</param>
        public ByteTreeNode(ITnmByteItem item)
            : base(item)
        {
            InitializeComponent();
            this._txtByteTagName.MaxLength = GlobalSettings.MaxTextLength;
            this.DoubleBuffered = true;
            _item = item;
            _textLocalizer.ResourcePackage = ResourceHelper.ResourcePackage;

            // When this yields null, no child is added and expanded layout uses only the title
            // height.
            _bitsNode = BitsTreeNode.Create(_item);
            if (_bitsNode != null)
            {
                _bitsNode.BackColor = BoxColor;
                AddChild(_bitsNode);
            }

            // Created after InitializeComponent because its rectangle is derived from the tag name
            // box position; it is recomputed on every paint.
            _bitMaskDrawable = new BitMaskDrawable(item);
            _bitMaskDrawable.BoundingRectangle = GetBitMaskRectangle();
            UpdateUI();
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    MemberDisposer.Dispose(ref components);
                    MemberDisposer.Dispose(ref _titleFont);
                    MemberDisposer.Dispose(ref _boxBrush);
                    MemberDisposer.Dispose(ref _bitMaskDrawable);
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #region Updating.
        private void UpdateTagNameVisibility()
        {
            // The box shows only when the tag name is editable and the node is expanded, so a
            // collapsed row never shows it.
            _txtByteTagName.Visible = _item.CanEditTagName && IsExpanded;
        }
        private void UpdateTagName()
        {
            _txtByteTagName.Text = _item.TagName;
        }
        #endregion Updating.

        #region Layouting.

        protected override void LayoutForCollapsedMode()
        {
            // A collapsed node is exactly one title row high.
            Height = TitleHeight;
            LayoutTagNameTextBox();
        }

        protected override void LayoutForExpandMode()
        {
            SuspendLayout();
            int height = TitleHeight;
            if (_bitsNode != null)
            {
                //Where should the bit control be positioned: y-position?
                int bitControlY = _txtByteTagName.Visible ? BitControlYWhenTagNameVisible
                        : BitControlYWhenTagNameInvisible;
                // The child runs from x 20 to 17 pixels short of the right edge and keeps its own
                // height: for a width of 634 it is 634 - 20 - 14 - 3 = 597 wide. Its top depends
                // on whether the box is visible, so visibility must be current before this layout
                // runs.
                _bitsNode.Bounds = new Rectangle(
                    BitControlX, bitControlY,
                    Width - BitControlX - LeftMargin - 3, _bitsNode.Height);
                // The node grows to contain the child: with the box visible and a 100-pixel child,
                // the height is 55 + 100 = 155.
                height = Math.Max(height, bitControlY + _bitsNode.Height);
            }

            // Adds a 3-pixel bottom margin, so that example ends at 158 and a node without bits at
            // 27.
            height += 3;
            Height = height;
            LayoutTagNameTextBox();
            ResumeLayout(false);
        }

        /// <summary>
        /// Places the box at the left edge the base class returns and stretches it to 22 pixels
        /// short of the right edge: with width 634 and left 448, the box is 164 wide.
        /// </summary>
        private void LayoutTagNameTextBox()
        {
            Rectangle r = _txtByteTagName.Bounds;
            r.X = GetTagNameTextBoxLeft();
            r.Width = Width - r.X - RightMargin - 8;
            _txtByteTagName.Bounds = r;
        }

        #endregion Layouting.

        protected override void OnExpandOrCollapse()
        {
            base.OnExpandOrCollapse();
            UpdateTagNameVisibility();
        }

        protected override void OnReadOnlyChanged(EventArgs args)
        {
            base.OnReadOnlyChanged(args);
            // The box follows the node's read-only state; validation still checks the item's own
            // edit flag.
            _txtByteTagName.ReadOnly = ReadOnly;
        }

        #region Painting.

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Only the expanded node paints the grey box behind its content.
            if (IsExpanded)
            {
                DrawExpandedMode(e.Graphics);
            }
            else
            {
                DrawCollapsedMode(e.Graphics);
            }
        }

        private void DrawExpandedMode(Graphics graphics)
        {
            DrawBox(graphics);
            DrawImage(graphics);
            DrawTitle(graphics);
            DrawBitMask(graphics);
        }

        private void DrawCollapsedMode(Graphics graphics)
        {
            DrawImage(graphics);
            DrawTitle(graphics);
            DrawBitMask(graphics);
        }

        private void DrawBox(Graphics graphics)
        {
            Rectangle r = GetBoxRectangle();
            graphics.FillRectangle(BoxBrush, r);
        }

        // The rectangle of the big box.
        private Rectangle GetBoxRectangle()
        {
            return new Rectangle(LeftMargin, 0, Width - LeftMargin - RightMargin, Height);
        }

        private void DrawImage(Graphics graphics)
        {
            if (_item.Image == null || !_item.Image.ContainsImage)
            {
                return;
            }

            using (IImageLock imageLock = _item.Image.AcquireLock())
            {
                Rectangle imageRectangle = GetImageRectangle();
                graphics.DrawImage(imageLock.Image, imageRectangle);
            }
        }

        // The rectangle of the image.
        private static Rectangle GetImageRectangle()
        {
            // A fixed 16 by 16 square at x 19, y 4, inside the 24-pixel title row.
            return new Rectangle(19, 4, 16, 16);
        }

        private void DrawTitle(Graphics graphics)
        {
            using (StringFormat format = new StringFormat(StringFormat.GenericDefault))
            {
                format.Trimming = StringTrimming.EllipsisCharacter;
                format.LineAlignment = StringAlignment.Center;
                format.FormatFlags |= StringFormatFlags.NoWrap;

                Rectangle r = GetTitleRectangle();
                graphics.DrawString(_item.Title, _titleFont, Brushes.Black, r, format);
            }
        }

        // The rectangle of the title.
        private Rectangle GetTitleRectangle()
        {
            Rectangle r = new Rectangle();
            // Without an image, the title starts at x 16 and is 127 pixels wide.
            r.X = LeftMargin + 2;
            r.Y = 0;
            r.Width = 127;
            r.Height = TitleHeight;

            const int boxMargin = 3;
            if (_item.Image != null && _item.Image.ContainsImage)
            {
                // Don't overlap the image.
                r.X = GetImageRectangle().Right + boxMargin;
                // Shrinks the width by the same shift so the right edge stays at 143: with an
                // image, X becomes 19 + 16 + 3 = 38 and the width 105.
                r.Width -= (r.X - (LeftMargin + 2));
            }
            return r;
        }

        private void DrawBitMask(Graphics graphics)
        {
            // Refreshed on each paint because layout moves the tag name box.
            _bitMaskDrawable.BoundingRectangle = GetBitMaskRectangle();
            _bitMaskDrawable.Draw(graphics);
        }

        // The rectangle of the bit mask.
        private Rectangle GetBitMaskRectangle()
        {
            Rectangle titleRect = GetTitleRectangle();
            Rectangle boxRect = GetBoxRectangle();
            // Keeps the title row's top and height, starts 38 pixels left of the tag name box and
            // runs to the grey box's right edge at Width - 14.
            titleRect.X = _txtByteTagName.Left - 38;
            titleRect.Width = boxRect.Right - titleRect.X;
            return titleRect;
        }
        #endregion Painting.

        #region Handling.

        private void TxtByteTagName_Validated(object sender, EventArgs e)
        {
            // When the item does not allow editing, it keeps its tag name whatever was typed.
            if (_item.CanEditTagName)
            {
                _item.TagName = _txtByteTagName.Text;
            }
        }

        protected override void CreateChildControl(ITnmItem childItem)
        {
            // Don't create anything: bit controls are created in BitsTreeNode.
        }

        protected override void RemoveChildControl(ITnmItem childItem)
        {
            // Don't remove anything: bit controls are removed in BitsTreeNode.
        }

        protected override void UpdateUIContent()
        {
            // Sets visibility first, then the text, then repaints fully so the title, image and
            // mask show the item's current state.
            UpdateTagNameVisibility();
            UpdateTagName();
            Invalidate();
        }
        #endregion Handling.

        #region Visual studio designer.

        private System.ComponentModel.IContainer components = null;
        private ExpandButton _btnExpand;
        private TextBox _txtByteTagName;
        private TextLocalizer _textLocalizer;

        /// <summary>
        /// Designer layout: the node starts expanded, and the expand button is passed to the base
        /// class through ExpandButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._textLocalizer = new FSResourceManagement.TextLocalizer(this.components);
            this._txtByteTagName = new System.Windows.Forms.TextBox();
            this._btnExpand = new Norvatec.SyteVo.Misc.UIControls.Buttons.ExpandButton();
            this.SuspendLayout();

            // 
            // _txtByteTagName
            // 
            this._txtByteTagName.Location = new System.Drawing.Point(448, 25);
            this._txtByteTagName.Name = "_txtByteTagName";
            this._txtByteTagName.Size = new System.Drawing.Size(183, 20);
            this._txtByteTagName.TabIndex = 4;
            this._txtByteTagName.Validated += new System.EventHandler(this.TxtByteTagName_Validated);
            // 
            // _btnExpand
            // 
            this._btnExpand.FlatAppearance.BorderSize = 0;
            this._btnExpand.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this._btnExpand.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this._btnExpand.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnExpand.IsExpanded = true;
            this._btnExpand.Location = new System.Drawing.Point(0, 6);
            this._btnExpand.Name = "_btnExpand";
            this._btnExpand.Size = new System.Drawing.Size(10, 10);
            this._btnExpand.TabIndex = 5;
            this._btnExpand.TabStop = false;
            // 
            // ByteTreeNode
            // 
            this.AlwaysShowCollapseView = false;
            this.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.Controls.Add(this._btnExpand);
            this.Controls.Add(this._txtByteTagName);
            this.ExpandButton = this._btnExpand;
            this.ForeColor = System.Drawing.Color.FromArgb(153, 153, 153);
            this.IsDesignTimeExpanded = true;
            this.Name = "ByteTreeNode";
            this.Size = new System.Drawing.Size(634, 28);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Visual studio designer.
    }
}
