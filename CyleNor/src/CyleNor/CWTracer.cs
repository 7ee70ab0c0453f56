/*
 * Writes filtered trace, error, exception and assertion text for one DTM module to a debug output
 * sink and, optionally, to a log file. InitializeComponents must run first: it builds the
 * per-instance prefix and reads DebugCfg.xml from the DTM data path to fill a table of levels per
 * trace module, the stack-trace level and the log file. Trace and Error write only when
 * CheckTraceLevel finds a selected module configured at or above the requested level. Exception,
 * and Assert on a false check, write without that filter. ReleaseComponents closes the log file.
 */
using System;
using System.Reflection;
using System.Diagnostics;
using System.Collections;
using System.IO;
using System.Xml;

using CWBaseDefinitions;

namespace CyleNor
{
	//******************************************************************************
	/// <summary>
	/// The CWTracer is used for the trace and debug functionality.
    /// <p>
    /// Note: trace output will be generated only if 'DebugCfg.xml' exists in the
    /// DTM data path and the tracing for at least one module is enabled.
    /// </p>
	/// </summary>
    /// 
	// *****************************************************************************
    public class CWTracer
    {
        //  members
        // .............................................................................
        private CWBaseDTM _DTMModule;
        /// <summary>
        /// Set in InitializeComponents as "[assembly/NN]  " and placed before each output line;
        /// null until then, so earlier output has no prefix.
        /// </summary>
        private string _strPrefix;

        /// <summary>
        /// Static counter shared by all tracers, giving each initialized tracer its own number in
        /// the prefix.
        /// </summary>
        static int _ID;

        /// <summary>
        /// Maps each TRACE_MODULE to its configured level; a module missing from the config is
        /// stored with level 0, which never passes a check.
        /// </summary>
        private Hashtable _TraceLevel;
        /// <summary>
        /// Set once any module has a level above 0; IsEnabled requires it.
        /// </summary>
        private bool _bTraceEnabled;
        /// <summary>
        /// TraceIn and TraceOut act only when this is above 0.
        /// </summary>
        private int _iStackTraceLevel;

        private StreamWriter _fLogStream;
        private FSDebugTrace _FSDebugTrace;

        //  ctor
        // .............................................................................
        internal CWTracer ( )
        {
            _TraceLevel     = new Hashtable ();
            _FSDebugTrace   = new FSDebugTrace ();
        }

        //  init/release components
        //  ..............................................................................
        internal void InitializeComponents ( CWBaseDTM DTMModule )
        {
            _DTMModule  = DTMModule;
            // Example: assembly Asm as the fourth initialized tracer (counter 3) gives "[Asm/03]
            // "; numbers above 99 keep all their digits.
            _strPrefix  = "["+_DTMModule.AssemblyName + "/" + _ID.ToString().PadLeft ( 2, '0' )+"]";
            _strPrefix += "  ";

            _ID++;

            //  load trace settings
            //  ..........................................................................
            try
            {
                string strXML = FileUtils.LoadTextFile( DTMModule.DtmDataPath + "\\DebugCfg.xml");

                // Empty text means nothing is configured, leaving the level table empty so no
                // module passes CheckTraceLevel.
                if ( strXML != "" )
                {
                    XmlSeeker seeker = new XmlSeeker( strXML );

                    XmlNode oNode = seeker.SelectSingleNode("//gbd:gbDebug//StackTrace/@value");
                    if ( oNode != null )
                    {
                        // A non-numeric value throws and is caught by the outer handler, which
                        // then skips the log file and every module level.
                        _iStackTraceLevel = Convert.ToInt32 ( oNode.InnerText );
                    }

                    oNode = seeker.SelectSingleNode ( "//gbd:gbDebug//LogFile/@filename" );
                    if ( oNode != null )
                    {
                        try
                        {
                            string strLogFilename = oNode.InnerText;
                            // An existing log file is deleted and recreated, so each
                            // initialization starts a fresh log; AutoFlush writes every line at
                            // once.
                            if (File.Exists(strLogFilename)) File.Delete(strLogFilename);

                            _fLogStream = File.CreateText( oNode.InnerText );
                            _fLogStream.AutoFlush = true;
                        }
                        catch (Exception exc)
                        {
                            // A log-file failure is caught here so the module levels are still
                            // read.
                            Exception (TRACE_MODULE.GENERICBASE, exc);
                        }
                    }
                    // Each module key is added once; Hashtable.Add throws on an existing key, so
                    // the table must be fresh when this runs.
                    AddModuleTraceLevel ( TRACE_MODULE.GENERICBASE,     "GenericBase",  ref seeker, ref _TraceLevel );
                    AddModuleTraceLevel ( TRACE_MODULE.COMMUNICATION,   "Communication",ref seeker, ref _TraceLevel );
                    AddModuleTraceLevel ( TRACE_MODULE.DTM1,            "DTM1",         ref seeker, ref _TraceLevel );
                    AddModuleTraceLevel ( TRACE_MODULE.DTM2,            "DTM2",         ref seeker, ref _TraceLevel );
                    AddModuleTraceLevel ( TRACE_MODULE.DTM3,            "DTM3",         ref seeker, ref _TraceLevel );
                    AddModuleTraceLevel ( TRACE_MODULE.DTM4,            "DTM4",         ref seeker, ref _TraceLevel );
                    AddModuleTraceLevel ( TRACE_MODULE.FDT,             "FDT",          ref seeker, ref _TraceLevel );
                    AddModuleTraceLevel ( TRACE_MODULE.SDK,             "SDK",          ref seeker, ref _TraceLevel );
                    AddModuleTraceLevel ( TRACE_MODULE.JOB,             "JOB",          ref seeker, ref _TraceLevel );
                    AddModuleTraceLevel ( TRACE_MODULE.CHANNEL,         "CHANNEL",      ref seeker, ref _TraceLevel );
                }
            }
            catch (Exception exc)
            {
                Exception (TRACE_MODULE.GENERICBASE, exc);
            }
        }

        private void AddModuleTraceLevel ( TRACE_MODULE trcModule, string strConfigName,
                                           ref XmlSeeker xmlSeeker, ref Hashtable htTraceLevel )
        {
            int iTraceLevel = 0;
            // Reads the level attribute of the Module element with the matching name; e.g.
            // name="DTM1" level="3" stores 3 under TRACE_MODULE.DTM1.
            XmlNode oNode = xmlSeeker.SelectSingleNode( "//gbd:gbDebug//Module[@name=\"" + strConfigName + "\"]/@level" );
            if ( oNode != null )
            {
                iTraceLevel = Convert.ToInt32 ( oNode.InnerText );
                if ( iTraceLevel > 0 )
                    _bTraceEnabled = true;
            }
            htTraceLevel.Add( trcModule, iTraceLevel );
        }

        /// <summary>
        /// trcModule may combine several module bits, and the result is true when any selected
        /// module passes; e.g. with DTM1 at 3 and FDT at 0, a check of DTM1|FDT at level 2 passes
        /// through DTM1, since 3 &gt;= 2.
        /// </summary>
        public bool CheckTraceLevel(TRACE_MODULE trcModule, TRACE_LEVEL enTraceLevel)
        {
            bool bTrace = false;

            if ((trcModule & TRACE_MODULE.COMMUNICATION) > 0)
            {
                bTrace |= CheckSingleTraceLevel(TRACE_MODULE.COMMUNICATION, enTraceLevel);
            }
            if ((trcModule & TRACE_MODULE.DTM1) > 0)
            {
                bTrace |= CheckSingleTraceLevel(TRACE_MODULE.DTM1, enTraceLevel);
            }
            if ((trcModule & TRACE_MODULE.DTM2) > 0)
            {
                bTrace |= CheckSingleTraceLevel(TRACE_MODULE.DTM2, enTraceLevel);
            }
            if ((trcModule & TRACE_MODULE.DTM3) > 0)
            {
                bTrace |= CheckSingleTraceLevel(TRACE_MODULE.DTM3, enTraceLevel);
            }
            if ((trcModule & TRACE_MODULE.DTM4) > 0)
            {
                bTrace |= CheckSingleTraceLevel(TRACE_MODULE.DTM4, enTraceLevel);
            }
            if ((trcModule & TRACE_MODULE.FDT) > 0)
            {
                bTrace |= CheckSingleTraceLevel(TRACE_MODULE.FDT, enTraceLevel);
            }
            if ((trcModule & TRACE_MODULE.GENERICBASE) > 0)
            {
                bTrace |= CheckSingleTraceLevel(TRACE_MODULE.GENERICBASE, enTraceLevel);
            }
            if ((trcModule & TRACE_MODULE.SDK) > 0)
            {
                bTrace |= CheckSingleTraceLevel(TRACE_MODULE.SDK, enTraceLevel);
            }
            if ((trcModule & TRACE_MODULE.JOB) > 0)
            {
                bTrace |= CheckSingleTraceLevel(TRACE_MODULE.JOB, enTraceLevel);
            }
            if ((trcModule & TRACE_MODULE.CHANNEL) > 0)
            {
                bTrace |= CheckSingleTraceLevel(TRACE_MODULE.CHANNEL, enTraceLevel);
            }

            return bTrace;
        }

        private bool CheckSingleTraceLevel(TRACE_MODULE trcModule, TRACE_LEVEL enTraceLevel)
        {
            bool bRet = false;

            // A requested level of 0 or below never passes, however high the module is configured.
            if ( ( _TraceLevel != null )          &&
                 ( _TraceLevel.Contains ( trcModule ) ) &&
                 ( (int)enTraceLevel > 0 ) )
            {
                bRet = ((int)(_TraceLevel[trcModule])) >= (int)enTraceLevel;
            }
            return bRet;
        }


        //  release components
        //  ..............................................................................
        internal void ReleaseComponents ( )
        {
            // Closing the stream ends file output; later calls still reach the debug output.
            _DTMModule = null;
            if(_fLogStream != null)
            {
                _fLogStream.Close();
                _fLogStream = null;
            }
        }

        public void TraceIn()
        {
            if(_iStackTraceLevel > 0)
            {
                // Passes the configured stack-trace level on to FSDebugTrace.
                FSDebugTrace.TraceIn(_iStackTraceLevel);
            }
        }

        public void TraceOut()
        {
            if ( _iStackTraceLevel > 0 )
            {
                FSDebugTrace.TraceOut();
            }
        }

        public void Trace(TRACE_MODULE Module, TRACE_LEVEL Level, string strText)
        {
            if (CheckTraceLevel(Module, Level) == true)
            {
                // The log file gets the text with its line breaks, while the debug output gets it
                // with every CR and LF removed so it stays on one line.
                string txtToSend = _strPrefix + strText;
                if(_fLogStream != null)
                {
                    _fLogStream.WriteLine(txtToSend);
                }
                txtToSend = txtToSend.Replace("\n", "");
                txtToSend = txtToSend.Replace("\r", "");
                Trace(PROT.PTRACE, txtToSend);
            }
        }

        public void Error(TRACE_MODULE Module, TRACE_LEVEL Level, string strText)
        {
            if (CheckTraceLevel(Module, Level) == true)
            {
                // Errors go to the debug output as error entries and keep their line breaks.
                Trace(PROT.PERROR, _strPrefix + strText);
                if(_fLogStream != null)
                {
                    _fLogStream.WriteLine(_strPrefix + strText);
                }
            }
        }


        public void Exception(TRACE_MODULE Module, Exception ex)
        {
            // Frame 1 is the method that called Exception; its type and name go into the message,
            // and the module argument does not filter this output.
            StackFrame   stackFrame  = new StackFrame ( 1 );
            System.Reflection.MethodBase targetSite = stackFrame.GetMethod ( );
            string strInfo = _strPrefix+"Exception caught in " + targetSite.ReflectedType.Name + "::" + targetSite.Name + 
                                        ": "+ ex.Message +" [" + ex.Source + "]";

            Trace ( PROT.PERROR, strInfo );
            if(_fLogStream != null)
            {
                _fLogStream.WriteLine(strInfo);
            }
        }
        public void Exception(TRACE_MODULE Module, string strAdditionalInfo, Exception ex)
        {
            StackFrame   stackFrame  = new StackFrame ( 1 );
            System.Reflection.MethodBase targetSite = stackFrame.GetMethod ( );
            string strInfo = _strPrefix+strAdditionalInfo;

            // The additional text is written as its own line before the exception line.
            Trace ( PROT.PERROR, (_strPrefix+strAdditionalInfo) );
            if(_fLogStream != null)
            {
                _fLogStream.WriteLine(strInfo);
            }

            strInfo = _strPrefix+"Exception caught in " + targetSite.ReflectedType.Name + "::" + targetSite.Name + 
                                        ": "+ ex.Message +" [" + ex.Source + "]";
            Trace ( PROT.PERROR, strInfo );
            if(_fLogStream != null)
            {
                _fLogStream.WriteLine(strInfo);
            }
        }

        public void Assert(bool bCheck, string strMessage)
        {
            // A passing check writes nothing.
            if (bCheck == true)
                return;

            StackFrame   stackFrame  = new StackFrame ( 1 );
            System.Reflection.MethodBase targetSite = stackFrame.GetMethod ( );
            string strInfo = _strPrefix+"Assertion failed in " + targetSite.ReflectedType.Name + "::" + targetSite.Name +": "+ strMessage;
            Trace(PROT.PERROR, strInfo);
            if(_fLogStream != null)
            {
                _fLogStream.WriteLine(strMessage);
            }
        }

        //  DEBUG helper ..................................................................
        public bool IsEnabled 
        { 
            // True only when some module has a level above 0 and output has somewhere to go: the
            // debug output is enabled or a log file is open.
            get { return ( (_bTraceEnabled == true) && ((FSDebugTrace.TraceIsEnabled == true)||(_fLogStream != null)) ); } 
        }

        //  simple output of param values
        public void Params(TRACE_MODULE Module, TRACE_LEVEL Level, params object[] objValues)
        {
            // Reflects on the calling method to name the values, so they must be passed in the
            // same order and number as its parameters.
            StackFrame frame = new StackFrame ( 1 );
            MethodBase method = frame.GetMethod ( );
            System.Reflection.ParameterInfo[] paramsInfo = method.GetParameters ( );

            string strInfo = null;
            // When the counts differ nothing is traced; for example, called from Foo(int a, string
            // b) as Params(m, l, 5, "x"), it traces "[a:5] [b:x] ".
            if ( objValues.Length == paramsInfo.Length )
            {
                try
                {
                    strInfo = ( objValues.Length == 0 ) ? "[NoParameters]" : "";
                    for ( int i = 0; i < objValues.Length; i++ )
                    {
                        strInfo += "[" + paramsInfo [i].Name + ":" + objValues [i].ToString() + "] ";
                    }
                }
                catch
                {
                    // A null value makes ToString throw, which discards the whole output.
                    strInfo = null;
                }
            }

            if ( strInfo != null )
            {
                Trace ( Module, Level, strInfo );
            }
        }
    
        
        //  helper
        //  ..............................................................................
        private static void Trace (PROT prot, string strText)
        {
            // Every output path ends here, in the static FSDebugTrace.ShowData with a PTRACE or
            // PERROR kind.
            FSDebugTrace.ShowData ( prot, strText );
        }
    }
}
