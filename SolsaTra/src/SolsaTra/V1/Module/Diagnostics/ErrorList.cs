using System;
using System.Collections.Generic;

using SolsaTra.V1.Misc;

namespace SolsaTra.V1.Module.Diagnostics
{
	/// <summary>
	/// Contains error objects and additional information about the host system
	/// which may help to interpret the content of the error objects.
	/// </summary>
	public class ErrorList : List<ErrorEntry>
	{
		/// <summary>
		/// These values describe the host and the safety PLC at the time the list was filled. They
		/// are stored apart from the entries and are never copied into, or checked against, any
		/// ErrorEntry.
		/// </summary>
		private DateTime _currentLocalTime;
		private long _currentPowerOnHour;
		private long _currentOperatingHour;
		private long _currentPowerCycleCounter;

		/// <summary>
		/// Gets or sets the local time on the host system.
		/// </summary>
		/// <remarks>
		/// The module should set this value to the local time of the host system to support
		/// diagnostics tasks where the time between host and module needs to be synchronous.
		/// </remarks>
		public DateTime CurrentLocalTime
		{
			get
			{
				return _currentLocalTime;
			}
			set
			{
				_currentLocalTime = value;
			}
		}

		/// <summary>
		/// Gets or sets the current power-on time of the safety PLC in seconds.
		/// </summary>
		public long CurrentPowerOnHour
		{
			get { return _currentPowerOnHour; }
			set { _currentPowerOnHour = value; }
		}

		/// <summary>
		/// Gets or sets the current operating time of the safety PLC in seconds.
		/// </summary>
		public long CurrentOperatingHour
		{
			get { return _currentOperatingHour; }
			set { _currentOperatingHour = value; }
		}

		/// <summary>
		/// Gets or sets the current count of power-on events of the safety PLC.
		/// </summary>
		public long CurrentPowerCycleCounter
		{
			get { return _currentPowerCycleCounter; }
			set { _currentPowerCycleCounter = value; }
		}

		/// <summary>
		/// Initializes a new instance of the ErrorList class that is empty.
		/// </summary>
		public ErrorList()
		{
		}

		/// <summary>
		/// Initializes a new instance of the ErrorList class that contains elements
		/// copied from the specified collection.
		/// </summary>
		/// <param name="collection">The collection whose elements are copied to the new list.</param>
		public ErrorList(IEnumerable<ErrorEntry> collection)
		{
			// A null collection gives an empty list instead of the ArgumentNullException that
			// List<T> would throw for it.
			if (collection != null)
			{
				AddRange(collection);
			}
		}

		/// <summary>
		/// Initializes a new instance of the ErrorList class that is empty and has the
		/// specified initial capacity.
		/// </summary>
		/// <param name="capacity">The number of elements that the new list can initially store.</param>
		public ErrorList(int capacity)
			: base(capacity)
		{
		}
	}
}
