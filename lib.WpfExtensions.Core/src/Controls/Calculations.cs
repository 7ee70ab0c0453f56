/*
 * Snaps a value to the nearest step of base plus a multiple of interval, clamped to the min/max
 * range; a null or zero interval or a null base returns the value unchanged and unclamped.
 */
using System;

namespace lib.WpfExtensions.Core.Controls
{
	internal static class Calculations
	{
		internal static double CalculateMultipleOf(double newValue, double minValue, double maxValue, double? interval, double? baseValue)
		{
			if (interval == 0 || interval == null)
				return newValue;

			if (baseValue == null)
				return newValue;

			newValue = Math.Min(maxValue, newValue);
			newValue = Math.Max(minValue, newValue);

			// Example: value 5, base 1, interval 3 gives rest 1, so down is 4 and up is 7; down is
			// nearer, so 4 is returned.
			double rest = (newValue - baseValue.Value) % interval.Value;
			if (rest < 0)
				rest += interval.Value;
			if (rest == 0)
				return newValue;

			double down = rest;
			double downValue = newValue - down;
			bool downValueAllowed = minValue <= downValue && downValue <= maxValue;

			double up = interval.Value - rest;
			double upValue = newValue + up;
			bool upValueAllowed = minValue <= upValue && upValue <= maxValue;
			bool preferDownValue = down <= up;

			if (downValueAllowed && preferDownValue)
				return downValue;
			if (upValueAllowed)
				return upValue;
			if (downValueAllowed)
				return downValue;

			return newValue;
		}
	}
}
