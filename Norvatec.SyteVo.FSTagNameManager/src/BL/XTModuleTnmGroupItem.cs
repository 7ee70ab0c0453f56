/*
 * Extends a group tree item with a bit-mask view for a byte made of element bits, listing only the
 * bits that have a sub-element assigned.
 */
using System.Collections.Generic;
using SolsaTra.V1.Misc;
using SolsaTra.V1.PI;
using Norvatec.SyteVo.FSTagNameManager.Interfaces;

namespace Norvatec.SyteVo.FSTagNameManager.BL
{
    internal sealed class XTModuleTnmGroupItem : TnmGroupItem, ITnmItemWithBitmask
    {
        private readonly IPIByteWithElements _piByteWithElements;

        public XTModuleTnmGroupItem(GenericNode node, IProcessImageGroup piGroup, IPIByteWithElements piByteWithElements) : base(node, piGroup)
        {
            _piByteWithElements = piByteWithElements;
        }

        public IEnumerable<BitLocation> AvailableBits
        {
            get
            {
                // Evaluated lazily on each enumeration; bits without a SubElement are skipped, so
                // unassigned positions stay out of the Available view.
                foreach (IPIBitWithSubElement piBit in _piByteWithElements.AllBits)
                    if (piBit.SubElement != null)
                        yield return piBit.Location;
            }
        }

        public bool ShowBitMask
        {
            get
            {
                return true;
            }
        }
    }
}
