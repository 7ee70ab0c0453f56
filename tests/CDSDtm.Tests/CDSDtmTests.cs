/*
 * These tests drive the CDS device DTM (ModDtmMain) through the test Frame and its FrameHost. They
 * check what the catalogue, channels, functions and UI expose, and that a host scanner created by
 * a comm DTM scan can upload, download and run functions. They also check that a guest S300 under
 * the host's "Guest" channel reaches the device through the host, that the project survives Save
 * and Load, and that children are validated and reported up the tree. Each operation runs
 * asynchronously, so the tests wait for the frame's log lines ("Upload finished", "Function
 * finished", and so on) and check how those lines end.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CDSDtmInterfaces;
using FdtFrame;
using FdtFrame.Tests;
using Norvatec.DeviceDtm.CDSDtm;
using Xunit;

namespace CDSDtm.Tests
{
    public class CDSDtmTests
    {
        /// <summary>A parent in the head DTM's place: a CDS DTM that records what its children report through ICDSTopology.</summary>
        public sealed class RecordingParent : ModDtmMain, ICDSTopology
        {
            /// <summary>
            /// This list is static, so it is shared by every RecordingParent and every test. The
            /// guest test clears it after adding the host, which drops whatever the host's own
            /// addition recorded.
            /// </summary>
            public static readonly List<string> Added = new List<string>();
            /// <summary>
            /// Each entry is the channel path and the child's system tag joined by one space, which
            /// is the format the guest test compares against.
            /// </summary>
            void ICDSTopology.OnAddChild(string channelpath, string childsystemtag) { Added.Add(channelpath + " " + childsystemtag); }
            void ICDSTopology.OnRemoveChild(string channelpath, string childsystemtag) { }
            void ICDSTopology.OnAfterLoaded(string channelpath, string childsystemtag) { }
        }

        /// <summary>
        /// This reads the business object's "CDSSDLData" parameter string, which the tests search
        /// for bus addresses and configuration blocks.
        /// </summary>
        private static string Parameters(DtmNode node)
        {
            return ((ICdsParameters)node.Dtm).GetParameter("CDSSDLData");
        }

        [Fact]
        public void Catalogue_ChannelsFunctionsAndUi_ComeFromTheFactory()
        {
            using (Frame frame = new Frame())
            {
                // The four catalogue entries registered under the ProgId "RenleNix363.ModDtmMain"
                // print as "device type (vendor)", and this exact list also fixes their order.
                Assert.Equal(new[] { "S3000 (NORVATEC AG)", "S3000 ColdStore (NORVATEC AG)", "S300 (NORVATEC AG)", "S300 Mini (NORVATEC AG)" },
                    frame.Host.Catalog.Entries.Where(e => e.ProgId == "RenleNix363.ModDtmMain").Select(e => e.ToString()));
                // A null parent and a null channel add the DTM at the top of the project.
                DtmNode node = frame.Host.AddDtm(frame.Entry("S3000"), null, null);
                Assert.Equal(new[] { "Guest" }, FrameHost.GetChannels(node.Dtm).Keys);
                // Function 100 has a UI, so its string shows "UI", and function 101 shows its
                // label.
                Assert.Equal(new[] { "100 UI", "101 Identify" }, FrameHost.GetFunctions(node.Dtm).Select(f => f.Id + " " + (f.HasUI ? "UI" : f.Label)));

                // OpenControl returns the invoke id, which CloseActiveXControlRequest and the
                // "Application closed" log line use again.
                string invokeId = frame.Host.OpenControl(node, FrameHost.GetFunctions(node.Dtm)[0].CallXml);
                Assert.StartsWith("Device type: S3000", Frame.Descendants(frame.Shown).OfType<TextBox>().Single().Text);
                Assert.True(frame.Host.CloseActiveXControlRequest(invokeId));
                Assert.NotNull(frame.WaitForLog("Application closed: " + invokeId));

                // Without communication the business object's function cannot connect: it finishes as failed.
                Assert.True(frame.Host.RunFunction(node, FrameHost.GetFunctions(node.Dtm)[1]));
                // WaitForLog returns the matching log line, so the result can be read from its
                // ending.
                Assert.EndsWith(" failed", frame.WaitForLog("Function finished"));
            }
        }

        [Fact]
        public void ScannedScanner_UploadsDownloadsAndServesItsGuestThroughTheCommDtm_AndIsSavedAndLoaded()
        {
            using (Frame frame = new Frame())
            {
                DtmNode comm = frame.OnlineCommDtm();
                frame.Host.RunFunction(comm, FrameHost.GetFunctions(comm.Dtm).Single(f => f.Label == "Scan"));
                Assert.NotNull(frame.WaitForLog("Function finished"));
                // A scan creates exactly one station under the comm DTM, the host scanner at bus
                // address 7.
                DtmNode host = comm.Children.Single();
                Assert.IsType<ModDtmMain>(host.Dtm);
                Assert.Contains("busAddress=\"7\"", Parameters(host)); // the scan data reached the business object

                // Connect has to come before Upload, and a successful upload leaves the host
                // online.
                Assert.True(frame.Host.Connect(host));
                Assert.True(frame.Host.Upload(host));
                Assert.EndsWith(" ok", frame.WaitForLog("Upload finished"));
                Assert.True(host.Online);
                Assert.True(frame.Host.Download(host));
                Assert.EndsWith(" ok", frame.WaitForLog("Download finished"));
                Assert.True(frame.Host.RunFunction(host, FrameHost.GetFunctions(host.Dtm).Single(f => f.Label == "Identify")));
                Assert.EndsWith(" ok", frame.WaitForLog("Function finished"));

                // The guest at 8 talks through its host's channel and connection.
                DtmNode guest = frame.Host.AddDtm(frame.Entry("S300"), host, "Guest");
                Assert.True(frame.Host.Connect(guest));
                Assert.True(frame.Host.Upload(guest));
                Assert.EndsWith(" ok", frame.WaitForLog("Upload finished"));
                Assert.Contains("<Block id=\"22\" data=\"0203", Parameters(guest));
                Assert.Contains("busAddress=\"8\"", Parameters(guest));

                // The guest is disconnected before the host it depends on, and the test waits for
                // the host to go offline before saving.
                frame.Host.Disconnect(guest);
                frame.Host.Disconnect(host);
                Assert.True(Frame.WaitFor(() => !host.Online));
                string file = Path.GetTempFileName();
                frame.Host.Save(file);
                frame.Host.Load(file);
                // After Load, Find locates the reloaded nodes by system tag, and their parameters
                // must match the values read before saving.
                Assert.Equal(Parameters(guest), Parameters(frame.Host.Find(guest.SystemTag)));
                Assert.Contains("busAddress=\"7\"", Parameters(frame.Host.Find(host.SystemTag)));
            }
        }

        [Fact]
        public void RefusedDownload_DoesNotBlockALaterDownload()
        {
            using (Frame frame = new Frame())
            {
                DtmNode comm = frame.OnlineCommDtm();
                frame.Host.RunFunction(comm, FrameHost.GetFunctions(comm.Dtm).Single(f => f.Label == "Scan"));
                Assert.NotNull(frame.WaitForLog("Function finished"));
                DtmNode host = comm.Children.Single();
                Assert.True(frame.Host.Connect(host));
                Assert.True(frame.Host.Upload(host)); // the host goes online: its channel serves the guest
                Assert.EndsWith(" ok", frame.WaitForLog("Upload finished"));
                DtmNode guest = frame.Host.AddDtm(frame.Entry("S300"), host, "Guest");
                Assert.True(frame.Host.Connect(guest));

                // A new guest has no configuration block yet: the business object refuses the download.
                Assert.False(frame.Host.Download(guest));
                Assert.True(frame.Host.Upload(guest));
                Assert.EndsWith(" ok", frame.WaitForLog("Upload finished"));
                Assert.True(frame.Host.Download(guest));
                Assert.EndsWith(" ok", frame.WaitForLog("Download finished"));
            }
        }

        [Fact]
        public void Guests_AreCheckedByTheHostsBusinessObject_AndReportedToTheParentUpTheChain()
        {
            using (Frame frame = new Frame())
            {
                CatalogEntry s3000 = frame.Entry("S3000");
                // This entry copies the S3000 entry's data but names RecordingParent as the DTM
                // type, so the frame creates the recording class as the top parent.
                CatalogEntry recording = new CatalogEntry { DtmType = typeof(RecordingParent), ProgId = "Recording", DeviceType = "S3000", Vendor = s3000.Vendor, DtmInfo = s3000.DtmInfo, DeviceTypeElement = s3000.DeviceTypeElement };
                DtmNode parent = frame.Host.AddDtm(recording, null, null);
                DtmNode host = frame.Host.AddDtm(s3000, parent, "Guest");
                RecordingParent.Added.Clear();

                // AddDtm returns null when the host's business object refuses the child, here an
                // S3000 ColdStore.
                Assert.Null(frame.Host.AddDtm(frame.Entry("S3000 ColdStore"), host, "Guest"));
                DtmNode guest = frame.Host.AddDtm(frame.Entry("S300"), host, "Guest");
                Assert.NotNull(guest);
                // The report reaches the top parent with the full path through both Guest
                // channels, for example "DTM1/Guest/DTM2/Guest DTM3" if the tags are DTM1 to DTM3.
                Assert.Equal(new[] { parent.SystemTag + "/Guest/" + host.SystemTag + "/Guest " + guest.SystemTag }, RecordingParent.Added);
            }
        }
    }
}
