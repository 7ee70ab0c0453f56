/*
 * Presents a process-image location as a tree item whose icon and title are read straight from the
 * wrapped IPILocation on each access, adding no state of its own.
 */
using SolsaTra.V1.Misc;
using SolsaTra.V1.PI;

namespace Norvatec.SyteVo.FSTagNameManager.BL
{
    internal sealed class TnmLocationItem : TnmTreeItem
    {
        private readonly IPILocation _piLocation;

        public TnmLocationItem(GenericNode node, IPILocation piLocation) : base(node)
        {
            _piLocation = piLocation;
        }

        public override IImageAccess Image
        {
            get
            {
                return _piLocation.Image;
            }
        }

        public override string Title
        {
            get
            {
                return _piLocation.Title;
            }
        }
    }
}
