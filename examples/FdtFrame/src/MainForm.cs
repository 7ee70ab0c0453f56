/*
 * Builds the frame window around a FrameHost and turns user actions into host calls. The host
 * reports back through its Log and TreeChanged events, and it calls the ShowControl, HideControl
 * and AskUser delegates that the constructor assigns. Tree nodes carry one of two kinds of Tag: a
 * DtmNode for a device, or a channel name string for a channel. The Device menu and the tree's
 * context menu are rebuilt each time they open, from the current selection. Each rebuild of the
 * tree starts again from the host's root nodes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace FdtFrame
{
    /// <summary>The frame window: project tree, DTM controls in tabs, log pane.</summary>
    public sealed class MainForm : Form
    {
        /// <summary>
        /// The host reaches the UI only through the events and delegates wired up in the
        /// constructor.
        /// </summary>
        private readonly FrameHost _host;
        /// <summary>
        /// Label editing is enabled here, but BeforeLabelEdit allows it only on DTM nodes.
        /// </summary>
        private readonly TreeView _tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false, LabelEdit = true };
        private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly TextBox _log = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
        private readonly ToolStripMenuItem _deviceMenu = new ToolStripMenuItem("&Device");

        public MainForm(FrameHost host)
        {
            _host = host;
            Text = "FDT Frame";
            Size = new Size(1100, 750);

            // The tree sits left of the tabs, and the log sits below both.
            SplitContainer top = new SplitContainer { Dock = DockStyle.Fill, SplitterDistance = 300 };
            top.Panel1.Controls.Add(_tree);
            top.Panel2.Controls.Add(_tabs);
            SplitContainer main = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, SplitterDistance = 520 };
            main.Panel1.Controls.Add(top);
            main.Panel2.Controls.Add(_log);

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add("&New project", null, delegate { _host.Clear(); });
            file.DropDownItems.Add("&Open project...", null, delegate { WithFile(new OpenFileDialog(), _host.Load); });
            file.DropDownItems.Add("&Save project...", null, delegate { WithFile(new SaveFileDialog(), _host.Save); });
            file.DropDownItems.Add("&Export project structure...", null, delegate { WithFile(new SaveFileDialog(), _host.Export); });
            file.DropDownItems.Add("E&xit", null, delegate { Close(); });
            // The menu's items depend on the selection, so they are rebuilt on every opening; the
            // next call fills them once before the first opening.
            _deviceMenu.DropDownOpening += delegate { BuildDeviceMenu(_deviceMenu.DropDownItems); };
            BuildDeviceMenu(_deviceMenu.DropDownItems);
            ToolStripMenuItem tabMenu = new ToolStripMenuItem("&Window");
            // Controls[0] is the DTM control that ShowControl put on the page as its only child.
            tabMenu.DropDownItems.Add("&Close tab", null, delegate { if (_tabs.SelectedTab != null) _host.CloseControl(_tabs.SelectedTab.Controls[0]); });
            menu.Items.AddRange(new ToolStripItem[] { file, _deviceMenu, tabMenu });

            ContextMenuStrip context = new ContextMenuStrip();
            context.Opening += delegate { BuildDeviceMenu(context.Items); };
            _tree.ContextMenuStrip = context;
            // A click with any mouse button selects the node, so BuildDeviceMenu reads the node
            // that was clicked.
            _tree.NodeMouseClick += (s, e) => _tree.SelectedNode = e.Node;
            // Renaming a DTM in the tree sets its tag.
            _tree.BeforeLabelEdit += (s, e) => e.CancelEdit = !(e.Node.Tag is DtmNode);
            _tree.AfterLabelEdit += (s, e) =>
            {
                // The typed text is never kept as is; a null Label means the edit was abandoned
                // and nothing is sent to the host.
                e.CancelEdit = true;
                if (e.Label != null) _host.SetTag((DtmNode)e.Node.Tag, e.Label);
            };

            // The fill container is added before the menu, so the menu claims the top edge and the
            // container fills the rest.
            Controls.Add(main);
            Controls.Add(menu);
            MainMenuStrip = menu;

            _host.Log += AppendLog;
            _host.TreeChanged += RebuildTree;
            _host.ShowControl = (title, control) =>
            {
                TabPage page = new TabPage(title);
                control.Dock = DockStyle.Fill;
                page.Controls.Add(control);
                _tabs.TabPages.Add(page);
                _tabs.SelectedTab = page;
            };
            _host.HideControl = control => { if (control.Parent is TabPage) _tabs.TabPages.Remove((TabPage)control.Parent); };
            _host.AskUser = (text, buttons, defaultButton) =>
            {
                // The checks run in this order, and anything unmatched gets a lone OK button; for
                // example, "YesNo" gives Yes and No buttons.
                MessageBoxButtons mb = buttons.Contains("YesNoCancel") ? MessageBoxButtons.YesNoCancel : buttons.Contains("YesNo") ? MessageBoxButtons.YesNo
                    : buttons.Contains("OkCancel") ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK;
                // The DialogResult name is prefixed, so pressing Yes returns "buttonYes".
                return "button" + MessageBox.Show(this, text, Text, mb);
            };
            // Closing the window clears the host's project.
            FormClosed += delegate { _host.Clear(); };
        }

        private void AppendLog(string text)
        {
            // Log may be raised off the UI thread; BeginInvoke queues the call there without
            // blocking the caller.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(AppendLog), text);
                return;
            }
            // Each line starts with the local time, e.g. "14:03:09 Upload was refused".
            _log.AppendText(DateTime.Now.ToString("HH:mm:ss ") + text + Environment.NewLine);
        }

        private void WithFile(FileDialog dialog, Action<string> action)
        {
            dialog.Filter = "XML files|*.xml|All files|*.*";
            // A cancelled dialog runs nothing.
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                action(dialog.FileName);
            }
        }

        private DtmNode Selected
        {
            // This is null when nothing is selected or when a channel node is selected, since a
            // channel node's Tag is a string.
            get { return _tree.SelectedNode == null ? null : _tree.SelectedNode.Tag as DtmNode; }
        }

        /// <summary>The selected channel: a channel node under a DTM node.</summary>
        private DtmNode SelectedChannelOwner
        {
            // A string Tag marks a channel node, whose parent tree node carries the owning
            // DtmNode.
            get { return _tree.SelectedNode != null && _tree.SelectedNode.Tag is string ? (DtmNode)_tree.SelectedNode.Parent.Tag : null; }
        }

        private void BuildDeviceMenu(ToolStripItemCollection items)
        {
            items.Clear();
            DtmNode node = Selected;
            DtmNode parent = SelectedChannelOwner;
            // When both parent and channel are null, the new DTM is added at the root.
            string channel = parent != null ? (string)_tree.SelectedNode.Tag : null;
            ToolStripMenuItem add = new ToolStripMenuItem(parent != null ? "&Add under " + parent.SystemTag + "/" + channel : "&Add at root");
            foreach (CatalogEntry entry in _host.Catalog.Entries)
            {
                // The per-iteration copy gives each item's delegate its own entry.
                CatalogEntry e = entry;
                add.DropDownItems.Add(entry.ToString(), null, delegate { _host.AddDtm(e, parent, channel); });
            }
            items.Add(add);
            // With no DTM selected, including when a channel is selected, only the Add submenu is
            // offered.
            if (node == null)
            {
                return;
            }
            items.Add("&Remove", null, delegate { _host.RemoveDtm(node); });
            items.Add(new ToolStripSeparator());
            items.Add("&Connect", null, delegate { _host.Connect(node); });
            items.Add("D&isconnect", null, delegate { _host.Disconnect(node); });
            items.Add("&Upload", null, delegate { Report(_host.Upload(node), "Upload"); });
            items.Add("Do&wnload", null, delegate { Report(_host.Download(node), "Download"); });
            ToolStripMenuItem functions = new ToolStripMenuItem("&Functions");
            foreach (DtmFunction function in FrameHost.GetFunctions(node.Dtm))
            {
                DtmFunction f = function;
                // "..." marks functions with a UI; disabled functions are still listed but greyed
                // out.
                ToolStripItem item = functions.DropDownItems.Add(f.Label + (f.HasUI ? "..." : ""), null, delegate { Report(_host.RunFunction(node, f), f.Label); });
                item.Enabled = f.Enabled;
            }
            items.Add(functions);
        }

        private void Report(bool ok, string what)
        {
            // Only refusals are logged; success is silent.
            if (!ok)
            {
                AppendLog(what + " was refused");
            }
        }

        private void RebuildTree()
        {
            // A selection in a DTM that left the project (removed, new or opened project) is no place to add under.
            DtmNode selected = Selected ?? SelectedChannelOwner;
            // The selection is dropped before the rebuild, so a stale node cannot serve as an add
            // target.
            if (selected != null && !_host.Nodes.Contains(selected)) _tree.SelectedNode = null;
            _tree.BeginUpdate();
            _tree.Nodes.Clear();
            // Only root nodes are added here; CreateTreeNode recurses into their children.
            foreach (DtmNode node in _host.Nodes.Where(n => n.Parent == null))
            {
                _tree.Nodes.Add(CreateTreeNode(node));
            }
            _tree.ExpandAll();
            _tree.EndUpdate();
        }

        private TreeNode CreateTreeNode(DtmNode node)
        {
            TreeNode treeNode = new TreeNode(node.ToString()) { Tag = node };
            // A node without a Dtm gets no channel nodes, so none of its children appear.
            if (node.Dtm != null)
            {
                foreach (string channel in FrameHost.GetChannels(node.Dtm).Keys)
                {
                    TreeNode channelNode = treeNode.Nodes.Add(channel);
                    channelNode.Tag = channel;
                    // Children are grouped under the channel whose name matches their ChannelName;
                    // a child matching none of the channels is not shown.
                    foreach (DtmNode child in node.Children.Where(c => c.ChannelName == channel))
                    {
                        channelNode.Nodes.Add(CreateTreeNode(child));
                    }
                }
            }
            return treeNode;
        }
    }
}
