using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Text.RegularExpressions;

namespace lib.WpfExtensions.Core.Resources
{
	/// <summary>
	/// Supports shared/merged resource dictionaries, ensuring only one instance
	/// of a[n absolute] resource dictionary for a given URI is loaded.
	/// 
	/// As a result, updating resources consumed by a user control does not alter
	/// the resources for other controls (in their own scope) - and instead triggers
	/// loading a new merged dictionary.
	/// 
	/// The only problem with this approach: once a dictionary is disposed,
	/// subsequent usages of the shared dictionary in a control will break. Given
	/// they are embedded resources, this issue should not arise in normal
	/// circumstances (if not - Release() method is provided).
	/// </summary>
	public class SharedResourceDictionary : ResourceDictionary
	{
		/// <summary>
		/// Internal cache of loaded dictionaries
		/// </summary>
		static readonly Dictionary<Uri, ResourceDictionary> SharedDictionaries = new Dictionary<Uri, ResourceDictionary>();

		/// <summary>
		/// Local memory of the dictionary URI for this dictionary instance.
		/// </summary>
		private Uri _sourceUri;

		/// <summary>
		/// Uri - Gets or sets the URI to load resources from.
		/// This Uri is forced to be absolute.
		/// </summary>
		public new Uri Source
		{
			get
			{
				return _sourceUri;
			}
			set
			{
				ThrowIfInvalidUri(value);

				_sourceUri = value;
				lock (SharedDictionaries)
				{
					//If the source dictionary has been loaded before, just put a reference to it in this dictionary
					ResourceDictionary dictionary;
					if (SharedDictionaries.TryGetValue(value, out dictionary))
					{
						MergedDictionaries.Add(dictionary);
					}
					//Else, load the resource dictionary and cache it in SharedDictionaries
					else 
					{
						base.Source = value;
						SharedDictionaries.Add(value, this);
					}
				}
			}
		}

		private static void ThrowIfInvalidUri(Uri value)
		{
			if (!Regex.IsMatch(value.ToString(), @"^pack://application:,,,/.+?;component/")) 
			{
				throw new ArgumentException("The resource dictionary URI is not specified with an absolute packet URI (it is '" + value + "'). An absolute URI is necessary to avoid merging wrong resource dictionaries, though. Use a packet URI like this: 'pack://application:,,,/MyLib;component/path/to/Resources.xaml'.");
			}
		}

		/// <summary>
		/// Releases given shared dictionary for GC processing, unloading it.
		/// Should only be used for testing, and only if Source is loaded twice
		/// inside the same application.
		/// </summary>
		/// <param name="source">Resource Dictionary Source</param>
		public static void Release(Uri source)
		{
			lock (SharedDictionaries)
			{
				SharedDictionaries.Remove(source);
			}
		}

		public override string ToString()
		{
			return SharedDictionaries.Count + " cached dictionaries";
		}
	}
}
