/*
 * Extends BOM info with a settable tag name, title and type code, plus property change
 * notification.
 */
using System.ComponentModel;

namespace SolsaTra.V1_6_1.Element
{
    public interface IBomInfo2 : SolsaTra.V1.Element.IBomInfo, INotifyPropertyChanged
    {
        string TagName { get; set; }
        string Title { get; set; }
        string TypeCode { get; set; }
    }
}
