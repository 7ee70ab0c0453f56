/*
 * Specializes the same spinner for nullable 32-bit unsigned integers and follows the same flow.
 * Parsed text goes through CoerceValue for clamping and snapping, the spin buttons step within the
 * bounds, and SetValidSpinDirection keeps the buttons in line with Value, the bounds and
 * Increment. The default lower bound is 0 rather than a negative extreme.
 */
using System;
using System.Windows;
using Xceed.Wpf.Toolkit;

namespace lib.WpfExtensions.Core.Controls
{
    public class UIntUpDown : BaseUpDown<uint?>
    {
        static UIntUpDown()
        {
            // Style lookup uses this type. An empty box spins to 0, steps by 1 and spans 0 to
            // uint.MaxValue.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(UIntUpDown), new FrameworkPropertyMetadata(typeof(UIntUpDown)));

            DefaultValueProperty.OverrideMetadata(typeof(UIntUpDown), new FrameworkPropertyMetadata(0U));
            IncrementProperty.OverrideMetadata(typeof(UIntUpDown), new FrameworkPropertyMetadata(1U, OnIncrementChanged));
            MaximumProperty.OverrideMetadata(typeof(UIntUpDown), new FrameworkPropertyMetadata(uint.MaxValue));
            MinimumProperty.OverrideMetadata(typeof(UIntUpDown), new FrameworkPropertyMetadata(0U));
            }

        /// <summary>
        /// A new step size changes which directions are valid, so the spinner is refreshed.
        /// </summary>
        private static void OnIncrementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var upDown = (UIntUpDown) d;
            upDown.SetValidSpinDirection();
        }
        /// <summary>
        /// Null stays null. Each bound clamps only when it is set, and a null bound leaves that
        /// side open. Missing bounds are passed to the grid calculation as 0 and uint.MaxValue, and
        /// its result is cast back to uint.
        /// </summary>
        protected override uint? CoerceValue(uint? value)
        {
            if (!value.HasValue)
            {
                return null;
            }

            var val = value.Value;
            if (value < Minimum.GetValueOrDefault() && Minimum != null)
            {
                val = Minimum.Value;
            }
            else if (value > Maximum.GetValueOrDefault() && Maximum != null)
            {
                val = Maximum.Value;
            }

            return (uint)Calculations.CalculateMultipleOf(val, Minimum.GetValueOrDefault(0), Maximum.GetValueOrDefault(uint.MaxValue), Increment, IntervalBaseValue);
        }
        protected override void OnIncrement()
        {
            if (Value != null)
            {
                // A null Increment yields 0, and the step is kept only when it stays within a set
                // Maximum.
                uint value = (Value.Value + Increment) ?? 0U;
                if (value <= Maximum.GetValueOrDefault() && Maximum != null)
                    this.Value = value;
            }
            else
            {
                // An empty box takes DefaultValue on its first spin instead of stepping.
                Value = DefaultValue;
            }
        }
        protected override void OnDecrement()
        {
            if (Value != null)
            {
                uint value = (Value.Value - Increment) ?? 0U;
                if (value >= this.Minimum.GetValueOrDefault() && Minimum != null)
                    this.Value = value;
            }
            else
            {
                this.Value = DefaultValue;
            }
        }

        /// <summary>
        /// Empty text gives null, and "∞" maps to InfinityValue when one is set. A percent format
        /// is truncated into a uint. A parse failure or an out-of-range number rewrites Text from
        /// the current Value and returns that Value.
        /// </summary>
        protected override uint? ConvertTextToValue(string text)
        {
            uint? num = null;
            if (string.IsNullOrEmpty(text))
            {
                return num;
            }
            if (text == "∞" && InfinityValue.HasValue)
            {
                return InfinityValue;
            }

            try
            {
                num = FormatString.Contains("P")
                    ? decimal.ToUInt32(ParsePercent(text, CultureInfo))
                    : ParseUInt(text, CultureInfo);

                num = CoerceValue(num);
            }
            catch
            {
                Text = ConvertValueToText();
                return Value;
            }
            return num;
        }

        private static uint ParseUInt(string text, IFormatProvider cultureInfo)
        {
            return uint.Parse(text, System.Globalization.NumberStyles.Any, cultureInfo);
        }

        protected override string ConvertValueToText()
        {
            IsInfinity = Value != null && Value == InfinityValue;

            if (IsInfinity)
            {
                return "∞";
            }

            return Value == null
                ? string.Empty
                : Value.Value.ToString(FormatString, CultureInfo);
        }

        /// <summary>
        /// In an unchecked context unsigned subtraction wraps, and the comparison with Value
        /// detects it. With Value 0 and Increment 1, decreased becomes uint.MaxValue, which is
        /// greater than Value, so Decrease is disabled. A null Value enables both directions, and a
        /// null bound makes its comparison false.
        /// </summary>
        protected override void SetValidSpinDirection()
        {
            var validDirections = ValidSpinDirections.None;
            var increased = (Value + Increment) ?? 1U;
            if (Value == null || (increased >= Value && increased <= this.Maximum))
            {
                validDirections |= ValidSpinDirections.Increase;
            }

            var decreased = (Value - Increment) ?? 1U;
            if (Value == null || (decreased <= Value && decreased >= this.Minimum))
            {
                validDirections |= ValidSpinDirections.Decrease;
            }

            if (Spinner != null)
            {
                Spinner.ValidSpinDirection = validDirections;
            }
        }

        /// <summary>
        /// Coerces the value and assigns it only on a change, so an in-range value causes no extra
        /// property update.
        /// </summary>
        protected override void ValidateValue(uint? value)
        {
            // check for minimum/maximum values

            var target = CoerceValue(value);

            if (Value != target) Value = target;
        }
    }
}
