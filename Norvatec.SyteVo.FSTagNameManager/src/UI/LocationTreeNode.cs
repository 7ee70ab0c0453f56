/*
 * Draws a tree node for a plain tree item as a fixed-height strip: an expand button at the left,
 * the item's image in a 24-pixel-wide slot and its title in bold, trimmed with an ellipsis.
 * UIFactory falls back to this node for tree items that are not groups, bytes or bits. Image and
 * title are painted in OnPaint rather than held in child controls, so a content change only needs
 * the title area invalidated.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SolsaTra.V1.Misc;
using Norvatec.SyteVo.Misc.UIControls;
using Norvatec.SyteVo.Misc.UIControls.Buttons;
using Norvatec.SyteVo.Misc.Utils;
using Norvatec.SyteVo.Misc.Utils.Misc;
using Norvatec.SyteVo.FSTagNameManager.Interfaces;

namespace Norvatec.SyteVo.FSTagNameManager.UI
{
    internal sealed class LocationTreeNode : BaseTreeNode
    {
        /// <summary>
        /// Used for the collapsed height and for the height of both the image and title rectangles.
        /// </summary>
        private const int CollapsedHeight = 22;

        private IContainer components;

        /// <summary>
        /// The node owns this font and releases it in Dispose.
        /// </summary>
        private Font _font = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Bold);

        private ExpandButton _btnExpand;


        public LocationTreeNode(ITnmTreeItem item) : base(item)
        {
            InitializeComponent();
            UpdateUI();
        }


        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    MemberDisposer.Dispose(ref components);
                    MemberDisposer.Dispose(ref _font);
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        
        /// <summary>
        /// Only the title area is repainted here, so a changed image is not redrawn by this call.
        /// </summary>
        protected override void UpdateUIContent()
        {
            Invalidate(GetTitleRectangle());
        }


        protected override void LayoutForCollapsedMode()
        {
            Height = CollapsedHeight;
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            DrawImage(e.Graphics);
            DrawTitle(e.Graphics);
        }


        private void DrawImage(Graphics graphics)
        {
            // Skip drawing when the item has no image source or the source holds no image.
            if (Item.Image == null || !Item.Image.ContainsImage)
            {
                // No image to display
                return;
            }

            Rectangle rectangle = GetImageRectangle();
            // The image is only used while the lock is held; the using block releases it after
            // drawing.
            using (IImageLock _lock = Item.Image.AcquireLock())
            {
                DrawHelper drawHelper = new DrawHelper(graphics);

                drawHelper.DrawImageUnscaledAndClipped(_lock.Image, rectangle, StringAlignment.Near, StringAlignment.Center);
            }
        }


        private static Rectangle GetImageRectangle()
        {
            return new Rectangle(14, 0, 24, CollapsedHeight);
        }


        private void DrawTitle(Graphics graphics)
        {
            using (StringFormat format = new StringFormat(StringFormat.GenericDefault))
            {
                format.Trimming = StringTrimming.EllipsisCharacter;
                format.LineAlignment = StringAlignment.Center;
                format.FormatFlags |= StringFormatFlags.NoWrap;

                Rectangle rectangle = GetTitleRectangle();

                graphics.DrawString(Item.Title, _font, Brushes.Black, rectangle, format);
            }
        }


        /// <summary>
        /// The title starts 2 pixels right of the image slot: the slot spans 14 to 38, so X is 40
        /// and a 307-pixel-wide node gets a 267-pixel title.
        /// </summary>
        private Rectangle GetTitleRectangle()
        {
            Rectangle imgRect = GetImageRectangle();

            return new Rectangle
                   {
                       X = imgRect.Right + 2,
                       Y = 0,
                       Width = Width - (imgRect.Right + 2),
                       Height = CollapsedHeight
                   };
        }


        #region UI

        /// <summary>
        /// The button is added as a child and also assigned to the ExpandButton property.
        /// </summary>
        private void InitializeComponent()
        {
            _btnExpand = new ExpandButton();

            SuspendLayout();

            _btnExpand.FlatAppearance.BorderSize = 0;
            _btnExpand.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            _btnExpand.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            _btnExpand.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            _btnExpand.IsExpanded = false;
            _btnExpand.Location = new Point(0, 8);
            _btnExpand.Name = "_btnExpand";
            _btnExpand.Size = new Size(10, 10);
            _btnExpand.TabIndex = 3;
            _btnExpand.TabStop = false;

            BackColor = Color.FromArgb(224, 224, 224);
            Controls.Add(_btnExpand);
            ExpandButton = _btnExpand;
            ForeColor = System.Drawing.Color.FromArgb(153, 153, 153);
            Name = "LocationTreeNode";
            Size = new Size(307, CollapsedHeight);

            ResumeLayout(false);
        }

        #endregion
    }
}
