/*
 * Answers security questions about the current user and about folders, and keeps per-process lock
 * files. The admin check combines a role test with a UAC token query, and the write check creates
 * and deletes a temporary file. Lock writes "lock.<process id>" into a folder and keeps it open in
 * _locks until Unlock or Dispose closes and deletes it. IsLocked looks only at this instance's
 * entries. IsLockedByAnyProcess first deletes the lock files it can in the folder, then counts the
 * rest.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;
using log4net;
using Norvatec.FSTool.Services.Implementations.Helpers;
using Norvatec.FSTool.Services.Interfaces;

namespace Norvatec.FSTool.Services.Implementations.Common
{
    /// <summary>
    /// Defines a security information service.
    /// </summary>
    /// <seealso cref="ISecurityInfoService"/>
    public class SecurityInfoService : IDisposable, ISecurityInfoService
    {
        #region Private fields

        private const string LockFileBaseName = "lock";
        /// <summary>
        /// Open lock file streams, keyed by full lock file path. That key matches the stream's Name
        /// used when an entry is removed.
        /// </summary>
        private readonly Dictionary<string, FileStream> _locks = new Dictionary<string, FileStream>();
        private readonly ILog _logger = LogManager.GetLogger(typeof (SecurityInfoService));
        private bool _disposed;

        #endregion

        #region ISecurityInfoService implemenation

        /// <summary>
        /// Checks if user has administration rights.
        /// </summary>
        /// <returns>
        /// <c>true</c>, if user has administration rights; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>Currently, only user of role <c>BuiltInAdministrator</c> will be regarded as administration user.</remarks>
        public bool CheckCurrentUserAdminRights()
        {
            bool isAdmin = false;
            try
            {
                using (var user = WindowsIdentity.GetCurrent())
                if (user != null)
                {
                    var principal = new WindowsPrincipal(user);
                    
                    //first chek if standard has administration rights:
                    isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);

                    // The user is not in the Administrators role by the plain check. On Windows NT
                    // 6 or later the token's elevation type is checked next; older systems stay
                    // non-admin.
                    if (!isAdmin)
                    {
                        if (Environment.OSVersion.Platform != PlatformID.Win32NT ||
                            Environment.OSVersion.Version.Major < 6)
                        {
                            isAdmin = false;
                        }
                        else
                        {
                            //check if a process with adminstration rights was started                          
                            var tokeninfLength = System.Runtime.InteropServices.Marshal.SizeOf(typeof (int));
                            // Buffer for one int, the size of the elevation type value the token
                            // query writes. It is freed in the finally below on every path,
                            // including the returns in the switch.
                            var tokeninf = System.Runtime.InteropServices.Marshal.AllocHGlobal(tokeninfLength);
                            try
                            {
                                var tokenHandle = user.Token;
                                isAdmin = SecurityTokenInfo.GetTokenInformation(tokenHandle,
                                    SecurityTokenInfo.TokenInformationClass.TokenElevationType, tokeninf, tokeninfLength,
                                    out tokeninfLength);
                                                                
                                // A failed query throws, so the outer catch logs it and the result
                                // becomes false.
                                if (!isAdmin)
                                {
                                    var ex =
                                        System.Runtime.InteropServices.Marshal.GetExceptionForHR(
                                            System.Runtime.InteropServices.Marshal.GetHRForLastWin32Error());
                                    throw new InvalidOperationException("No token available", ex);
                                }

                                var elevType =
                                    (SecurityTokenInfo.TokenElevationType)
                                        System.Runtime.InteropServices.Marshal.ReadInt32(tokeninf);
                                // The returns in this switch leave the method directly and skip
                                // the debug and warning logs at its end.
                                switch (elevType)
                                {
                                    case SecurityTokenInfo.TokenElevationType.TokenElevationTypeDefault:
                                        return false;
                                    case SecurityTokenInfo.TokenElevationType.TokenElevationTypeFull:
                                        return true;
                                    // A limited elevation type is reported for an account with a
                                    // split token, an administrator running unelevated, so it
                                    // counts as admin here. The default type does not.
                                    case SecurityTokenInfo.TokenElevationType.TokenElevationTypeLimited:
                                        return true;
                                    default:
                                        return false;
                                }
                            }
                            finally
                            {
                                if (tokeninf != IntPtr.Zero)
                                {
                                    System.Runtime.InteropServices.Marshal.FreeHGlobal(tokeninf);
                                }
                            }
                        }
                    }                        
                }
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to retrieve user's admin rights", ex);
                isAdmin = false;
            }
            if (isAdmin)
            {
                _logger.DebugFormat("Current user's admin rights were confirmed");
            }
            else
            {
                // Logged for every negative result, including a user who simply is not an admin.
                _logger.Warn("Current user's admin rights could not be determined");
            }
            return isAdmin;
        }

        /// <summary>
        /// Checks if the current user has write access to folder.
        /// </summary>
        /// <param name="path">The folder path.</param>
        /// <returns>
        /// <c>true</c>, if the current user has write access to the specified folder; otherwise, <c>false</c>.
        /// </returns>
        public bool CheckFolderWriteAccess(string path)
        {
            bool userHasWriteAccess = false;
            try
            {
                // A missing directory gives false and logs only the warning below.
                if (Directory.Exists(path))
                {
                    // A unique name per call keeps concurrent checks apart and never overwrites an
                    // existing file.
                    string filePath = Path.Combine(path, "writetest_" + Guid.NewGuid().ToString("N") + ".txt");
                    StreamWriter sw = File.CreateText(filePath);
                    sw.WriteLine(path);
                    sw.Close();
                    // If creation succeeds but deletion throws, the test file stays behind and the
                    // result remains false.
                    File.Delete(filePath);
                    userHasWriteAccess = true;
                }
            }
            catch (Exception ex)
            {
                _logger.Error(
                    string.Format("Failed to write to path '{0}'.", path), ex);
            }
            if (userHasWriteAccess)
            {
                _logger.DebugFormat("Current user has write access to path '{0}'", path);
            }
            else
            {
                _logger.WarnFormat("Current user has no write access to path '{0}'", path);
            }
            return userHasWriteAccess;
        }

        public bool Lock(string path)
        {
            if (!Directory.Exists(path))
            {
                _logger.WarnFormat("Folder {0} doesn't exists.", path);
                return false;
            }
            if (!CheckFolderWriteAccess(path))
            {
                _logger.WarnFormat("Folder {0} couldn't be locked because missing write rights.", path);
                return false;
            }
            // "Already locked" means locked by this instance only. A lock file from another
            // process has its own id and does not count.
            if (IsLocked(path))
            {
                _logger.InfoFormat("Path {0} is already locked", path);
                return true;
            }

            if (!CreateLockFile(path))
            {
                _logger.ErrorFormat("Folder {0} couldn't be locked.", path);
                return false;
            }
            return true;
        }

        public bool Unlock(string path)
        {
            if (!Directory.Exists(path))
            {
                _logger.WarnFormat("Folder {0} doesn't exists.", path);
                return false;
            }
            if (!CheckFolderWriteAccess(path))
            {
                _logger.WarnFormat("Folder {0} couldn't be unlocked because missing write rights.", path);
                return false;
            }
            // Unlocking a folder that this instance has not locked counts as success.
            if (!IsLocked(path))
            {
                _logger.InfoFormat("Folder {0} isn't locked.", path);
                return true;
            }
            if (!RemoveLockFile(path))
            {
                _logger.ErrorFormat("Folder {0} couldn't be unlocked.", path);
                return false;
            }
            return true;
        }
        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Releases resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Iterates over a copy because ReleaseLockFileStream removes each entry from
                    // _locks, and changing the dictionary while enumerating it would throw.
                    foreach (var fileStream in new List<FileStream>(_locks.Values))
                    {
                        ReleaseLockFileStream(fileStream);
                    }
                }
                // Cleared outside the disposing branch, so a call with false drops the entries
                // without closing their streams.
                _locks.Clear();
                _disposed = true;
            }
        }

        #endregion      

        #region Private methods

        private static string GetLockFileName(string path)
        {
            // The process id makes the name unique per process: folder "C:\data" in process 4321
            // gives "C:\data\lock.4321". GetFullPath yields the same key on creation and on
            // lookup.
            return Path.GetFullPath(Path.Combine(path, LockFileBaseName) + "." + Process.GetCurrentProcess().Id);
        }

        private bool CreateLockFile(string path)
        {
            try
            {
                var fileName = GetLockFileName(path);
                // FileMode.Create replaces a leftover file of the same name. The stream stays open
                // until it is released, and because delete sharing is not granted, other processes
                // cannot delete the file in the meantime.
                var fs = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                // IsLocked and Unlock find the lock through this stored stream.
                _locks.Add(fileName, fs);
                _logger.DebugFormat("Path {0} is locked successfully", path);
            }
            catch (Exception ex)
            {
                _logger.ErrorFormat("Error occurred during locking of path {0}:{1}", path, ex.Message);
                return false;
            }
            return true;
        }

        private bool RemoveLockFile(string path)
        {
            var fileStream = GetLockFileForPath(path);
            return ReleaseLockFileStream(fileStream);
        }

        private bool ReleaseLockFileStream(FileStream lockFileStream)
        {
            if (lockFileStream == null)
            {
                return false;
            }
            try
            {
                lockFileStream.Close();
                // The stream is closed first because the file cannot be deleted while it is held
                // open.
                File.Delete(lockFileStream.Name);
            }
            catch (Exception ex)
            {
                _logger.ErrorFormat("Error occurred during removing of file {0}:{1}",lockFileStream.Name, ex.Message);
                return false;
            }            
            finally
            {
                // Runs even when deletion fails, so the entry is dropped and the stream disposed.
                // The lock then counts as released for this instance although the file may remain.
                _locks.Remove(lockFileStream.Name);
                lockFileStream.Dispose();                
            }
            return true;
        }

        public bool IsLocked(string path)
        {
            return (GetLockFileForPath(path) != null);
        }

        public bool IsLockedByAnyProcess(string path)
        {
            // Only lock files that no process holds open can be deleted, because each holder
            // opened its file without delete sharing. Stale files of ended processes are removed,
            // and only live locks, including this process's own, remain to be counted.
            CleanUpLockFiles(path);
            var lockFiles = GetLockFiles(path);
            return lockFiles.Length > 0;
        }

        private static void CleanUpLockFiles(string path)
        {
            foreach (var lockFile in GetLockFiles(path))
            {
                try
				{
					// A held file raises IOException and is skipped. Other exceptions, such as
					// access denial, propagate to the caller.
					File.Delete(lockFile);
				}
                catch (IOException)
                {                	
                }
            }            
        }

        private static string[] GetLockFiles(string path)
        {
            try
            {
                // Any file matching lock.* is counted, whatever created it.
                return Directory.GetFiles(path, "lock.*");
            }
            catch(IOException)
			{
                // A missing folder raises DirectoryNotFoundException, which is an IOException, so
                // it counts as having no lock files.
                return new string[0];
	        }            
        }

        private FileStream GetLockFileForPath(string path)
        {
            var fileName = GetLockFileName(path);
            return GetLockFileStream(fileName);
        }

        private FileStream GetLockFileStream(string lockFileName)
        {
            FileStream fileStream;
            if (_locks.TryGetValue(lockFileName, out fileStream))
            {
                return fileStream;
            }
            return null;
        }

        #endregion
    }
}
