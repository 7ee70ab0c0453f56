/*
 * These tests run the RK512 comm DTM inside the test Frame. They cover its catalogue entry, its
 * channels and FDT parameters, and its visible functions. They also cover connecting with and
 * without a selected simulated line, child connect, transaction and disconnect requests on the
 * RK512 channel, scan creating a station, and keeping settings through Save and Load. Channel
 * responses arrive on other threads, so Child stores them by invoke id under a lock, and WaitFor
 * polls for them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using FdtFrame;
using FdtFrame.Tests;
using Jigfdt.Fdt100;
using Xunit;

namespace CommDtm.Tests
{
    public class CommDtmTests
    {
        /// <summary>
        /// This is the default namespace put on every request XML sent to the channel.
        /// </summary>
        private const string CommNs = "xmlns='x-schema:RK512CommunicationSchema.xml'";

        /// <summary>A child DTM's side of the channel: records the responses by invoke id.</summary>
        private sealed class Child : IFdtCommunicationEvents
        {
            public readonly Dictionary<string, string> Responses = new Dictionary<string, string>();

            /// <summary>
            /// An abort has no invoke id, so it is stored under the fixed key "abort".
            /// </summary>
            public void OnAbort(string communicationReference) { lock (Responses) Responses["abort"] = communicationReference; }
            public void OnConnectResponse(string invokeId, string response) { lock (Responses) Responses[invokeId] = response; }
            public void OnDisconnectResponse(string invokeId, string response) { lock (Responses) Responses[invokeId] = response; }
            public void OnTransactionResponse(string invokeId, string response) { lock (Responses) Responses[invokeId] = response; }

            public string WaitFor(string invokeId)
            {
                Frame.WaitFor(() => { lock (Responses) return Responses.ContainsKey(invokeId); });
                // If the wait ends with no response, TryGetValue fails and the method returns
                // null.
                lock (Responses) return Responses.TryGetValue(invokeId, out string response) ? response : null;
            }
        }

        private static string Attribute(string xml, string name)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            // This matches the first attribute anywhere in the document by local name alone, so
            // prefixed and unprefixed names both match. It returns null if there is no such
            // attribute.
            return ((XmlAttribute)doc.SelectSingleNode("//@*[local-name()='" + name + "']"))?.Value;
        }

        private static DtmNode OnlineCommDtm(Frame frame)
        {
            DtmNode node = frame.AddCommDtm();
            // A line has to be selected before Connect. Without it, Connect logs "has no RK512
            // line" and the node stays offline.
            frame.SelectSimulator(node);
            Assert.True(frame.Host.Connect(node));
            // Going online happens asynchronously after Connect returns true.
            Assert.True(Frame.WaitFor(() => node.Online));
            return node;
        }

        [Fact]
        public void Lifecycle_GivesInformationChannelsParametersAndVisibleFunctions()
        {
            using (Frame frame = new Frame())
            {
                CatalogEntry entry = frame.Host.Catalog.Entries.Single(e => e.DeviceType == Frame.CommDtmType);
                Assert.Equal("MELSECCommDtm2.ModDtmMain", entry.ProgId);
                Assert.Contains("D11D6D03-A90D-412C-B797-29ECE8FF2D87", entry.DeviceTypeElement.OuterXml);

                DtmNode node = frame.AddCommDtm();
                Assert.Equal(new[] { "RK512", "FlexiLink" }, FrameHost.GetChannels(node.Dtm).Keys);

                IDtmParameter parameters = (IDtmParameter)node.Dtm;
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(parameters.GetParameters("FDT"));
                ((XmlElement)doc.SelectSingleNode("//*[local-name()='DtmDevice']")).SetAttribute("tag", "x-schema:FDTDataTypesSchema.xml", "Line 1");
                Assert.True(parameters.SetParameters("FDT", doc.OuterXml));
                Assert.Equal("Line 1", Attribute(parameters.GetParameters("FDT"), "tag"));

                // The server's functions: scan (no UI) and port settings (UI), shown and enabled, not hidden.
                IList<DtmFunction> functions = FrameHost.GetFunctions(node.Dtm);
                Assert.Equal(2, functions.Count);
                Assert.All(functions, f => Assert.True(f.Enabled));
                Assert.Contains(functions, f => f.Label == "Scan" && !f.HasUI);
                Assert.Contains(functions, f => f.HasUI);
            }
        }

        [Fact]
        public void Connect_FailsWithoutALineAndReachesTheSimulatedController()
        {
            using (Frame frame = new Frame())
            {
                DtmNode node = frame.AddCommDtm();
                frame.Host.Connect(node);
                Assert.True(frame.LogHas("has no RK512 line"));
                Assert.False(node.Online);
                // Disconnect still succeeds on a DTM that never went online, and it releases the
                // communication.
                Assert.True(frame.Host.Disconnect(node));
                Assert.True(Frame.WaitFor(() => frame.LogHas("DTM1: communication released")));

                frame.SelectSimulator(node);
                Assert.True(frame.Host.Connect(node));
                Assert.True(Frame.WaitFor(() => node.Online));
                Assert.True(frame.Host.Disconnect(node));
                // There are two "communication released" lines, one for each disconnect in this
                // test.
                Assert.True(Frame.WaitFor(() => !node.Online && frame.Log.Count(l => l.Contains("communication released")) == 2));
            }
        }

        [Fact]
        public void ChildRequests_RunThroughTheRK512ChannelOnlyWhileOnline()
        {
            using (Frame frame = new Frame())
            {
                Child child = new Child();
                string connect = "<FDT " + CommNs + "><ConnectRequest busAddress='7'/></FDT>";
                DtmNode offline = frame.AddCommDtm();
                // A comm DTM that is not online refuses ConnectRequest at once and returns false.
                Assert.False(((IFdtCommunication)Frame.Channel(offline, "RK512")).ConnectRequest(child, "c0", "", connect));

                IFdtCommunication channel = (IFdtCommunication)Frame.Channel(OnlineCommDtm(frame), "RK512");
                Assert.True(channel.ConnectRequest(child, "c1", "", connect));
                // The connect response carries the communicationReference that every later request
                // on this connection must quote.
                string reference = Attribute(child.WaitFor("c1"), "communicationReference");
                Assert.False(string.IsNullOrEmpty(reference));

                Assert.True(channel.TransactionRequest("t1", "<FDT " + CommNs + "><TransactionRequest communicationReference='" + reference +
                                                             "'><ReadBlock blockId='9'/></TransactionRequest></FDT>"));
                Assert.Equal("4003000002000000", Attribute(child.WaitFor("t1"), "blockData"));

                Assert.True(channel.DisconnectRequest("d1", "<FDT " + CommNs + "><DisconnectRequest communicationReference='" + reference + "'/></FDT>"));
                Assert.Equal(reference, Attribute(child.WaitFor("d1"), "communicationReference"));
                // After the disconnect the reference is no longer accepted, so the same
                // transaction is refused.
                Assert.False(channel.TransactionRequest("t2", "<FDT " + CommNs + "><TransactionRequest communicationReference='" + reference +
                                                              "'><ReadBlock blockId='9'/></TransactionRequest></FDT>"));
            }
        }

        [Fact]
        public void Scan_CreatesTheFirstStationThroughTheFrameAndTheChannelRefusesASecond()
        {
            using (Frame frame = new Frame())
            {
                DtmNode node = OnlineCommDtm(frame);
                DtmFunction scan = FrameHost.GetFunctions(node.Dtm).Single(f => f.Label == "Scan");
                Assert.True(frame.Host.RunFunction(node, scan));
                Assert.True(Frame.WaitFor(() => frame.LogHas("Function finished")));

                // Under a standard frame the RK512 channel takes one station: the host scanner at 7 is
                // created with its scan XML, the guest at 8 is refused by ValidateAddChild.
                DtmNode child = node.Children.Single();
                // The station sits under channel RK512 of the first DTM, which is tagged "DTM1".
                Assert.Equal("DTM1/RK512", child.ChannelPath);
                Assert.Equal("S3000", child.DeviceType);
                Assert.True(frame.LogHas("Adding S300 failed: channel DTM1/RK512 refuses it"));
            }
        }

        [Fact]
        public void SaveAndLoad_KeepTagAndPortSettings()
        {
            // The fixed file name in the temp folder is reused by each run.
            string file = Path.Combine(Path.GetTempPath(), "CommDtmTests.project.xml");
            using (Frame frame = new Frame())
            {
                DtmNode node = frame.AddCommDtm();
                frame.SelectSimulator(node);
                IDtmParameter parameters = (IDtmParameter)node.Dtm;
                // This relies on the serialized parameters containing exactly fdt:tag="" before
                // the change.
                parameters.SetParameters("FDT", parameters.GetParameters("FDT").Replace("fdt:tag=\"\"", "fdt:tag=\"Line 2\""));
                frame.Host.Save(file);
                frame.Host.Load(file);

                // Load replaces the project, so there is a single node with a new DTM instance.
                DtmNode loaded = frame.Host.Nodes.Single();
                Assert.NotSame(node.Dtm, loaded.Dtm);
                Assert.Equal("Line 2", Attribute(((IDtmParameter)loaded.Dtm).GetParameters("FDT"), "tag"));
                // Connect succeeds without calling SelectSimulator again, so the selected line was
                // saved with the project.
                Assert.True(frame.Host.Connect(loaded));
                Assert.True(Frame.WaitFor(() => loaded.Online));
            }
        }
    }
}
