/*
 * Pairs a flexiloop index with its LedStyle as an immutable value. Equality and hashing both use
 * the two members together.
 */
using SolsaTra.V1_6_1.Module.Online;

namespace SolsaTra.V1_6_1.Module.FlexiLoop
{
    /// <summary>
    /// Contains the LED style of a single flexiloop in an enclosure.
    /// </summary>
    public struct FlexiLoopOnlineMonitorState
    {
        /// <summary>
        /// Chaining to this() zero-fills the struct before the auto-properties are set through
        /// their setters.
        /// </summary>
        public FlexiLoopOnlineMonitorState(int flexiLoopIndex, LedStyle ledStyle) : this()
        {
            FlexiLoopIndex = flexiLoopIndex;
            LedStyle = ledStyle;
        }

        /// <summary>
        /// Index (0=first,1=second) of the flexiloop on the enclosure.
        /// </summary>
        public int FlexiLoopIndex { get; private set; }

        public LedStyle LedStyle { get; private set; }

        public bool Equals(FlexiLoopOnlineMonitorState other)
        {
            return FlexiLoopIndex == other.FlexiLoopIndex && LedStyle.Equals(other.LedStyle);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            // Only a boxed FlexiLoopOnlineMonitorState can match; any other object returns false.
            return obj is FlexiLoopOnlineMonitorState && Equals((FlexiLoopOnlineMonitorState) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: index 1 with a LedStyle hash of h gives 397 ^ h.
                return (FlexiLoopIndex*397) ^ LedStyle.GetHashCode();
            }
        }

        public override string ToString()
        {
            return string.Format("FlexiLoop {0}: {1}", FlexiLoopIndex, LedStyle);
        }
    }
}
