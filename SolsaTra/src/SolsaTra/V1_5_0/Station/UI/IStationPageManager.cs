/*
 * Manages station pages: it checks whether a page can be added to a station view, adds, removes
 * and activates pages, and sets their UI info.
 */
using SolsaTra.V1.Station.UI;

namespace SolsaTra.V1_5_0.Station.UI
{
    public interface IStationPageManager
    {
        bool CanAdd(IStationPage page, StationView stationView);
        void Add(IStationPage page, StationView stationView);
        void Remove(IStationPage page);
        void Activate(IStationPage page);
        void SetUIInfo(IStationPage page, StationPageUIInfo uiInfo);
    }
}
