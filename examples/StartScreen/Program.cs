// The start screen's part for the support-content services (016): each "start" creates the services,
// calls the start-screen service's Initialize (install pending updates, announce the content, then download
// new updates from the content server in the background). The second start installs what the first downloaded.
// Usage: StartScreen.exe [language, default de]
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Norvatec.FSTool.Resources;
using Norvatec.FSTool.Services.Implementations;
using Norvatec.FSTool.Services.Implementations.Common;
using Norvatec.FSTool.Services.Implementations.SupportContent;
using Norvatec.FSTool.Services.Interfaces.Messages;

namespace StartScreen
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // The culture comes from the first argument, or "de" when none is given.
            ResourceHelper.ResourcePackage.CurrentCulture = new CultureInfo(args.Length > 0 ? args[0] : "de");
            var config = new ConfigurationService();
            Console.WriteLine("Content server: " + config.ServerRootPath);
            Console.WriteLine("Support content: " + config.SupportContentRootPath + " (emptied for this run)");
            // Emptying the content folder means the first start has nothing installed, so it
            // downloads, and the second start installs what was downloaded.
            if (Directory.Exists(config.SupportContentRootPath))
            {
                Directory.Delete(config.SupportContentRootPath, true);
            }

            SupportContentChangedMessage content = null;
            for (var start = 1; start <= 2; start++)
            {
                Console.WriteLine("--- start " + start);
                // If a start announces no content, the message from the earlier start is kept.
                content = RunStart(config) ?? content;
            }

            // The flash content of the last announced message is played into a panel that is never
            // shown.
            var flash = new FlashPlayerService().PlayFlashFile(content.Area2FlashUrl, new Panel());
            Console.WriteLine("Flash area: " + (flash == null ? "not played" : flash.GetType().Name + " playing " + flash.Text));
            // Exit code 0 needs both the area 1 file on disk and a player returned for the flash
            // file.
            return File.Exists(content.Area1Url) && flash != null ? 0 : 1;
        }

        private static SupportContentChangedMessage RunStart(ConfigurationService config)
        {
            SupportContentChangedMessage content = null;
            // Wait returns true only after both handlers below have signalled once: the list of
            // available updates and the end of their download.
            var downloaded = new CountdownEvent(2); // the update list and the end of its download
            // All services are disposed at the end of each start, after the wait, so the second
            // start builds fresh instances.
            using (var security = new SecurityInfoService())
            using (var remote = new RemoteDownloadService(config))
            using (var sync = new SupportContentProcessSyncService(config, security))
            using (var download = new SupportContentDownloadService(config, remote, new ZipService(), sync))
            using (var install = new SupportContentInstallService(config, new ZipService(), new CheckSumService(), sync))
            using (var info = new SupportContentUpdatesInfoService(config, remote, new XmlFileInfoService()))
            using (var update = new SupportContentUpdateService(download, install, info))
            using (var startScreen = new StartScreenService(config, update, security))
            {
                startScreen.OutContentUpdateStarted += () => Console.WriteLine("Content update started");
                startScreen.OutContentUpdateCompleted += () =>
                {
                    Console.WriteLine("Content update completed, installed:");
                    PrintFiles(config.SupportContentContentRootPath);
                };
                startScreen.OutContentChanged += m =>
                {
                    // The last message announced during this start is what RunStart returns.
                    content = m;
                    Console.WriteLine("Content changed:");
                    foreach (var path in new[] { m.Area1Url, m.Area2Url, m.Area2FlashUrl })
                    {
                        Console.WriteLine("  " + path + (File.Exists(path) ? string.Empty : " (missing)"));
                    }
                };
                info.OutDetermineAvailableUpdatesCompleted += (updates, reset) =>
                {
                    Console.WriteLine("Updates to download" + (reset ? " (all)" : string.Empty) + ":");
                    foreach (var u in updates)
                    {
                        Console.WriteLine("  " + u.ServerPath + " (" + u.UpdateType + ")");
                    }
                    downloaded.Signal();
                };
                update.OutDownloadUpdatesCompleted += () =>
                {
                    Console.WriteLine("Download completed, in the updates folder for the next start:");
                    PrintFiles(config.LocalUpdatesPath);
                    downloaded.Signal();
                };
                startScreen.Initialize();
                // On timeout the start still ends normally, disposing the services and returning
                // whatever content was announced.
                if (!downloaded.Wait(TimeSpan.FromMinutes(1)))
                {
                    Console.WriteLine("No answer within a minute (is the content server running?)");
                }
            }
            return content;
        }

        private static void PrintFiles(string folder)
        {
            // A missing folder is listed like an empty one.
            var files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*", SearchOption.AllDirectories) : new string[0];
            if (files.Length == 0)
            {
                Console.WriteLine("  (none)");
            }
            // Ordinal sorting keeps the listing order independent of the culture set above.
            Array.Sort(files, StringComparer.Ordinal);
            foreach (var file in files)
            {
                Console.WriteLine("  " + file.Substring(folder.Length + 1));
            }
        }
    }
}
