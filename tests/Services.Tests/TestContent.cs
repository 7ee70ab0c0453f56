/*
 * Provides the test fixtures. TestConfig gives each test a randomly named temporary root with its
 * paths derived from it. TestContent holds the ids of the index's three updates, finds the server
 * folder and writes one-entry zips. ContentServer runs python3's http.server for a folder on a
 * free loopback port, and its RootUrl is used as a config's ServerRootPath.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using Norvatec.FSTool.Services.Interfaces;

namespace Services.Tests
{
    /// <summary>Configuration of one test: its own support-content folder, server root and last-update values.
    /// (Not IDisposable: the service containers dispose the services they hold.)</summary>
    internal sealed class TestConfig : IConfigurationService
    {
        /// <summary>
        /// Only the root is created here; the content, downloads and updates paths are derived on
        /// each read and are created elsewhere.
        /// </summary>
        public TestConfig(string serverRootPath)
        {
            ServerRootPath = serverRootPath;
            // A GUID in "N" form (32 hex digits, no dashes) keeps the roots of parallel tests
            // apart.
            SupportContentRootPath = Path.Combine(Path.GetTempPath(), "sc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(SupportContentRootPath);
        }

        public string ServerRootPath { get; set; }
        public string SupportContentRootPath { get; }
        public string SupportContentContentRootPath => Path.Combine(SupportContentRootPath, "content");
        public string LocalDownloadPath => Path.Combine(SupportContentRootPath, "downloads");
        public string LocalUpdatesPath => Path.Combine(SupportContentRootPath, "updates");
        public int CheckSumLastUpdate { get; set; }
        /// <summary>
        /// An empty string means no update has been downloaded yet; the tests compare it against
        /// string.Empty.
        /// </summary>
        public string FileIdLastUpdate { get; set; } = string.Empty;
        public bool SupportContentEnabled => true;
        public bool AutoUpdate { get; set; }
        public bool UseManualProxy { get; set; }
        public int ProxyPort { get; set; }
        public string ProxyUrl { get; set; } = string.Empty;
        public string UserName { get; set; } = string.Empty;
        public string UserDomain { get; set; } = string.Empty;
        public string UserPassword { get; set; } = string.Empty;
        public bool SupportContentVisible { get; set; }
        public bool EnableResourceNamesCulture => true;
        public bool CrashReportingEnabled { get; set; }
    }

    internal static class TestContent
    {
        /// <summary>
        /// Ids compared with the last update id the services store after downloading the base and
        /// the two incrementals.
        /// </summary>
        public const string BaseId = "6f1c2a10-0c4e-4d3b-9a51-2f0e7b1a0001";
        public const string Inc2Id = "6f1c2a10-0c4e-4d3b-9a51-2f0e7b1a0002";
        public const string Inc3Id = "6f1c2a10-0c4e-4d3b-9a51-2f0e7b1a0003";

        /// <summary>stubs/SupportContentServer: the stand-in server's index and update zips.</summary>
        public static string ServerFolder
        {
            get
            {
                // Walks up from the test binaries' folder until one contains
                // stubs/SupportContentServer.
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!Directory.Exists(Path.Combine(dir.FullName, "stubs", "SupportContentServer")))
                {
                    dir = dir.Parent;
                }
                return Path.Combine(dir.FullName, "stubs", "SupportContentServer");
            }
        }

        /// <summary>
        /// Writes a zip with a single UTF-8 text entry, creating the parent folder first; disposing
        /// the stream completes the zip.
        /// </summary>
        public static void MakeZip(string path, string entryName, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var zip = new ZipOutputStream(File.Create(path)))
            {
                zip.PutNextEntry(new ZipEntry(entryName));
                var bytes = Encoding.UTF8.GetBytes(text);
                zip.Write(bytes, 0, bytes.Length);
            }
        }
    }

    /// <summary>python3's http.server serving a folder on a free local port, as the README starts the content server.</summary>
    internal sealed class ContentServer : IDisposable
    {
        private readonly Process _process;

        public ContentServer(string folder)
        {
            // Port 0 lets the system pick a free port; the listener is stopped so that python3 can
            // bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _process = Process.Start(new ProcessStartInfo("python3", "-m http.server " + port + " --bind 127.0.0.1")
            {
                WorkingDirectory = folder, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
            });
            RootUrl = "http://127.0.0.1:" + port + "/";
            // Polls up to 100 times, 100 ms apart (about ten seconds), and returns at the first
            // successful connect.
            for (var i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) { return; }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            // No connect succeeded within the polling window.
            throw new InvalidOperationException("content server did not start");
        }

        public string RootUrl { get; }

        public void Dispose()
        {
            // Kill, then wait for the exit, so that the port and the working folder are released
            // before the next test.
            _process.Kill();
            _process.WaitForExit();
        }
    }
}
