/*
 * Gives one FlexiLink station's process image, shows its view, and is told when the FlexiLink
 * view's visibility changes.
 */
using SolsaTra.V1.Station.UI;

namespace SolsaTra.V1.Station.FlexiLink
{
    public interface IFlexiLinkStation
    {
        IFlexiLinkProcessImage ProcessImage { get; }

        void ShowProcessImageView();

        void OnFlexiLinkUIVisibleChanged(StationView flexiLinkView);
    }
}
