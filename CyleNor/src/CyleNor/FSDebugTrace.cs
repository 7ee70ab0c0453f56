using System;
using System.Diagnostics;
using System.Reflection;
using CWBaseDefinitions;
namespace CyleNor
{
	/// <summary>
	/// Provides trace functions for DTM debugging
	/// </summary>
	public class FSDebugTrace
	{
		static private object m_TracObj = null;
		static private System.Type m_TracType;
		static private int		m_StackDepth = 0;
		static private string	m_Name = "";

		/// <summary>
		/// Runs for every instance, but the name and COM object are static and shared by all
		/// instances.
		/// </summary>
		void Initialize()
		{
			// The default trace name is the assembly's simple name, the part of its full name
			// before the first comma.
			if( m_Name.Length == 0 )
			{
				string fullName = this.GetType().Assembly.FullName;
				fullName = fullName.Substring( 0 , fullName.IndexOf(',') );
				this.TraceName = fullName; 
			}

			// The COM tracer is only created while a window with this title exists; otherwise
			// m_TracObj keeps whatever value it had before.
			System.IntPtr hWnd = IntPtr.Zero;
			try { hWnd = BaseFunctions.FindWindow(null, "SELBERO Debug Tracer"); }
			catch( Exception ) { }	// user32 is missing off Windows (Mono): no tracer
			if(hWnd.Equals(new IntPtr(0)))
				return;	// no tracer running

			try
			{
				m_TracType		= Type.GetTypeFromProgID( "FSDebugTrace.clsDebugTrace" );
				m_TracObj		= Activator.CreateInstance( m_TracType );
			}
			catch( Exception )
			{
				m_TracObj		= null;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public FSDebugTrace()
		{
			Initialize();
		}

		/// <summary>
		/// Sets the trace name
		/// </summary>
		/// <value>
		/// Name of the trace.
		/// </value>
		public string TraceName
		{
			set	{m_Name = value;}
		}

		static bool _bTraceIsEnabled = false;
		/// <summary>
		/// Tells if this trace is enabled or not
		/// </summary>
		/// <value>
		/// Indicates if the FSDebugTrace is enabled
		/// </value>
		static public bool TraceIsEnabled
		{
			get{return _bTraceIsEnabled;}
		}

		/// <summary>
		/// The three leading spaces indent shown data under the current trace line.
		/// </summary>
		static public void ShowData( PROT typ , string datastr )
		{
			datastr = "   " + datastr;
			TraceData ( typ , datastr );
		}

		static protected void TraceData( PROT typ , string datastr )
		{
			try
			{
				if( m_TracObj != null )
				{
					// The line is prefixed with the depth as two digits plus two spaces per level;
					// for example, depth 3 gives " [03] " and then six spaces.
					object[] args = new object[]{ m_Name , (int)typ , 
												 " [" + m_StackDepth.ToString().PadLeft( 2 , '0' ) + "] " + "".PadLeft( m_StackDepth * 2 , ' ' ) + datastr };
					m_TracType.InvokeMember( "ShowData" , BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod , null , m_TracObj , args );
					// Tracing counts as enabled only after a trace call has succeeded.
					if( m_TracObj != null )
						_bTraceIsEnabled = true;
				}
			}
			catch( Exception )
			{
				// One failed call turns tracing off for the whole process until a new instance
				// creates the object again.
				m_TracObj = null;
				_bTraceIsEnabled = false;
				return;
			}
		}

		/// <summary>
		/// Documents the entry of a method
		/// </summary>
		/// <param name="iLevel">Depth level</param>
		static public void TraceIn( int iLevel )
		{
			if( m_TracObj != null )
			{
				try
				{
					StackFrame	crRahmen;
					MethodBase	mb;
	
					// Frame 2 skips TraceIn and the caller's own frame.
					crRahmen = new StackFrame( 2 );
					mb = crRahmen.GetMethod();
					TraceData( PROT.PTRACE , "-> " + mb.ReflectedType.Name + "::" + mb.Name );
					// Parameter details are written only for levels above 1.
					if( iLevel > 1 )
					{
						System.Reflection.ParameterInfo[] parameterInfos = mb.GetParameters();

						foreach (System.Reflection.ParameterInfo parameterInfo in parameterInfos)
						{
							System.Reflection.MemberInfo parameterMemInfo = parameterInfo.Member;
							TraceData(PROT.PINFO, "Parameter " + parameterInfo.Name + ":" + 
								parameterMemInfo.ToString() + ":" + parameterMemInfo.ReflectedType.ToString());
						}
					}
					m_StackDepth++;
				}
				catch( Exception )
				{
				}
			}
		}

		/// <summary>
		/// Documents the exit of a method
		/// </summary>
		static public void TraceOut()
		{
			if( m_TracObj != null )
			{
				try
				{
					StackFrame	crRahmen;
					// TraceOut reports the same frame depth as TraceIn, so the two calls should be
					// made from matching places.
					crRahmen = new StackFrame( 2 );
					m_StackDepth--;
					// The depth never goes below zero, even when TraceOut is called more often
					// than TraceIn.
					if ( m_StackDepth < 0 )
						m_StackDepth = 0;

					MethodBase	mb;
					mb = crRahmen.GetMethod();
					TraceData( PROT.PTRACE , "<- " + mb.ReflectedType.Name + "::" + mb.Name );
				}
				catch( Exception )
				{
				}
			}
		}

		/// <summary>
		/// Documents the exit of a method and shows the time measure
		/// </summary>
		/// <param name="debugtime"></param>
		static public void TraceOut( TimeMeasure debugtime )
		{
			try
			{
				StackFrame	crRahmen;
				// This overload lowers the depth even when no tracer is present, while TraceIn
				// raises it only when one is.
				crRahmen = new StackFrame( 1 );
				m_StackDepth--;
				if ( m_StackDepth < 0 )
					m_StackDepth = 0;

				MethodBase	mb;
				mb = crRahmen.GetMethod();
				string s= mb.ReflectedType.Name + "::" + mb.Name;
				if ( debugtime != null )
					s = s + " (" + debugtime.ToString() + ")";
				if ( m_TracObj != null )
					TraceData( PROT.PTRACE , "<- " + s );
			}
			catch( Exception )
			{
			}
		}

		static public void ShowException( Exception exp )
		{
			try
			{
				StackFrame	crRahmen;
				crRahmen = new StackFrame( 1 );
				MethodBase	mb;
				mb = crRahmen.GetMethod();
				TraceData( PROT.PERROR , "ERROR: " + exp.Message );
			}
			catch( Exception )
			{
			}
		}
	}
}
