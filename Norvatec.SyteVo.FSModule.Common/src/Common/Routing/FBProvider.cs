/*
 * Base for the field blocks of one routing direction: it maps field block bytes to the block that
 * holds them and decides which bytes are visible. Derived classes supply the blocks, titles and
 * visible byte counts, and raise NumberOfVisibleBytesChanged when a count changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;
using Norvatec.SyteVo.Misc.Utils;

namespace Norvatec.SyteVo.FSModule.Common.Routing
{
    /// <summary>
    /// The field blocks of one routing direction of a gateway; of each block only the first
    /// <see cref="GetNumberOfVisibleBytes"/> bytes are in use.
    /// </summary>
    public abstract class FBProvider
    {
        public event EventHandler NumberOfVisibleBytesChanged;

        public abstract IEnumerable<FBLocation> FieldBlocks { get; }

        public IEnumerable<FBByteLocation> AllFieldBlockBytes
        {
            // Expands each block to the absolute offsets from StartOffset through StartOffset +
            // Size - 1, e.g. a block at 8 with size 4 gives bytes 8 to 11.
            get { return FieldBlocks.SelectMany(fb => Enumerable.Range(fb.StartOffset, fb.Size)).Select(o => (FBByteLocation)o); }
        }

        public string GetTitle(FBLocation fb)
        {
            return GetTitleCore(fb);
        }

        public int GetNumberOfVisibleBytes(FBLocation fb)
        {
            return GetNumberOfVisibleBytesCore(fb);
        }

        public FBLocation? TryGetFB(FBByteLocation fbByte)
        {
            // A linear search; the first block that contains the byte is returned.
            foreach (FBLocation fb in FieldBlocks)
            {
                if (fb.Contains(fbByte))
                {
                    return fb;
                }
            }
            return null;
        }

        public FBLocation GetFB(FBByteLocation fbByte)
        {
            FBLocation? fb = TryGetFB(fbByte);
            if (fb == null)
            {
                throw new ArgumentOutOfRangeException("fbByte", fbByte.Offset, "The byte lies in no field block.");
            }
            return fb.Value;
        }

        public bool IsVisible(FBByteLocation fbByte)
        {
            FBLocation? fb = TryGetFB(fbByte);
            // A byte in no block is hidden; otherwise its offset within its block must be below
            // the visible count, e.g. with 3 visible bytes offset 2 shows and offset 3 does not.
            return fb != null && fbByte.GetOffsetRelativeToFieldBlock(fb.Value) < GetNumberOfVisibleBytes(fb.Value);
        }

        protected abstract string GetTitleCore(FBLocation fb);

        protected abstract int GetNumberOfVisibleBytesCore(FBLocation fb);

        protected void OnNumberOfVisibleBytesChanged(EventArgs e)
        {
            EventHelper.Fire(NumberOfVisibleBytesChanged, this, e);
        }
    }
}
