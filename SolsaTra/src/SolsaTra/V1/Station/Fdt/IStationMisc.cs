/*
 * Holds station settings with change notification: the DTM process image text, a
 * legacy-application flag, the language by LCID and XML user info.
 */
using System.ComponentModel;

namespace SolsaTra.V1.Station.Fdt
{
    public interface IStationMisc : INotifyPropertyChanged
    {
        string DtmProcessImage { get; set; }
        bool IsLegacyFdtApplication { get; }
        void SetLanguage(int lcid);
        void SetUserInfo(string xmlUserInfo);
    }
}
