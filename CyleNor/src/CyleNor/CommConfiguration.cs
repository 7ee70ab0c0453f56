namespace CyleNor
{
	/// <summary>
	/// Configuration object that contains configuration parameter
    /// for Foundation fieldbus master jobs queues.
	/// </summary>
	public class CommConfiguration
	{
		/// <summary>
		/// Defaults to 1, which keeps a single job pending unless the setter raises it.
		/// </summary>
		private uint _nMaxPendingJobs = 1;

		/// <summary>
		/// Get / Set maximum number of pending jobs
		/// </summary>
		public uint MaxPendingJobs
		{
			get { return _nMaxPendingJobs; }
			set 
			{ 
				// Values are clamped into 1..10 rather than rejected; for example 0 becomes 1 and
				// 25 becomes 10.
				if (value < 1) 
					_nMaxPendingJobs = 1; 
				else if (value > 10) 
					_nMaxPendingJobs = 10; 
				else
					_nMaxPendingJobs = value; 
			}
		}
        
        /// <summary>
        /// Get / Set direct connection property
        /// </summary>
        public bool DirectConnect
        {
            get { return m_bDirectConnect; }
            set { m_bDirectConnect = value; }
        }

        private bool m_bDirectConnect = false;

        /// <summary>
		/// Get / Set perform transactions on disconnect property
		/// </summary>
		public bool PerformTransactionsOnDisconnect
		{
			get { return _bPerformTransactionsOnDisconnect; }
			set { _bPerformTransactionsOnDisconnect = value; }
		}

		private bool _bPerformTransactionsOnDisconnect = false;
	}
}
