/*
 * Wraps one process-image bit as a tree item under a GenericNode. Its image, title, location and
 * clamp are read from the bit on each access. The user tag name is exposed for editing only when
 * the bit implements IEditablePIBit. Input/output classification treats CPU marker bits as both.
 */
using SolsaTra.V1.Misc;
using Norvatec.SyteVo.FSTagNameManager.Interfaces;
using SolsaTra.V1.PI;
using Norvatec.SyteVo.Misc.Utils;
using Norvatec.SyteVo.FSTagNameManager.Properties;

namespace Norvatec.SyteVo.FSTagNameManager.BL
{
    internal sealed class TnmBitItem : TnmTreeItem, ITnmBitItem
    {
        private readonly IProcessImageBit _piBit;

        public TnmBitItem(GenericNode node, IProcessImageBit piBit) : base(node)
        {
            _piBit = piBit;
        }

        public override IImageAccess Image
        {
            get { return _piBit.Image; }
        }

        public override string Title
        {
            get
            {
                // Editable bits show their fixed name as the title, leaving the user-chosen name
                // to UserTagName; any other bit falls back to its plain TagName.
                IEditablePIBit piEdit = _piBit as IEditablePIBit;
                if (piEdit != null)
                    return piEdit.FixedName;
                else
                    return _piBit.TagName;
            }
        }

        public BitLocation Location
        {
            get { return _piBit.Location; }
        }

        public string UserTagName
        {
            get
            {
                IEditablePIBit piEdit = _piBit as IEditablePIBit;
                // Bits without an editable user tag name report null here.
                if (piEdit != null)
                    return piEdit.UserTagName;
                else
                    return null;
            }
            set
            {
                // Setting requires an IEditablePIBit: the direct cast throws InvalidCastException
                // for any other bit, so check IsUserTagNameEditable first. A bit whose name is not
                // editable keeps its current name and silently drops the value.
                IEditablePIBit piEdit = (IEditablePIBit)_piBit;
                if (piEdit.IsUserTagNameEditable)
                    piEdit.UserTagName = value;
            }
        }

        /// <summary>
        /// Indicates whether the user tag name can be edited
        /// </summary>
        public bool IsUserTagNameEditable
        {
            get
            {
                IEditablePIBit piEdit = _piBit as IEditablePIBit;
                return ((piEdit != null) && piEdit.IsUserTagNameEditable);
            }
        }

        public string Clamp
        {
            get
            {
                // A bit tied to a sub-element reports that element's clamp; any other bit formats
                // a resource string with the bit's offset within its byte.
                IPIBitWithSubElement subElementBit = _piBit as IPIBitWithSubElement;
                if (subElementBit != null)
                    return subElementBit.Clamp;
                else
                    return StringHelper.Format(ResourceHelper.cl1BitClamp, _piBit.Location.OffsetWithinByte);
            }
        }

        /// <summary>
        /// Does this bit acts as an CPU input bit?
        /// </summary>
        public bool IsInput
        {
            get
            {
                BitLocation loc = Location;

                // Marker are special: they are "inputs" but are realized as outputs
                if (loc.SourceType == SourceType.CpuMarker)
                    return true;

                // Every source type other than CpuMarker defers to the location's own input flag.
                return Location.IsInput;
            }
        }

        /// <summary>
        /// Does this bit acts as an CPU output bit?
        /// </summary>
        public bool IsOutput
        {
            get
            {
                BitLocation loc = Location;

                // Marker are special: they are "inputs" but are realized as outputs
                if (loc.SourceType == SourceType.CpuMarker)
                    return true;

                // Together with IsInput, a CPU marker bit therefore answers true to both
                // properties; other bits use the location's output flag.
                return Location.IsOutput;
            }
        }
    }
}
