/*
 * Identifies a flexiloop pin by its pin type and its number. There are factories for the three pin
 * types, and equality, hashing and the == and != operators all compare type and number together.
 */
namespace SolsaTra.V1_6_1.Module.FlexiLoop
{
    public struct FlexiLoopPin
    {
        /// <summary>
        /// Chaining to this() zero-fills the struct before the auto-properties are set. The pin
        /// number is not range-checked.
        /// </summary>
        public FlexiLoopPin(FlexiLoopPinType type, int pin) : this()
        {
            Type = type;
            Pin = pin;
        }

        /// <summary>
        /// The three factories differ only in the FlexiLoopPinType they pass to the constructor.
        /// </summary>
        public static FlexiLoopPin SafetyPin(int pin)
        {
            return new FlexiLoopPin(FlexiLoopPinType.SafetyPin, pin);
        }

        public static FlexiLoopPin DataInputPin(int pin)
        {
            return new FlexiLoopPin(FlexiLoopPinType.DataInputPin, pin);
        }

        public static FlexiLoopPin DataOutputPin(int pin)
        {
            return new FlexiLoopPin(FlexiLoopPinType.DataOutputPin, pin);
        }

        public FlexiLoopPinType Type { get; private set; }

        /// <summary>
        /// The pin this loop is connected to.
        /// </summary>
        public int Pin { get; private set; }

        public bool Equals(FlexiLoopPin other)
        {
            return Type.Equals(other.Type) && Pin == other.Pin;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is FlexiLoopPin && Equals((FlexiLoopPin) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: a type hash of t and pin 5 give (t * 397) ^ 5.
                return (Type.GetHashCode()*397) ^ Pin;
            }
        }

        /// <summary>
        /// Both operators delegate to Equals, so pins with the same type and number are equal.
        /// </summary>
        public static bool operator ==(FlexiLoopPin left, FlexiLoopPin right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(FlexiLoopPin left, FlexiLoopPin right)
        {
            return !left.Equals(right);
        }

        public override string ToString()
        {
            // Prints the type name and the number, for example "SafetyPin 3".
            return string.Format("{0} {1}", Type, Pin);
        }
    }
}
