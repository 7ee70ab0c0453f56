using lib.WpfExtensions.Core.Controls;
using Xunit;

namespace WpfExtensions.Tests
{
    public class CalculationsTests
    {
        [Theory]
        [InlineData(12, 0, 100, 5.0, 0.0, 10)]     // nearer step below
        [InlineData(13, 0, 100, 5.0, 0.0, 15)]     // nearer step above
        [InlineData(14, 0, 100, 4.0, 0.0, 12)]     // tie: lower step
        [InlineData(7, 0, 100, 5.0, 1.0, 6)]       // steps from the base value
        [InlineData(1, 0, 100, 5.0, 5.0, 0)]       // below the base value
        [InlineData(150, 0, 98, 5.0, 0.0, 95)]     // clamped, then snapped down
        [InlineData(3, 1, 4, 10.0, 0.0, 3)]        // no step within the limits
        [InlineData(150, 0, 100, null, 0.0, 150)]  // no interval: unclamped
        [InlineData(150, 0, 100, 5.0, null, 150)]  // no base: unclamped
        public void SnapsToTheNearestStepWithinTheLimits(double value, double min, double max, double? interval, double? baseValue, double expected)
        {
            Assert.Equal(expected, Calculations.CalculateMultipleOf(value, min, max, interval, baseValue));
        }
    }
}
