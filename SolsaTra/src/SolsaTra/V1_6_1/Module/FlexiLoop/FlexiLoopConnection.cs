using SolsaTra.V1.Element;

namespace SolsaTra.V1_6_1.Module.FlexiLoop
{
    /// <summary>
    /// Defines a single <see cref="IElement"/> in a flexiloop.
    /// </summary>
    public class FlexiLoopConnection
    {
        /// <summary>
        /// Element that is connected to this flexiloop.
        /// </summary>
        public IElement Element { get; set; }

        /// <summary>
        /// Pin number of the safety output/input
        /// </summary>
        public FlexiLoopPin SafetyPin { get; set; }

        /// <summary>
        /// Pin number of the data input.
        /// </summary>
        public FlexiLoopPin DataInputPin { get; set; }

        /// <summary>
        /// Pin number of the data output.
        /// </summary>
        public FlexiLoopPin DataOutputPin { get; set; }

        protected bool Equals(FlexiLoopConnection other)
        {
            return Equals(Element, other.Element) && SafetyPin.Equals(other.SafetyPin) && DataInputPin.Equals(other.DataInputPin) && DataOutputPin.Equals(other.DataOutputPin);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((FlexiLoopConnection) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (Element != null ? Element.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ SafetyPin.GetHashCode();
                hashCode = (hashCode*397) ^ DataInputPin.GetHashCode();
                hashCode = (hashCode*397) ^ DataOutputPin.GetHashCode();
                return hashCode;
            }
        }

        public override string ToString()
        {
            return string.Format("Connected {0}", Element != null ? Element.UIInfo.Title : null);
        }
    }
}
