/*
 * Represents a byte built from bits of several element infos as a tree item. Its icon, title and
 * tag name all come from the supplied element rather than from the process-image byte.
 */
using SolsaTra.V1.Element;
using SolsaTra.V1.Misc;
using SolsaTra.V1.PI;
using SolsaTra.V1.TagName;
using Norvatec.SyteVo.FSTagNameManager.Interfaces;

namespace Norvatec.SyteVo.FSTagNameManager.BL
{
    /// <summary>
    /// Item is use to represent a Byte, realized by a group of bits from multiple element infos
    /// </summary>
    internal sealed class TnmCombinedElementByteItem : TnmTreeItem, ITnmByteItem
    {
        private readonly IProcessImageByte _piByte;
        private readonly IElement _element;

        /// <summary>
        /// Constructor
        /// </summary>
        public TnmCombinedElementByteItem(GenericNode node, IProcessImageByte piByte,IElement element)
            : base(node)
        {
            _element = element;
            _piByte = piByte;
        }

        public override IImageAccess Image
        {
            get
            {
                // Image and Title both read the element's UIInfo, so the item's appearance follows
                // the element, not the byte.
                return _element.UIInfo.Image;
            }
        }

        public override string Title
        {
            get
            {
                return _element.UIInfo.Title;
            }
        }

        #region ITnmItem Members

        #region ITnmByteItem Members

        public bool CanEditTagName
        {
            get
            {
                // Always editable: TagName reads and writes the element's user tag name directly,
                // with no editability check.
                return true;
            }
        }

        public string TagName
        {
            get
            {
                return _element.TagName.UserTagName;
            }
            set
            {
                _element.TagName.UserTagName = value;
            }
        }

        #endregion

        #endregion
    }
}
