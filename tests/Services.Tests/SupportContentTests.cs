/*
 * Tests the support-content update chain. A server index is read, and the updates after the last
 * stored id are downloaded as numbered zips into the updates folder. At the next start those zips
 * are installed into the content folder and a folder checksum is recorded. Each test gets its own
 * TestConfig from NewConfig, wires the real services by hand and waits on their completion events
 * with a fixed limit. Start builds the whole chain behind StartScreenService and returns once the
 * download step reports completion.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvatec.FSTool.Resources;
using Norvatec.FSTool.Services.Implementations;
using Norvatec.FSTool.Services.Implementations.Common;
using Norvatec.FSTool.Services.Implementations.SupportContent;
using Norvatec.FSTool.Services.Interfaces;
using Norvatec.FSTool.Services.Interfaces.Messages;
using Xunit;

namespace Services.Tests
{
    public class SupportContentTests : IDisposable
    {
        /// <summary>
        /// Limit for every wait on a completion event; a timed-out wait returns false, so the
        /// surrounding Assert.True fails instead of the test hanging.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Holds every config made by NewConfig so that Dispose can remove each one's temporary
        /// folder tree after the test.
        /// </summary>
        private readonly System.Collections.Generic.List<TestConfig> _configs = new System.Collections.Generic.List<TestConfig>();

        public void Dispose()
        {
            // Recursive delete of each test's own root, including content, downloads and updates.
            _configs.ForEach(c => Directory.Delete(c.SupportContentRootPath, true));
        }

        private TestConfig NewConfig(string serverRootPath)
        {
            _configs.Add(new TestConfig(serverRootPath));
            // The config just added is the last element of the list.
            return _configs[_configs.Count - 1];
        }

        [Fact]
        public void StartScreen_installs_the_downloaded_updates_at_the_next_start_and_announces_the_language_content()
        {
            using (var server = new ContentServer(TestContent.ServerFolder))
            {
                var config = NewConfig(server.RootUrl);
                // German culture, so the content URLs are expected to end in _de; the flash movie
                // of area 2 falls back to _en, as the test asserts.
                ResourceHelper.ResourcePackage.CurrentCulture = new CultureInfo("de");
                // First start with an empty FileIdLastUpdate: all three server updates are
                // expected as 1.zip to 3.zip, and the last id becomes Inc3Id.
                Start(config); // downloads all updates
                Assert.Equal(new[] { "1.zip", "2.zip", "3.zip" }, Directory.GetFiles(config.LocalUpdatesPath).Select(Path.GetFileName).OrderBy(f => f));
                Assert.Equal(TestContent.Inc3Id, config.FileIdLastUpdate);

                // Second start installs the three stored zips, and the index offers nothing after
                // Inc3Id.
                var content = Start(config); // installs them, finds nothing new
                Assert.EndsWith(Path.Combine("area1", "html", "Onlinebereich1_content_de.html"), content.Area1Url);
                Assert.EndsWith(Path.Combine("area2", "html", "Onlinebereich2_Mini-Site_content_de.html"), content.Area2Url);
                Assert.EndsWith(Path.Combine("area2", "flash", "sensControl_MiniSite_en.swf"), content.Area2FlashUrl); // no de movie
                Assert.True(new[] { content.Area1Url, content.Area2Url, content.Area2FlashUrl }.All(File.Exists));
                // The English page holds the later incremental's text, which shows that the
                // incrementals were applied in sequence, each overwriting the one before.
                Assert.Contains("March", File.ReadAllText(content.Area1Url.Replace("_de.", "_en."))); // incrementals in order
                Assert.Empty(Directory.GetFiles(config.LocalUpdatesPath));
                // The stored checksum must equal a fresh checksum of the installed content folder.
                Assert.Equal(new CheckSumService().CalculateFolderCheckSum(config.SupportContentContentRootPath), config.CheckSumLastUpdate);
            }
        }

        /// <summary>
        /// Builds the whole service graph on one config and one sync service, and disposes it in
        /// reverse order when the using block ends. Returns the last content message raised, or
        /// null if none came before downloading completed.
        /// </summary>
        private static SupportContentChangedMessage Start(TestConfig config)
        {
            SupportContentChangedMessage content = null;
            var downloaded = new ManualResetEvent(false);
            using (var security = new SecurityInfoService())
            using (var remote = new RemoteDownloadService(config))
            using (var sync = new SupportContentProcessSyncService(config, security))
            using (var update = new SupportContentUpdateService(
                new SupportContentDownloadService(config, remote, new ZipService(), sync),
                new SupportContentInstallService(config, new ZipService(), new CheckSumService(), sync),
                new SupportContentUpdatesInfoService(config, remote, new XmlFileInfoService())))
            using (var startScreen = new StartScreenService(config, update, security))
            {
                // Handlers are attached before Initialize so that no event raised during start-up
                // is missed.
                startScreen.OutContentChanged += m => content = m;
                update.OutDownloadUpdatesCompleted += () => downloaded.Set();
                startScreen.Initialize();
                // Returns after the download-completed event; the content message is expected to
                // have been raised by then.
                Assert.True(downloaded.WaitOne(Timeout));
            }
            return content;
        }

        [Fact]
        public void Index_is_parsed_with_incremental_files_and_only_the_updates_after_the_last_one_are_chosen()
        {
            // Two complete files. The first lists its incrementals against publish order. The
            // second's incremental names a parentId that is not its own fileId.
            const string xml = @"<files>
  <file fileId='00000000-0000-0000-0000-000000000001' parentId='' serverPath='m1.zip' crc='1' crctype='Crc32' updateType='Complete' versionFrom='1.0' versionTo='2.0' publishDateTime='2024-01-01T00:00:00'>
    <file fileId='00000000-0000-0000-0000-000000000012' parentId='00000000-0000-0000-0000-000000000001' serverPath='i12.zip' crc='1' crctype='Crc32' updateType='Incremental' versionFrom='1.0' versionTo='2.0' publishDateTime='2024-03-01T00:00:00' />
    <file fileId='00000000-0000-0000-0000-000000000011' parentId='00000000-0000-0000-0000-000000000001' serverPath='i11.zip' crc='1' crctype='Crc32' updateType='Incremental' versionFrom='1.0' versionTo='2.0' publishDateTime='2024-02-01T00:00:00' />
  </file>
  <file fileId='00000000-0000-0000-0000-000000000002' parentId='' serverPath='m2.zip' crc='1' crctype='Crc32' updateType='Complete' versionFrom='1.0' versionTo='2.0' publishDateTime='2024-04-01T00:00:00'>
    <file fileId='00000000-0000-0000-0000-000000000021' parentId='00000000-0000-0000-0000-000000000009' serverPath='i21.zip' crc='1' crctype='Crc32' updateType='Incremental' versionFrom='1.0' versionTo='3.0' publishDateTime='2024-05-01T00:00:00' />
  </file>
</files>";
            var service = new XmlFileInfoService();
            var all = service.GetAvailableDownloads(xml);
            // Ordered by publish time: i11 comes first although it is listed after i12.
            Assert.Equal(new[] { "i11.zip", "i12.zip" }, all[0].IncrementalDownloads.Values.Select(d => d.ServerPath)); // by publish date
            // Version 1.5 lies within the range 1.0 to 2.0, while 2.1 (asserted below) lies
            // outside it.
            Assert.True(all[0].CheckDownloadHierarchy() && all[0].CheckVersion(new Version(1, 5)));
            Assert.False(all[1].CheckDownloadHierarchy()); // its incremental names another parent
            Assert.False(all[0].CheckVersion(new Version(2, 1)));

            // Server paths of the downloads after the given id, with each complete file followed
            // by its incrementals.
            Func<string, string[]> missingAfter = id => service.GetMissingDownloads(all, new Guid(id)).Select(d => d.ServerPath).ToArray();
            // After i11 only i12 is left of the first set, followed by the whole second set: i12,
            // m2, i21.
            Assert.Equal(new[] { "i12.zip", "m2.zip", "i21.zip" }, missingAfter("00000000-0000-0000-0000-000000000011"));
            Assert.Equal(new[] { "i11.zip", "i12.zip", "m2.zip", "i21.zip" }, missingAfter("00000000-0000-0000-0000-000000000001"));
            // An id not found in the index yields nothing at all, not the whole list.
            Assert.Empty(missingAfter("00000000-0000-0000-0000-000000000099"));
        }

        [Fact]
        public void Updates_info_reads_the_server_index_and_keeps_the_updates_after_the_last_download()
        {
            // A file URI of the local server folder with a trailing separator, so that relative
            // server paths resolve inside it.
            var config = NewConfig(new Uri(TestContent.ServerFolder + Path.DirectorySeparatorChar).AbsoluteUri);
            using (var remote = new RemoteDownloadService(config))
            {
                // Inc2 counts as already downloaded, so only Inc3 is expected, and the reset flag
                // is expected to be false.
                config.FileIdLastUpdate = TestContent.Inc2Id;
                var info = new SupportContentUpdatesInfoService(config, remote, new XmlFileInfoService());
                // Captures both event arguments so that the test thread can wait for them and read
                // them afterwards.
                var result = new TaskCompletionSource<Tuple<string[], bool>>();
                info.OutDetermineAvailableUpdatesCompleted += (updates, reset) =>
                    result.SetResult(Tuple.Create(updates.Select(u => u.FileId.ToString()).ToArray(), reset));
                info.InDetermineAvailableUpdates();
                Assert.True(result.Task.Wait(Timeout));
                Assert.Equal(new[] { TestContent.Inc3Id }, result.Task.Result.Item1);
                Assert.False(result.Task.Result.Item2);
            }
        }

        [Fact]
        public void Download_moves_checked_files_to_the_updates_and_refuses_a_corrupt_file()
        {
            // No server root yet; it is set once the copied server folder exists.
            var config = NewConfig(null);
            // A writable copy of the server's update zips inside the test's own root, so that one
            // of them can be replaced.
            var serverFolder = Path.Combine(config.SupportContentRootPath, "server");
            Directory.CreateDirectory(Path.Combine(serverFolder, "updates"));
            foreach (var file in Directory.GetFiles(Path.Combine(TestContent.ServerFolder, "updates")))
            {
                File.Copy(file, Path.Combine(serverFolder, "updates", Path.GetFileName(file)));
            }
            // a valid zip under the name of another update: its CRC does not match the index
            File.Copy(Path.Combine(serverFolder, "updates", "incremental_2024-02.zip"), Path.Combine(serverFolder, "updates", "incremental_2024-03.zip"), true);
            // Points the config at the copied server folder, which holds the corrupted update.
            config.ServerRootPath = new Uri(serverFolder + Path.DirectorySeparatorChar).AbsoluteUri;
            // Flattened index in download order, with the base file first and its incrementals
            // after it.
            var index = new XmlFileInfoService().GetAllDownloads(new XmlFileInfoService().GetAvailableDownloads(
                File.ReadAllText(Path.Combine(TestContent.ServerFolder, "files.xml"))));

            using (var security = new SecurityInfoService())
            using (var remote = new RemoteDownloadService(config))
            using (var download = new SupportContentDownloadService(config, remote, new ZipService(), new SupportContentProcessSyncService(config, security)))
            {
                // AutoResetEvent: each WaitOne consumes one completion, so the second wait needs a
                // new signal.
                var completed = new AutoResetEvent(false);
                download.OutDownloadCompleted += () => completed.Set();

                // Only the base file: it is expected as 1.zip, and its id becomes the last update
                // id.
                download.InDownloadUpdates(index.Take(1));
                Assert.True(completed.WaitOne(Timeout));
                Assert.True(File.Exists(Path.Combine(config.LocalUpdatesPath, "1.zip")));
                Assert.Equal(TestContent.BaseId, config.FileIdLastUpdate);

                // The rest includes the file whose CRC does not match. The whole set is refused:
                // no zip stays in downloads or updates, and the last id stays BaseId.
                download.InDownloadUpdates(index.Skip(1));
                Assert.True(completed.WaitOne(Timeout));
                Assert.Single(Directory.GetFiles(config.LocalUpdatesPath)); // nothing of the failed set is kept
                Assert.Empty(Directory.GetFiles(config.LocalDownloadPath, "*.zip"));
                Assert.Equal(TestContent.BaseId, config.FileIdLastUpdate);
            }
        }

        [Fact]
        public void Download_does_not_store_the_last_id_when_a_file_cannot_be_moved()
        {
            using (var server = new ContentServer(TestContent.ServerFolder))
            {
                var config = NewConfig(server.RootUrl);
                // A directory named 2.zip blocks the move of the second download.
                Directory.CreateDirectory(Path.Combine(config.LocalUpdatesPath, "2.zip")); // the second download cannot be moved there
                Start(config);
                // The last id stays empty, so every update is fetched again.
                Assert.Equal(string.Empty, config.FileIdLastUpdate); // all updates are downloaded again at the next start
            }
        }

        [Fact]
        public void Install_applies_updates_in_numeric_order_and_rolls_back_a_broken_zip()
        {
            var config = NewConfig(null);
            using (var security = new SecurityInfoService())
            {
                // Both zips write the same entry. Sorted as text, 10 would come before 2; sorted
                // as numbers, 10 comes last, so "tenth" proves numeric order.
                var page = Path.Combine(config.SupportContentContentRootPath, "area1", "page.html");
                TestContent.MakeZip(Path.Combine(config.LocalUpdatesPath, "2.zip"), "area1/page.html", "second");
                TestContent.MakeZip(Path.Combine(config.LocalUpdatesPath, "10.zip"), "area1/page.html", "tenth");
                var install = new SupportContentInstallService(config, new ZipService(), new CheckSumService(), new SupportContentProcessSyncService(config, security));
                var completed = new AutoResetEvent(false);
                install.OutInstallationCompleted += () => completed.Set();

                install.InInstallUpdates();
                Assert.True(completed.WaitOne(Timeout));
                // Updates applied and removed, with the checksum then taken over the new content.
                Assert.Equal("tenth", File.ReadAllText(page));
                Assert.Empty(Directory.GetFiles(config.LocalUpdatesPath));
                Assert.Equal(new CheckSumService().CalculateFolderCheckSum(config.SupportContentContentRootPath), config.CheckSumLastUpdate);

                // 1.zip is valid, but 2.zip cannot be read as a zip.
                TestContent.MakeZip(Path.Combine(config.LocalUpdatesPath, "1.zip"), "area1/page.html", "eleventh");
                File.WriteAllText(Path.Combine(config.LocalUpdatesPath, "2.zip"), "not a zip");
                install.InInstallUpdates();
                Assert.True(completed.WaitOne(Timeout));
                // After 1.zip was applied and 2.zip failed, the content is back to "tenth", both
                // zips stay for a later attempt, and the backup folder is gone.
                Assert.Equal("tenth", File.ReadAllText(page)); // content as before the update
                Assert.Equal(2, Directory.GetFiles(config.LocalUpdatesPath).Length);
                Assert.False(Directory.Exists(config.SupportContentContentRootPath + "_backup"));
            }
        }

        [Fact]
        public void Process_lock_lets_one_update_run_and_the_other_wait_for_its_end()
        {
            var config = NewConfig(null);
            using (var security = new SecurityInfoService())
            {
                // Two sync services on one config stand for two processes competing for the same
                // lock.
                var first = new SupportContentProcessSyncService(config, security);
                var second = new SupportContentProcessSyncService(config, security);
                Assert.True(first.InBeginUpdate());
                // The second service sees the first one's held lock as a pending update.
                Assert.True(second.IsUpdatePending);
                // While the first service holds the lock, the second cannot begin.
                Assert.False(OnOtherThread(() => second.InBeginUpdate()));

                var pendingCompleted = new ManualResetEvent(false);
                second.OutPendingUpdateCompleted += () => pendingCompleted.Set();
                // Completion is to be raised only after the holder ends; the 200 ms check shows it
                // does not come earlier.
                second.InWaitForPendingUpdate();
                Assert.False(pendingCompleted.WaitOne(200));
                first.InEndUpdate();
                Assert.True(pendingCompleted.WaitOne(Timeout));
                // Begin and end on one thread, because the thread that owns a mutex must be the
                // one to release it.
                Assert.True(OnOtherThread(() => { var began = second.InBeginUpdate(); second.InEndUpdate(); return began; }));
                Assert.False(first.IsUpdatePending);

                // an update whose thread ends without InEndUpdate leaves the mutex abandoned
                OnOtherThread(() => first.InBeginUpdate());
                // A ManualResetEvent stays set until it is reset.
                pendingCompleted.Reset();
                // The wait still completes although the thread holding the lock ended without
                // releasing it.
                second.InWaitForPendingUpdate();
                Assert.True(pendingCompleted.WaitOne(Timeout));
                OnOtherThread(() => first.InBeginUpdate());
                // After another abandoned begin, the second service can still take the lock.
                Assert.True(OnOtherThread(() => { var began = second.InBeginUpdate(); second.InEndUpdate(); return began; }));
            }
        }

        /// <summary>Runs on a thread of its own: a mutex is re-entrant on its owner's thread, and a task may run inline on the waiting one.</summary>
        private static bool OnOtherThread(Func<bool> call)
        {
            var result = false;
            // The result is written on the new thread; Join makes it visible here.
            var thread = new Thread(() => result = call());
            thread.Start();
            thread.Join();
            return result;
        }
    }
}
