/*
 * Wraps one process-image byte as a tree item that shows the byte's fixed name and icon. Its tag
 * name can be edited when the byte implements IEditablePIByte. It also lists which of the byte's
 * information bits belong in the bit-mask view.
 */
using System.Collections.Generic;
using SolsaTra.V1.Misc;
using Norvatec.SyteVo.FSTagNameManager.Interfaces;
using SolsaTra.V1.PI;

namespace Norvatec.SyteVo.FSTagNameManager.BL
{
    internal sealed class TnmByteItem : TnmTreeItem, ITnmByteItem, ITnmItemWithBitmask
    {
        private readonly IProcessImageByte _piByte;

        public TnmByteItem(GenericNode node, IProcessImageByte piByte) : base(node)
        {
            _piByte = piByte;
        }

        public override IImageAccess Image
        {
            get { return _piByte.Image; }
        }

        public override string Title
        {
            get { return _piByte.FixedName;  }
        }

        public bool CanEditTagName
        {
            // Check this before setting TagName, whose setter casts directly and throws
            // InvalidCastException on a byte that is not an IEditablePIByte.
            get { return _piByte is IEditablePIByte; }
        }

        public string TagName
        {
            get
            {
                IEditablePIByte piEdit = _piByte as IEditablePIByte;
                if (piEdit != null)
                    return piEdit.TagName;
                else
                    return null;
            }
            set
            {
                IEditablePIByte piEdit = (IEditablePIByte)_piByte;
                piEdit.TagName = value;
            }
        }

        /// <summary>
        /// Return all BitLocations (lower nibble to upper nibble) that
        /// need to be displayed in the "Available" view...
        /// </summary>
        public IEnumerable<BitLocation> AvailableBits
        {
            get
            {
                // Filters InformationBits lazily, skipping bits marked HideInLogic. The order
                // follows the byte's own enumeration, and the bits are read again on each
                // enumeration.
                foreach (IProcessImageBit piBit in _piByte.InformationBits)
                if (piBit.HideInLogic == false)
                        yield return piBit.Location;
            }
        }

        public bool ShowBitMask
        {
            get
            {
                // Byte items always request the bit-mask display.
                return true;
            }
        }
    }
}
