/*
 * Wraps SharpZipLib for two jobs on an archive file: extracting its file entries under a target
 * folder, and checking the archive against an expected checksum string. Both methods report their
 * outcome as a bool and log any exception instead of throwing. They share only the logger.
 */
namespace Norvatec.FSTool.Services.Implementations.Common
{
    using System;
    using System.IO;

    using ICSharpCode.SharpZipLib.Checksum;
    using ICSharpCode.SharpZipLib.Core;
    using ICSharpCode.SharpZipLib.Zip;

    using log4net;

    using Norvatec.FSTool.Services.Interfaces;
    using Norvatec.FSTool.Services.Interfaces.Enums;

    public class ZipService : IZipService
    {
        private readonly ILog _logger;

        #region Constructors and Destructors

        public ZipService()
        {
            _logger = LogManager.GetLogger(typeof(ZipService));
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true only when every entry has been processed. An exception partway through
        /// leaves the files already written in place and returns false.
        /// </summary>
        public bool ExtractZipFile(string sourcePath, string targetPath, CRCType crcType)
        {
            var success = false;

            try
            {
                // Normalises the target to an absolute path that ends in a separator, so the
                // prefix test below cannot match a sibling folder. With root C:\out\, an entry
                // resolving to C:\outside\a.txt fails the StartsWith check.
                string targetRoot = Path.GetFullPath(string.IsNullOrEmpty(targetPath) ? "." : targetPath);
                if (!targetRoot.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                {
                    targetRoot += Path.DirectorySeparatorChar;
                }

                using (FileStream sf = File.OpenRead(sourcePath))
                {
                    using (var zipFile = new ZipFile(sf))
                    {
                        foreach (ZipEntry zipEntry in zipFile)
                        {
                            if (zipEntry.IsFile)
                            {
                                string entryFileName = zipEntry.Name;

                                // GetFullPath collapses ".." segments, so an entry such as
                                // ../x.txt resolves outside targetRoot and is skipped rather than
                                // written. An empty targetPath combines to the bare entry name,
                                // which resolves against the current directory, just like the "."
                                // used for targetRoot.
                                string fullZipToPath = Path.GetFullPath(Path.Combine(targetPath, entryFileName));
                                if (!fullZipToPath.StartsWith(targetRoot, StringComparison.OrdinalIgnoreCase))
                                {
                                    _logger.ErrorFormat(
                                        "Zip entry '{0}' lies outside of the target folder '{1}' and is skipped", entryFileName, targetPath);
                                    continue;
                                }

                                var buffer = new byte[4096];
                                Stream zipStream = zipFile.GetInputStream(zipEntry);
                                string directoryName = Path.GetDirectoryName(fullZipToPath);
                                // Directory entries are skipped above, so parent folders are
                                // created here on demand for each file.
                                if (!(string.IsNullOrEmpty(directoryName)) && (!Directory.Exists(directoryName)))
                                {
                                    Directory.CreateDirectory(directoryName);
                                }

                                // File.Create replaces any existing file with the same name.
                                using (FileStream streamWriter = File.Create(fullZipToPath))
                                {
                                    StreamUtils.Copy(zipStream, streamWriter, buffer);
                                }
                            }
                        }
                    }
                }
                success = true;
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to extract zipfile", ex);
            }

            return success;
        }

        /// <summary>
        /// Reads no entry data. It folds each file entry's stored CRC, cast to int, into one Crc32
        /// in archive order. It then compares the decimal string of the result with crc. A missing
        /// file or unreadable archive returns false.
        /// </summary>
        public bool CheckCRC(string sourcePath, CRCType crcType, string crc)
        {
            var success = false;
            ZipFile zipFile = null;
            try
            {
                FileStream sf = File.OpenRead(sourcePath);

                zipFile = new ZipFile(sf);
                var crcCalculation = new Crc32();
                crcCalculation.Reset();
                foreach (ZipEntry zipEntry in zipFile)
                {
                    if (zipEntry.IsFile)
                    {
                        crcCalculation.Update((int)zipEntry.Crc);
                    }
                }

                if (crcCalculation.Value.ToString() == crc)
                {
                    success = true;
                    _logger.DebugFormat(
                        "Zip file '{0}' has a valid crc value of '{1}'", sourcePath, crc);
                }
                else
                {
                    success = false;
                    _logger.DebugFormat(
                        "Zip file '{0}' has an invalid crc value of '{1}'", sourcePath, crcCalculation.Value);
                }
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to check CRC", ex);
            }
            finally
            {
                if (zipFile != null)
                {
                    // Giving zipFile ownership of the stream makes Close also close the FileStream
                    // opened above.
                    zipFile.IsStreamOwner = true;
                    zipFile.Close();
                }
            }

            return success;
        }

        #endregion
    }
}
