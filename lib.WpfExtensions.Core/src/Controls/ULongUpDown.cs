/*
 * Nullable unsigned 64-bit counterpart of the decimal spinner on the toolkit's base class. Text is
 * parsed in ConvertTextToValue, coerced into Minimum..Maximum, snapped to the increment grid and
 * stored as Value. The spinner buttons change Value through OnIncrement and OnDecrement.
 * SetValidSpinDirection keeps the buttons in step with the bounds, and the Increment callback
 * reruns it. Minimum defaults to 0 because the type cannot go negative.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.Primitives;

namespace lib.WpfExtensions.Core.Controls
{
	public class ULongUpDown : BaseUpDown<ulong?>
	{
		#region Constructors

		static ULongUpDown()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ULongUpDown), new FrameworkPropertyMetadata(typeof(ULongUpDown)));
			DefaultValueProperty.OverrideMetadata(typeof(ULongUpDown), new FrameworkPropertyMetadata((ulong)0));
			IncrementProperty.OverrideMetadata(typeof(ULongUpDown), new FrameworkPropertyMetadata((ulong)(1), new PropertyChangedCallback(OnIncrementChanged)));
			MaximumProperty.OverrideMetadata(typeof(ULongUpDown), new FrameworkPropertyMetadata(ulong.MaxValue));
			MinimumProperty.OverrideMetadata(typeof(ULongUpDown), new FrameworkPropertyMetadata((ulong)0));
		}

		#endregion //Constructors

		#region Methods

		#region CoerceIncrement
		private static void OnIncrementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ULongUpDown control = (ULongUpDown)d;

			control.SetValidSpinDirection();
		}
		#endregion //CoerceIncrement

		#region CoerceValue
		protected override ulong? CoerceValue(ulong? value)
		{
			if (value == null)
				return null;

			//ensure the value falls between the Minimum and Maximum range
			var coercedValue = value.Value;
			// If Minimum or Maximum is null, the lifted comparison is false and that bound is
			// skipped.
			if (coercedValue < Minimum)
				coercedValue = Minimum ?? 0;
			else if (value > Maximum)
				coercedValue = Maximum ?? 0;

			//Ensure the value is a multiple of the increment, based on the IntervalBaseValue
			var doubleValue = (double)coercedValue;
			var min = Minimum ?? 0;
			var max = Maximum ?? ulong.MaxValue;
			var increment = (double?)Increment;
			var intervalBaseValue = (double?)IntervalBaseValue;
			// The ulong bounds widen to double here. Values above 2^53 lose precision in this
			// calculation.
			var multipleOf = Calculations.CalculateMultipleOf(doubleValue, min, max, increment, intervalBaseValue);
			//the value already lies on the interval, keep its exact digits
			if (multipleOf == doubleValue)
				return coercedValue;
			// Casting back truncates any fractional part of the grid point toward zero.
			return (ulong)multipleOf;
		}

		#endregion //CoerceValue

		#region OnIncrement
		protected override void OnIncrement()
		{
			if (Value != null)
			{
				ulong newValue = (Value.Value + Increment) ?? 0;
				// Steps past Maximum are ignored rather than clamped, and a null Value starts from
				// DefaultValue.
				if (newValue <= Maximum)
					Value = newValue;
			}
			else
			{
				Value = DefaultValue;
			}
		}
		#endregion //OnIncrement

		#region OnDecrement
		protected override void OnDecrement()
		{
			if (Value != null)
			{
				ulong newValue = (Value.Value - Increment) ?? 0;
				if (newValue >= Minimum)
					Value = newValue;
			}
			else
			{
				Value = DefaultValue;
			}
		}
		#endregion //OnDecrement

		#region ConvertTextToValue
		protected override ulong? ConvertTextToValue(string text)
		{
			ulong? result = null;
			if (string.IsNullOrEmpty(text))
				return result;
			if (InfinityValue != null && text == "∞")
				return InfinityValue;
			try
			{
				// Percent-formatted text is parsed as a percentage and then cast to ulong.
				if (FormatString.Contains("P"))
					result = (ulong)ParsePercent(text, CultureInfo);
				else
					result = ParseULong(text, CultureInfo);

				result = CoerceValue(result);
			}
			catch
			{
				//if there's a failure during conversion return to the last good value
				Text = ConvertValueToText();
				// On any failure, including a bad cast or a value out of range, the text is
				// rebuilt from the current Value and that Value is kept.
				return Value;
			}

			return result;
		}

		#endregion //ConvertTextToValue

		#region ParseULong
		private static ulong ParseULong(string text, IFormatProvider cultureInfo)
		{
			// NumberStyles.Any accepts culture group separators and currency symbols, so "1,000"
			// under en-US gives 1000. Values above ulong.MaxValue throw, and the caller catches
			// that.
			return ulong.Parse(text, NumberStyles.Any, cultureInfo);
		}
		#endregion //ParseULong

		#region ConvertValueToText
		protected override string ConvertValueToText()
		{
			IsInfinity = (InfinityValue != null && Value == InfinityValue);

			if (IsInfinity)
				return "∞";

			if (Value == null)
				return string.Empty;

			return Value.Value.ToString(FormatString, CultureInfo);
		}
		#endregion //ConvertValueToText

		#region RefreshValidSpinDirection
		protected override void SetValidSpinDirection()
		{
			ValidSpinDirections validDirections = ValidSpinDirections.None;

			ulong incrementedValue = (Value + Increment) ?? 1;
			if (Value == null || (incrementedValue >= Value && incrementedValue <= Maximum))
				validDirections = validDirections | ValidSpinDirections.Increase;
			ulong decrementedValue = (Value - Increment) ?? 1;
			// When subtracting from a small Value wraps around, the result exceeds Value and this
			// check turns Decrease off. For example, Value 0 minus 1 gives ulong.MaxValue.
			if (Value == null || (decrementedValue <= Value && decrementedValue >= Minimum))
				validDirections = validDirections | ValidSpinDirections.Decrease;

			if (Spinner != null)
				Spinner.ValidSpinDirection = validDirections;
		}
		#endregion //RefreshValidSpinDirection

		#region ValidateValue
		protected override void ValidateValue(ulong? value)
		{
			var validatedValue = CoerceValue(value);
			// Assigning only on a real difference avoids a property change when coercion leaves
			// the value as it is.
			if (Value != validatedValue)
				Value = validatedValue;
		}
		#endregion //ValidateValue
		#endregion //Methods
	}
}
