/*
 * Shows and edits one routing direction of a gateway in a grid and an interval box. The
 * constructor builds the columns and subscribes to the router's RoutingsChanged and to the field
 * block provider's NumberOfVisibleBytesChanged. Each of these events rebuilds the whole grid
 * through Reload. Edits go the other way: a changed combo cell calls AddRouting or RemoveRouting
 * on the CpuToNetworkRouter, and a changed interval writes UpdateIntervalInfo. The _updating flag
 * keeps the page's own writes from feeding back into these handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Norvatec.SyteVo.FSModule.Common.Properties;
using Norvatec.SyteVo.FSModule.Common.Routing;
using Norvatec.SyteVo.FSModule.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;
using Norvatec.SyteVo.Misc.ConfigDialog;
using SolsaTra.V1.PI;

namespace Norvatec.SyteVo.FSRouting.UI.Common
{
    /// <summary>
    /// The routing page of a direction: a row per visible field block byte (offset, field block, routed
    /// process-image byte; the bits' texts as tooltip) and the update interval. CPU to network, the routed CPU
    /// byte is chosen from the routable bytes (none: the logic writes the byte directly).
    /// </summary>
    public class RoutingPage : ConfigPage
    {
        private readonly FBByteProvider _bytes;
        private readonly FBBitProvider _bits;
        private readonly IDictionary<string, ByteLocation> _routableBytes;
        private readonly DataGridView _grid = new DataGridView
        {
            Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        private readonly NumericUpDown _interval = new NumericUpDown { Dock = DockStyle.Top, Increment = UpdateIntervalInfo.Step, Maximum = UpdateIntervalInfo.MaxUpdateInterval };
        private bool _updating;

        /// <param name="routableBytes">The CPU bytes by title; null if the routings follow the field blocks.</param>
        public RoutingPage(FBByteProvider bytes, FBBitProvider bits, IDictionary<string, ByteLocation> routableBytes)
        {
            _bytes = bytes;
            _bits = bits;
            _routableBytes = routableBytes;
            _grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = ResourceHelper.GetString("cl0RoutingOffset"), ReadOnly = true });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = ResourceHelper.GetString("cl0RoutingFieldBlock"), ReadOnly = true });
            DataGridViewColumn routing = new DataGridViewTextBoxColumn { ReadOnly = true };
            // Only with routable bytes does the third column become a combo box. Its empty first
            // entry lets the user clear a routing.
            if (routableBytes != null)
            {
                var choice = new DataGridViewComboBoxColumn();
                choice.Items.Add(string.Empty);
                choice.Items.AddRange(routableBytes.Keys.ToArray<object>());
                routing = choice;
            }
            routing.HeaderText = ResourceHelper.GetString("cl0RoutingByte");
            _grid.Columns.Add(routing);
            // Commits a combo choice at once, so CellValueChanged fires when an item is picked,
            // not when the cell loses focus.
            _grid.CurrentCellDirtyStateChanged += (sender, e) => _grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            _grid.CellValueChanged += Grid_CellValueChanged;
            _interval.ValueChanged += Interval_ValueChanged;
            bytes.RoutingContext.Router.RoutingsChanged += Routings_Changed;
            bytes.RoutingContext.FieldBlockProvider.NumberOfVisibleBytesChanged += Routings_Changed;
            Controls.Add(_grid);
            Controls.Add(_interval);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = ResourceHelper.GetString("cl0RoutingUpdateInterval") });
            // Fills the grid once. Later rebuilds come only from the two subscribed events.
            Reload();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Both providers outlive the page, so unsubscribing keeps them from reloading or
                // holding a disposed page.
                _bytes.RoutingContext.Router.RoutingsChanged -= Routings_Changed;
                _bytes.RoutingContext.FieldBlockProvider.NumberOfVisibleBytesChanged -= Routings_Changed;
            }
            base.Dispose(disposing);
        }

        private void Reload()
        {
            _updating = true;
            // This is set while _updating is true, so Interval_ValueChanged does not write the
            // value back. NumericUpDown throws if the stored value lies outside
            // 0..MaxUpdateInterval.
            _interval.Value = _bytes.RoutingContext.UpdateIntervalInfo.UpdateInterval;
            _grid.Rows.Clear();
            FBProvider fieldBlocks = _bytes.RoutingContext.FieldBlockProvider;
            foreach (FBByteLocation fbByte in _bytes.VisibleBytes)
            {
                string title = _bytes.GetRoutingTitle(fbByte) ?? string.Empty;
                // The routing cell starts empty. Its value is set below, once the combo's items
                // can hold it.
                DataGridViewRow row = _grid.Rows[_grid.Rows.Add(_bytes.GetOffset(fbByte), fieldBlocks.GetTitle(fieldBlocks.GetFB(fbByte)), null)];
                var choice = row.Cells[2] as DataGridViewComboBoxCell;
                // A combo cell rejects a value that is missing from its items. A current title
                // outside the routable list is therefore added to this row's items only.
                if (choice != null && !choice.Items.Contains(title))
                {
                    choice.Items.Add(title);
                }
                row.Cells[2].Value = title;
                // The edit handler reads the byte back from the row's Tag.
                row.Tag = fbByte;
                // Eight tooltip lines, one for each bit 0..7, each with the bit's offset and its
                // fixed name.
                row.Cells[0].ToolTipText = string.Join(Environment.NewLine, Enumerable.Range(0, 8)
                    .Select(i => new FBBitLocation(fbByte, i)).Select(b => _bits.GetOffset(b) + " " + _bits.GetFixedName(b)));
            }
            _updating = false;
        }

        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Skips cells written by Reload, header cells (row index -1) and pages without
            // routable bytes, whose routing column is read-only.
            if (_updating || e.RowIndex < 0 || _routableBytes == null)
            {
                return;
            }
            var fbByte = (FBByteLocation)_grid.Rows[e.RowIndex].Tag;
            // The cast throws InvalidCastException if the context holds another kind of router.
            var router = (CpuToNetworkRouter)_bytes.RoutingContext.Router;
            ByteLocation piByte;
            // If the router raises RoutingsChanged, Reload would clear the rows while the grid is
            // still inside its own event; the flag stops that.
            _updating = true;
            // A null cell counts as empty. A title that is not in the dictionary, such as the
            // empty choice, removes the routing.
            if (_routableBytes.TryGetValue((string)_grid[e.ColumnIndex, e.RowIndex].Value ?? string.Empty, out piByte))
            {
                router.AddRouting(fbByte, piByte);
            }
            else
            {
                router.RemoveRouting(fbByte);
            }
            _updating = false;
        }

        private void Interval_ValueChanged(object sender, EventArgs e)
        {
            if (_updating)
            {
                return;
            }
            UpdateIntervalInfo info = _bytes.RoutingContext.UpdateIntervalInfo;
            // The setter rounds up to the next step and caps at the maximum: 23 is stored as 30.
            // Reading it back puts 30 in the box. That raises ValueChanged again, which writes 30
            // once more and then finds no change.
            info.UpdateInterval = (int)_interval.Value;
            _interval.Value = info.UpdateInterval;
        }

        private void Routings_Changed(object sender, EventArgs e)
        {
            if (!_updating)
            {
                Reload();
            }
        }
    }
}
