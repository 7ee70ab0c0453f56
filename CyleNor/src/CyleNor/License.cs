/*
 * Wraps a license server object: AttachClient registers the caller and records whether the license
 * is valid, IsLicensed reports that recorded state, and SaveAllowed, PrintAllowed and
 * OnlineAllowed ask the server about one function name each. All server access goes through
 * GetClass, which probes a held server object before reusing it and creates one only on its first
 * call. Release and DetachClient both reset the state to ID_LIC_NOTSET, but only DetachClient
 * tells the server.
 */
using System;
using System.Windows.Forms;
using CWBaseDefinitions;
using CWLicenseServer;

namespace CyleNor
{

	/// <summary>
	/// Specialized version of the licensing component
	/// </summary>
	public class License : ILicense
	{
		private string m_Name;

		private const string _cstrOnlineFunction	= "Online";
		private const string _cstrSaveFunction	= "Save";
		private const string _cstrPrintFunction	= "Print";

		public enum enumLicenseStatus
		{
			ID_LIC_NOTSET = 0,
			ID_LIC_INVALID = -1,
			ID_LIC_VALID = 1
		};

		public License ()
		{
			_enLicState = enumLicenseStatus.ID_LIC_NOTSET;
		}	

		/// <summary>
		/// Only local state is cleared here; the server is not told to detach.
		/// </summary>
		~License ()
		{
			Release ();
		}	


		private void Release ()
		{
			_enLicState = enumLicenseStatus.ID_LIC_NOTSET;
			_AktLicServer = null;

		}	

		public void Dispose()
		{
			Release();
		}

		public void DetachClient ()
		{
			// The state is reset before the server call, so it stays NOTSET even if no server is
			// reachable.
			if( _enLicState == enumLicenseStatus.ID_LIC_NOTSET )
				return;

			_enLicState = enumLicenseStatus.ID_LIC_NOTSET;

			CWLicenseServer.clsServer licServer = GetClass(false);
			if( licServer == null )
				return;

			licServer.DetachClient();
		}	


		/// <summary>
		/// Attaches the client to the license server
		/// </summary>
		/// <param name="devdesc">Device description</param>
		/// <param name="counterstr">Counter string</param>
		/// <param name="name">Name of the DTM to trace</param>
		public enumLicenseStatus AttachClient(	string devdesc	, 
												string counterstr	, 
												string name		)
		{
			// A valid license is returned without contacting the server; otherwise the result
			// becomes ID_LIC_VALID only if the server accepts the thread ID, device description
			// and counter string.
			enumLicenseStatus enRet = _enLicState;
			if( enRet != enumLicenseStatus.ID_LIC_VALID ) 
			{
				enRet = enumLicenseStatus.ID_LIC_INVALID;
				CWLicenseServer.clsServer licServer = GetClass(false);
				
				if( licServer != null )
				{
					int iThreadID = System.AppDomain.GetCurrentThreadId();
					object strNullRet = "";
					object objCountStr = counterstr;
					object bProofSystemData = true;
					if( licServer.AttachClient(ref iThreadID, ref devdesc, ref strNullRet, ref objCountStr, ref bProofSystemData) == true ) 
						enRet = enumLicenseStatus.ID_LIC_VALID;
					// A rejected attach is undone on the server, but the INVALID result is still
					// stored.
					if( enRet == enumLicenseStatus.ID_LIC_INVALID )
						licServer.DetachClient();
			
					{
						m_Name = name;
						_enLicState = enRet;
					}
				}
			}
			return enRet;
		}

		public bool SaveAllowed
		{
			get
			{
				CWLicenseServer.clsServer licServer;
				licServer= GetClass(false);
				bool bret = false;
				if( licServer != null )
				{
					string strNullRet = "";
					string funcstr = _cstrSaveFunction;
					bret = licServer.IsActionAllowed(ref strNullRet, ref funcstr);
				}
				return bret;
			}
		}
		public bool PrintAllowed
		{
			get
			{
				CWLicenseServer.clsServer licServer;
				licServer= GetClass(false);
				bool bret = false;
				if( licServer != null )
				{
					string strNullRet = "";
					string funcstr = _cstrPrintFunction;
					bret = licServer.IsActionAllowed(ref strNullRet, ref funcstr);
				}
				return bret;
			}
		}
		public bool OnlineAllowed
		{
			get
			{
				CWLicenseServer.clsServer licServer;
				licServer= GetClass(false);
				bool bret = false;
				if( licServer != null )
				{
					string strNullRet = "";
					string funcstr = _cstrOnlineFunction;
					bret = licServer.IsActionAllowed(ref strNullRet, ref funcstr);
				}
				return bret;
			}
		}

		/// <summary>
		/// After the first GetClass call no new server object is ever created, so once
		/// _AktLicServer is null every later call returns null.
		/// </summary>
		private bool m_SecondCall = false;

		/// <summary>
		/// Check if license is available
		/// </summary>
		public bool IsLicensed 
		{
			get
			{
				return (_enLicState == enumLicenseStatus.ID_LIC_VALID);
			}
		}

		// Access the license server:
		private CWLicenseServer.clsServer GetClass( bool verbose ) 
		{
			if( _AktLicServer != null ) 
			{
				try 
				{
					// Reading Version serves as a probe; any exception drops the server reference.
					int test = _AktLicServer.Version;
				}
				catch 
				{
					_AktLicServer = null;
				}
				if( verbose == true )
					MessageBox.Show( "LicenseServer lost!" , m_Name );
			} 
			else 
			{
				if ( m_SecondCall == false)
					_AktLicServer = new CWLicenseServer.clsServerClass();
			}

			if( ( verbose == true ) && ( _AktLicServer == null ) && ( m_SecondCall == false ) )
				MessageBox.Show( "LicenseServer not available" , m_Name );

			m_SecondCall = true;
			return _AktLicServer;
		}
		enumLicenseStatus _enLicState = enumLicenseStatus.ID_LIC_NOTSET;

		CWLicenseServer.clsServer _AktLicServer = null;

	} // class
} // Namespace
