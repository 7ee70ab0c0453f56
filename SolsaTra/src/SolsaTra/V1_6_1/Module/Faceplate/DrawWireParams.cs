using System.Drawing;

namespace SolsaTra.V1_6_1.Module.Faceplate
{
    /// <summary>
    /// Parameter for the <see cref="IWireDrawingEnabled.DrawWire"/> method.
    /// </summary>
    public class DrawWireParams
    {
        public DrawWireParams(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; private set; }

        /// <summary>
        /// Used object has to have markup accessibility or might throw exceptions!
        /// </summary>
        public object Source { get; set; }

        public Point Destination { get; set; }
        public Color WireColor { get; set; }
        public int WireThickness { get; set; }

        public override string ToString()
        {
            return string.Format("Wire for '{0}'", Source);
        }
    }
}
