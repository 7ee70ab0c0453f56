/*
 * Specializes the toolkit's numeric spinner for nullable 64-bit integers. Typed text is parsed and
 * passed through CoerceValue, which clamps it to the set bounds and snaps it to the increment
 * grid, and ConvertValueToText shows the result again. The spin buttons call OnIncrement and
 * OnDecrement. SetValidSpinDirection enables only the steps that stay inside the bounds, and it
 * runs again whenever Increment changes.
 */
using System;
using System.Windows;
using Xceed.Wpf.Toolkit;

namespace lib.WpfExtensions.Core.Controls
{
    public class LongUpDown : BaseUpDown<long?>
    {
        static LongUpDown()
        {
            // Style lookup uses this type. The defaults start an empty box at 0, step by 1 and
            // allow the full long range.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LongUpDown), new FrameworkPropertyMetadata(typeof(LongUpDown)));

            DefaultValueProperty.OverrideMetadata(typeof(LongUpDown), new FrameworkPropertyMetadata(0L));
            IncrementProperty.OverrideMetadata(typeof(LongUpDown), new FrameworkPropertyMetadata(1L, OnIncrementChanged));
            MaximumProperty.OverrideMetadata(typeof(LongUpDown), new FrameworkPropertyMetadata(long.MaxValue));
            MinimumProperty.OverrideMetadata(typeof(LongUpDown), new FrameworkPropertyMetadata(long.MinValue));
        }

        /// <summary>
        /// Which directions are valid depends on the step, so a new Increment refreshes the
        /// spinner.
        /// </summary>
        private static void OnIncrementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var upDown = (LongUpDown) d;
            upDown.SetValidSpinDirection();
        }
        /// <summary>
        /// Null passes through. Each bound clamps only when it is set, so a null Minimum or Maximum
        /// leaves that side open. The clamped value is then placed on the interval grid, with
        /// missing bounds passed as the long extremes.
        /// </summary>
        protected override long? CoerceValue(long? value)
        {
            if (!value.HasValue)
            {
                return null;
            }

            var val = value.Value;
            if (val < Minimum.GetValueOrDefault() && Minimum != null)
            {
                val = Minimum.Value;
            }
            else if (value > Maximum.GetValueOrDefault() && Maximum != null)
            {
                val = Maximum.Value;
            }

            var multipleOf = Calculations.CalculateMultipleOf(val, (double)(Minimum ?? long.MinValue), (double)(Maximum ?? long.MaxValue), ((double?) Increment), ((double?) IntervalBaseValue));
            // the value already lies on the interval: keep its exact digits
            if (multipleOf == val)
                return val;
            return (long)multipleOf;
        }
        protected override void OnIncrement()
        {
            if (Value != null)
            {
                // A null Increment makes the sum null, so 0 is used. The step is applied only when
                // the result does not exceed a set Maximum; otherwise Value stays unchanged.
                long value = (Value.Value + Increment) ?? 0L;
                if (value <= Maximum.GetValueOrDefault() && Maximum != null)
                    Value = value;
            }
            else
            {
                Value = DefaultValue;
            }
        }
        protected override void OnDecrement()
        {
            if (Value != null)
            {
                long value = (Value.Value - Increment) ?? 0L;
                if (value >= Minimum.GetValueOrDefault() && Minimum != null)
                    Value = value;
            }
            else
            {
                Value = DefaultValue;
            }
        }

        /// <summary>
        /// Empty text gives null, and "∞" gives InfinityValue when one is set. A percent format
        /// reads the text as a percentage and truncates it into a long. Any parse or conversion
        /// failure restores Text from the current Value and returns that Value, so invalid input
        /// reverts.
        /// </summary>
        protected override long? ConvertTextToValue(string text)
        {
            long? num = null;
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
                    ? decimal.ToInt64(ParsePercent(text, CultureInfo))
                    : ParseLong(text, CultureInfo);

                num = CoerceValue(num);
            }
            catch
            {
                Text = ConvertValueToText();
                return Value;
            }
            return num;
        }

        private static long ParseLong(string text, IFormatProvider cultureInfo)
        {
            return long.Parse(text, System.Globalization.NumberStyles.Any, cultureInfo);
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
        /// A null Value enables both buttons, and a comparison with a null bound is false, which
        /// disables that direction. The check against Value catches wraparound: in an unchecked
        /// context, long.MaxValue plus 1 becomes long.MinValue, which is below Value, so Increase
        /// stays off.
        /// </summary>
        protected override void SetValidSpinDirection()
        {
            var validDirections = ValidSpinDirections.None;
            var increased = (this.Value + this.Increment) ?? 1L;
            if (Value == null || (increased >= Value && increased <= this.Maximum))
            {
                validDirections |= ValidSpinDirections.Increase;
            }

            var decreased = (Value - Increment) ?? 1L;
            if (Value == null || (decreased <= Value && decreased >= Minimum))
            {
                validDirections |= ValidSpinDirections.Decrease;
            }

            if (Spinner != null)
            {
                Spinner.ValidSpinDirection = validDirections;
            }
        }

        /// <summary>
        /// Writes back only when coercion changed the value, which avoids a redundant property
        /// change.
        /// </summary>
        protected override void ValidateValue(long? value)
        {
            // check for minimum/maximum values

            var target = CoerceValue(value);

            if (Value != target) Value = target;
        }
    }
}
