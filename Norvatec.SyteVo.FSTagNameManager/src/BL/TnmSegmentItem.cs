/*
 * Segment-level UI item that adds to TnmItem only the segment id it was created with, which
 * TnmProvider.GetSegmentItem compares against.
 */
using SolsaTra.V1.PI;
using Norvatec.SyteVo.FSTagNameManager.Interfaces;

namespace Norvatec.SyteVo.FSTagNameManager.BL
{
    internal sealed class TnmSegmentItem : TnmItem, ITnmSegmentItem
    {
        private readonly string _id;

        public TnmSegmentItem(GenericNode node, string id) : base(node)
        {
            _id = id;
        }

        public string Id
        {
            get { return _id; }
        }
    }
}
