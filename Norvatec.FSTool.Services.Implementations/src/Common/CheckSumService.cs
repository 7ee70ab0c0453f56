/*
 * Computes one int fingerprint of a directory tree by MD5-hashing each readable file and
 * XOR-folding a hash of each digest into a single value. CalculateFolderCheckSum resets the
 * running value in _hashValue. CalculateHashValue then walks the tree depth-first, handling a
 * folder's files before its subfolders, and updates that shared field in place, so calls on one
 * instance must not overlap. The public method returns -1 when the path is not an existing
 * directory or when a non-IO exception escapes the walk.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using log4net;
using Norvatec.FSTool.Services.Interfaces;

namespace Norvatec.FSTool.Services.Implementations.Common
{
    public class CheckSumService : ICheckSumService
    {                                    

        #region Private fields

        private readonly ILog _logger;
        /// <summary>
        /// Running XOR accumulator. -1 is both the seed and the failure result, so a folder tree
        /// with no files also yields -1.
        /// </summary>
        private int _hashValue = -1;
        private readonly MD5 _md5Algorithm = new MD5CryptoServiceProvider();        
        #endregion                

        #region Ctor
        
        public CheckSumService()
        {
            _logger = LogManager.GetLogger(typeof(ConfigurationService));
        }

        #endregion
        #region ICheckSumService implementation

        public int CalculateFolderCheckSum(string path)
        {
            _hashValue = -1;
            if (Directory.Exists(path))
            {
                try
                {
                    CalculateHashValue(path);                                        
                    _logger.DebugFormat("Calculated checksum for path '{0}' was '{1}'", path, _hashValue);
                }
                catch (Exception ex)
                {
                    _logger.Error("Calculation of checksum failed", ex);
                    _hashValue = -1;
                }                 
            }
            return _hashValue;
        }

        #endregion

        #region Private methods        

        private void CalculateHashValue(string path)
        {            
            foreach (var file in Directory.GetFiles(path))
            {
                try
                {
                    using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                    {
                        var hashBytes = _md5Algorithm.ComputeHash(fs);
                        var sb = new StringBuilder();
                        foreach (var b in hashBytes)
                        {
                            sb.Append(b);
                        }
                        // The digest bytes are written out as concatenated decimals (bytes 10 and
                        // 255 give "10255"), and that string's hash is XORed in. XOR ignores file
                        // order, and two files with identical content cancel each other out.
                        _hashValue ^= sb.ToString().GetHashCode();
                    }
                }
                catch (IOException ex)
                {
                    // An IOException skips only this file. Other exceptions, such as access
                    // denial, end the walk and reach the catch in CalculateFolderCheckSum.
                    _logger.WarnFormat("Exception occurred during CRC calculation on file {0}:{1}", file, ex.Message);
                }
            }
            foreach (var directory in Directory.GetDirectories(path))
            {
                CalculateHashValue(directory);                            
            }
        }

        #endregion
    }
}
