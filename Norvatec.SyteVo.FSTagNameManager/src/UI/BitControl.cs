/*
 * Shows one bit of an item as a single row. The input/output marker, an optional bold clamp text,
 * the item's image and its title are painted left to right, followed by a text box for the user
 * tag name. The row rereads the ITnmBitItem when it is built, whenever the item raises Changed and
 * whenever the language changes. It writes the box's text back to the item when the box loses
 * focus. When the item reports MustDelete the control disposes itself, which also removes both
 * event subscriptions. The title's width depends on where the text box sits, so
 * AlignTagNameTextBox also decides how much room the title gets.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SolsaTra.V1.Implementations.Settings;
using SolsaTra.V1.Misc;
using SolsaTra.V1.PI;
using Norvatec.SyteVo.FSTagNameManager.Interfaces;
using Norvatec.SyteVo.FSTagNameManager.Properties;
using Norvatec.SyteVo.Misc.Utils;
using Norvatec.SyteVo.Misc.Utils.Misc;

namespace Norvatec.SyteVo.FSTagNameManager.UI
{
    /// <summary>
    /// A user control for a bit.
    /// </summary>
    internal sealed class BitControl : UserControl
    {
        /// <summary>
        /// The bit shown by this row; fixed for the control's lifetime and the source of every
        /// painted value and of the tag name text.
        /// </summary>
        private readonly ITnmBitItem _item;
        /// <summary>
        /// When true the text box is read-only even if the item allows editing, and losing focus
        /// writes nothing back.
        /// </summary>
        private bool _readOnly;
        /// <summary>
        /// Supplies the cached input, output and combined marker images; disposed together with the
        /// control.
        /// </summary>
        private ImageResourceHelper _images = new ImageResourceHelper();

        #region Properties.

        /// <summary>
        /// Gets the bit location.
        /// </summary>
        public BitLocation BitLocation { get { return _item.Location; } }
        #endregion Properties.

        /// <summary>
        /// Creates a new <see cref="BitControl"/> that displays the given <paramref name="item"/>.
        /// </summary>
        /// <param name="item">The item from which the display will be created.</param>
        public BitControl(ITnmBitItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            InitializeComponent();
            // The typed name is committed to the item when the box loses focus, not on every
            // keystroke.
            this._txtTagName.LostFocus += new EventHandler(TxtTagName_LostFocus);
            this._txtTagName.MaxLength = GlobalSettings.MaxTextLength;
            // Avoids flicker while the four paint steps redraw the row.
            this.DoubleBuffered = true;

            _item = item;
            // UpdateUI reads _item, so it must run after the assignment.
            UpdateUI();
            _item.Changed += new EventHandler(Item_Changed);
            // Both subscriptions are removed in Dispose; otherwise the item and the resource
            // package would keep referencing this control through the handler delegates and keep
            // calling into it.
            ResourceHelper.ResourcePackage.LanguageChanged += new EventHandler(ResourcePackage_LanguageChanged);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // A new delegate still unsubscribes the earlier one, because delegates with the
                // same target and method compare equal.
                if (disposing)
                {
                    //unregister events
                    _item.Changed -= new EventHandler(Item_Changed);
                    ResourceHelper.ResourcePackage.LanguageChanged -= new EventHandler(ResourcePackage_LanguageChanged);
                    //dispose image cache holder
                    MemberDisposer.Dispose(ref _images);
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Gets the <see cref="ITnmBitItem"/> of this control.
        /// </summary>
        public ITnmBitItem Item { get { return _item; } }

        /// <summary>
        /// Sets/Gets if this control is in read only mode.
        /// </summary>
        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                // Skips the refresh when the value does not change.
                if (_readOnly != value)
                {
                    _readOnly = value;
                    UpdateUI();
                }
            }
        }

        #region Updating.

        // Updates the UI.
        private void UpdateUI()
        {
            _txtTagName.Text = _item.UserTagName;
            // The box is editable only when neither this control nor the item forbids it.
            _txtTagName.ReadOnly = _readOnly || !_item.IsUserTagNameEditable;
            // Only the title area needs repainting; the text box repaints itself as a child
            // control.
            this.Invalidate(GetTextRectangle());
        }

        // Called when the item has changed.
        private void Item_Changed(object sender, EventArgs e)
        {
            // A deleted item disposes the row, and returning avoids calling UpdateUI on a disposed
            // control.
            if (_item.State == ItemState.MustDelete)
            {
                //dispose bit control since item must be deleted
                this.Dispose();
                return;
            }
            else
            {
                UpdateUI();
            }
        }

        /// <summary>
        /// Called when focus is lost at the TagNametextbox
        /// </summary>
        /// <param name="sender">the sending control</param>
        /// <param name="e">event args</param>
        private void TxtTagName_LostFocus(object sender, EventArgs e)
        {
            // Uses the same rule as UpdateUI, so a read-only box never overwrites the item's name.
            if (!_readOnly && _item.IsUserTagNameEditable)
                _item.UserTagName = _txtTagName.Text;
        }
        #endregion Updating.


        #region Painting.
        /// <summary>
        /// Each part draws into its own rectangle, derived from the one before it, so the parts run
        /// left to right without overlapping.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawInputOutput(e.Graphics);
            DrawClamp(e.Graphics);
            DrawImage(e.Graphics);
            DrawText(e.Graphics);
        }

        private void DrawInputOutput(Graphics graphics)
        {
            Image image = GetInputOutputImage();
            if (image == null)
            {
                return; // This item is neither input or output.
            }

            Rectangle rectangle = GetInputOutputRectangle();
            DrawHelper helper = new DrawHelper(graphics);
            // The image is drawn at its natural size, left-aligned and vertically centred, and
            // clipped to the 14-pixel column.
            helper.DrawImageUnscaledAndClipped(image, rectangle, StringAlignment.Near, StringAlignment.Center);
        }

        // Gets a rectangle for the input/output picture.
        private Rectangle GetInputOutputRectangle()
        {
            // A fixed column from x 2 to x 16 across the full height.
            return new Rectangle(2, 0, 14, Height);
        }

        // Gets the image for the input and/or output.
        private Image GetInputOutputImage()
        {
            // Both flags select the combined image, a single flag selects its own image, and
            // neither returns null so nothing is drawn.
            if (_item.IsInput && _item.IsOutput)
            {
                return _images.CachedInputOutput;
            }
            else
            {
                if (Item.IsInput)
                {
                    return _images.CachedInput;
                }
                else if (Item.IsOutput)
                {
                    return _images.CachedOutput;
                }
            }
            return null;
        }

        private void DrawClamp(Graphics graphics)
        {
            //if the clamp is empty, do not show anything
            if (string.IsNullOrEmpty(_item.Clamp))
            {
                return;
            }
            // Long clamp text is cut with an ellipsis and centred vertically in its 43-pixel
            // column.
            using (StringFormat format = new StringFormat(StringFormat.GenericDefault))
            {
                format.Trimming = StringTrimming.EllipsisCharacter;
                format.LineAlignment = StringAlignment.Center;
                // The font is created on each paint and released by the using block.
                using (Font clampFont = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Bold))
                {
                    Rectangle titleRectangle = GetClampRectangle();
                    graphics.DrawString(_item.Clamp, clampFont, Brushes.Black, titleRectangle, format);
                }
            }

        }

        private Rectangle GetClampRectangle()
        {
            // Starts 2 pixels after the input/output column: x 18, width 43, so its right edge is
            // 61.
            return new Rectangle(
                GetInputOutputRectangle().Right + 2, 0,
                43, Height);
        }

        private void DrawImage(Graphics graphics)
        {
            if (_item.Image == null || !_item.Image.ContainsImage)
            {
                return;
            }

            // The lock is held only while drawing and is released when the using block ends.
            using (IImageLock imageLock = _item.Image.AcquireLock())
            {
                Rectangle imageRectangle = GetImageRectangle();
                graphics.DrawImage(imageLock.Image, imageRectangle);
            }
        }

        // The rectangle of the image.
        private Rectangle GetImageRectangle()
        {
            // A 16 by 16 square 1 pixel after the clamp column, at x 62 and vertically centred: at
            // the designer height of 21, y is (21 - 16) / 2 = 2.
            return new Rectangle(
                GetClampRectangle().Right + 1, (Height - 16) / 2,16, 16);
        }


        private void DrawText(Graphics graphics)
        {
            using (StringFormat format = new StringFormat(StringFormat.GenericDefault))
            {
                format.Trimming = StringTrimming.EllipsisCharacter;
                format.LineAlignment = StringAlignment.Center;
                // NoWrap keeps the title on one line, so it is trimmed with an ellipsis instead of
                // wrapping.
                format.FormatFlags|= StringFormatFlags.NoWrap;
                using (Font titleFont = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Regular))
                {
                    Rectangle titleRectangle = GetTextRectangle();
                    graphics.DrawString(_item.Title, titleFont, Brushes.Black, titleRectangle, format);
                }
            }
        }

        // The rectangle of the title.
        private Rectangle GetTextRectangle()
        {
            Rectangle rc = GetImageRectangle();
            // Fills the gap between the image and the text box, minus a 3-pixel margin: with the
            // image ending at 78 and the box at x 278, the title gets x 81 and width 197.
            return new Rectangle(rc.Right + 3, 0, _txtTagName.Left - rc.Right - 3, Height);
        }

        #endregion Painting.

        /// <summary>
        /// Aligns and resizes the tag name text box.
        /// </summary>
        /// <param name="left">The left position.</param>
        /// <param name="width">The width.</param>
        public void AlignTagNameTextBox(int left, int width)
        {
            // Keeps the box's top and height and replaces only its left edge and width; because
            // GetTextRectangle reads the box's Left, this also sets the title's width from the
            // next paint on.
            Rectangle rc = _txtTagName.Bounds;
            _txtTagName.Bounds = new Rectangle(left, rc.Top, width, rc.Height);
        }

        private void ResourcePackage_LanguageChanged(object sender, EventArgs e)
        {
            // Rereads the tag name and repaints the title area so it shows whatever Title returns
            // now.
            UpdateUI();
        }

        /// <summary>
        /// Returns a human readable string representation of this item.
        /// </summary>
        /// <returns>Human readable string.</returns>
        public override string ToString()
        {
            return _item.ToString();
        }

        #region Visual studio designer.

        private TextBox _txtTagName;

        /// <summary>
        /// The box is anchored top, bottom and left, so it follows the control's height, while its
        /// width changes only through AlignTagNameTextBox.
        /// </summary>
        private void InitializeComponent()
        {
            this._txtTagName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _txtTagName
            // 
            this._txtTagName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this._txtTagName.Location = new System.Drawing.Point(278, 0);
            this._txtTagName.Name = "_txtTagName";
            this._txtTagName.Size = new System.Drawing.Size(266, 20);
            this._txtTagName.TabIndex = 2;
            // 
            // BitControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);
            this.Controls.Add(this._txtTagName);
            this.Name = "BitControl";
            this.Size = new System.Drawing.Size(547, 21);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Visual studio designer.
    }
}
