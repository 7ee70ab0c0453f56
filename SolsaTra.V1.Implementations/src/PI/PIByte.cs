/*
 * A process image byte: its location and fixed name are set at construction, and it holds a
 * mutable list of its PIBit objects plus display options.
 */
using System.Collections.Generic;
using System.Linq;
using SolsaTra.V1.Misc;
using SolsaTra.V1.PI;

namespace SolsaTra.V1.Implementations.PI
{
    public class PIByte : IProcessImageByte
    {
        public PIByte(ByteLocation location, string fixedName)
        {
            Location = location;
            FixedName = fixedName;
            Bits = new List<PIBit>();
        }

        public ByteLocation Location { get; private set; }
        public string FixedName { get; private set; }
        public List<PIBit> Bits { get; private set; }
        /// <summary>Location the TNM shows this byte under; null = directly under the group.</summary>
        public IPILocation PILocation { get; set; }
        public IImageAccess Image { get; set; }
        public bool HideInLogic { get; set; }
        public bool HideInRouting { get; set; }

        public IEnumerable<IProcessImageBit> InformationBits
        {
            // Copies the available bits into an array on each read, so a later change to Bits or
            // to IsAvailable doesn't alter a result already taken.
            get { return Bits.Where(b => b.IsAvailable).ToArray(); }
        }
    }
}
