/*
 * Hosts three docked parts: a fixed-width left panel that paints a ring with one sector per
 * segment id from TnmSegmentId.All and an info area below it, a header label, and a scrolling
 * panel of tree nodes for the shown segment. The presenter pushes state in through
 * SetSegmentAvailable, SetActiveSegment, SetReadOnly and ShowSegment. Each of these reposts itself
 * to the UI thread when called from another thread. Ring clicks go back to the presenter through
 * SelectSegment. ShowSegment subscribes to the segment's Changed event, and UpdateNodes then adds
 * and removes nodes to match the segment's items and stacks them by sort index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Norvatec.SyteVo.FSTagNameManager.Interfaces;
using Norvatec.SyteVo.FSTagNameManager.Presenter;
using Norvatec.SyteVo.FSTagNameManager.Properties;
using Norvatec.SyteVo.Misc.Utils;
using Norvatec.SyteVo.Misc.Utils.Misc;

namespace Norvatec.SyteVo.FSTagNameManager.UI
{
    /// <summary>
    /// The tag name manager view that <see cref="TagNameManagerPresenter"/> drives: a ring of the
    /// process image segments (a click on an available one makes it active) with the info text of the
    /// active one, and the tree of the active segment.
    /// </summary>
    public sealed class TagNameManagerUI : UserControl
    {
        /// <summary>
        /// Ring geometry in pixels: the ring image is 200 square and sits 10 in from the panel's
        /// top-left corner, so its centre is at (110, 110). Only clicks between 50 and 100 from
        /// that centre pick a sector.
        /// </summary>
        private const int RingSize = 200;
        private const int RingMargin = 10;
        private const int InnerRadius = 50;

        // Per segment, in TnmSegmentId.All order: the key of its texts and of its icons.
        private static readonly string[] TextKeys = { "Gw1", "Gw2", "EfiA", "EfiB", "RS232", "Marker", "LocalIO" };
        /// <summary>
        /// Ring_Paint indexes this array and TextKeys with the same segment position, so both need
        /// at least as many entries as _segmentIds.
        /// </summary>
        private static readonly string[] IconKeys = { "GW1", "GW2", "Efi1", "Efi2", "RS232", "Marker", "LocalIO" };

        /// <summary>
        /// A segment's position in this list decides its ring sector, its icon and text keys, and
        /// its donut image number (position + 1).
        /// </summary>
        private readonly List<string> _segmentIds = TnmSegmentId.All.ToList();
        /// <summary>
        /// Ids the presenter reported as available; only these can be selected by a click and get a
        /// sector image drawn over the inactive ring.
        /// </summary>
        private readonly HashSet<string> _available = new HashSet<string>();
        private TagNameManagerPresenter _presenter;
        private string _activeSegmentId;
        private ITnmSegmentItem _segment;
        private bool _readOnly;
        /// <summary>
        /// Set while LayoutNodes moves nodes, so the SizeChanged events raised by SetBounds do not
        /// start a nested layout.
        /// </summary>
        private bool _layingOut;
        private ImageResourceHelper _images = new ImageResourceHelper();
        /// <summary>
        /// Shared by the header label and the ring caption, and disposed in Dispose.
        /// </summary>
        private Font _boldFont = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Bold);
        private Panel _ring;
        private Label _lblHeader;
        private Panel _nodes;

        public TagNameManagerUI()
        {
            InitializeComponent();
            _lblHeader.Text = ResourceHelper.cl0NameObjects;
        }

        /// <summary>
        /// Callers that remove nodes copy this with ToList first, because removal changes
        /// _nodes.Controls while it is being enumerated.
        /// </summary>
        private IEnumerable<BaseTreeNode> Nodes
        {
            get { return Iterator.IterateAs<BaseTreeNode>(_nodes.Controls); }
        }

        internal void SetPresenter(TagNameManagerPresenter presenter)
        {
            _presenter = presenter;
            // BeginInvoke needs a window handle; without one, the presenter first learns the
            // visibility from OnVisibleChanged.
            if (IsHandleCreated)
            {
                BeginInvoke((MethodInvoker)(() => _presenter.SetKeepUpdatingUI(Visible)));
            }
        }

        internal void SetSegmentAvailable(string segmentId, bool available)
        {
            // Off the UI thread the same call is queued and this one returns at once, so the body
            // below runs only on the UI thread and the caller returns before the change is
            // applied.
            if (Marshalled(() => SetSegmentAvailable(segmentId, available))) return;
            if (available)
            {
                _available.Add(segmentId);
            }
            else
            {
                _available.Remove(segmentId);
            }
            _ring.Invalidate();
        }

        internal void SetActiveSegment(string segmentId)
        {
            if (Marshalled(() => SetActiveSegment(segmentId))) return;
            _activeSegmentId = segmentId;
            _ring.Invalidate();
            // Clearing the active segment also empties the tree; a non-null id leaves the tree
            // unchanged until the presenter calls ShowSegment.
            if (segmentId == null)
            {
                ShowSegment(null);
            }
        }

        internal void SetReadOnly(bool readOnly)
        {
            if (Marshalled(() => SetReadOnly(readOnly))) return;
            _readOnly = readOnly;
            // Only nodes that already exist are changed here; nodes created later take _readOnly
            // in UpdateNodes.
            foreach (BaseTreeNode node in Nodes)
            {
                node.ReadOnly = readOnly;
            }
        }

        internal void ShowSegment(ITnmSegmentItem segment)
        {
            if (Marshalled(() => ShowSegment(segment))) return;
            // Passing the shown segment again only refreshes. A different segment, or null,
            // unhooks the old Changed handler and drops every node, since those nodes belong to
            // the old segment's items.
            if (segment != _segment)
            {
                if (_segment != null)
                {
                    _segment.Changed -= Segment_Changed;
                }
                foreach (BaseTreeNode node in Nodes.ToList())
                {
                    RemoveNode(node);
                }
                _segment = segment;
                if (_segment != null)
                {
                    _segment.Changed += Segment_Changed;
                }
            }
            // Runs in both cases, so calling ShowSegment again with the current segment brings the
            // nodes back in line with its items.
            UpdateNodes();
        }

        /// <summary>Makes the segment active if it is available (a click on the ring).</summary>
        internal void SelectSegment(string segmentId)
        {
            // Clicks on unavailable sectors, or before a presenter is set, are ignored; this
            // method does not change _activeSegmentId, which waits for SetActiveSegment.
            if (_presenter != null && _available.Contains(segmentId))
            {
                _presenter.OnSetActiveSegment(segmentId);
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (_presenter != null)
            {
                _presenter.SetKeepUpdatingUI(Visible);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unhooks from the segment so its Changed event no longer reaches this control
                // after disposal.
                if (_segment != null)
                {
                    _segment.Changed -= Segment_Changed;
                }
                MemberDisposer.Dispose(ref _images);
                MemberDisposer.Dispose(ref _boldFont);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns false on the UI thread so the caller runs its own body; otherwise queues the
        /// method with BeginInvoke, which needs a created handle.
        /// </summary>
        private bool Marshalled(MethodInvoker method)
        {
            if (!InvokeRequired)
            {
                return false;
            }
            BeginInvoke(method);
            return true;
        }

        /// <summary>One root node per item of the segment, ordered by sort index.</summary>
        private void UpdateNodes()
        {
            // Items marked MustDelete get no node, so an item pending deletion drops out of the
            // tree at once.
            List<ITnmItem> items = _segment == null ? new List<ITnmItem>()
                : _segment.Items.Where(i => i.State != ItemState.MustDelete).ToList();
            // Removes nodes whose item is gone, iterating over a copy because RemoveNode changes
            // _nodes.Controls.
            foreach (BaseTreeNode node in Nodes.ToList())
            {
                if (!items.Contains(node.Item))
                {
                    RemoveNode(node);
                }
            }
            foreach (ITnmItem item in items)
            {
                // A node is created only for an item that has none yet; existing nodes are kept
                // across refreshes, and this scan makes the pass quadratic in the item count.
                if (Nodes.All(n => n.Item != item))
                {
                    BaseTreeNode node = UIFactory.CreateTreeNode(item);
                    // A null result means the item gets no node.
                    if (node != null)
                    {
                        node.ReadOnly = _readOnly;
                        // Height changes of a node restack all nodes through Node_SizeChanged.
                        node.SizeChanged += Node_SizeChanged;
                        _nodes.Controls.Add(node);
                    }
                }
            }
            LayoutNodes();
        }

        private void RemoveNode(BaseTreeNode node)
        {
            _nodes.Controls.Remove(node);
            node.Dispose();
        }

        private void LayoutNodes()
        {
            _layingOut = true;
            // Starts at the scroll offset, which is zero or negative, so stacking keeps the
            // current scroll position. With offset -40 and heights 30 and 50, the nodes land at
            // -40 and -10.
            int y = _nodes.AutoScrollPosition.Y;
            foreach (BaseTreeNode node in Nodes.OrderBy(n => n.Item.SortIndex).ToList())
            {
                node.SetBounds(0, y, _nodes.ClientSize.Width, node.Height);
                y = node.Bottom;
            }
            _layingOut = false;
        }

        private void Node_SizeChanged(object sender, EventArgs e)
        {
            if (!_layingOut)
            {
                LayoutNodes();
            }
        }

        private void Segment_Changed(object sender, EventArgs e)
        {
            // A change can arrive after disposal, when BeginInvoke cannot be used, so it is
            // dropped.
            if (IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(Segment_Changed), sender, e);
                return;
            }
            // Ignores events from a segment that is no longer shown, such as one queued before
            // ShowSegment switched segments.
            if (sender == _segment)
            {
                UpdateNodes();
            }
        }

        private Point GetIconCentre(int index)
        {
            // Angle of the sector's middle, where -90 degrees points up because screen y grows
            // downward. With 7 segments, index 0 is at 0.5 * 360 / 7 - 90 ≈ -64.3 degrees, just
            // right of the top.
            double angle = (index + 0.5) * 2 * Math.PI / _segmentIds.Count - Math.PI / 2;
            // Midway between the inner radius 50 and the outer radius 100: (100 + 50) / 2.0 = 75.
            double radius = (RingSize / 2 + InnerRadius) / 2.0;
            int centre = RingMargin + RingSize / 2;
            return new Point(centre + (int)(radius * Math.Cos(angle)), centre + (int)(radius * Math.Sin(angle)));
        }

        private void Ring_Paint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            Rectangle ring = new Rectangle(RingMargin, RingMargin, RingSize, RingSize);
            graphics.DrawImage(_images.CachedDonut_inactive, ring);
            for (int i = 0; i < _segmentIds.Count; i++)
            {
                bool available = _available.Contains(_segmentIds[i]);
                if (available)
                {
                    string state = _segmentIds[i] == _activeSegmentId ? "active" : "normal";
                    // Donut images are numbered from 01 by position; index 0 while active gives
                    // "Donut_01_active".
                    graphics.DrawImage(_images.GetCachedImage(StringHelper.Format("Donut_{0:00}_{1}", i + 1, state)), ring);
                }
                Image icon = _images.GetCachedImage(IconKeys[i] + (available ? "_active" : "_inactive"));
                Point centre = GetIconCentre(i);
                // Centres the icon on the sector point, using integer halves of its size.
                graphics.DrawImage(icon, centre.X - icon.Width / 2, centre.Y - icon.Height / 2, icon.Width, icon.Height);
            }
            TextRenderer.DrawText(graphics, ResourceHelper.cl0SyteVoLogic, _boldFont, ring, ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);

            Image info = _images.CachedInfoArea;
            // The info area sits one margin below the ring: top = 200 + 2 * 10 = 220.
            int top = RingSize + 2 * RingMargin;
            graphics.DrawImage(info, RingMargin, top, info.Width, info.Height);
            // An id not in the list gives -1 and the general tree info text; otherwise the group
            // title and its info line come from resource keys built from TextKeys.
            int index = _segmentIds.IndexOf(_activeSegmentId ?? string.Empty);
            string text = index < 0 ? ResourceHelper.cl0InfoForTree
                : ResourceHelper.GetString("cl0" + TextKeys[index] + "Group") + Environment.NewLine
                  + ResourceHelper.GetString("cl0InfoFor" + TextKeys[index] + "Group");
            // The text starts 6 pixels right of the info image and takes the rest of the panel
            // width up to the right margin.
            int left = RingMargin + info.Width + 6;
            TextRenderer.DrawText(graphics, text, Font, new Rectangle(left, top, _ring.Width - left - RingMargin, _ring.Height - top),
                ForeColor, TextFormatFlags.WordBreak);
        }

        private void Ring_MouseClick(object sender, MouseEventArgs e)
        {
            int centre = RingMargin + RingSize / 2;
            double distance = Math.Sqrt(Math.Pow(e.X - centre, 2) + Math.Pow(e.Y - centre, 2));
            // Only the band between the inner circle and the outer edge counts; clicks in the hole
            // or the corners do nothing.
            if (distance < InnerRadius || distance > RingSize / 2)
            {
                return;
            }
            // Atan2 gives -180..180 degrees with 0 at 3 o'clock; adding 450 and taking mod 360
            // turns this into 0..360 clockwise from 12 o'clock, matching GetIconCentre. A click
            // straight up gives (-90 + 450) % 360 = 0.
            double degrees = (Math.Atan2(e.Y - centre, e.X - centre) * 180 / Math.PI + 450) % 360;
            // Scales the angle to a sector: with 7 segments, 100 degrees gives (int)(700 / 360) =
            // 1.
            SelectSegment(_segmentIds[(int)(degrees * _segmentIds.Count / 360)]);
        }

        /// <summary>
        /// Builds the layout in code. WinForms docks controls in reverse order of adding, so _ring,
        /// added last, takes the full left side first, the header then takes the top of the rest,
        /// and _nodes fills what remains; resizing _nodes restacks the nodes to the new width.
        /// </summary>
        private void InitializeComponent()
        {
            _ring = new Panel();
            _lblHeader = new Label();
            _nodes = new Panel();
            SuspendLayout();

            _ring.Dock = DockStyle.Left;
            _ring.Width = RingSize + 2 * RingMargin;
            _ring.Paint += Ring_Paint;
            _ring.MouseClick += Ring_MouseClick;

            _lblHeader.Dock = DockStyle.Top;
            _lblHeader.Font = _boldFont;
            _lblHeader.Height = 24;
            _lblHeader.TextAlign = ContentAlignment.MiddleLeft;

            _nodes.AutoScroll = true;
            _nodes.Dock = DockStyle.Fill;
            _nodes.BackColor = Color.FromArgb(224, 224, 224);
            _nodes.Resize += (s, e) => LayoutNodes();

            Controls.Add(_nodes);
            Controls.Add(_lblHeader);
            Controls.Add(_ring);
            BackColor = Color.White;
            Name = "TagNameManagerUI";
            Size = new Size(800, 500);
            ResumeLayout(false);
        }
    }
}
