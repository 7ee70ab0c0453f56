/*
 * Acts as the FDT frame. It keeps the project's DTMs as a tree of DtmNode objects, which it adds
 * and removes with the parent channel's consent. It also connects DTMs for online work, runs their
 * functions and controls, saves and loads the project through each DTM's property bag, and exports
 * the tree. The callbacks DTMs make into the frame through the container, event, topology, dialog
 * and ActiveX interfaces are answered by looking nodes up by system tag in one flat list. The
 * constructor captures the SynchronizationContext of the thread that creates the host; RunOnUi
 * posts tree notifications and communication releases back to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;
using Norvatec.FSTool.ImportExport.ProjectStructure;

namespace FdtFrame
{
    /// <summary>A DTM in the project tree.</summary>
    public sealed class DtmNode
    {
        /// <summary>
        /// The key the frame and the DTMs use for this node: "DTM" plus a counter for new nodes, or
        /// the saved tag after Load.
        /// </summary>
        public string SystemTag;
        public string ProgId;
        public string DeviceType;
        /// <summary>
        /// Null until the DTM is created; after a failed creation in Load it stays null while the
        /// node stays in the tree.
        /// </summary>
        public IDtm Dtm;
        public DtmNode Parent;
        /// <summary>
        /// Name of the parent's channel this node hangs under: null for a root added through
        /// AddDtm, and empty for a root after Load.
        /// </summary>
        public string ChannelName;
        public bool Online;
        public readonly List<DtmNode> Children = new List<DtmNode>();

        /// <summary>
        /// Parent DTM3 and channel "Bus" give "DTM3/Bus"; a root gives "". CreateChild and
        /// DeleteChild compare paths in this form.
        /// </summary>
        public string ChannelPath
        {
            get { return Parent == null ? "" : Parent.SystemTag + "/" + ChannelName; }
        }

        public override string ToString()
        {
            // Asks the DTM for its FDT parameters on every call, so each ToString makes a
            // parameter read.
            string tag = Dtm == null ? "" : FrameHost.GetTag(Dtm);
            // Example: "DTM2 (T) "Pump" [online]"; the quoted tag is left out when it is null or
            // empty.
            return SystemTag + " (" + DeviceType + ")" + (string.IsNullOrEmpty(tag) ? "" : " \"" + tag + "\"") + (Online ? " [online]" : "");
        }
    }

    /// <summary>A function of a DTM, as its GetFunctions lists it.</summary>
    public sealed class DtmFunction
    {
        /// <summary>
        /// Taken from the functionId attribute and echoed back in CallXml.
        /// </summary>
        public int Id;
        public string Label;
        public bool HasUI;
        public bool Enabled;

        /// <summary>
        /// Id 5 gives an FDTFunctionCall with func:functionId="5"; the same string goes to a
        /// control's Init or to InvokeFunctionRequest.
        /// </summary>
        public string CallXml
        {
            get
            {
                return "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:func=\"x-schema:DTMFunctionsSchema.xml\">" +
                       "<FDTFunctionCall func:functionId=\"" + Id + "\"/></FDT>";
            }
        }
    }

    /// <summary>
    /// The FDT frame's part: the project tree of DTMs and the frame services they call
    /// (IFdtContainer, IDtmEvents, IFdtTopology, IFdtDialog, IFdtActiveX).
    /// </summary>
    public sealed class FrameHost : IFdtContainer, IDtmEvents, IFdtTopology, IFdtDialog, IFdtActiveX
    {
        /// <summary>
        /// The same fixed user information is passed to every DTM's Config, through Configure.
        /// </summary>
        private const string UserInfo = "<FDT xmlns=\"x-schema:FDTUserInformationSchema.xml\"><FDTUserInformation userName=\"FdtFrame\" " +
                                        "userLevel=\"PlanningEngineer\" administrator=\"1\" loginLocation=\"local\" projectName=\"FdtFrame\"/></FDT>";
        /// <summary>
        /// The namespace of every element in the system-tag lists that GetParentNodes and
        /// GetChildNodes return.
        /// </summary>
        private const string TagListNs = "x-schema:DTMSystemTagListSchema.xml";

        /// <summary>
        /// Null when the constructing thread had no SynchronizationContext; RunOnUi then runs
        /// everything at once on the calling thread.
        /// </summary>
        private readonly SynchronizationContext _ui;
        /// <summary>
        /// Every node in one flat list. AddDtm appends children after their parents and Load reads
        /// the saved order back, so parents come first; Clear relies on this order.
        /// </summary>
        private readonly List<DtmNode> _nodes = new List<DtmNode>();
        /// <summary>
        /// Open controls by invoke id, each with its owning node; RemoveDtm, Clear and CloseControl
        /// look them up here.
        /// </summary>
        private readonly Dictionary<string, KeyValuePair<DtmNode, Control>> _controls = new Dictionary<string, KeyValuePair<DtmNode, Control>>();
        /// <summary>
        /// Counter for new system tags; Load raises it above every loaded "DTM&lt;n&gt;" tag.
        /// </summary>
        private int _nextTag = 1;

        public FrameHost()
        {
            _ui = SynchronizationContext.Current;
            Catalog = new DtmCatalog();
        }

        /// <summary>
        /// Starts empty; its Load must run before AddDtm, CreateChild or OpenControl can find
        /// anything.
        /// </summary>
        public DtmCatalog Catalog { get; private set; }

        /// <summary>All DTMs of the project, parents before their children.</summary>
        public IList<DtmNode> Nodes
        {
            get { return _nodes; }
        }

        /// <summary>Events and messages of the DTMs (may be raised on any thread).</summary>
        public event Action<string> Log;

        /// <summary>The tree changed (raised on the UI thread).</summary>
        public event Action TreeChanged;

        /// <summary>Shows a DTM control in the frame (title, control) and takes it down again (control).</summary>
        public Action<string, Control> ShowControl = delegate { };
        /// <summary>
        /// ShowControl and HideControl both do nothing by default, so opening and closing controls
        /// works without a frame window.
        /// </summary>
        public Action<Control> HideControl = delegate { };

        /// <summary>Answers an FDT user message (text, buttons, default button → button); default: the default button.</summary>
        public Func<string, string, string, string> AskUser = (text, buttons, defaultButton) => defaultButton;

        public void WriteLog(string text)
        {
            // Read into a local once, so a handler removed on another thread between the check and
            // the call cannot leave a null delegate to invoke.
            Action<string> log = Log;
            if (log != null)
            {
                log(text);
            }
        }

        public DtmNode Find(string systemTag)
        {
            // A linear search; the first node with the tag wins, and an unknown or null tag gives
            // null.
            return _nodes.FirstOrDefault(n => n.SystemTag == systemTag);
        }

        private void RunOnUi(Action action)
        {
            // Runs at once when no context was captured or the caller is already on it; otherwise
            // Post queues the action and returns before it has run.
            if (_ui == null || SynchronizationContext.Current == _ui)
            {
                action();
            }
            else
            {
                _ui.Post(delegate { action(); }, null);
            }
        }

        private void OnTreeChanged()
        {
            // TreeChanged is checked when the action runs on the UI thread, not when it was
            // posted.
            RunOnUi(delegate { if (TreeChanged != null) TreeChanged(); });
        }

        #region Project tree

        /// <summary>The channels of a DTM (name → channel); empty for a DTM without channels.</summary>
        public static IDictionary<string, IFdtChannel> GetChannels(IDtm dtm)
        {
            Dictionary<string, IFdtChannel> channels = new Dictionary<string, IFdtChannel>();
            IDtmChannel dtmChannel = dtm as IDtmChannel;
            // A DTM that implements IDtmChannel but returns no collection also gives an empty
            // dictionary.
            IFdtChannelCollection collection = dtmChannel != null ? dtmChannel.GetChannels() : null;
            if (collection != null)
            {
                foreach (IFdtChannel channel in collection)
                {
                    string path = channel.GetChannelPath();
                    // Keyed by the last path segment: "DTM1/Bus" becomes "Bus", and a path without
                    // a slash is used whole; a later channel with the same name replaces an
                    // earlier one.
                    channels[path.Substring(path.LastIndexOf('/') + 1)] = channel;
                }
            }
            return channels;
        }

        /// <summary>
        /// Adds a DTM of the catalogue entry at the root (parent null) or under the parent's channel:
        /// created, initialised and configured, then validated by the channel and announced to it.
        /// Returns null when the DTM could not be created or the channel refused it.
        /// </summary>
        public DtmNode AddDtm(CatalogEntry entry, DtmNode parent, string channelName)
        {
            // The tag number is used up even if adding fails, so tags can have gaps, such as DTM1
            // followed by DTM3.
            DtmNode node = new DtmNode { SystemTag = "DTM" + _nextTag++, ProgId = entry.ProgId, DeviceType = entry.DeviceType, Parent = parent, ChannelName = channelName };
            try
            {
                node.Dtm = (IDtm)Activator.CreateInstance(entry.DtmType);
                ((UCOMIPersistPropertyBag)node.Dtm).InitNew();
                // Listed before Environment and InitNew run, so a DTM that calls back into the
                // frame during them already finds itself through Find or GetDtmForSystemTag.
                _nodes.Add(node);
                // Short-circuits: InitNew runs only after Environment succeeded, and Configure
                // only after both; any false ends in the catch.
                if (!node.Dtm.Environment(node.SystemTag, this) || !node.Dtm.InitNew(entry.InitNewXml) || !Configure(node))
                {
                    throw new InvalidOperationException("initialisation refused");
                }
                if (parent != null)
                {
                    // An unknown channel name throws KeyNotFoundException, which is caught below
                    // and makes AddDtm return null.
                    IFdtChannelSubTopology channel = GetChannels(parent.Dtm)[channelName] as IFdtChannelSubTopology;
                    if (channel == null || !channel.ValidateAddChild(node.SystemTag))
                    {
                        throw new InvalidOperationException("channel " + node.ChannelPath + " refuses it");
                    }
                    // The child joins the parent's list before OnAddChild, so the parent already
                    // sees it through GetChildNodes while handling the call.
                    parent.Children.Add(node);
                    channel.OnAddChild(node.SystemTag);
                }
            }
            catch (Exception e)
            {
                WriteLog("Adding " + entry.DeviceType + " failed: " + (e.InnerException ?? e).Message);
                // Takes the node out of the flat list and releases its DTM; when creation itself
                // failed, node.Dtm is null and ReleaseDtm returns at once.
                _nodes.Remove(node);
                ReleaseDtm(node.Dtm);
                return null;
            }
            // Logging and TreeChanged happen only on success.
            WriteLog("Added " + node);
            OnTreeChanged();
            return node;
        }

        private bool Configure(DtmNode node)
        {
            // The language is set before Config as the LCID of the current UI culture; de-DE, for
            // example, gives 1031.
            node.Dtm.SetLanguage(System.Globalization.CultureInfo.CurrentUICulture.LCID);
            // The result of Config decides whether AddDtm accepts the DTM and whether Load logs a
            // refusal.
            return node.Dtm.Config(UserInfo);
        }

        /// <summary>Removes a DTM and its children (after the parent channel agreed).</summary>
        public bool RemoveDtm(DtmNode node)
        {
            // A root has no channel, so it skips the consent check; an unknown channel name throws
            // KeyNotFoundException to the caller.
            IFdtChannelSubTopology channel = node.Parent == null ? null : GetChannels(node.Parent.Dtm)[node.ChannelName] as IFdtChannelSubTopology;
            if (channel != null && !channel.ValidateRemoveChild(node.SystemTag))
            {
                WriteLog("Channel " + node.ChannelPath + " refuses to remove " + node.SystemTag);
                return false;
            }
            // Works on a copy, because each nested RemoveDtm takes the child out of node.Children.
            foreach (DtmNode child in node.Children.ToArray())
            {
                RemoveDtm(child);
            }
            // The keys are copied first, because closing a control removes it from _controls.
            foreach (string invokeId in _controls.Where(c => c.Value.Key == node).Select(c => c.Key).ToArray())
            {
                CloseActiveXControlRequest(invokeId);
            }
            // The parent hears of the removal while the child is still in the topology (it reads the child's parameters).
            if (channel != null)
            {
                channel.OnRemoveChild(node.SystemTag);
            }
            // PrepareToDelete comes after the parent's OnRemoveChild and before the node leaves
            // the list.
            node.Dtm.PrepareToDelete();
            _nodes.Remove(node);
            if (node.Parent != null)
            {
                node.Parent.Children.Remove(node);
            }
            ReleaseDtm(node.Dtm);
            WriteLog("Removed " + node.SystemTag);
            OnTreeChanged();
            return true;
        }

        internal static void ReleaseDtm(IDtm dtm)
        {
            if (dtm == null)
            {
                return;
            }
            try
            {
                // Communication is released first, then PrepareToRelease runs, then Dispose if the
                // object is IDisposable; an exception at any step skips the remaining steps.
                dtm.ReleaseCommunication();
                dtm.PrepareToRelease();
                IDisposable disposable = dtm as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            catch (Exception)
            {
                // a DTM that fails to release is dropped anyway
            }
        }

        /// <summary>Closes the project: every DTM is released, children first.</summary>
        public void Clear()
        {
            // Controls close first, while the DTMs they belong to still exist.
            foreach (string invokeId in _controls.Keys.ToArray())
            {
                CloseActiveXControlRequest(invokeId);
            }
            // Goes backwards, so children, which come after their parents, are released first.
            // Unlike RemoveDtm, no parent channel is asked and PrepareToDelete is not called.
            for (int i = _nodes.Count - 1; i >= 0; i--)
            {
                ReleaseDtm(_nodes[i].Dtm);
            }
            _nodes.Clear();
            OnTreeChanged();
        }

        #endregion

        #region Online

        /// <summary>Gives the DTM its communication: the parent channel's IFdtCommunication, none at the root.</summary>
        public bool Connect(DtmNode node)
        {
            // A root gets null. The cast also gives null when the channel lacks IFdtCommunication,
            // and an unknown channel name throws to the caller.
            IFdtCommunication communication = node.Parent == null ? null : GetChannels(node.Parent.Dtm)[node.ChannelName] as IFdtCommunication;
            bool ok = node.Dtm.SetCommunication(communication);
            WriteLog("Connect " + node.SystemTag + (ok ? "" : " refused"));
            return ok;
        }

        /// <summary>Asks the DTM to end its communication; it is released when the DTM reports it is prepared.</summary>
        public bool Disconnect(DtmNode node)
        {
            // Only a request: ReleaseCommunication itself runs in OnPreparedToReleaseCommunication
            // once the DTM calls back.
            bool ok = node.Dtm.PrepareToReleaseCommunication();
            WriteLog("Disconnect " + node.SystemTag + (ok ? "" : " refused"));
            return ok;
        }

        public bool Upload(DtmNode node)
        {
            IDtmOnlineParameter online = node.Dtm as IDtmOnlineParameter;
            // False when the DTM lacks IDtmOnlineParameter; otherwise the DTM's own acceptance.
            // The result comes later through OnUploadFinished under the same invoke id.
            return online != null && online.UploadRequest(NewInvokeId("Upload", node), "FDT");
        }

        public bool Download(DtmNode node)
        {
            IDtmOnlineParameter online = node.Dtm as IDtmOnlineParameter;
            // Same pattern as Upload; the result comes through OnDownloadFinished.
            return online != null && online.DownloadRequest(NewInvokeId("Download", node), "FDT");
        }

        private string NewInvokeId(string what, DtmNode node)
        {
            // The first 8 hex digits of a new GUID follow the label, such as "Upload-3f2a91c0";
            // the log line ties the id to the node.
            string invokeId = what + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            WriteLog(what + " " + node.SystemTag + " (" + invokeId + ")");
            return invokeId;
        }

        #endregion

        #region Functions and controls

        public static IList<DtmFunction> GetFunctions(IDtm dtm)
        {
            List<DtmFunction> functions = new List<DtmFunction>();
            XmlDocument doc = new XmlDocument();
            // Asks the DTM for its functions with an empty argument; invalid XML makes LoadXml
            // throw to the caller.
            doc.LoadXml(dtm.GetFunctions(""));
            // Takes ordinary and standard functions at any depth, matched by local name only.
            foreach (XmlElement element in doc.SelectNodes("//*[local-name()='Function' or local-name()='StandardFunction']"))
            {
                XmlElement status = (XmlElement)element.SelectSingleNode("*[local-name()='Status']");
                // Hidden functions are dropped; a function without a Status element counts as
                // visible and enabled.
                if (status != null && status.GetAttribute("hidden") == "1")
                {
                    continue;
                }
                bool standard = element.LocalName == "StandardFunction";
                // int.Parse throws on a missing or non-numeric functionId, which ends the whole
                // list for the caller; standard functions always count as having a UI.
                functions.Add(new DtmFunction
                {
                    Id = int.Parse(element.GetAttribute("functionId")),
                    Label = standard ? StandardFunctionName(element) : element.GetAttribute("label"),
                    HasUI = standard || element.GetAttribute("hasGUI") == "1",
                    Enabled = status == null || status.GetAttribute("enabled") == "1"
                });
            }
            return functions;
        }

        /// <summary>A standard function shows under its label, else under its application id (fdtConfiguration …).</summary>
        private static string StandardFunctionName(XmlElement element)
        {
            XmlElement applicationId = (XmlElement)element.SelectSingleNode("*[local-name()='ApplicationId']");
            // With inner text the text is the label; otherwise the applicationId attribute is
            // used, so an empty element with applicationId="x" shows as "x". Having neither gives
            // an empty label.
            return element.InnerText.Length > 0 || applicationId == null ? element.InnerText : applicationId.GetAttribute("applicationId");
        }

        /// <summary>A function with a UI opens its control, any other is invoked.</summary>
        public bool RunFunction(DtmNode node, DtmFunction function)
        {
            if (function.HasUI)
            {
                // For a UI function, true means the control was created and accepted Init. For any
                // other function it means only that the DTM accepted the request, and the outcome
                // arrives through OnInvokedFunctionFinished.
                return OpenControl(node, function.CallXml) != null;
            }
            return node.Dtm.InvokeFunctionRequest(NewInvokeId(function.Label, node), function.CallXml);
        }

        /// <summary>Creates the control of the DTM's ActiveX ProgId and initialises it; returns its invoke id or null.</summary>
        public string OpenControl(DtmNode node, string functionCall)
        {
            // The cast throws InvalidCastException if the DTM lacks IDtmActiveXInformation, and
            // the exception reaches the caller.
            string progId = ((IDtmActiveXInformation)node.Dtm).GetActiveXProgId(functionCall);
            // The control class must be one the catalogue found in the folder under that ProgId; a
            // null or unknown ProgId ends here.
            Type type = Catalog.FindProgId(progId);
            if (type == null)
            {
                WriteLog("No control class for ProgId '" + progId + "'");
                return null;
            }
            Control control = (Control)Activator.CreateInstance(type);
            string invokeId = NewInvokeId("Open " + progId, node);
            // Recorded and shown before Init; if Init returns false, both steps are undone and the
            // control is disposed.
            _controls[invokeId] = new KeyValuePair<DtmNode, Control>(node, control);
            ShowControl(node.SystemTag, control);
            if (!((IDtmActiveXControl)control).Init(invokeId, functionCall, node.Dtm))
            {
                WriteLog("Control " + progId + " refused Init");
                _controls.Remove(invokeId);
                HideControl(control);
                control.Dispose();
                return null;
            }
            return invokeId;
        }

        public bool CloseControl(Control control)
        {
            // A reverse lookup from control to invoke id; an unknown control gives null and so
            // false.
            string invokeId = _controls.Where(c => c.Value.Value == control).Select(c => c.Key).FirstOrDefault();
            return invokeId != null && CloseActiveXControlRequest(invokeId);
        }

        #endregion

        #region Save, load, export

        /// <summary>
        /// Keeps a DTM's persisted properties by name in a dictionary that Save writes out and Load
        /// fills in.
        /// </summary>
        private sealed class PropertyBag : UCOMIPropertyBag
        {
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

            public void Read(string pszPropName, out object pVar, UCOMIErrorLog pErrorLog)
            {
                // A missing name leaves pVar null instead of reporting an error; the error log is
                // not used.
                Values.TryGetValue(pszPropName, out pVar);
            }

            public void Write(string pszPropName, ref object pVar)
            {
                // Writing a name again overwrites its earlier value.
                Values[pszPropName] = pVar;
            }
        }

        /// <summary>Saves the tree and each DTM's persistent data (through its IPersistPropertyBag).</summary>
        public void Save(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("FdtProject"));
            // Written in list order, parents before children, which Load needs to find each
            // parent.
            foreach (DtmNode node in _nodes)
            {
                PropertyBag bag = new PropertyBag();
                ((UCOMIPersistPropertyBag)node.Dtm).Save(bag, true, true);
                XmlElement element = (XmlElement)root.AppendChild(doc.CreateElement("Dtm"));
                element.SetAttribute("systemTag", node.SystemTag);
                element.SetAttribute("progId", node.ProgId);
                element.SetAttribute("deviceType", node.DeviceType);
                // A root gets an empty parent attribute, which Find matches to no node on Load.
                element.SetAttribute("parent", node.Parent == null ? "" : node.Parent.SystemTag);
                element.SetAttribute("channel", node.ChannelName ?? "");
                foreach (KeyValuePair<string, object> value in bag.Values)
                {
                    XmlElement data = (XmlElement)element.AppendChild(doc.CreateElement("Property"));
                    data.SetAttribute("name", value.Key);
                    // Each value is cast to byte[]; any other type throws here, and Save stops
                    // before doc.Save, so the file is left as it was.
                    data.InnerText = Convert.ToBase64String((byte[])value.Value);
                }
            }
            doc.Save(fileName);
            WriteLog("Project saved to " + fileName);
        }

        /// <summary>Closes the project and loads one: the tree first, then each DTM from its data, parents first.</summary>
        public void Load(string fileName)
        {
            // The open project is closed first, even if the file then fails to load.
            Clear();
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            List<KeyValuePair<DtmNode, PropertyBag>> loaded = new List<KeyValuePair<DtmNode, PropertyBag>>();
            foreach (XmlElement element in doc.DocumentElement.SelectNodes("Dtm"))
            {
                DtmNode node = new DtmNode { SystemTag = element.GetAttribute("systemTag"), ProgId = element.GetAttribute("progId"), DeviceType = element.GetAttribute("deviceType"), ChannelName = element.GetAttribute("channel") };
                // A parent must appear earlier in the file; otherwise Find gives null and the node
                // becomes a root.
                node.Parent = Find(element.GetAttribute("parent"));
                if (node.Parent != null)
                {
                    node.Parent.Children.Add(node);
                }
                PropertyBag bag = new PropertyBag();
                foreach (XmlElement data in element.SelectNodes("Property"))
                {
                    bag.Values[data.GetAttribute("name")] = Convert.FromBase64String(data.InnerText);
                }
                _nodes.Add(node);
                loaded.Add(new KeyValuePair<DtmNode, PropertyBag>(node, bag));
                int number;
                // A saved tag "DTM7" raises _nextTag to at least 8; tags of any other form leave
                // it unchanged.
                if (node.SystemTag.StartsWith("DTM") && int.TryParse(node.SystemTag.Substring(3), out number))
                {
                    _nextTag = Math.Max(_nextTag, number + 1);
                }
            }
            // Second pass: every node is already in the tree before any DTM is created, so a DTM
            // that asks about its parent or children while loading finds them; parents are still
            // created first.
            foreach (KeyValuePair<DtmNode, PropertyBag> pair in loaded)
            {
                DtmNode node = pair.Key;
                try
                {
                    // A ProgId the catalogue does not know makes CreateInstance throw; the catch
                    // logs it, and the node stays in the tree with a null Dtm.
                    node.Dtm = (IDtm)Activator.CreateInstance(Catalog.FindProgId(node.ProgId));
                    ((UCOMIPersistPropertyBag)node.Dtm).Load(pair.Value, null);
                    // Unlike AddDtm, this calls no InitNew and asks no channel for consent; a
                    // refusal is only logged and the node stays.
                    if (!node.Dtm.Environment(node.SystemTag, this) || !Configure(node))
                    {
                        WriteLog("Loading " + node.SystemTag + ": the DTM refuses its configuration");
                    }
                }
                catch (Exception e)
                {
                    WriteLog("Loading " + node.SystemTag + " failed: " + (e.InnerException ?? e).Message);
                }
            }
            WriteLog("Project loaded from " + fileName);
            OnTreeChanged();
        }

        /// <summary>Writes the project tree as a project-structure export file.</summary>
        public void Export(string fileName)
        {
            // Starts from the root nodes; ToXDevice recurses through each channel into its
            // children.
            XProject project = new XProject { Devices = _nodes.Where(n => n.Parent == null).Select(ToXDevice).ToList() };
            ProjectStructureExportFile.Serialize(new ProjectStructureExportFile { Project = project }, fileName);
            WriteLog("Project structure exported to " + fileName);
        }

        private XDevice ToXDevice(DtmNode node)
        {
            XmlDocument parameters = new XmlDocument();
            XmlAttribute address = null;
            try
            {
                // Looks for a slaveAddress attribute on any SlaveAddress element in the DTM's FDT
                // parameters; any failure leaves address null.
                parameters.LoadXml(((IDtmParameter)node.Dtm).GetParameters("FDT"));
                address = (XmlAttribute)parameters.SelectSingleNode("//*[local-name()='SlaveAddress']/@slaveAddress");
            }
            catch (Exception)
            {
                // no parameters: bus address 0
            }
            // DTM2 of device type T with slaveAddress="5" becomes Name "DTM2 T" with BusAddress 5.
            // Channels come from the live DTM, each listing the children whose ChannelName
            // matches. A non-numeric address makes int.Parse throw outside the try.
            return new XDevice
            {
                Name = node.SystemTag + " " + node.DeviceType,
                BusAddress = address != null ? int.Parse(address.Value) : 0,
                Channels = GetChannels(node.Dtm).Keys.Select(name => new XDeviceChannel
                {
                    Name = name,
                    Devices = node.Children.Where(c => c.ChannelName == name).Select(ToXDevice).ToList()
                }).ToList()
            };
        }

        #endregion

        #region IFdtContainer

        public string GetXmlSchemaPath()
        {
            // Points DTMs to the application's base directory for the XML schemas.
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        public bool LockDataSet(string systemTag)
        {
            // No locks are kept: every lock and unlock request succeeds.
            return true;
        }

        public bool UnlockDataSet(string systemTag)
        {
            return true;
        }

        public bool SaveRequest(string systemTag)
        {
            // A save request is logged and acknowledged, but the project is not saved.
            WriteLog(systemTag + ": save request");
            return true;
        }

        #endregion

        #region IDtmEvents

        public void OnApplicationClosed(string invokeId)
        {
            WriteLog("Application closed: " + invokeId);
        }

        /// <summary>
        /// The invoke id matches the one NewInvokeId logged, so the log pairs each request with its
        /// result.
        /// </summary>
        public void OnDownloadFinished(string invokeId, bool success)
        {
            WriteLog("Download finished: " + invokeId + (success ? " ok" : " failed"));
        }

        public void OnErrorMessage(string systemTag, string errorMessage)
        {
            WriteLog(systemTag + " error: " + errorMessage);
        }

        public void OnFunctionChanged(string systemTag)
        {
            WriteLog(systemTag + ": functions changed");
        }

        public void OnInvokedFunctionFinished(string invokeId, bool success)
        {
            WriteLog("Function finished: " + invokeId + (success ? " ok" : " failed"));
        }

        public void OnOnlineStateChanged(string systemTag, bool onlineState)
        {
            WriteLog(systemTag + (onlineState ? " is online" : " is offline"));
            // An unknown tag is logged but changes nothing in the tree.
            DtmNode node = Find(systemTag);
            if (node != null)
            {
                node.Online = onlineState;
                OnTreeChanged();
            }
        }

        /// <summary>The tag of the DTM (the fdt:tag of its DtmDevice in its FDT parameters).</summary>
        public static string GetTag(IDtm dtm)
        {
            // Null when the DTM lacks IDtmParameter, returns no parameters, or has no tag
            // attribute.
            XmlAttribute tag = TagAttribute(dtm as IDtmParameter);
            return tag == null ? null : tag.Value;
        }

        /// <summary>Renames the DTM as the user did in the project tree: its tag is written into its FDT parameters.</summary>
        public bool SetTag(DtmNode node, string tag)
        {
            // Returns false when the DTM has no tag attribute to change.
            XmlAttribute attribute = TagAttribute(node.Dtm as IDtmParameter);
            if (attribute == null)
            {
                return false;
            }
            attribute.Value = tag;
            // The whole parameter document goes back to the DTM with only the one attribute
            // changed.
            bool ok = ((IDtmParameter)node.Dtm).SetParameters("FDT", attribute.OwnerDocument.OuterXml);
            WriteLog("Tag of " + node.SystemTag + (ok ? " set to \"" + tag + "\"" : " refused"));
            // The tree is refreshed even on refusal, and since ToString reads the tag from the
            // DTM, it shows whatever tag the DTM keeps.
            OnTreeChanged();
            return ok;
        }

        private static XmlAttribute TagAttribute(IDtmParameter parameter)
        {
            string parameters = parameter == null ? null : parameter.GetParameters("FDT");
            if (string.IsNullOrEmpty(parameters))
            {
                return null;
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(parameters);
            // Finds the first tag attribute of any DtmDevice element, whatever the prefixes; the
            // attribute still belongs to the loaded document, which SetTag then serializes whole.
            return (XmlAttribute)doc.SelectSingleNode("//*[local-name()='DtmDevice']/@*[local-name()='tag']");
        }

        /// <summary>Logs the change, shows it in the tree (the DTM's tag may have changed) and tells the parent DTM of it (its child's tag name may have changed).</summary>
        public void OnParameterChanged(string systemTag, string parameter)
        {
            WriteLog(systemTag + ": parameters changed");
            OnTreeChanged();
            DtmNode node = Find(systemTag);
            // Only a parent implementing IFdtEvents is told; roots and unknown tags notify no one.
            IFdtEvents parent = node != null && node.Parent != null ? node.Parent.Dtm as IFdtEvents : null;
            if (parent != null)
            {
                parent.OnChildParameterChanged(systemTag);
            }
        }

        public void OnPreparedToRelease(string systemTag)
        {
            WriteLog(systemTag + ": prepared to release");
        }

        public void OnPreparedToReleaseCommunication(string systemTag)
        {
            WriteLog(systemTag + ": prepared to release communication");
            // Posted to the UI thread, because a DTM may raise this on its own thread; the release
            // may therefore run after this method has returned.
            RunOnUi(delegate
            {
                DtmNode node = Find(systemTag);
                // A node removed in the meantime is skipped.
                if (node != null && node.Dtm.ReleaseCommunication())
                {
                    WriteLog(systemTag + ": communication released");
                }
            });
        }

        public void OnProgress(string systemTag, string title, short percent, bool show)
        {
            WriteLog(systemTag + " progress: " + title + " " + percent + "%");
        }

        public void OnScanResponse(string invokeId, string response)
        {
            WriteLog("Scan response " + invokeId + ": " + response);
        }

        public void OnUploadFinished(string invokeId, bool success)
        {
            WriteLog("Upload finished: " + invokeId + (success ? " ok" : " failed"));
        }

        #endregion

        #region IFdtTopology

        public string CreateChild(string deviceTypeXml, string channelPath)
        {
            XmlDocument doc = new XmlDocument();
            // Invalid device-type XML throws back to the calling DTM.
            doc.LoadXml(deviceTypeXml);
            // Only the first VersionInformation counts; when there is none the indexer gives null
            // and no entry is found.
            XmlElement version = (XmlElement)doc.GetElementsByTagName("VersionInformation", DtmCatalog.FdtNs)[0];
            // "DTM3/Bus" splits into parent "DTM3" and channel "Bus"; a path without a slash has
            // no parent, so the call fails.
            int slash = channelPath.LastIndexOf('/');
            DtmNode parent = slash < 0 ? null : Find(channelPath.Substring(0, slash));
            // Name and vendor select the catalogue entry; a missing vendor attribute reads as ""
            // and then must match an empty vendor exactly.
            CatalogEntry entry = version == null ? null : Catalog.Find(version.GetAttribute("name"), version.GetAttribute("vendor"));
            if (parent == null || entry == null)
            {
                WriteLog("CreateChild under " + channelPath + ": no such channel or device type");
                // An empty string tells the DTM that no child was created.
                return "";
            }
            DtmNode node = AddDtm(entry, parent, channelPath.Substring(slash + 1));
            return node == null ? "" : node.SystemTag;
        }

        public bool DeleteChild(string systemTag, string channelPath)
        {
            DtmNode node = Find(systemTag);
            // The given path must equal the node's own, such as "DTM3/Bus", and RemoveDtm still
            // asks that channel for consent.
            return node != null && node.ChannelPath == channelPath && RemoveDtm(node);
        }

        public bool MoveChild(string systemTag, string destinationPath)
        {
            // Moving a child is never allowed.
            return false;
        }

        private static string TagList(string listElement, IEnumerable<string> tags, string primary)
        {
            XmlDocument doc = new XmlDocument();
            // Every element is in the tag-list namespace, so the result has the form FDT, then the
            // list element, then the optional primary parent, then DtmSystemTagList with one
            // DtmSystemTag per tag.
            XmlElement list = (XmlElement)doc.AppendChild(doc.CreateElement("FDT", TagListNs)).AppendChild(doc.CreateElement(listElement, TagListNs));
            // The primary element is left out when primary is null, as for child lists and for
            // roots.
            if (primary != null)
            {
                ((XmlElement)list.AppendChild(doc.CreateElement("DtmPrimaryParentSystemTag", TagListNs))).SetAttribute("systemTag", primary);
            }
            XmlElement tagList = (XmlElement)list.AppendChild(doc.CreateElement("DtmSystemTagList", TagListNs));
            foreach (string tag in tags)
            {
                ((XmlElement)tagList.AppendChild(doc.CreateElement("DtmSystemTag", TagListNs))).SetAttribute("systemTag", tag);
            }
            return doc.OuterXml;
        }

        public string GetParentNodes(string systemTag)
        {
            DtmNode node = Find(systemTag);
            string parent = node == null || node.Parent == null ? null : node.Parent.SystemTag;
            // At most one parent; a root or an unknown tag gives an empty list with no primary
            // parent.
            return TagList("DtmParentList", parent == null ? new string[0] : new[] { parent }, parent);
        }

        public string GetChildNodes(string systemTag, string channelPath)
        {
            DtmNode node = Find(systemTag);
            // A null or empty channel path returns the children of all channels; otherwise only
            // the children whose ChannelPath matches exactly.
            IEnumerable<DtmNode> children = node == null ? new DtmNode[0] : node.Children.Where(c => string.IsNullOrEmpty(channelPath) || c.ChannelPath == channelPath);
            return TagList("DtmChildList", children.Select(c => c.SystemTag), null);
        }

        public IDtm GetDtmForSystemTag(string systemTag)
        {
            DtmNode node = Find(systemTag);
            return node == null ? null : node.Dtm;
        }

        public bool ReleaseDtmForSystemTag(string systemTag)
        {
            // Nothing is released, since the tree keeps owning the DTM; the answer only says
            // whether the tag exists.
            return Find(systemTag) != null;
        }

        public string GetDtmInfoList()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<FDT xmlns=\"x-schema:DTMInfoListSchema.xml\" xmlns:fdt=\"" + DtmCatalog.FdtNs +
                        "\" xmlns:dtmInfo=\"x-schema:DTMInformationSchema.xml\"><DtmInfoList/></FDT>");
            // Distinct compares by reference, so the shared DtmInfo of a DTM with several device
            // types is added once.
            foreach (XmlElement dtmInfo in Catalog.Entries.Select(e => e.DtmInfo).Distinct())
            {
                // ImportNode copies each element into this document, because a node from another
                // document cannot be appended directly.
                doc.DocumentElement.FirstChild.AppendChild(doc.ImportNode(dtmInfo, true));
            }
            return doc.OuterXml;
        }

        #endregion

        #region IFdtDialog

        public string UserDialog(string systemTag, string dialogXml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(dialogXml);
            XmlElement message = (XmlElement)doc.SelectSingleNode("//*[local-name()='FDTUserMessage']");
            // Text lines are joined with newlines; each line's string attribute is read in the FDT
            // data-type namespace.
            string text = string.Join("\n", doc.SelectNodes("//*[local-name()='TextLine']").Cast<XmlElement>().Select(t => t.GetAttribute("string", DtmCatalog.FdtNs)));
            WriteLog(systemTag + " asks: " + text);
            // The buttons and the default button are passed as raw attribute strings; the default
            // AskUser answers with the default button, so dialogs go through without a user.
            string result = AskUser(text, message.GetAttribute("messageButtons"), message.GetAttribute("messageDefault"));
            // resultStatus is always "ok", and the chosen button goes into resultMessage.
            return "<FDT xmlns=\"x-schema:FDTUserMessageSchema.xml\"><FDTUserMessage resultStatus=\"ok\" resultMessage=\"" + result + "\"/></FDT>";
        }

        #endregion

        #region IFdtActiveX

        public bool OpenActiveXControlRequest(string systemTag, string functionCall)
        {
            DtmNode node = Find(systemTag);
            string invokeId = null;
            // Off the UI thread the open is posted and may run after this returns. The answer only
            // says whether the tag exists, not whether the control opened.
            RunOnUi(delegate { invokeId = node == null ? null : OpenControl(node, functionCall); });
            return node != null;
        }

        public bool CloseActiveXControlRequest(string invokeId)
        {
            KeyValuePair<DtmNode, Control> open;
            if (!_controls.TryGetValue(invokeId, out open))
            {
                return false;
            }
            // Removed before PrepareToRelease, so a second close request for the same id, even one
            // made from within PrepareToRelease, gets false.
            _controls.Remove(invokeId);
            ((IDtmActiveXControl)open.Value).PrepareToRelease();
            HideControl(open.Value);
            open.Value.Dispose();
            WriteLog("Closed control " + invokeId);
            return true;
        }

        #endregion
    }
}
