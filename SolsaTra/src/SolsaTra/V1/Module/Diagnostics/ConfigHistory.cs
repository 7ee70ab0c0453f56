using System.Collections.Generic;
using System.Windows.Forms;

namespace SolsaTra.V1.Module.Diagnostics
{
	/// <summary>
	/// Reports the history of configurations.
	/// </summary>
	public class ConfigHistory : List<ConfigHistoryEntry>
	{
		/// <summary>
		/// Static, so the order set by a SortByTimestamp call is shared by all ConfigHistory
		/// instances.
		/// </summary>
		private static SortOrder _sortOrder;

		private string _title;

		/// <summary>
		/// Gets or sets the title of the branch in the resource tree of the parameterization dialog.
		/// </summary>
		public string Title
		{
			get { return _title; }
			set { _title = value; }
		}

		/// <summary>
		/// Initializes a new instance of the ConfigHistory class that is empty.
		/// </summary>
		public ConfigHistory()
		{
		}

		/// <summary>
		/// Initializes a new instance of the ConfigHistory class that contains elements
		/// copied from the specified collection.
		/// </summary>
		/// <param name="collection">The collection whose elements are copied to the new list.</param>
		public ConfigHistory(IEnumerable<ConfigHistoryEntry> collection)
		{
			if (collection != null)
			{
				AddRange(collection);
			}
		}

		/// <summary>
		/// Initializes a new instance of the ConfigHistory class that is empty and has the
		/// specified initial capacity.
		/// </summary>
		/// <param name="capacity">The number of elements that the new list can initially store.</param>
		public ConfigHistory(int capacity)
			: base(capacity)
		{
		}

		private static int CompareTimestamp(ConfigHistoryEntry x, ConfigHistoryEntry y)
		{
			// Ascending puts the oldest time stamp first. Any other SortOrder, including None,
			// puts the newest first.
			if (_sortOrder == SortOrder.Ascending)
			{
				return x.TimeStamp.CompareTo(y.TimeStamp);
			}

			return y.TimeStamp.CompareTo(x.TimeStamp);
		}

		/// <summary>
		/// Sorts the elements in the ConfigHistory according to the elements right before the lock timestamps.
		/// </summary>
		/// <param name="sortOrder">The <see cref="SortOrder"/> used to sort the elements inside the Confighistry.</param>
		public void SortByTimestamp(SortOrder sortOrder)
		{
			_sortOrder = sortOrder;
			// The order is stored before sorting because the comparison reads it. List.Sort is not
			// stable, so entries with equal time stamps may end up in any order.
			Sort(CompareTimestamp);
		}
	}
}
