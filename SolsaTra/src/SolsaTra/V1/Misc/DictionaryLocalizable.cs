using System;
using System.Collections.Generic;
using System.Globalization;

namespace SolsaTra.V1.Misc
{
	/// <summary>
	/// A <see cref="Localizable{T}"/> over a fixed set of values per culture. A culture without a
	/// value takes its parent culture's value, then the default culture's.
	/// </summary>
	public class DictionaryLocalizable<T> : Localizable<T>
		where T : class
	{
		private readonly Dictionary<CultureInfo, T> _values;
		private readonly CultureInfo _defaultCulture;

		public DictionaryLocalizable(IDictionary<CultureInfo, T> values, CultureInfo defaultCulture)
		{
			_values = new Dictionary<CultureInfo, T>(values);
			_defaultCulture = defaultCulture;
		}

		public override IList<CultureInfo> AvailableCultures
		{
			get { return new List<CultureInfo>(_values.Keys); }
		}

		/// <summary>
		/// Gets the value of the current UI culture.
		/// </summary>
		public override T Current
		{
			get { return GetLocalized(CultureInfo.CurrentUICulture, default(T)); }
		}

		public override bool ContainsValue(CultureInfo culture)
		{
			return _values.ContainsKey(culture);
		}

		public override T GetLocalized(CultureInfo cult)
		{
			if (cult == null)
			{
				throw new ArgumentNullException("cult");
			}
			T value;
			if (!TryGetValue(cult, out value))
			{
				throw new KeyNotFoundException(cult.Name);
			}
			return value;
		}

		public override T GetLocalized(CultureInfo culture, T defaultValue)
		{
			if (culture == null)
			{
				throw new ArgumentNullException("culture");
			}
			T value;
			return TryGetValue(culture, out value) ? value : defaultValue;
		}

		public override IDictionary<CultureInfo, T> ToDictionary()
		{
			return new Dictionary<CultureInfo, T>(_values);
		}

		private bool TryGetValue(CultureInfo culture, out T value)
		{
			if (TryGetFromParents(culture, out value) || (_defaultCulture != null && TryGetFromParents(_defaultCulture, out value)))
			{
				return true;
			}
			// The default culture may be held only by one of its specific cultures ("en-US" for "en").
			foreach (KeyValuePair<CultureInfo, T> entry in _values)
			{
				if (_defaultCulture != null && entry.Key.Parent.Equals(_defaultCulture))
				{
					value = entry.Value;
					return true;
				}
			}
			return false;
		}

		private bool TryGetFromParents(CultureInfo culture, out T value)
		{
			for (CultureInfo c = culture; ; c = c.Parent)
			{
				if (_values.TryGetValue(c, out value))
				{
					return true;
				}
				if (c.Equals(CultureInfo.InvariantCulture))
				{
					return false;
				}
			}
		}
	}
}
