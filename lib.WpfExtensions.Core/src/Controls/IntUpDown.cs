/*
 * Spin box for a nullable int, built on the Xceed toolkit's up-down base class. Increment and
 * decrement step Value by Increment but never past Maximum or Minimum, and a null Value jumps to
 * DefaultValue. Typed text is parsed and then clamped and aligned by CoerceValue. Values are shown
 * with FormatString and CultureInfo, and InfinityValue round-trips as ∞.
 */
using System.Windows;
using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.Primitives;

namespace lib.WpfExtensions.Core.Controls
{
    public class IntUpDown : BaseUpDown<int?>
    {
        static IntUpDown()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IntUpDown), new FrameworkPropertyMetadata(typeof(IntUpDown)));
            // Per-type defaults: a null Value spins to 0, Increment is 1, and the range spans all
            // of int.
            DefaultValueProperty.OverrideMetadata(typeof(IntUpDown), new FrameworkPropertyMetadata(0));
            // Changing Increment re-evaluates the enabled spin buttons, since they depend on Value
            // plus or minus Increment.
            IncrementProperty.OverrideMetadata(typeof(IntUpDown), new FrameworkPropertyMetadata(1, OnIncrementChanged));
            MaximumProperty.OverrideMetadata(typeof(IntUpDown), new FrameworkPropertyMetadata(int.MaxValue));
            MinimumProperty.OverrideMetadata(typeof(IntUpDown), new FrameworkPropertyMetadata(int.MinValue));
        }

        private static void OnIncrementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            IntUpDown intUpDown = (IntUpDown)d;
            intUpDown.SetValidSpinDirection();
        }

        protected override int? CoerceValue(int? value)
        {
            if (value == null)
            {
                return null;
            }
            else
            {
                int newValue = value.Value;

                // A null Minimum or Maximum makes the lifted comparison false, so that side is not
                // clamped; with Minimum 0 and Maximum 10, 15 becomes 10 here.
                if (newValue < Minimum)
                {
                    newValue = this.Minimum.Value;
                }
                else if (value > Maximum)
                {
                    newValue = this.Maximum.Value;
                }

                // Missing bounds fall back to the int limits, and the double result is cast back
                // to int.
                return (int)Calculations.CalculateMultipleOf(newValue, Minimum ?? int.MinValue, Maximum ?? int.MaxValue, (double?)Increment, (double?)IntervalBaseValue);
            }
        }


        protected override void OnIncrement()
        {
            if (Value == null)
            {
                Value = DefaultValue;
                return;
            }

            int newValue = (Value + Increment) ?? 0;

            if (newValue <= Maximum)
                Value = newValue;
        }

        protected override void OnDecrement()
        {
            if (Value == null)
            {
                Value = DefaultValue;
                return;
            }

            int newValue = (Value - Increment) ?? 0;

            if (newValue >= Minimum)
                Value = newValue;
        }

        protected override int? ConvertTextToValue(string text)
        {
            int? result = null;

            if (string.IsNullOrEmpty(text))
            {
                return result;
            }
            else if (text == "∞" && InfinityValue != null)
            {
                return InfinityValue;
            }
            else
            {
                try
                {
                    // A FormatString containing P parses the text as a percentage decimal and
                    // truncates it to int; otherwise it is parsed as an int, and either way the
                    // result is coerced.
                    result = FormatString.Contains("P")
                                ? decimal.ToInt32(NumericUpDown<decimal>.ParsePercent(text, CultureInfo))
                                : NumericUpDown<int>.ParseInt(text, CultureInfo);

                    result = CoerceValue(result);
                }
                catch
                {
                    // Any parse or coercion failure restores the text of the current value and
                    // keeps that value.
                    this.Text = ConvertValueToText();
                    return Value; // Return value before exception.
                }
            }

            return result;
        }

        protected override string ConvertValueToText()
        {
            // IsInfinity is updated as a side effect each time text is produced.
            IsInfinity = InfinityValue != null && (Value == InfinityValue);

            if (IsInfinity)
            {
                return "∞";
            }

            if (Value == null)
                return string.Empty;

            return Value.Value.ToString(FormatString, CultureInfo);
        }


        protected override void SetValidSpinDirection()
        {
            ValidSpinDirections validDirections = ValidSpinDirections.None;

            int nextValue = (Value + Increment) ?? 1;
            // A null Value enables both directions; otherwise the step must stay within range and
            // must not come out below Value, as a wrapped-around sum would.
            if (Value == null || (nextValue >= Value && nextValue <= Maximum))
            {
                validDirections |= ValidSpinDirections.Increase;
            }

            nextValue = (Value - Increment) ?? 1;
            if (Value == null || (nextValue <= Value && nextValue >= Minimum))
            {
                validDirections |= ValidSpinDirections.Decrease;
            }

            if (Spinner != null)
            {
                Spinner.ValidSpinDirection = validDirections;
            }
        }
        
        protected override void ValidateValue(int? value)
        {
            // The coerced value is written back into Value rather than rejected.
            Value = CoerceValue(value);
        }
    }
}
