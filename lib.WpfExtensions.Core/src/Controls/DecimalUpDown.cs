/*
 * Wraps a nullable decimal in the toolkit's spinner base class, filling in the decimal-specific
 * hooks the base calls. Typed or pasted text comes in through ConvertTextToValue, goes through
 * CoerceValue to clamp it and snap it to the increment grid, and becomes Value. Spinner clicks go
 * through OnIncrement and OnDecrement. SetValidSpinDirection enables or disables the spinner
 * buttons against Minimum and Maximum, and is rerun whenever Increment changes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.Primitives;

namespace lib.WpfExtensions.Core.Controls
{
	public class DecimalUpDown : BaseUpDown<decimal?>
	{
		#region Constructors

		static DecimalUpDown()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(DecimalUpDown), new FrameworkPropertyMetadata(typeof(DecimalUpDown)));
			DefaultValueProperty.OverrideMetadata(typeof(DecimalUpDown), new FrameworkPropertyMetadata(new decimal(0)));
			// A change to Increment can change whether one more step would cross a bound, so the
			// spinner buttons are re-evaluated.
			IncrementProperty.OverrideMetadata(typeof(DecimalUpDown), new FrameworkPropertyMetadata(new decimal(1), new PropertyChangedCallback(OnIncrementChanged)));
			MaximumProperty.OverrideMetadata(typeof(DecimalUpDown), new FrameworkPropertyMetadata(decimal.MaxValue));
			MinimumProperty.OverrideMetadata(typeof(DecimalUpDown), new FrameworkPropertyMetadata(decimal.MinValue));
		}

		#endregion //Constructors

		#region Methods

		#region CoerceIncrement
		private static void OnIncrementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DecimalUpDown control = (DecimalUpDown)d;

			control.SetValidSpinDirection();
		}
		#endregion //CoerceIncrement

		#region CoerceValue
		/// <summary>
		/// Returns null for null input. Otherwise it clamps to Minimum and Maximum, then asks
		/// CalculateMultipleOf for the grid point in double arithmetic.
		/// </summary>
		protected override decimal? CoerceValue(decimal? value)
		{
			if (value == null)
				return null;

			//ensure the value falls between the Minimum and Maximum range
			var coercedValue = value.Value;
			// A null Minimum or Maximum makes the lifted comparison false, so that side is not
			// clamped.
			if (coercedValue < Minimum)
				coercedValue = Minimum??0;
			else if (value > Maximum)
				coercedValue = Maximum??0;

			//Ensure the value is a multiple of the increment, based on the IntervalBaseValue
			var currentValue = (double)coercedValue;
			var min = (double?)Minimum ?? (double)decimal.MinValue;
			var max = (double?)Maximum ?? (double)decimal.MaxValue;
			var increment = (double?)Increment;
			var intervalBaseValue = (double?)IntervalBaseValue;
			var multipleOf = Calculations.CalculateMultipleOf(currentValue, min, max, increment, intervalBaseValue);
			//the value already lies on the interval, keep its exact digits
			if (multipleOf == currentValue)
				return coercedValue;
			return (decimal)multipleOf;
		}

		#endregion //CoerceValue

		#region OnIncrement
		protected override void OnIncrement()
		{
			if (Value != null) {
				decimal newValue = (Value.Value + Increment) ?? 0;
				// A step that would pass Maximum is dropped, not clamped: with Value 9, Increment
				// 2 and Maximum 10, Value stays 9. A null Maximum also blocks the step.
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
				decimal newValue = (Value.Value - Increment) ?? 0;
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
		protected override decimal? ConvertTextToValue(string text)
		{
			decimal? result = null;
			if (string.IsNullOrEmpty(text))
				return result;
			if (InfinityValue != null && text == "∞")
				return InfinityValue;
			try
			{
				// A FormatString containing "P" means the text is read as a percentage.
				result = FormatString.Contains("P") ? ParsePercent(text, CultureInfo) : ParseDecimal(text, CultureInfo);
				result = CoerceValue(result);
			}
			catch
			{
				//if there's a failure during conversion return to the last good value
				Text = ConvertValueToText();
				// Any parse or coercion failure restores the text from the current Value and keeps
				// that Value.
				return Value;
			}

			return result;
		}

		#endregion //ConvertTextToValue

		#region ConvertValueToText
		protected override string ConvertValueToText()
		{
			// IsInfinity is set as a side effect, so it is refreshed on each text conversion.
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

			decimal incrementedValue = (Value + Increment) ?? 1;
			// A null Value enables both directions. Checking incrementedValue >= Value also
			// rejects a negative Increment. For example, with Value 5, Increment 1 and Maximum 5,
			// the result 6 exceeds Maximum and Increase stays off.
			if (Value == null || (incrementedValue >= Value && incrementedValue <= Maximum))
				validDirections = validDirections | ValidSpinDirections.Increase;
			decimal decrementedValue = (Value - Increment) ?? 1;
			if (Value == null || (decrementedValue <= Value && decrementedValue >= Minimum))
				validDirections = validDirections | ValidSpinDirections.Decrease;

			if (Spinner != null)
				Spinner.ValidSpinDirection = validDirections;
		}
		#endregion //RefreshValidSpinDirection

		#region ValidateValue
		protected override void ValidateValue(decimal? value)
		{
			var validatedValue = CoerceValue(value);
			// Value is assigned only when coercion changed it, which avoids a redundant property
			// change.
			if (Value != validatedValue)
				Value = validatedValue;
		}
		#endregion //ValidateValue
		#endregion //Methods
	}
}
