using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;

namespace SolsaTra.V1.Misc
{
	/// <summary>
	/// Represents a value which may be localized depending on the current culture.
	/// </summary>
	public abstract class Localizable<T> : Component, IEquatable<Localizable<T>>, IEquatable<T>, IDeepCloneable<Localizable<T>>
		where T : class
	{
		/// <summary>
		/// Lists the cultures that the instance holds values for; derived classes decide the
		/// content.
		/// </summary>
		public abstract IList<CultureInfo> AvailableCultures { get; }

		/// <summary>
		/// Gets the value of the current culture.
		/// </summary>
		/// <value>Value of the current culture.</value>
		public abstract T Current { get; }

		/// <summary>
		/// Determines whether the instance contains a value for the specified culture.
		/// </summary>
		/// <param name="culture">The culture to check for.</param>
		/// <returns>True, if a value for the specified culture exists, otherwise false.</returns>
		public abstract bool ContainsValue(CultureInfo culture);

		/// <summary>
		/// Returns the value for the current culture from the <see cref="Localizable{T}"/> instance.
		/// </summary>
		/// <param name="cult">The requested culture.</param>
		/// <returns>The value of the current culture.</returns>
		/// <exception cref="ArgumentNullException"> if <paramref name="cult"/> is null.</exception>
		/// <exception cref="KeyNotFoundException">The specified culture is not used by this object.</exception>
		public abstract T GetLocalized(CultureInfo cult);

		/// <summary>
		/// Returns the value for the current culture from the <see cref="Localizable{T}"/> instance.
		/// </summary>
		/// <param name="culture">The requested culture.</param>
		/// <param name="defaultValue">The value to return if the current culture is not found.</param>
		/// <returns>The value of the current culture.</returns>
		/// <exception cref="ArgumentNullException"> if <paramref name="culture"/> is null.</exception>
		public abstract T GetLocalized(CultureInfo culture, T defaultValue);

		/// <summary>
		/// Returns the full dictionary.
		/// </summary>
		/// <returns>All cultures with text definitions.</returns>
		public abstract IDictionary<CultureInfo, T> ToDictionary();

		/// <summary>
		/// Parameterless default constructor.
		/// </summary>
		protected Localizable()
			: base()
		{
		}

		/// <summary>
		/// Constructor that registers the object as a component in the specified container.
		/// </summary>
		protected Localizable(IContainer container)
			: base()
		{
			// A null container is allowed; the object is then not owned by any container.
			if (container != null)
			{
				container.Add(this);
			}
		}

		/// <summary>
		/// Returns the value of <see cref="Current"/> as string.
		/// </summary>
		/// <returns>String representation of <see cref="Current"/>.</returns>
		public override string ToString()
		{
			// A missing value for the current culture prints as an empty string rather than
			// throwing.
			if (object.ReferenceEquals(null, Current))
			{
				return string.Empty;
			}

			return Current.ToString();
		}

		/// <summary>
		/// Check whether the two instances are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			return Equals(obj as Localizable<T>);
		}

		/// <summary>
		/// The hash follows Current, so it changes when the current culture changes. Instances used
		/// as dictionary keys are not found again after a culture switch.
		/// </summary>
		public override int GetHashCode()
		{
			if (!object.ReferenceEquals(null, Current))
			{
				return Current.GetHashCode();
			}

			return base.GetHashCode();
		}

		/// <summary>
		/// Returns the value of <see cref="Current"/>.
		/// </summary>
		/// <param name="obj">The source instance.</param>
		/// <returns>The value of Current of the source instance.</returns>
		public static implicit operator T(Localizable<T> obj)
		{
			// A null instance converts to null.
			if (obj == null)
			{
				return default(T);
			}

			return obj.Current;
		}

		/// <summary>
		/// Checks whether the two instances are equal.
		/// </summary>
		public static bool operator ==(Localizable<T> obj1, Localizable<T> obj2)
		{
			if (object.ReferenceEquals(obj1, obj2))
			{
				return true;
			}
			
			// When only one side is null, Equals is called on the other side with null, which
			// yields false.
			if (!object.ReferenceEquals(null, obj1))
			{
				return obj1.Equals(obj2);
			}
			
			if (!object.ReferenceEquals(null, obj2))
			{
				return obj2.Equals(obj1);
			}

			return false;
		}

		public static bool operator !=(Localizable<T> obj1, Localizable<T> obj2)
		{
			return !(obj1 == obj2);
		}

		#region IEquatable<Localizable<T>> Members

		public bool Equals(Localizable<T> other)
		{
			if (object.ReferenceEquals(this, other))
			{
				return true;
			}

			if (object.ReferenceEquals(null, other))
			{
				return false;
			}

			// Only the Current values are compared. Two instances whose texts differ in other
			// cultures are still equal when their current texts match.
			return this.Equals(other.Current);
		}

		#endregion

		#region IEquatable<T> Members

		public bool Equals(T other)
		{
			if (object.ReferenceEquals(Current, other))
			{
				return true;
			}

			if (!object.ReferenceEquals(null, Current))
			{
				return Current.Equals(other);
			}

			if (!object.ReferenceEquals(null, other))
			{
				return other.Equals(Current);
			}

			return false;
		}

		#endregion

		#region IDeepCloneable<Localizable<T>> Members

		/// <seealso cref="IDeepCloneable{T}"/>
		public virtual Localizable<T> Clone()
		{
			// MemberwiseClone copies field values, so reference-typed fields are shared with the
			// original unless a derived class overrides this method.
			return (Localizable<T>) this.MemberwiseClone();
		}

		#endregion IDeepCloneable<Localizable<T>> Members
	}
}
