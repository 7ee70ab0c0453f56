using System;
using CWBaseDefinitions;


namespace CyleNor
{
	/// <summary>
	/// This class contains data about the user who is logged in to the project
	/// </summary>
	public class UserInfo
	{
		protected string m_UserName;
		protected USERLEVEL m_UserLevel;
		protected string m_UserLoginLocation;
		protected DateTime m_UserLoginTime;
		protected string m_UserProjectName;

        /// <summary>
        /// Kept apart from the user level, so these flags can be checked without looking at the
        /// level.
        /// </summary>
        private bool _bIsAdministrator;
        private bool _bIsOEMService;

		/// <summary>
		/// Internal, so user details come only from inside this assembly; from outside they can
		/// only be read.
		/// </summary>
		internal UserInfo(string name, USERLEVEL level, string LoginLocation, DateTime LoginTime, 
            string ProjectName, bool bIsAdministrator, bool bIsOemService)
		{
			m_UserName = name;
			m_UserLevel = level;
			m_UserLoginLocation = LoginLocation;
			m_UserLoginTime = LoginTime;
			m_UserProjectName = ProjectName;

            _bIsAdministrator = bIsAdministrator;
            _bIsOEMService = bIsOemService;
		}

        /// <summary>
        /// Get the user name
        /// </summary>
        public string UserName
        {
            get { return m_UserName; }
        }
        
        /// <summary>
        /// Get the User level
        /// </summary>
        public USERLEVEL UserLevel
        {
            get { return m_UserLevel; }
        }
        
		/// <summary>
		/// Get the login location
		/// </summary>
		public string UserLoginLocation
		{
			get { return m_UserLoginLocation; }
		}

		/// <summary>
		/// Get the login time
		/// </summary>
		public DateTime UserLoginTime
		{
			get { return m_UserLoginTime; }
		}
       
		/// <summary>
		/// Get the project name
		/// </summary>
		public string UserProjectName
		{
			get { return m_UserProjectName; }
		}

        /// <summary>
        /// Is machine administrator
        /// </summary>
        public bool IsAdministrator
        {
            get { return _bIsAdministrator; }
        }

        /// <summary>
        /// Is OEM Service
        /// </summary>
        public bool IsOEMService
        {
            get { return _bIsOEMService; }
        }
	}
}
