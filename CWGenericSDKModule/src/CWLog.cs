using System;

using System.Reflection;

namespace CWGenericSDKModule
{
    // Summary:
    //  This file defines the class for Writing formatted log files.

    /* To use CWLog Utility    
    
        //1. enable the Logging
        CWLog.LogDebugInfoAllowed = true; 
        //2. Set the logfile name: please provide only the file name without the file path
        //e.g, MyApplication.log
        CWLog.LogName = "MyApplication";   
        
        //3. In your code you can Log your Traces as follows

        3a. To Log trace which are Debug Specific:
        {
            CWLog.LogDebugInfo("Debug Message");
        }

        3b. To Log Error or Informations
        {
            CWLog.Log("Error or Informational Message");
        }
    
        //NOTE - The filename defaults to the name of this library's assembly if you have not specified
        //any filename. The File Location defaults to your TEMP directory

    */

    public class CWLog
    {
        // Summary:
        // FileName - full path of the log file  
        private static string _strFileName = null;

        //Log debug info or not
        private static bool _bLogDebugInfoAllowed = true;

        //Shared by all calls so that only one call writes to the log file at a time
        private static readonly object _logLock = new object();

        // Summary:
        //  constructor. here we don't need it
        public CWLog()
        {
        }

        //Summary : Property to enable or disable Debug Logs
        public static bool LogDebugInfoAllowed
        {
            get { return _bLogDebugInfoAllowed; }
            set { _bLogDebugInfoAllowed = value; }
        }

        // Summary : Property to set the LogName
        public static string LogName
        {
            // Returns the full path built by the setter, not the bare name that was assigned.
            get { return _strFileName;   
            }
            // Takes a bare name and stores a full path. For example, with TMP set to C:\Temp, the
            // name "MyApplication" becomes C:\Temp\MyApplication.log.
            set 
            {
                //Read the environment variable TMP,this environment variable is for windows,it points out the
                //temporary directory of current user
                string tempDir = System.Environment.GetEnvironmentVariable("tmp");
                if (null == tempDir)
                    tempDir = System.Environment.GetEnvironmentVariable("temp");
                // Used only when neither TMP nor TEMP is set.
                if (null == tempDir) tempDir = System.IO.Path.GetTempPath();
                // Adds the separator only when it is missing, so "C:\Temp" and "C:\Temp\" give the
                // same path.
                if (false == tempDir.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                {
                    tempDir += System.IO.Path.DirectorySeparatorChar;
                }
                _strFileName = tempDir + value + ".log";
            }
        }
        
        // Summary : Log Debug Information
        public static void LogDebugInfo(string strLogMessage)
        {
            if (true == _bLogDebugInfoAllowed)
            {
                Log(strLogMessage);
            }
        }

        // Summary:
        //  Define a static method for writing log info.
        // Remarks:
        //  This static method formats the log message and appends it to the log file
        //  see LogName
        /// <param name="strLogMessage">
        /// The log message.
        /// </param>
        public static void Log(string strLogMessage)
        {
            try
            {
                // With no name set, the name defaults to the name of the assembly holding CWLog,
                // not the caller's assembly.
                if (null == _strFileName || _strFileName == string.Empty)
                {
                    Assembly execAssembly = Assembly.GetExecutingAssembly();
                    LogName = execAssembly.GetName().Name;
                }

                // Frame 1 is the method that called Log. When a message goes through LogDebugInfo,
                // that frame is LogDebugInfo itself.
                System.Diagnostics.StackFrame frame = new System.Diagnostics.StackFrame(1);
                System.Reflection.MethodBase method = frame.GetMethod();

                // Each entry starts on a new line as "time date: Type->Method: message".
                string logBuffer = string.Format("\r\n{0} {1}: {2}->{3}: {4}",
                    System.DateTime.Now.ToLongTimeString(),
                    System.DateTime.Now.ToShortDateString(),
                    method.ReflectedType.FullName,
                    method.Name,
                    strLogMessage);

                // The lock is on one object shared by all calls, so only one call opens and
                // writes the file at a time.
                lock (_logLock)
                {
                    // Each call opens the file in append mode, creating it if needed, and closes it
                    // after one write.
                    System.IO.StreamWriter logWriter = System.IO.File.AppendText(LogName);
                    logWriter.Write(logBuffer);
                    logWriter.Flush();
                    logWriter.Close();
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}
