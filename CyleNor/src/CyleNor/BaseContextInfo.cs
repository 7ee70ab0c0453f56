namespace CyleNor
{
	/// <summary>
	/// Base class for all context infos.
	/// </summary>
	public class BaseContextInfo
	{
		/// <summary>
		/// The parameterless constructor starts both values as empty strings, never null, so
		/// callers can compare or concatenate them directly.
		/// </summary>
		private string _originInvokeId;
		private string _commRef;

		/// <summary>
		///     Standard constructor.
		/// </summary>
		public BaseContextInfo()
		{
			_originInvokeId = "";
			_commRef = "";
		}

		/// <summary>
		///     Standard constructor.
		/// </summary>
		/// <param name="invokeId">
		///     Identifier of the function invocation.
		///     The web application server provides this identifier when the function is
		///     invoked.
		///     Pass this value when calling any methods of PacWeb OI
		/// </param>
		public BaseContextInfo(string invokeId)
		{
			// Only the invocation is known here; the communication reference stays empty until
			// CommRef is set.
			_originInvokeId = invokeId;
			_commRef = "";
		}

		/// <summary>
		///     Standard constructor.
		/// </summary>
		/// <param name="invokeId">
		///     Identifier of the function invocation.
		///     The web application server provides this identifier when the function is
		///     invoked.
		///     Pass this value when calling any methods of PacWeb OI
		/// </param>
		public BaseContextInfo(string invokeId, string commRef)
		{
			// Arguments are stored as given; a null passed here stays null.
			_originInvokeId = invokeId;
			_commRef = commRef;
		}

		/// <summary>
		///     Gets or sets the invocation id.
		/// </summary>
		public string OriginInvokeId
		{
			get { return _originInvokeId; }
			set { _originInvokeId = value; }
		}

		/// <summary>
		///     Gets or sets the communication reference.
		/// </summary>
		public string CommRef
		{
			get { return _commRef; }
			set { _commRef = value; }
		}
	}
}
