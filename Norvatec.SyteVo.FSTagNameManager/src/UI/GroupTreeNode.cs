/*
 * Draws a group item as an expandable tree node with a darker 30-pixel header strip that holds its
 * image, bold title, bit mask and tag name. When the item allows editing, a text box sits over the
 * tag name and commits its text on validation; otherwise the tag name is painted as plain text in
 * the box's place. The base class lays out the expanded content, including an optional
 * BitsTreeNode child, using ChildrenPadding. This class sets that padding from the item's edit
 * flag, so children start below the text box whenever it is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SolsaTra.V1;
using SolsaTra.V1.Implementations.Settings;
using SolsaTra.V1.Misc;
using SolsaTra.V1.PI;
using FSResourceManagement;
using Norvatec.SyteVo.FSTagNameManager.Interfaces;
using Norvatec.SyteVo.FSTagNameManager.Properties;
using Norvatec.SyteVo.Misc.UIControls.Buttons;
using Norvatec.SyteVo.Misc.Utils;
using Norvatec.SyteVo.Misc.Utils.Misc;

namespace Norvatec.SyteVo.FSTagNameManager.UI
{
    /// <summary>
    /// A tree node for a group.
    /// </summary>
    internal sealed class GroupTreeNode : BaseTreeNode
    {
        /// <summary>
        /// Top offsets for the children: 67 leaves room under the tag name box, which the designer
        /// puts at y 35 with height 20, while 32 starts just below the header strip.
        /// </summary>
        private static readonly Padding TagNameVisiblePadding = new Padding(45, 67, 10, 3);
        private static readonly Padding TagNameInvisiblePadding = new Padding(45, 32, 10, 3);

        /// <summary>
        /// Height of the collapsed node, and of the header strip that is painted in every state.
        /// </summary>
        private const int CollapsedHeight = 30;

        private readonly BitsTreeNode _bitsNode;
        private readonly ITnmGroupItem _item;
        private Font _titleFont
            = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Bold);
        private Font _tagNameFont
            = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Regular);
        private BitMaskDrawable _bitMaskDrawable;

        private Brush _backgroundBrush
            = new SolidBrush(Color.FromArgb(210, 210, 210));
        private Brush _textBrush
            = new SolidBrush(Color.FromArgb(60, 60, 60));

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Creates a <see cref="GroupTreeNode"/> that is associated with the given <paramref name="item"/>.
        /// </summary>
        /// <param name="item">The item from which the UI is generated.</param>
        public GroupTreeNode(ITnmGroupItem item)
            : base(item)
        {
            InitializeComponent();
            _item = item;
            // This must run after InitializeComponent, because GetBitMaskRectangle reads
            // _txtTagName.Left and the current Width. The rectangle is set here and refreshed on
            // each paint.
            _bitMaskDrawable = new BitMaskDrawable(item);
            _bitMaskDrawable.BoundingRectangle = GetBitMaskRectangle();

            _bitsNode = BitsTreeNode.Create(_item);
            if (_bitsNode != null)
            {
                // The child takes this node's own background colour.
                _bitsNode.BackColor = BackColor;
                AddChild(_bitsNode);
            }

            this._txtTagName.MaxLength = GlobalSettings.MaxTextLength;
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
                    MemberDisposer.Dispose(ref _tagNameFont);
                    MemberDisposer.Dispose(ref _backgroundBrush);
                    MemberDisposer.Dispose(ref _textBrush);
                    MemberDisposer.Dispose(ref _bitMaskDrawable);
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        protected override void OnReadOnlyChanged(EventArgs args)
        {
            base.OnReadOnlyChanged(args);
            this._txtTagName.ReadOnly = ReadOnly;
        }

        protected override void UpdateUIContent()
        {
            // Update tag name.
            _txtTagName.Visible = _item.CanEditTagName;
            // Visibility and padding both follow CanEditTagName, so children move down exactly
            // when the box is shown.
            _txtTagName.Text = _item.TagName;

            // Set padding.
            ChildrenPadding = _item.CanEditTagName ? TagNameVisiblePadding : TagNameInvisiblePadding;

            Invalidate();
        }

        protected override void OnExpandOrCollapse()
        {
            base.OnExpandOrCollapse();
            // Applied again after the base class handles the change, whether the node is now
            // expanded or collapsed.
            _txtTagName.Visible = _item.CanEditTagName;
        }

        protected override void LayoutForCollapsedMode()
        {
            // The collapsed height matches the header strip.
            Height = CollapsedHeight;
            LayoutTagNameTextBox();
        }

        protected override void LayoutForExpandMode()
        {
            // The base class places the children first; only then is the box stretched to the
            // current width.
            base.LayoutForExpandMode();
            LayoutTagNameTextBox();
        }

        private void LayoutTagNameTextBox()
        {
            Rectangle r = _txtTagName.Bounds;
            r.X = GetTagNameTextBoxLeft();
            // Stretches the box to 5 pixels short of the right edge.
            r.Width = Width - r.X - 5;
            _txtTagName.Bounds = r;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawBackground(e.Graphics);
            DrawImage(e.Graphics);
            DrawTitle(e.Graphics);
            DrawBitMask(e.Graphics);
            DrawTagName(e.Graphics);
        }

        private void DrawBackground(Graphics graphics)
        {
            // Only the header strip is filled; the expanded area keeps the control's BackColor.
            graphics.FillRectangle(_backgroundBrush, GetBackgroundRectangle());
        }

        // The rectangle of the background.
        private Rectangle GetBackgroundRectangle()
        {
            return new Rectangle(0, 0, Width, CollapsedHeight);
        }

        private void DrawImage(Graphics graphics)
        {
            if (_item.Image == null)
                return;
            using (IImageLock imageLock = _item.Image.AcquireLock())
            {
                Rectangle imageRectangle = GetImageRectangle();
                DrawHelper helper = new DrawHelper(graphics);
                // The image is drawn at its natural size, vertically centred in its column and
                // clipped if it is larger.
                helper.DrawImageUnscaledAndClipped(imageLock.Image, imageRectangle, StringAlignment.Near, StringAlignment.Center);
            }
        }

        // The rectangle of the image.
        private Rectangle GetImageRectangle()
        {
            // A 24-pixel column at x 45 spanning the 30-pixel header.
            Rectangle bounds = GetBackgroundRectangle();
            bounds.X += 45;
            bounds.Width = 24;
            return bounds;
        }

        private void DrawTitle(Graphics graphics)
        {
            using (StringFormat format = new StringFormat(StringFormat.GenericDefault))
            {
                format.Trimming = StringTrimming.EllipsisCharacter;
                format.LineAlignment = StringAlignment.Center;

                Rectangle r = GetTitleRectangle();
                graphics.DrawString(_item.Title, _titleFont, _textBrush, r, format);
            }
        }

        // The rectangle of the title.
        private Rectangle GetTitleRectangle()
        {
            Rectangle bounds = GetImageRectangle();
            // Starts 4 pixels after the image column: x 73, width 140.
            bounds.X = bounds.Right + 4;
            bounds.Width = 140;
            return bounds;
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
            Rectangle bounds = GetTitleRectangle();
            // Begins 38 pixels left of the tag name box: with the designer's box at x 450 and a
            // width of 794, this gives x 412 and width 794 - 412 - 4 = 378.
            bounds.X = _txtTagName.Left - 38;
            bounds.Width = Width - bounds.X - 4;
            return bounds;
        }

        private void DrawTagName(Graphics graphics)
        {
            using (StringFormat format = new StringFormat(StringFormat.GenericDefault))
            {
                format.Trimming = StringTrimming.EllipsisCharacter;
                format.LineAlignment = StringAlignment.Center;
                // Painted within the box's bounds: when the box is hidden this text stands in for
                // it, and when the box is shown the child control covers it.
                graphics.DrawString(_item.TagName, _tagNameFont, _textBrush, _txtTagName.Bounds, format);
            }
        }

        private void TxtTagName_Validated(object sender, EventArgs e)
        {
            _item.TagName = _txtTagName.Text;
        }

        #region Visual studio designer.

        private ExpandButton _btnExpand;
        private TextBox _txtTagName;

        /// <summary>
        /// Designer layout; the initial padding equals the hidden-tag-name padding until
        /// UpdateUIContent chooses one.
        /// </summary>
        private void InitializeComponent()
        {
            this._btnExpand = new Norvatec.SyteVo.Misc.UIControls.Buttons.ExpandButton();
            this._txtTagName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _btnExpand
            // 
            this._btnExpand.FlatAppearance.BorderSize = 0;
            this._btnExpand.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this._btnExpand.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this._btnExpand.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnExpand.IsExpanded = false;
            this._btnExpand.Location = new System.Drawing.Point(25, 8);
            this._btnExpand.Name = "_btnExpand";
            this._btnExpand.Size = new System.Drawing.Size(10, 10);
            this._btnExpand.TabIndex = 2;
            this._btnExpand.TabStop = false;
            // 
            // _txtTagName
            // 
            this._txtTagName.Location = new System.Drawing.Point(450, 35);
            this._txtTagName.Name = "_txtTagName";
            this._txtTagName.Size = new System.Drawing.Size(341, 20);
            this._txtTagName.TabIndex = 3;
            this._txtTagName.Validated += new System.EventHandler(this.TxtTagName_Validated);
            // 
            // GroupTreeNode
            // 
            this.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.ChildrenPadding = new System.Windows.Forms.Padding(45, 32, 10, 3);
            this.Controls.Add(this._txtTagName);
            this.Controls.Add(this._btnExpand);
            this.ExpandButton = this._btnExpand;
            this.ExpandView = this._txtTagName;
            this.ForeColor = System.Drawing.Color.FromArgb(153, 153, 153);
            this.Name = "GroupTreeNode";
            this.Size = new System.Drawing.Size(794, 28);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Visual studio designer.
    }
}
