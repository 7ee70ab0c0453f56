/*
 * Shows a scrollable rack panel in which each CML module's faceplate is drawn left to right, and
 * below it a list of the station's EFI device chains. The constructor subscribes to CML and dirty
 * changes and to the online monitor's UI tick, and Release undoes these subscriptions. Faceplates
 * are cached per module; Reload drops those of removed modules and lays out the rest. Mouse
 * handlers convert to rack coordinates, pick a faceplate by its bounding rectangle, and open its
 * configuration or a context menu built from the DTM's FDT functions. The chain list offers the
 * same menu for devices, addressed by channel and depth.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Norvatec.SyteVo.FSStation.Station.Fdt;
using SolsaTra.PrivateInterfaces.Fdt;
using SolsaTra.V1.Module.ConfigPages;
using SolsaTra.V1.Module.Faceplate;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.Station.Fdt;
using SolsaTra.V1.Station.Fdt.FdtFunctions;
using SolsaTra.V1.Station.Online;

namespace Norvatec.SyteVo.FSStation.Station.UI
{
    /// <summary>
    /// The CPU and the backplane modules with their faceplates, and the device chains of the EFI channels.
    /// A double-click opens a module's configuration dialog; the context menu offers the FDT functions of
    /// the module's or device's DTM.
    /// </summary>
    public sealed class HardwareConfigurationView : UserControl
    {
        /// <summary>
        /// Pixels of spacing around and between faceplates.
        /// </summary>
        private const int Gap = 8;

        private readonly SafetyStation _station;
        private readonly Rack _rack = new Rack();
        /// <summary>
        /// Three columns: channel, device and tag name; their headers are set by Localize.
        /// </summary>
        private readonly ListView _chainList = new ListView { Dock = DockStyle.Bottom, Height = 150, View = View.Details, FullRowSelect = true };
        /// <summary>
        /// A single menu that CreateContextMenu clears and refills each time it is called.
        /// </summary>
        private readonly ContextMenuStrip _menu = new ContextMenuStrip();
        /// <summary>
        /// Keyed by module instance; modules whose CreateFaceplate returned null have no entry.
        /// </summary>
        private readonly Dictionary<IModule, IFaceplateDrawable> _faceplates = new Dictionary<IModule, IFaceplateDrawable>();
        /// <summary>
        /// The faceplate under the last mouse-up, outlined when painting; null when none was hit.
        /// </summary>
        private IFaceplateDrawable _selected;

        public HardwareConfigurationView(SafetyStation station)
        {
            _station = station;
            Dock = DockStyle.Fill;
            _chainList.Columns.Add(string.Empty, 80);
            _chainList.Columns.Add(string.Empty, 200);
            _chainList.Columns.Add(string.Empty, 200);
            // Docking order depends on the order of adding: the control added last is docked
            // first, so the chain list takes the bottom strip and the rack fills what remains.
            Controls.Add(_rack);
            Controls.Add(_chainList);
            _rack.Paint += Rack_Paint;
            _rack.MouseUp += Rack_MouseUp;
            _rack.MouseDoubleClick += Rack_MouseDoubleClick;
            _chainList.MouseUp += ChainList_MouseUp;
            station.CmlChanged += Station_CmlChanged;
            station.IsDirtyChanged += Station_IsDirtyChanged;
            station.QueryFdtInterface<IOnlineStation>().OnlineMonitorUITick += Monitor_UITick;
            // Runs after the subscriptions, so faceplates created here are hooked to NeedsRedraw
            // like later ones.
            Reload();
        }

        /// <summary>Set from the station's LockUI topic: no configuration dialog and no faceplate menu while locked.</summary>
        public bool IsLocked { get; set; }

        public IList<IFaceplateDrawable> Faceplates
        {
            // Follows CML order and skips modules without a faceplate; painting uses this order.
            get { return _station.Cml.Where(_faceplates.ContainsKey).Select(m => _faceplates[m]).ToList(); }
        }

        internal void Localize()
        {
            _chainList.Columns[0].Text = StationWindow.GetText("cl0HardwareChannel");
            _chainList.Columns[1].Text = StationWindow.GetText("cl0HardwareDevice");
            _chainList.Columns[2].Text = StationWindow.GetText("cl0HardwareTagName");
        }

        internal void Release()
        {
            // Undoes every subscription made by the constructor and by Reload; without it the
            // station's events keep referring to this view.
            _station.CmlChanged -= Station_CmlChanged;
            _station.IsDirtyChanged -= Station_IsDirtyChanged;
            _station.QueryFdtInterface<IOnlineStation>().OnlineMonitorUITick -= Monitor_UITick;
            foreach (IFaceplateDrawable faceplate in _faceplates.Values)
            {
                faceplate.NeedsRedraw -= Faceplate_NeedsRedraw;
            }
        }

        /// <summary>While the station is online, its faceplates refresh their LEDs with each monitor tick.</summary>
        private void Monitor_UITick(object sender, OnlineMonitorUITickEventArgs e)
        {
            // Only faceplates implementing IOnlineFaceplateDrawable refresh; this handler runs on
            // the UI thread because the monitor posts it there.
            foreach (IOnlineFaceplateDrawable faceplate in _faceplates.Values.OfType<IOnlineFaceplateDrawable>())
            {
                faceplate.RefreshOnlineStatus(e.Tick);
            }
        }

        /// <summary>
        /// The faceplate's own double-click, else the module's configuration dialog (unless locked), after
        /// which the station takes up the changes of its pages.
        /// </summary>
        public void OpenConfiguration(IFaceplateDrawable faceplate, Point point)
        {
            bool handled;
            // The faceplate sees the double-click first; if it handles it, no dialog opens.
            faceplate.OnDoubleClick(point, out handled);
            // Null when the module offers no configuration page factory, in which case no dialog
            // opens.
            var pages = SafetyStation.GetModuleServiceOf<IModuleConfigPageFactory>(faceplate.Module);
            if (!handled && !IsLocked && pages != null)
            {
                pages.ShowConfigDialog(new ShowConfigDialogOptions { Owner = FindForm() });
                // Runs after ShowConfigDialog returns, so the dirty state reflects what the dialog
                // changed.
                _station.UpdateIsDirty();
            }
        }

        /// <summary>The module DTM's functions (the head's address: CML position), with the faceplate's own items when unlocked.</summary>
        public ContextMenuStrip CreateContextMenu(IFaceplateDrawable faceplate, Point point)
        {
            // The DTM address comes from the module's position in the CML, with the CPU at index
            // 0.
            return CreateContextMenu(DtmAddresses.GetModuleAddress(_station.Cml.IndexOf(faceplate.Module)), faceplate, point);
        }

        private ContextMenuStrip CreateContextMenu(DtmAddress address, IFaceplateDrawable faceplate, Point point)
        {
            _menu.Items.Clear();
            // The items come fresh from the DTM for this address, so enabled states are current.
            AddFunctions(_menu.Items, _station.GetDtmCallback<IDtmFdtFunctions>().GetFdtFunctions(address), address);
            if (faceplate != null && !IsLocked)
            {
                // HitTest tells the faceplate which of its parts was clicked, so it can add items
                // for that part.
                faceplate.ExtendContextMenu(_menu, faceplate.HitTest(point));
            }
            return _menu;
        }

        private void AddFunctions(ToolStripItemCollection items, FdtFunctionInfoCollection functions, DtmAddress address)
        {
            foreach (FdtFunctionInfo function in functions)
            {
                if (function.IsSeparator)
                {
                    items.Add(new ToolStripSeparator());
                    continue;
                }
                // An item with children stays enabled even when its function is disabled, so its
                // submenu can still be opened.
                var item = new ToolStripMenuItem(function.Label) { Enabled = function.Enabled || function.HasChildFdtFunctions };
                FdtFunctionInfo invoked = function;
                if (function.HasChildFdtFunctions)
                {
                    AddFunctions(item.DropDownItems, function.ChildFdtFunctions, address);
                }
                else
                {
                    // Only leaf items invoke a function, using the same address the list was built
                    // for.
                    item.Click += (sender, e) => _station.GetDtmCallback<IDtmFdtFunctions>().InvokeFdtFunction(address, invoked);
                }
                items.Add(item);
            }
        }

        /// <summary>Lays the faceplates out in CML order (CPU first), creating those of new modules.</summary>
        private void Reload()
        {
            IList<IModule> cml = _station.Cml;
            // The keys are copied with ToList because removing entries while enumerating the
            // dictionary's keys would throw.
            foreach (IModule removed in _faceplates.Keys.Except(cml).ToList())
            {
                _faceplates[removed].NeedsRedraw -= Faceplate_NeedsRedraw;
                _faceplates.Remove(removed);
            }
            int x = Gap, height = 0;
            foreach (IModule module in cml)
            {
                IFaceplateDrawable faceplate;
                // Existing faceplates are reused. A null from CreateFaceplate is not stored, so
                // creation is tried again on the next Reload.
                if (!_faceplates.TryGetValue(module, out faceplate) && (faceplate = module.CreateFaceplate()) != null)
                {
                    faceplate.NeedsRedraw += Faceplate_NeedsRedraw;
                    _faceplates.Add(module, faceplate);
                }
                if (faceplate != null)
                {
                    // Faceplates sit at their MinSize, with their tops at Gap and side by side.
                    // Widths of 100 and 60 put them at x = 8 and x = 116, leaving x = 184 as the
                    // scroll width.
                    faceplate.BoundingRectangle = new Rectangle(new Point(x, Gap), faceplate.MinSize);
                    x += faceplate.MinSize.Width + Gap;
                    height = Math.Max(height, faceplate.MinSize.Height);
                }
            }
            // The height adds Gap above and below the tallest faceplate.
            _rack.AutoScrollMinSize = new Size(x, height + 2 * Gap);
            _rack.Invalidate();
            FillChains();
        }

        private void FillChains()
        {
            _chainList.BeginUpdate();
            _chainList.Items.Clear();
            foreach (KeyValuePair<string, List<SafetyStation.SdlDevice>> chain in _station.Chains)
            {
                for (int depth = 0; depth < chain.Value.Count; depth++)
                {
                    var item = new ListViewItem(new[] { chain.Key, chain.Value[depth].FdtName, chain.Value[depth].TagName });
                    // Channel name and position in the chain form the device's DTM address, which
                    // the right-click reads back from Tag.
                    item.Tag = new DtmAddress(chain.Key, depth);
                    _chainList.Items.Add(item);
                }
            }
            _chainList.EndUpdate();
        }

        private IFaceplateDrawable FaceplateAt(Point point)
        {
            return _faceplates.Values.FirstOrDefault(f => f.BoundingRectangle.Contains(point));
        }

        private Point ToRack(Point location)
        {
            // AutoScrollPosition is negative when scrolled, so subtracting it gives content
            // coordinates: scrolled 50 px right, a click at X = 10 maps to X = 60.
            return new Point(location.X - _rack.AutoScrollPosition.X, location.Y - _rack.AutoScrollPosition.Y);
        }

        private void Rack_Paint(object sender, PaintEventArgs e)
        {
            // The translation lets faceplates draw at their content coordinates while the panel is
            // scrolled.
            e.Graphics.TranslateTransform(_rack.AutoScrollPosition.X, _rack.AutoScrollPosition.Y);
            foreach (IFaceplateDrawable faceplate in Faceplates)
            {
                faceplate.Draw(e.Graphics);
            }
            if (_selected != null)
            {
                e.Graphics.DrawRectangle(SystemPens.Highlight, Rectangle.Inflate(_selected.BoundingRectangle, 2, 2));
            }
        }

        private void Rack_MouseUp(object sender, MouseEventArgs e)
        {
            Point point = ToRack(e.Location);
            // Any button changes the selection, and a click on empty space clears it; only a right
            // click on a faceplate also shows the menu.
            _selected = FaceplateAt(point);
            _rack.Invalidate();
            if (e.Button == MouseButtons.Right && _selected != null)
            {
                CreateContextMenu(_selected, point).Show(_rack, e.Location);
            }
        }

        private void Rack_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Point point = ToRack(e.Location);
            IFaceplateDrawable faceplate = FaceplateAt(point);
            if (faceplate != null)
            {
                OpenConfiguration(faceplate, point);
            }
        }

        private void ChainList_MouseUp(object sender, MouseEventArgs e)
        {
            ListViewItem item = _chainList.GetItemAt(e.X, e.Y);
            if (e.Button == MouseButtons.Right && item != null)
            {
                // With no faceplate, the menu holds only the DTM's functions for that device.
                CreateContextMenu((DtmAddress)item.Tag, null, Point.Empty).Show(_chainList, e.Location);
            }
        }

        private void Faceplate_NeedsRedraw(object sender, NeedsRedrawEventArgs e)
        {
            Rectangle area = e.InvalidatedRectangle;
            // Shifts from content to client coordinates, the reverse of ToRack.
            area.Offset(_rack.AutoScrollPosition);
            _rack.Invalidate(area);
        }

        private void Station_CmlChanged(object sender, EventArgs e)
        {
            Reload();
        }

        private void Station_IsDirtyChanged(bool isDirty)
        {
            // A dirty change only refills the chain list; faceplate layout is redone only on CML
            // changes.
            FillChains();
        }

        private sealed class Rack : Panel
        {
            public Rack()
            {
                Dock = DockStyle.Fill;
                AutoScroll = true;
                // Double buffering keeps the panel's repaint from flickering while faceplates
                // redraw on every monitor tick.
                DoubleBuffered = true;
            }
        }
    }
}
