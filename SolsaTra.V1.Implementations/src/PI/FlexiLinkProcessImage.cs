/*
 * Keeps each FlexiLink bit's state in a flat array and the tag names of bits and bytes in
 * dictionaries, raising Changed after each change. Bit ranges come from the mode flags: Efi1
 * covers the first half of the bits and Efi2 the second. State writes report only the bits whose
 * value actually changed, along with their bytes. Tag name writes report on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norvatec.SyteVo.Misc.Utils;
using SolsaTra.V1.Implementations.Station.FlexiLink;
using SolsaTra.V1.PI;
using SolsaTra.V1.Station.FlexiLink;

namespace SolsaTra.V1.Implementations.PI
{
    /// <summary>
    /// The station's FlexiLink process image: <see cref="FlexiLinkPI.PIByteCount"/> bytes, the first
    /// half sent on EFI1, the second half on EFI2. The station sets Letter, Mode and IsAvailable.
    /// </summary>
    public sealed class FlexiLinkProcessImage : IFlexiLinkProcessImage
    {
        /// <summary>
        /// With PIByteCount at 4 this is 32 bits, indexed 0..31 by AbsoluteBitOffset.
        /// </summary>
        private const int BitCount = FlexiLinkPI.PIByteCount * 8;
        private readonly bool[] _states = new bool[BitCount];
        private readonly Dictionary<Bit, string> _bitTagNames = new Dictionary<Bit, string>();
        private readonly Dictionary<int, string> _byteTagNames = new Dictionary<int, string>();

        public event EventHandler<FlexiLinkPIChangedEventArgs> Changed;

        public FlexiLinkLetter Letter { get; set; }
        public FlexiLinkMode Mode { get; set; }
        public bool IsAvailable { get; set; }
        public string ModuleTagName { get; set; }

        public IList<Bit> Bits
        {
            get { return GetBits(FlexiLinkMode.Efi1And2); }
        }

        public IList<Bit> GetBits(FlexiLinkMode mode)
        {
            int half = BitCount / 2;
            // Example with 32 bits: Efi1 alone gives 0..15, Efi2 alone gives 16..31, and Efi1And2
            // gives 0..31. A mode with neither flag gives first = last = 16, which is an empty
            // list.
            int first = (mode & FlexiLinkMode.Efi1) != 0 ? 0 : half;
            int last = (mode & FlexiLinkMode.Efi2) != 0 ? BitCount : half;
            return Enumerable.Range(first, last - first).Select(i => new Bit(i)).ToList();
        }

        public bool GetBitEnabled(Bit bit)
        {
            // A bit counts as enabled only if it lies in the range that the current Mode selects.
            // The range is rebuilt on every call.
            return GetBits(Mode).Contains(bit);
        }

        public bool GetBitState(Bit bit)
        {
            return _states[bit.AbsoluteBitOffset];
        }

        public void SetBitStates(IDictionary<Bit, bool> bitStates)
        {
            // Changed bits are collected first, so when all the given values already match nothing
            // is written and no event is raised. The list is materialized before writing because
            // the query reads _states.
            List<Bit> changed = bitStates.Where(s => _states[s.Key.AbsoluteBitOffset] != s.Value).Select(s => s.Key).ToList();
            if (changed.Count == 0) return;
            foreach (Bit bit in changed) _states[bit.AbsoluteBitOffset] = bitStates[bit];
            // Reports the changed bits together with each distinct byte offset that holds them.
            OnChanged(changed, changed.Select(b => b.ByteOffset).Distinct());
        }

        public string GetBitTagName(Bit bit)
        {
            string tagName;
            // A bit with no name gives an empty string, not null.
            return _bitTagNames.TryGetValue(bit, out tagName) ? tagName : string.Empty;
        }

        public void SetBitTagName(Bit bit, string tagName)
        {
            _bitTagNames[bit] = tagName;
            // Fires even when the name is unchanged, reporting the bit with no bytes.
            OnChanged(new[] { bit }, new int[0]);
        }

        public string GetByteTagName(int byteOffset)
        {
            string tagName;
            return _byteTagNames.TryGetValue(byteOffset, out tagName) ? tagName : string.Empty;
        }

        public void SetByteTagName(int byteOffset, string tagName)
        {
            _byteTagNames[byteOffset] = tagName;
            // Reports the byte with no bits, even if the name is unchanged.
            OnChanged(new Bit[0], new[] { byteOffset });
        }

        private void OnChanged(IEnumerable<Bit> bits, IEnumerable<int> bytes)
        {
            EventHelper.Fire(Changed, this, FlexiLinkPIChangedEventArgs.ForBitsAndBytes(bits, bytes));
        }
    }
}
